/*
 * Runs the play scene's flow: UI buttons and game events toggle the running, paused, stopped,
 * crash and finished panels, set Time.timeScale, and tell AdManager to show or hide banners and
 * interstitials. Player settings are read from ObscuredPrefs in Awake and Start and pushed into
 * camDrag, rotSWCanvas and controlObjs. The settings panel is handed the names of the public apply
 * methods so it can call them back after a change. Scene changes go through fadingObj, whose
 * nextSceneName is set before SceneFadeOut. The last unlocked level, read in Start, decides
 * whether controls are shown and whether a rate panel may open on finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using CodeStage.AntiCheat.ObscuredTypes;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Static, so the count survives scene reloads. GameStopped raises it on each call and
	/// re-requests the banner once it exceeds 3: calls one to four take it from 0 to 4, and the
	/// fifth sees 4 &gt; 3, requests, and resets it to 0.
	/// </summary>
	private static int adReq = 0;

	[Header("Play")]
	public PlayContr playContr;

	[Header("Wheel Drive")]
	public WheelDrive wheelDrive;

	[Header("GameInstruction")]
	public GameInstruction gameInstruction;
	/// <summary>
	/// Cleared only for LevelPack1 level 0, where instructions run instead of a control scheme;
	/// GameInstructionHelper acts only while this is false.
	/// </summary>
	bool showControl = true;

	[Header("Settings")]
	public GameObject instantiatedCanvasObjects;
	public GameObject prefabPanelSettings;
	public GameObject environmentShadowsObj;
	public RotSWCanvas rotSWCanvas;
	/// <summary>
	/// Lets the engine-start sound play only on the first close of the stopped panel in this scene
	/// instance.
	/// </summary>
	bool engineStartSoundOnce = true;

	[Header("Game Objects")]
	public GameObject gameRunningObj;
	public GameObject gameStoppedObj;
	public GameObject gamePausedObj;
	public GameObject gameVehicleCrashPanelObj;
	public GameObject gameFinishedObj;

	[Header("Fading")]
	public SceneFading fadingObj;

	[Header("Cam")]
	public CamDrag camDrag;
	public Vector2[] camPositions;
	/// <summary>
	/// Index into camPositions, saved under "ActualCamPosition".
	/// </summary>
	public int actualCamPos;
	public Image aCamPosRadialBarImg;
	/// <summary>
	/// Fill added per camera index: the bar shows step × (index + 1), so with a step of 1/3, index
	/// 1 fills 2/3.
	/// </summary>
	public float aCamPosRadialBarFillAmount;

	[Header("Controls")]
	public GameObject[] controlObjs;
	/// <summary>
	/// Remembers which controlObjs entry is active so ControlSelect and ControlHide can turn it
	/// off; it stays 0 if Start activated none.
	/// </summary>
	int actualControlIdx;
	bool gameInstructions;

	[Header("Rate")]
	public GameObject prefabRateObj;
	bool showRatePanelWhenLPOneLvl9Finished;
	bool showRatePanelWhenLPFourLvl13Finished;

	[Header("GameFinished100Percent")]
	public GameObject gameFinished100PercentObj;

	/// <summary>
	/// ButtonPause sets timeScale to 0, so leaving the scene while paused would otherwise keep the
	/// next scene frozen.
	/// </summary>
	void OnDisable(){
		Time.timeScale = 1f;	
	}

	void Awake(){
		fadingObj.gameObject.SetActive (true);

		// On first run the inspector value is saved. After that the saved value wins, and the
		// default of 1 is never used because the key exists.
		if (!ObscuredPrefs.HasKey ("ActualCamPosition")) {
			ObscuredPrefs.SetInt ("ActualCamPosition", actualCamPos);
		} else {
			actualCamPos = ObscuredPrefs.GetInt ("ActualCamPosition", 1);
		}

		aCamPosRadialBarImg.fillAmount = aCamPosRadialBarFillAmount * (actualCamPos + 1);

		// Only 540 and 360 are handled; a missing key reads as 540, and any other stored value
		// leaves the inspector settings in place.
		if (ObscuredPrefs.GetInt ("SteeringWheelDegree", 540) == 540) {
			rotSWCanvas.steeringWheelDegreeMultiplier = 18f;
			rotSWCanvas.maximumSteeringAngle = 540f;
		}

		if (ObscuredPrefs.GetInt ("SteeringWheelDegree", 540) == 360) {
			rotSWCanvas.steeringWheelDegreeMultiplier = 12f;
			rotSWCanvas.maximumSteeringAngle = 360f;
		}

		if (ObscuredPrefs.HasKey ("InvertCameraYAxis") && ObscuredPrefs.GetInt ("InvertCameraYAxis") == 1) {
			camDrag.yInvert = true;
		}
			
		// Track 1 is switched to and faded in only when it is not already playing, so a restart
		// does not restart the music.
		if (!(MusicManager.instance == null)) {
			if (MusicManager.instance.actualTrack != 1) {
				MusicManager.instance.actualTrack = 1;
				MusicManager.instance.PlayTrack(1);
				StartCoroutine (MusicManager.instance.MusicFadeIn (GlobalStaticVariables.musicFadeTimer, 1));
			}
		}

		if (ObscuredPrefs.HasKey ("NAs")) {
			AdManager.Instance.Na ();
		}
	}

		
	/// <summary>
	/// Realtime wait, so the delay still passes while Time.timeScale is 0.
	/// </summary>
	IEnumerator InvokeEnumerator(string url){
		yield return new WaitForSecondsRealtime (0.1f);
		Application.OpenURL (url);
		yield return null;
	}
		
	// Use this for initialization
	void Start () {
		camDrag.CamSwitch (camPositions[actualCamPos].x, camPositions[actualCamPos].y);
		// If the stored string has no '|', Split returns one element and index [1] throws; a
		// non-numeric level makes int.Parse throw.
		string levelLastUnlocked = ObscuredPrefs.GetString ("nl"); //LevelPack1|8 >> package|level
		string package = levelLastUnlocked.Split('|')[0];
		int level = int.Parse(levelLastUnlocked.Split('|')[1]);
		showControl = true;
		if (package == "LevelPack1" && level == 0) {
			showControl = false;
			gameInstructions = true;
			AdManager.Instance.bannerView.Hide();
		}

		// These flags are read by GameFinished and cleared by RatePlayScene.
		if (package == "LevelPack1" && level == 8) {
			showRatePanelWhenLPOneLvl9Finished = true;
		}

		if (package == "LevelPack4" && level == 12) {
			showRatePanelWhenLPFourLvl13Finished = true;
		}

		if (showControl) {
			// A missing key gives 0; the stored value indexes controlObjs unchecked.
			int actualPlayerControl = ObscuredPrefs.GetInt ("ActualPlayerControl");
			controlObjs [actualPlayerControl].SetActive (true);
			actualControlIdx = actualPlayerControl;
		}
	}

	// Update is called once per frame
	void Update () {
		// Escape is what Android's back key reports; it leaves for level select like the button
		// does.
		if (Application.platform == RuntimePlatform.Android) {
			
			if (Input.GetKeyDown (KeyCode.Escape)) {
				ButtonLevelSelect ();
				return;
			}
		}
	}

	public void ButtonLike(){
		ClickSound ();
		StartCoroutine (InvokeEnumerator("http://www.facebook.com/Ixmelix"));
	}

	public void ButtonVisitIxmelix(){
		ClickSound ();
		StartCoroutine (InvokeEnumerator("http://www.ixmelix.example"));
	}
		
	/// <summary>
	/// ButtonPlay undoes this: it hides the banner, restores timeScale and swaps the panels back.
	/// </summary>
	public void ButtonPause(){
		ClickSound ();
		AdManager.Instance.ShowBanner ();
		Time.timeScale = 0f;
		gameRunningObj.SetActive (false);
		gamePausedObj.SetActive (true);
	}

	public void GameFinished(){		
		gameRunningObj.SetActive (false);
		gameFinishedObj.SetActive (true);
		AdManager.Instance.ShowBanner ();

		// At most one of these flags is set per scene, since Start sets them for different levels.
		if (showRatePanelWhenLPOneLvl9Finished || showRatePanelWhenLPFourLvl13Finished) {
			RatePlayScene ();
		}
	}

	public void GameFinished100Percent(){
		gameRunningObj.SetActive (false);
		gameFinished100PercentObj.SetActive (true);
	}

	public void GameVehicleCrash(){
		gameRunningObj.SetActive (false);
		gameVehicleCrashPanelObj.SetActive (true);
		AdManager.Instance.ShowBanner ();
	}

	public void ButtonLevelSelect(){
		ClickSound ();
		if (!(MusicManager.instance == null)) {
			StartCoroutine (MusicManager.instance.MusicFadeOut (GlobalStaticVariables.musicFadeTimer));
		}

		fadingObj.gameObject.SetActive (true);
		fadingObj.nextSceneName = "LevelManager";
		fadingObj.SceneFadeOut ();
	}

	public void ButtonRestart(){
		ClickSound ();
		fadingObj.gameObject.SetActive (true);
		fadingObj.nextSceneName = "Play";
		fadingObj.SceneFadeOut ();
	}

	public void ButtonHome(){
		ClickSound ();
		if (!(MusicManager.instance == null)) {
			StartCoroutine (MusicManager.instance.MusicFadeOut (GlobalStaticVariables.musicFadeTimer));
		}

		fadingObj.gameObject.SetActive (true);
		fadingObj.nextSceneName = "Home";
		fadingObj.SceneFadeOut ();
	}

	public void GameStopped(){
		gameRunningObj.SetActive (false);
		gameStoppedObj.SetActive (true);

		// Without the "NAs" key it counts requests, shows the banner and shows an interstitial
		// only if one is ready; with the key it calls Na instead.
		if (!ObscuredPrefs.HasKey ("NAs")) {
			if (adReq > 3) {
				AdManager.Instance.RequestBanner ();
				adReq = 0;
			} else {
				adReq += 1;
			}
				
			AdManager.Instance.ShowBanner ();

			AdManager.Instance.InterstitialTime ();
			if (AdManager.Instance.interstitialReady)
				AdManager.Instance.ShowInterstitialNow ();
		} else {
			AdManager.Instance.Na ();
		}
	}

	/// <summary>
	/// Resumes play from the stopped panel. Each of environment sound and music is resumed through
	/// its interstitial method only when its paused flag is false and the "NAs" key is absent.
	/// </summary>
	public void ButtonCloseNextParkingZonePanel(){
		AdManager.Instance.bannerView.Hide ();
		Time.timeScale = 1f;
		if (!ObscuredPrefs.HasKey ("NAs")) {
			if (!SoundEnvironment.instance.environmentSoundPaused) {
				SoundEnvironment.instance.UnPauseBecauseOfInterstital ();
			}
			if (!MusicManager.instance.musicPaused) {
				MusicManager.instance.UnPauseBecauseOfInterstital ();
			}
		}
		
		if (engineStartSoundOnce) { 
			SoundManager.instance.Play ("engineStart");
			engineStartSoundOnce = false;
		}

		playContr.SwitchToGameRunning ();
		gameStoppedObj.SetActive (false);
		gameRunningObj.SetActive (true);
	}

	public void ButtonMore(){
		ClickSound ();
		StartCoroutine (InvokeEnumerator("https://play.google.com/store/apps/dev?id=DEVELOPER_ID"));
	}

	public void ButtonCameraSwitch(){
		ClickSound ();
		SetCamPos ();
	}

	/// <summary>
	/// Cycles with wrap-around: with three positions, index 2 steps to 3, which resets to 0. The
	/// index is saved before the camera switches, so the next Awake starts here.
	/// </summary>
	void SetCamPos(){
		actualCamPos += 1;
		if (actualCamPos >= camPositions.Length) {
			actualCamPos = 0;
		}
		ObscuredPrefs.SetInt ("ActualCamPosition", actualCamPos);
		camDrag.CamSwitch (camPositions[actualCamPos].x, camPositions[actualCamPos].y);

		aCamPosRadialBarImg.fillAmount = aCamPosRadialBarFillAmount * (actualCamPos + 1);
	}

	public void ButtonPlay(){
		ClickSound ();
		AdManager.Instance.bannerView.Hide ();
		Time.timeScale = 1f;
		gamePausedObj.SetActive (false);
		gameRunningObj.SetActive (true);
	}

	/// <summary>
	/// Each apply-method name passed to the panel matches a public method of this class, called on
	/// the object given as backParentGameManagerObject. SetParent with false keeps the prefab's
	/// local layout under the canvas.
	/// </summary>
	public void ButtonSettings(){
		ClickSound ();
		AdManager.Instance.bannerView.Hide ();
		GameObject gO = Instantiate (prefabPanelSettings, new Vector3 (0, 0, 0), Quaternion.identity);
		gO.GetComponent<SettingsPanel> ().backParentGameManagerObject = gameObject;
		gO.GetComponent<SettingsPanel> ().methodNameEnvironmentShadows = "EnvironmentShadowOnOff";
		gO.GetComponent<SettingsPanel> ().methodNameSteeringWheelDegree = "SteeringWheelDegreeUpdate";
		gO.GetComponent<SettingsPanel> ().methodNameInvertCameraYAxis = "InvertCameraYAxis";
		gO.GetComponent<SettingsPanel> ().methodNameControlSelect = "ControlSelect";
		gO.GetComponent<SettingsPanel> ().methodNameGameInstructionHelper = "GameInstructionHelper";
		gO.transform.SetParent (instantiatedCanvasObjects.transform, false);
	}

	/// <summary>
	/// Values other than "On" or "Off", including a missing key, change nothing.
	/// </summary>
	public void EnvironmentShadowOnOff(){
		if (ObscuredPrefs.GetString ("EnvironmentShadows") == "On") {
			playContr.EnvironmentShadowOnOff (true);
		}

		if (ObscuredPrefs.GetString ("EnvironmentShadows") == "Off") {
			playContr.EnvironmentShadowOnOff (false);
		}
	}

	public void SteeringWheelDegreeUpdate(){
		if (ObscuredPrefs.GetInt ("SteeringWheelDegree", 540) == 540) {
			rotSWCanvas.steeringWheelDegreeMultiplier = 18f;
			rotSWCanvas.maximumSteeringAngle = 540f;
		}

		if (ObscuredPrefs.GetInt ("SteeringWheelDegree", 540) == 360) {
			rotSWCanvas.steeringWheelDegreeMultiplier = 12f;
			rotSWCanvas.maximumSteeringAngle = 360f;
		}

		rotSWCanvas.ResetSteeringRotation ();
	}

	public void InvertCameraYAxis(){
		// A missing key reads as 0, so the axis ends up not inverted.
		if (ObscuredPrefs.GetInt ("InvertCameraYAxis") == 0) {
			camDrag.yInvert = false;
		}

		if (ObscuredPrefs.GetInt ("InvertCameraYAxis") == 1) {
			camDrag.yInvert = true;
		}
	}

	/// <summary>
	/// Deactivates the old entry before activating the new one, so choosing the same index leaves
	/// it active.
	/// </summary>
	public void ControlSelect(){
		int actualPlayerControl = ObscuredPrefs.GetInt ("ActualPlayerControl");
		controlObjs [actualControlIdx].SetActive (false);
		controlObjs [actualPlayerControl].SetActive (true);
		actualControlIdx = actualPlayerControl;
	}

	public void ControlHide(){
		controlObjs [actualControlIdx].SetActive (false);
	}

	/// <summary>
	/// Acts only in instruction mode: counter 1 shows the first instructions, and counter 2 hides
	/// the controls and shows the second.
	/// </summary>
	public void GameInstructionHelper(){
		if (!showControl) {
			if (gameInstruction.actualIdxCounter == 1) {			
				gameInstruction.ShowInstructions1 ();
			}
			if (gameInstruction.actualIdxCounter == 2) {
				ControlHide ();
				gameInstruction.ShowInstructions2 ();
			}
		}
	}

	public void ButtonGetHelp(){
		ClickSound ();
		StartCoroutine (InvokeEnumerator("https://www.youtube.com/user/Ixmelix?sub_confirmation=1"));
	}

	void ClickSound(){
		if (!(SoundManager.instance == null)) {
			SoundManager.instance.Play ("click");
		}
	}

	/// <summary>
	/// The banner is not brought back in instruction mode, where Start hid it.
	/// </summary>
	public void PrefabPanelClosed(){
		if (!gameInstructions) {
			AdManager.Instance.ShowBanner ();
		}
	}

	/// <summary>
	/// Each prompt opens at most once, marked by its own key, and never once "rated" exists. Both
	/// flags are cleared afterwards, so a repeat GameFinished call prompts nothing.
	/// </summary>
	void RatePlayScene(){
		if (showRatePanelWhenLPOneLvl9Finished) {
			if (!ObscuredPrefs.HasKey ("ratePlaySceneLP1Lvl9")) {
				if (!ObscuredPrefs.HasKey ("rated")) {
					AdManager.Instance.bannerView.Hide ();
					ObscuredPrefs.SetInt ("ratePlaySceneLP1Lvl9", 1);
					Invoke ("OpenRatePanel", 0.1f);
				}
			}
		}

		if (showRatePanelWhenLPFourLvl13Finished) {
			if (!ObscuredPrefs.HasKey ("ratePlaySceneLP4Lvl13")) {
				if (!ObscuredPrefs.HasKey ("rated")) {
					AdManager.Instance.bannerView.Hide ();
					ObscuredPrefs.SetInt ("ratePlaySceneLP4Lvl13", 1);
					Invoke ("OpenRatePanel", 0.1f);
				}
			}
		}

		showRatePanelWhenLPOneLvl9Finished = false;
		showRatePanelWhenLPFourLvl13Finished = false;
	}

	/// <summary>
	/// Spawned through Invoke after 0.1 s of scaled time and parented under the same canvas holder
	/// as the settings panel.
	/// </summary>
	void OpenRatePanel(){
		GameObject gO = Instantiate (prefabRateObj, new Vector3 (0, 0, 0), Quaternion.identity);
		gO.GetComponent<RateContr> ().backParentObject = gameObject;
		gO.transform.SetParent (instantiatedCanvasObjects.transform, false);
	}

	public void ButtonRate(){
		ClickSound ();
		StartCoroutine (InvokeEnumerator("market://details?id=com.ixmelix.parking"));
	}

}
