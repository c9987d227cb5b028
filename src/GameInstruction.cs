/*
 * Runs a tutorial only when the stored "nl" preference names mode LevelPack1 and level 0. Awake
 * then shows the first panel and hides the pause and camera buttons. ButtonNextStep1 through
 * ButtonNextStep4 are meant to run in order: each hides the current panel and shows the next, and
 * calls ControlSelect or ControlHide to show or hide the controls. Step 4 brings the HUD buttons
 * back. actualIdxCounter counts the steps and is set to -1 at step 3.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameInstruction : MonoBehaviour {
	[HideInInspector]
	public int actualIdxCounter;

	public GameManager gameManager;

	public GameObject[] instructionObjs;

	public GameObject btnPauseObj;
	public GameObject btnCamObj;

	public GameObject imgGameInstructionBackgrObj1;
	public GameObject imgGameInstructionBackgrObj2; // controller backgr panel


	void Awake () {
		// Expects "mode|level"; a value without '|' throws when indexing, and a non-numeric level
		// makes int.Parse throw.
		string gameMode = ObscuredPrefs.GetString("nl");
		string mode = gameMode.Split('|')[0];
		int level = int.Parse(gameMode.Split('|')[1]);
		if(mode == "LevelPack1" &&  level == 0) {
			imgGameInstructionBackgrObj1.SetActive(true);
			instructionObjs[0].SetActive(true);
			btnPauseObj.SetActive(false);
			btnCamObj.SetActive(false);

			SoundManager.instance.Play("engineStart");
		}
	}

	public void ButtonNextStep1() {
		ClickSound();
		actualIdxCounter++;

		instructionObjs[0].SetActive(false);
		instructionObjs[1].SetActive(true);
		imgGameInstructionBackgrObj2.SetActive(true);

		// Shows the controls so panel 1 can explain them over the controller background.
		gameManager.ControlSelect();
	}

	public void ButtonNextStep2() {
        ClickSound();
		actualIdxCounter++;
		gameManager.ControlHide();
		imgGameInstructionBackgrObj2.SetActive(false);
		instructionObjs[1].SetActive(false);
		instructionObjs[2].SetActive(true);
	}

	public void ButtonNextStep3() {
        ClickSound();
		// Set to -1 instead of incremented, marking the counted steps as finished.
		actualIdxCounter = -1;
		instructionObjs[2].SetActive(false);
		instructionObjs[3].SetActive(true);
	}

	public void ButtonNextStep4() {
        ClickSound();
		instructionObjs[3].SetActive(false);

		// Show all HUD button
		imgGameInstructionBackgrObj1.SetActive(false);
		btnPauseObj.SetActive(true);
		btnCamObj.SetActive(true);

		// Shows the controls again for actual play once the tutorial closes.
		gameManager.ControlSelect();
	}

	public void ButtonNextStep5() {
	}

	// If user wants to review instructions
	public void ButtonSettings1() {
		// Closes the reviewed panel 1 and hides the controls shown with it.
		gameManager.ControlHide();
		instructionObjs[1].SetActive(false);
	}

	public void ButtonSettings2() {
		instructionObjs[2].SetActive(false);
	}

	public void ShowInstructions1() {
		instructionObjs[1].SetActive(true);

	}

	public void ShowInstructions2() {
		instructionObjs[2].SetActive(true);
	}

	// Allgemeiner Klick Sound, fuer Buttons. Kann auch spezifisch je nach Button gemacht werden
	private void ClickSound() {
		if(SoundManager.instance != null) {
			SoundManager.instance.Play("click");
		}
	}
}
