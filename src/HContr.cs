using System;
using System.Collections; //We use Coroutines on multiple occasions in this class. Coroutines have a return type of IEnumerator.
using System.Collections.Generic; //Import Generics for using generic methods and collections, such as List<T>.
using System.Globalization; //Provide various classes describing cultural information such as language and culture specific formatting for numbers, currency, dates, and strings.
using System.Reflection; //Provide access to assembly, module, and type information. This enables late binding of types.

using UnityEngine; //Using Unity specific features.
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement; //Provide Unity API for dealing with game scenes.

using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Home menu controller: scene fade in, default prefs, rate prompt, quit panel and external links.
/// </summary>
public class HContr : MonoBehaviour
{
  public GameObject instantiatedCanvasObjects; //Reference to the Instantiated Canvas Objects - Parent.
  public GameObject prefabPanelSettings; //Prefab Panel Settings object - parent.
  public SceneFading firstAppStartSceneFadingObj;
  public SceneFading fadingObj; //Scene Fading Object.
  /// <summary>
  /// Static, so it stays false across later loads of the home scene within one app run and the
  /// first-start fade is used only once.
  /// </summary>
  private static bool firstAppStart = true; //Bool to indicate whether is a first app start.

  public GameObject panelQuit; //Panel Quit GameObj.
  public GameObject headlightObj; //Headlight GameObj.
  public GameObject prefabRateObj; //Prefab Rate Obj.

  private int targetFrameRate = 60;

  void Awake()
  {
    if (!firstAppStart) {
      fadingObj.gameObject.SetActive(true);
    } else {
      firstAppStartSceneFadingObj.gameObject.SetActive(true);
    }

    // Seeds missing prefs with defaults so later scenes can read them without a fallback.
    if(!ObscuredPrefs.HasKey("ActualPlayerControl")) {
      ObscuredPrefs.SetInt("ActualPlayerControl", 0);
    }

    //Check for sound and music volume.
    if (!ObscuredPrefs.HasKey("SoundVolume")) {
      ObscuredPrefs.SetFloat("SoundVolume", GlobalStaticVariables.soundDefaultVolume);
    }
    if (!ObscuredPrefs.HasKey("MusicVolume")) {
      ObscuredPrefs.SetFloat("MusicVolume", GlobalStaticVariables.musicDefaultVolume);
    }

    RateHomeScene();

    //Play the first track to start in splash scene only of MusicManager exists and actualTrack is not 0.
    if (MusicManager.instance != null && MusicManager.instance.actualTrack != 0) {
      // Reset before playing so coming back to the home scene restarts track 0 with a fade.
      MusicManager.instance.actualTrack = 0; //Reset to 0, so on replay track 0ill be played again.
      MusicManager.instance.PlayTrack(0);
      StartCoroutine(MusicManager.instance.MusicFadeIn(GlobalStaticVariables.musicFadeTimer, 0));
    }

    //Hide banner.
    AdManager.Instance.bannerView.Hide();
  }

  void Start()
  {
    if (!firstAppStart)
    {
      // The small delays before fading, quitting or opening links let the click sound start before
      // the scene changes or the app leaves focus.
      Invoke("StartSceneFading", 0.1f);
    }
    else
    {
      firstAppStart = false;

      //Instantiate banner view in start screen after SDK is initialized.
      AdManager.Instance.bannerView.Hide();
      AdManager.Instance.RequestBanner();

      Invoke("FirstAppStartSceneFading", 0.1f);
    }

    if(ObscuredPrefs.HasKey("NAs")) {
      AdManager.Instance.Na();
    }
  }

  void Update()
  {
    //Back button for Android targets.
    if (Input.GetKeyUp(KeyCode.Escape)) {
      panelQuit.SetActive(true);
    }

    // Re-applied every frame in case another scene changed the target frame rate.
    if (targetFrameRate != Application.targetFrameRate) {
      Application.targetFrameRate = targetFrameRate;
    }
  }

