/*
 * Turns the pointer position over an Image into a WheelDrive steering value. Entering the pad
 * turns steering on, each enter or drag recomputes steeringRot, and pointer up or disabling turns
 * steering off. Exiting the pad leaves steering on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ControlArrows : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IPointerEnterHandler, IPointerExitHandler
{
	public GameManager gameManager;
	public WheelDrive wheelDrive;

	private int pointerID;
	private Vector3 inputVector;
	private RectTransform padHorRectT;

	void OnEnable() {
		// Takes wheelDrive from gameManager on each enable, replacing any value set in the
		// inspector.
		wheelDrive = gameManager.wheelDrive;
	}

	void OnDisable() {
		DisableArrows();
	}

	void Start(){
		padHorRectT = GetComponent<Image>().rectTransform;
	}

	public void OnPointerDown(PointerEventData data){
	}

	public void OnPointerEnter(PointerEventData data){
		OnDrag(data);
		wheelDrive.steering = true;
	}

	public void OnDrag(PointerEventData data){
		Vector2 inputPos;
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle(padHorRectT, data.position, data.pressEventCamera, out inputPos)){			
			// Dividing by sizeDelta turns the local point into fractions of the rect size.
			inputPos.x = inputPos.x / padHorRectT.sizeDelta.x;
			inputPos.y = inputPos.y / padHorRectT.sizeDelta.y;

			inputVector = new Vector3(inputPos.x * 2 + 1, inputPos.y * 2 -1, 0);
			// The vector is capped at length 1, so a large y part shrinks x; local fractions
			// (-0.25, 0.5) give (0.5, 0) and steeringRot 0.5, while (0, 0.5) gives (1, 0) and
			// steeringRot 1.
			inputVector = (inputVector.magnitude > 1.0f) ? inputVector.normalized : inputVector;

			wheelDrive.steeringRot = inputVector.x;
		}
	}

	public void OnPointerUp(PointerEventData data){
		DisableArrows();
	}

	public void OnPointerExit(PointerEventData data){
	}

    private void DisableArrows() {
		inputVector = Vector3.zero;

		wheelDrive.steering = false;
	}
}
