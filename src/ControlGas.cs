/*
 * Holds WheelDrive.gas true while the pointer is over the button and shortens the image as press
 * feedback. Exit, pointer up or disable clear the gas and restore the height.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ControlGas : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
	public GameManager gameManager;
	public WheelDrive wheelDrive;

	public RectTransform gasImgRectT;
	public float gasPressedImgSizeChange;
	/// <summary>
	/// Recorded in Awake so DisableGas can tell whether the image is currently shrunk.
	/// </summary>
	private float gasImgFirstYSize;

	void Awake() {
		gasImgFirstYSize = gasImgRectT.sizeDelta.y;
	}

	void OnEnable() {
		wheelDrive = gameManager.wheelDrive;
	}

	void OnDisable() {
		DisableGas();
	}

	public void OnPointerDown(PointerEventData data){
	}

	public void OnPointerEnter(PointerEventData data){
		wheelDrive.gas = true;
		gasImgRectT.sizeDelta = new Vector2(gasImgRectT.sizeDelta.x, gasImgRectT.sizeDelta.y -gasPressedImgSizeChange);
	}

	public void OnPointerUp(PointerEventData data){
		DisableGas();
	}

	public void OnPointerExit(PointerEventData data){
		// Leaving the button counts as a release, so gas drops as soon as the pointer slides off.
		OnPointerUp(data);
	}

	private void DisableGas() {
		wheelDrive.gas = false;
		
		// Guards against growing twice when both exit and up fire.
		if(gasImgRectT.sizeDelta.y < gasImgFirstYSize)
			gasImgRectT.sizeDelta = new Vector2(gasImgRectT.sizeDelta.x, gasImgRectT.sizeDelta.y+gasPressedImgSizeChange);
	}
}
