/*
 * Holds WheelDrive.brake true while the pointer is over the button and shortens the image as press
 * feedback. Exit, pointer up or disable clear the brake and restore the height.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ControlBrake : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
	public GameManager gameManager;
	public WheelDrive wheelDrive;

	public RectTransform brakeImgRectT;
	public float brakePressedImgSizeChange;
	private float brakeImgFirstYSize;

	void Awake() {
		// The original height sets the upper bound that DisableBrake restores to.
		brakeImgFirstYSize = brakeImgRectT.sizeDelta.y;
	}

	void OnEnable() {
		wheelDrive = gameManager.wheelDrive;
	}

	void OnDisable() {
		DisableBrake();
	}

	public void OnPointerDown(PointerEventData data){
	}

	public void OnPointerEnter(PointerEventData data){
		wheelDrive.brake = true;
		brakeImgRectT.sizeDelta = new Vector2(brakeImgRectT.sizeDelta.x, brakeImgRectT.sizeDelta.y -brakePressedImgSizeChange);
	}

	public void OnPointerUp(PointerEventData data){
		DisableBrake();
	}

	public void OnPointerExit(PointerEventData data){
		// Exit and up can both fire for one press; the height guard in DisableBrake stops the
		// second call from growing the image past its original height.
		OnPointerUp(data);
	}

	private void DisableBrake() {
		wheelDrive.brake = false;
		// Grows back only when shrunk, so repeated releases never add height.
		if(brakeImgRectT.sizeDelta.y < brakeImgFirstYSize)
			brakeImgRectT.sizeDelta = new Vector2(brakeImgRectT.sizeDelta.x, brakeImgRectT.sizeDelta.y+brakePressedImgSizeChange);
	}
}