  public void ButtonPlay()
  {
    ClickSound();
    ObscuredPrefs.SetFloat("LMLastScrollbarVal", 1f); //Always start on index zero.
    fadingObj.gameObject.SetActive(true);
    fadingObj.nextSceneName = "LevelManager";
    fadingObj.SceneFadeOut();
  }

  private void FirstAppStartSceneFading()
  {
    firstAppStartSceneFadingObj.SceneFadeIn();
  }

  private void StartSceneFading()
  {
    fadingObj.SceneFadeIn();
  }

  public void ButtonSettings()
  {
    ClickSound();

    //Instantiate a Settings Prefab as a child to instantiatedCanvasObjects.
    GameObject settingsPrefabPanelInstance = Instantiate(prefabPanelSettings, new Vector3(0, 0, 0), Quaternion.identity);
    settingsPrefabPanelInstance.transform.SetParent(instantiatedCanvasObjects.transform, false);
  }

  //#### Quit App Menu/Panel Start ####
  public void ButtonQuitYes()
  {
    ClickSound();

    Invoke("AppQuit", 0.1f);
  }

  private void AppQuit()
  {
    panelQuit.SetActive(false);

    foreach (Transform child in instantiatedCanvasObjects.transform) //Destroy all the possible instantiated objects.
    {
      Destroy(child.gameObject);
    }

    if (Application.platform == RuntimePlatform.Android) {
      // On Android the app is sent to the background instead of quitting.
      AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
      activity.Call<bool>("moveTaskToBack", true); //Go back to minimize app.
    }
    else {
      Application.Quit();
    }
  }

  public void ButtonQuitNo()
  {
    ClickSound();
    panelQuit.SetActive(false);
  }

  public void ButtonMore()
  {
    ClickSound();

    Invoke("OpenMoreGames", 0.1f);
  }

  private void OpenMoreGames()
  {
    panelQuit.SetActive(false);
    Application.OpenURL("https://studio.example/more-games");
  }

  public void ButtonYouTube()
  {
    ClickSound();

    Invoke("OpenYoutube", 0.1f);
  }

  private void OpenYoutube()
  {
    Application.OpenURL("https://studio.example/youtube");
  }

  public void ButtonFacebook()
  {
    ClickSound();

    Invoke("OpenFacebook", 0.1f);
  }

  private void OpenFacebook()
  {
    Application.OpenURL("https://studio.example/facebook");
  }

  public void ButtonHeadlightOFF()
  {
    headlightObj.SetActive(false);
  }

  public void HeadlightON()
  {
    headlightObj.SetActive(true);
  }
  //#### Quit App Menu/Panel End ####

  private void ClickSound()
  {
    if (SoundManager.instance != null) {
      SoundManager.instance.Play("click"); //If Sound Manager exists, play click on click.
    }
  }

  public void PrefabPanelClosed() {
  }

  /// <summary>
  /// Counting also runs when focus returns, so coming back to the app counts toward the rate
  /// prompt.
  /// </summary>
  void OnApplicationFocus(bool hasFocus)
  {
    if(hasFocus) {
      RateHomeScene();
    }
  }

  private void RateHomeScene()
  {
    // After five counted visits the prompt is shown once; the rateHomeScene key stops it for good,
    // as does a stored rated key.
    if(!ObscuredPrefs.HasKey("rateHomeScene") && !ObscuredPrefs.HasKey("rated")) {
      ObscuredPrefs.SetInt("rateHomeSceneCounter", ObscuredPrefs.GetInt("rateHomeSceneCounter", 0) + 1);

      if(ObscuredPrefs.GetInt("rateHomeSceneCounter", 0) >= 5) {
        ObscuredPrefs.SetInt("rateHomeScene", 1);
        GameObject rateHomeSceneObjInstance = Instantiate(prefabRateObj, new Vector3(0, 0, 0), Quaternion.identity);
        rateHomeSceneObjInstance.transform.SetParent(instantiatedCanvasObjects.transform, false);
      }
    }
  }
}
