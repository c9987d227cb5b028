/*
 * Shows a drive/reverse gear button when the saved AutoGearShift setting is "On", and lets a tap
 * switch the vehicle between the two modes. On enable it takes the wheel drive from the game
 * manager and copies the mode from whichever indicator object is active. Releasing the pointer
 * toggles the mode string and swaps the two indicators. Disabling hides the gear images and turns
 * automatic shifting off again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;

public class AutomaticTransmission : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {
	public GameManager gameManager;
	public WheelDrive wheelDrive;

	public GameObject gearShiftImagesObj;

	public GameObject driveObj;
	public GameObject reverseObj;

	private bool autoGearShiftEnabled;



	void OnEnable() {
		// Only the exact string "On" enables the feature; a missing key reads as "Off".
		if(ObscuredPrefs.GetString("AutoGearShift", "Off") == "On") {
			autoGearShiftEnabled = true;

			wheelDrive = gameManager.wheelDrive;

			gearShiftImagesObj.SetActive(true);

			// Reverse is checked last, so it wins if both indicators are active; if neither is
			// active the wheel drive keeps its previous mode.
			if(driveObj.activeSelf) {
				wheelDrive.automaticTransmissionMode = "drive";
			}
			if(reverseObj.activeSelf) {
				wheelDrive.automaticTransmissionMode = "reverse";
			}
				
			wheelDrive.autoGearShift = true;

			// The raycast target decides whether this Image gets pointer events at all, so with
			// the setting off a tap never reaches OnPointerUp.
			GetComponent<Image>().raycastTarget = true;
		}
		else {
			autoGearShiftEnabled = false;

			GetComponent<Image>().raycastTarget = false;
		}
	}



	void OnDisable() {
		gearShiftImagesObj.SetActive(false);

		// wheelDrive may still be null if OnEnable never took the "On" path and nothing assigned
		// it.
		if(wheelDrive != null) {
			wheelDrive.autoGearShift = false;
		}
	}



	public void OnPointerDown(PointerEventData data) {
	}



	public void OnPointerUp(PointerEventData data) {
		if(!autoGearShiftEnabled) { return; }

		// Any mode other than these two strings is left unchanged by a tap.
		if(wheelDrive.automaticTransmissionMode == "drive") {
			wheelDrive.automaticTransmissionMode = "reverse";
			driveObj.SetActive(false);
			reverseObj.SetActive(true);
		}
		else if(wheelDrive.automaticTransmissionMode == "reverse") {
			wheelDrive.automaticTransmissionMode = "drive";
			driveObj.SetActive(true);
			reverseObj.SetActive(false);
		}
	}



	public void OnPointerExit(PointerEventData data) {
	}
}
