/*
 * Drives a UI steering wheel. Pointer drags add the change in pointer angle around the wheel's
 * screen centre to myValue, clamped to ±maximumSteeringAngle. The ratio
 * myValue/maximumSteeringAngle (-1 to 1) goes to WheelDrive.steeringRot. While the wheel is
 * released and the vehicle moves, the graphic instead mirrors wheelDrive.angle. A press in the
 * centre square plays the horn.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


    public class RotSWCanvas : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {

		public GameManager gameManager;
		public WheelDrive wheelDrive;
		public float honkCenterAreaSize;

	public float steeringWheelDegreeMultiplier;

		bool mouseDown;
		public float myValue;
		float click;
		public float factor;
		public Graphic UI_Element;
		RectTransform rectT;
		Vector2 centerPoint;

        public float maximumSteeringAngle;
        float wheelAngle;
        float wheelPrevAngle;

        bool wheelBeingHeld;

        public Text outputText;

        /// <summary>
        /// For example, 45 over 90 gives 0.5.
        /// </summary>
        public float GetClampedValue(float wheelAngle, float maximumSteeringAngle) {
            return wheelAngle / maximumSteeringAngle;
        }

        public float GetAngle() {
            return wheelAngle;
        }

		private void OnEnable ()
		{
			// Needs gameManager.wheelDrive, which PlayContr.Awake sets. Vector3.back times the
			// value sets z to minus that value, so positive values turn the graphic clockwise.
			wheelDrive = gameManager.wheelDrive;
			myValue = wheelDrive.angle * steeringWheelDegreeMultiplier;
			rectT = UI_Element.rectTransform;
			rectT.localEulerAngles = Vector3.back * myValue;
		}

		private void OnDisable ()
		{
            DisableSteeringWheel();
		}

		private void Start() {
			UpdateRect();
		}

		private void Update() {
			if (wheelDrive.isMoving) {
				if (!wheelBeingHeld) {
					myValue = wheelDrive.angle * steeringWheelDegreeMultiplier;
					rectT.localEulerAngles = Vector3.back * myValue;
				}
			}
		}

		void UpdateRect()
		{
			// Converts the world corners to screen space with a null camera. The Rect's y is the
			// top edge, so y minus half the height is the midpoint. The centre is computed once,
			// in Start.
			Vector3[] corners = new Vector3[4];
			rectT.GetWorldCorners(corners);
			for (int i = 0; i < 4; i++) {
				corners[i] = RectTransformUtility.WorldToScreenPoint(null, corners[i]);
			} 

			Vector3 bottomLeft = corners[0];
			Vector3 topRight = corners[2];
			float width = topRight.x - bottomLeft.x;
			float height = topRight.y - bottomLeft.y;
			Rect screenRect = new Rect (bottomLeft.x, topRight.y, width, height);
			centerPoint = new Vector2 (screenRect.x + screenRect.width * 0.5f, screenRect.y - screenRect.height * 0.5f);
		}

		public void OnPointerDown (PointerEventData data) 
		{
			mouseDown = true;
			wheelBeingHeld = true;
			// With mouseDown true, Dragging only records the start angle, so pressing never jumps
			// the wheel.
			Dragging (data);
            wheelDrive.steering = true;

			Vector2 localCursor;
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rectT, data.position, null, out localCursor))
             return;

			// The horn square is checked in local rect units, and steering still starts on the
			// same press.
			if (localCursor.x > -honkCenterAreaSize && localCursor.x < honkCenterAreaSize &&
				localCursor.y > -honkCenterAreaSize && localCursor.y < honkCenterAreaSize) {
				
				print ("HONK!!!!!!!!!!!!");

				if (SoundManager.instance != null) {
					SoundManager.instance.Play ("horn_82db");
				}

			}

		}

		public void OnPointerUp (PointerEventData data) 
		{
			DisableSteeringWheel ();
		}

		public void OnDrag (PointerEventData data) 
		{
			Dragging (data);
		}

		void Dragging (PointerEventData data) 
		{
			Vector2 screenPoint = data.position;

			// Measures the angle clockwise from up, from 0 to 360. Vector2.Angle gives 0 to 180,
			// and points left of centre are mirrored. A pointer straight left gives 270.
			float ang = Vector2.Angle (Vector2.up, screenPoint - centerPoint);
			if (screenPoint.x < centerPoint.x) ang = 360 - ang;

			if (mouseDown) {
				click = ang;
				mouseDown = false;
			}

			float angleDelta = ang - click;

			// Wraps across 0/360. Moving from 350 to 10 is a raw -340, which becomes +20.
			if (angleDelta > 180) angleDelta -= 360;
			if (angleDelta < -180) angleDelta += 360;

			myValue += angleDelta * factor;
			click = ang;

            myValue = Mathf.Clamp(myValue, -maximumSteeringAngle, maximumSteeringAngle);


			rectT.localEulerAngles = Vector3.back * myValue;

            wheelPrevAngle = ang;

			wheelDrive.steeringRot = GetClampedValue (myValue, maximumSteeringAngle);
		}

		/// <summary>
		/// Snaps the graphic to the vehicle's current steering angle.
		/// </summary>
		public void ResetSteeringRotation ()
		{
			myValue = wheelDrive.angle * steeringWheelDegreeMultiplier;
			rectT.localEulerAngles = Vector3.back * myValue;
		}

        private void DisableSteeringWheel() {
            wheelBeingHeld = false;
            wheelDrive.steering = false;
        }

}
