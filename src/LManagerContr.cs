/*
 * Controls the level-select scene. Awake switches the music back to track 0 if another track is
 * playing. It also hides the unlock overlays for companion apps that are installed or were seen
 * before, and hides the banner. The scrollbar position is saved on disable and restored in Start.
 * Back goes to "Home", and NextLevel, called by LevelPackContr, goes to "LoadingLevel". Opening
 * the stay-up-to-date link arms a one-time rate panel, which appears when the app is then paused.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class LManagerContr : MonoBehaviour {
	/// <summary>
	/// Static, shared with LevelPackGridContr. It holds the pack name whose click effect should
	/// reappear when this scene loads again; empty means none.
	/// </summary>
	static public string tmpLastLvlPackClickeffectStr = string.Empty;
	/// <summary>
	/// Local position for that restored click effect.
	/// </summary>
	static public Vector3 tmpClickeffectPos = Vector3.zero;

	public GameObject instantiatedCanvasObjects;

	public SceneFading fadingObj;

	public Scrollbar scrollbar;

	public GameObject unlockOverlayForMiniGolfObj;
	public GameObject unlockOverlayForBubbleShooterObj;
	private bool showRatePanelOnceWhenFBLikeClicked;

	public GameObject prefabRateObj;



	private int targetFrameRate = 60;





	void Awake() {
		fadingObj.gameObject.SetActive(true);

		// Switch to the first music track
		if(MusicManager.instance != null && MusicManager.instance.actualTrack != 0) {
			MusicManager.instance.actualTrack = 0;
			MusicManager.instance.PlayTrack(0);
			StartCoroutine(MusicManager.instance.MusicFadeIn(GlobalStaticVariables.musicFadeTimer, 0));
		}

		DetectAppIsInstalled();

		AdManager.Instance.bannerView.Hide();
	}



	void OnDisable() {
		// Saved when the scene closes. Start reads it back so the list reopens where the player
		// left it.
		ObscuredPrefs.SetFloat("LMLastScrollbarVal", scrollbar.value);
	}



	void Start () {
		Invoke("StartSceneFading", 0.1f);

		// Without the key, the scrollbar keeps the value set in the scene.
		if (ObscuredPrefs.HasKey("LMLastScrollbarVal")) {
			scrollbar.value = ObscuredPrefs.GetFloat("LMLastScrollbarVal");
		}
	}





	void Update () {
		if(Application.platform == RuntimePlatform.Android) {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				ButonBack();
				return;
			}
		}

		if (targetFrameRate != Application.targetFrameRate) {
			Application.targetFrameRate = targetFrameRate;
		}
	}



	public void ButonBack() {
		ClickSound();

		fadingObj.gameObject.SetActive(true);
		fadingObj.nextSceneName = "Home";
		fadingObj.SceneFadeOut();
	}



	public void NextLevel() {
		fadingObj.gameObject.SetActive(true);
		fadingObj.nextSceneName = "LoadingLevel";
		fadingObj.SceneFadeOut();
	}



	void StartSceneFading() {
		fadingObj.SceneFadeIn();
	}



	/// <summary>
	/// Asks Android's package manager for a launch intent. It is null for packages that are not
	/// installed or have no launcher entry, and any exception counts as not installed. Every other
	/// platform returns false.
	/// </summary>
	public bool IsAppInstalled(string bundleID) {
		if (Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
			AndroidJavaObject launchIntent = null;
			try{
				launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage",bundleID);
			}catch(Exception){
			}
			if (launchIntent == null)
				return false;
			return true;
		} else {
			return false;
		}
	}



	/// <summary>
	/// Rechecked on focus, so coming back from the store after installing removes the overlay
	/// without a restart.
	/// </summary>
	void OnApplicationFocus(bool hasFocus) {
		DetectAppIsInstalled();
	}



	void DetectAppIsInstalled() {
		// Once an install has been seen the flag stays 1, and the overlay stays hidden even if the
		// app is later removed.
		if(ObscuredPrefs.GetInt("iaimg", 0) == 0) {
			if(IsAppInstalled("com.examplestudio.dorfgolfing")) {
				unlockOverlayForMiniGolfObj.SetActive(false);
				ObscuredPrefs.SetInt("iaimg", 1);
			}
		}
		else {
			unlockOverlayForMiniGolfObj.SetActive(false);
		}

		if(ObscuredPrefs.GetInt("iaibs", 0) == 0) {
			if(IsAppInstalled("com.examplestudio.bubbleshooter")) {
				unlockOverlayForBubbleShooterObj.SetActive(false);
				ObscuredPrefs.SetInt("iaibs", 1);
			}
		}
		else {
			unlockOverlayForBubbleShooterObj.SetActive(false);
		}
	}



	public void ButtonDownloadMiniGolfToUnlock() {
		ClickSound();
		Invoke("OpenMarketMiniGolf", 0.1f);
	}



	void OpenMarketMiniGolf() {
		Application.OpenURL("market://details?id=com.examplestudio.dorfgolfing");
	}



	public void ButtonDownloadBubbleShooterToUnlock() {
		ClickSound();
		Invoke("OpenMarketBubbleShooter", 0.1f);
	}



	void OpenMarketBubbleShooter() {
		Application.OpenURL("market://details?id=com.examplestudio.bubbleshooter");
	}



	public void ButtonStayUpToDate() {
		ClickSound();
		Invoke("OpenStayUpToDate", 0.1f);
	}



	void OpenStayUpToDate() {
		// Set before the link opens, so the pause that follows can show the rate panel in
		// OnApplicationPause.
		showRatePanelOnceWhenFBLikeClicked = true;
		Application.OpenURL("http://www.facebook.com/ExampleStudio");
	}



	void ClickSound() {
		if(SoundManager.instance != null) {
			SoundManager.instance.Play("click");
		}
	}



	void OnApplicationPause(bool pauseStatus) {
		// The panel appears at most once: rateLevelManager is written before it is created, and an
		// existing "rated" key suppresses it.
		if(pauseStatus && showRatePanelOnceWhenFBLikeClicked && !ObscuredPrefs.HasKey("rateLevelManager") && !ObscuredPrefs.HasKey("rated")) {
			ObscuredPrefs.SetInt("rateLevelManager", 1);

			GameObject prefabRateObjTmp = Instantiate(prefabRateObj, new Vector3(0, 0, 0), Quaternion.identity);
			// With worldPositionStays false, the prefab keeps its own local layout under the
			// canvas.
			prefabRateObjTmp.transform.SetParent(instantiatedCanvasObjects.transform, false);
		}
	}
}
