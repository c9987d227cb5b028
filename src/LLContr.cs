/*
 * Runs the loading screen shown before the "Play" scene. Start sets audio volumes and fades in. It
 * also advances a static counter that decides whether this visit shows a speech bubble. After one
 * second it starts loading "Play" in the background but holds activation. When the load reaches
 * 0.9, SceneFadeOut either shows a random bubble and waits for ButtonGoToNextLevel, or fades out
 * and releases the scene. The remaining buttons play a click and open an external link 0.1 s
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class LLContr : MonoBehaviour {
	/// <summary>
	/// Static, so it survives scene loads. It holds the bubble indices not yet shown in the current
	/// cycle.
	/// </summary>
	static List<int> randomSpeechBubble = new List<int>();
	/// <summary>
	/// Static running total. It grows by a random step on each visit and triggers a bubble once it
	/// passes speechBubbleMaxShowCounter.
	/// </summary>
	static float speechBubbleShowCounter = 0f;

	private AsyncOperation ao;

	public SceneFading fadingObj;
	public GameObject faceChanBigObj;
	public GameObject faceChanSmallObj;
	public AudioSource[] aSources;
	private bool asyncLoaded;

	public float speechBubbleMaxShowCounter;
	public float speechBubbleRandomMaxStep;
	private int aRndSpeechBPos;
	private bool showSpeechBubble;

	public GameObject freeObj;
	public GameObject imgBtnOverlays;
	public GameObject imgYouTubeObj;
	public GameObject imgVideoExternObj;
	public GameObject btnPlayObj;
	public GameObject[] quadVideoObjs;
	public GameObject btnNextLevelObj;
	public GameObject[] speechBubbleObjs;
	public int zypCompanyLinksIdx;

	private int targetFrameRate = 60;



	void Awake() {
		fadingObj.gameObject.SetActive(true);
	}



	void Start () {
		// Set Audio sounds
		float tmpSoundVolume = ObscuredPrefs.GetFloat("SoundVolume", GlobalStaticVariables.soundDefaultVolume);
		for(int i = 0; i < aSources.Length; i++) {
			aSources[i].volume = tmpSoundVolume;
		}

		// The counter is checked before the step is added, and it resets to 0 without a step. With
		// a max of 1 and steps up to 0.5, it is at most 1.0 on the third visit, so the fourth
		// visit is the earliest that can show a bubble.
		if(speechBubbleShowCounter > speechBubbleMaxShowCounter) {
			showSpeechBubble = true;
			speechBubbleShowCounter = 0f;
		}
		else {
			speechBubbleShowCounter += UnityEngine.Random.Range(0.1f, speechBubbleRandomMaxStep);
		}

		// Invoke calls these methods by name, so renaming them breaks the calls without a compile
		// error. The fade-in starts at 0.1 s, the load at 1 s.
		Invoke("LoadNextLevelAsync", 1f);
		Invoke("StartSceneFading", 0.1f);
	}



	void Update () {
		// Back only responds after SceneFadeOut has set asyncLoaded.
		if(asyncLoaded && Application.platform == RuntimePlatform.Android) {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				SceneBack();
				return;
			}
		}

		// Reapplies 60 fps whenever something else has changed Application.targetFrameRate.
		if (targetFrameRate != Application.targetFrameRate) {
			Application.targetFrameRate = targetFrameRate;
		}
	}



	void LoadNextLevelAsync() {
		StartCoroutine("AsynchronousLoad");
	}



	public void ButtonExternalLink() {
		Application.OpenURL("http://www.facebook.com/ExampleStudio");
	}



	IEnumerator AsynchronousLoad () {
		yield return null;

		ao = SceneManager.LoadSceneAsync("Play");
		// While activation is held, Unity stops progress at 0.9 and keeps isDone false. The loop
		// therefore exits through the 0.9 check, and the scene appears only when StartNextScene
		// sets this back to true.
		ao.allowSceneActivation = false;

		while (! ao.isDone) {
			if(ao.progress == 0.9f) {
				// Invoke fading as next level is ready to load
				Invoke("SceneFadeOut", 0.1f);
				yield break;
			}

			yield return null;
		}

		yield return null;
	}



	void StartSceneFading() {
		fadingObj.SceneFadeIn();
	}



	void SceneFadeOut() {
		asyncLoaded = true;

		// ButtonGoToNextLevel clears showSpeechBubble before calling this method again, so the
		// second call takes the fade-out branch.
		if(showSpeechBubble) {
			faceChanBigObj.SetActive(false);
			faceChanSmallObj.SetActive(true);
			// One index selects the bubble, its video quad in quadVideoObjs and the link in
			// Ids.gameLinksForSpeechBubbles, so these arrays must line up.
			aRndSpeechBPos = GetRandomSpeechBubble();
			speechBubbleObjs[aRndSpeechBPos].SetActive(true);

			// Show game video and overlays unless the company links speechBubble is selected
			if(aRndSpeechBPos != zypCompanyLinksIdx) {
				// Fade out music
				if(MusicManager.instance != null) {
					StartCoroutine(MusicManager.instance.MusicFadeOut(GlobalStaticVariables.musicFadeTimer));
				}

				quadVideoObjs[aRndSpeechBPos].SetActive(true);

				freeObj.SetActive(true);
				btnPlayObj.SetActive(true);

				imgBtnOverlays.SetActive(true);
				imgYouTubeObj.SetActive(true);
				imgVideoExternObj.SetActive(true);
			}

			// With a bubble shown, the player leaves this screen only through ButtonGoToNextLevel.
			btnNextLevelObj.SetActive(true);
		}
		else {
			// Fade out music
			if(MusicManager.instance != null) {
				StartCoroutine(MusicManager.instance.MusicFadeOut(GlobalStaticVariables.musicFadeTimer));
			}

			fadingObj.gameObject.SetActive(true);
			fadingObj.startNextScene = false;
			fadingObj.SceneFadeOut();

			// StartNextScene releases the held load fadeSpeed seconds after the fade-out starts.
			Invoke("StartNextScene", fadingObj.fadeSpeed);
		}
	}



	void StartNextScene() {
		ao.allowSceneActivation = true;
	}



	public void ButtonGoToNextLevel() {
		ClickSound();
		showSpeechBubble = false;
		SceneFadeOut();
	}



	/// <summary>
	/// This path goes to "LevelManager" through the fading object; the held "Play" load is never
	/// activated.
	/// </summary>
	void SceneBack() {
		fadingObj.gameObject.SetActive(true);
		fadingObj.nextSceneName = "LevelManager";
		fadingObj.SceneFadeOut();
	}



	int GetRandomSpeechBubble() {
		int resultValue = 0;

		// Check if all speech bubbles played then reset
		if(randomSpeechBubble.Count == 0) {
			// The refill adds every index from 0 to Length-1. With three bubbles, each one appears
			// once before any repeats. If speechBubbleObjs is empty, the list stays empty and 0 is
			// returned.
			for(int i = 0; i < speechBubbleObjs.Length; i++) {
				randomSpeechBubble.Add(i);
			}
		}

		if(randomSpeechBubble.Count > 0) {
			int tmpRange = UnityEngine.Random.Range(0, randomSpeechBubble.Count);
			resultValue = randomSpeechBubble[tmpRange];
			// Removing the picked index is what stops repeats within a cycle.
			randomSpeechBubble.RemoveAt(tmpRange);
		}

		return resultValue;
	}



	// COMPANY SPEECHBUBBLES
	public void ButtonPlay() {
		ClickSound();
		// OpenGameStore uses aRndSpeechBPos, so it links to the bubble picked in SceneFadeOut.
		Invoke("OpenGameStore", 0.1f);
	}



	void OpenGameStore() {
		Application.OpenURL(Ids.gameLinksForSpeechBubbles[aRndSpeechBPos]);
	}



	public void ImgBtnLeftOverlay() {
		ClickSound();
		Invoke("OpenGameStore", 0.1f);
	}



	public void ImgBtnVideoOverlay() {
		ClickSound();
		Invoke("OpenYouTube", 0.1f);
	}



	void OpenYouTube() {
		Application.OpenURL("https://www.youtube.com/user/ExampleStudio?sub_confirmation=1");
	}



	public void ButtonVisitIxmelix() {
		ClickSound();
		Invoke("OpenVisitIxmelix", 0.1f);
	}



	void OpenVisitIxmelix() {
		Application.OpenURL("http://www.studio.example");
	}



	public void ButtonIxmelixOnYouTube() {
		ClickSound();
		Invoke("OpenIxmelixOnYouTube", 0.1f);
	}



	void OpenIxmelixOnYouTube() {
		Application.OpenURL("https://www.youtube.com/user/ExampleStudio?sub_confirmation=1");
	}



	public void ButtonIxmelixOnGooglePlay() {
		ClickSound();
		Invoke("OpenIxmelixOnGooglePlay", 0.1f);
	}



	void OpenIxmelixOnGooglePlay() {
		Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
	}



	public void ButtonIxmelixOnFacebook() {
		ClickSound();
		Invoke("OpenIxmelixOnFacebook", 0.1f);
	}



	void OpenIxmelixOnFacebook() {
		Application.OpenURL("http://www.facebook.com/ExampleStudio");
	}


	void ClickSound() {
		if(SoundManager.instance != null) {
			SoundManager.instance.Play("click");
		}
	}
}
