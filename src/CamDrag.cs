/*
 * Orbits a camera pivot around a target using drag input. Drag deltas build up yaw and pitch
 * velocities, and LateUpdate adds them to the stored angles, clamps the pitch and places camPivot
 * at a rotated offset from the target. The first LateUpdate runs once with the start values,
 * places mainCam, copies the pivot pose into both helper transforms and then stops. After that,
 * LateUpdate runs only between OnBeginDrag and OnEndDrag. OnEndDrag stores the final pose and can
 * snap the yaw back to camSnapHelper, while CamSwitch rebuilds the pivot pose at once with new
 * distances.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
 
public class CamDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
	public Transform target;
    public Transform mainCam;
    public Transform camRigT;
	public Transform camSnapHelper;
	public Transform camPivot;
	public Transform lastCam1PivotPosRotHelper;
	public float distance;
	public float distanceUp;
	public float xSpeed;
	public float ySpeed;
 
    public float yMinLimit;
    public float yMaxLimit;

	public float smoothTime;
 
	private float rotationYAxis = 0.0f;
	private float rotationXAxis = 0.0f;
 
	private float velocityX = 0.0f;
	private float velocityY = 0.0f;
 
	/// <summary>
	/// Gates LateUpdate; it starts true so the one-time initial placement can run.
	/// </summary>
	private bool drag = true;

	public bool yInvert = false;

	/// <summary>
	/// The start X value becomes the first frame's yaw velocity, so the pivot begins at camRigT's
	/// local yaw offset from this object's own yaw.
	/// </summary>
	public float cameraPosRotAtStartX = 0f, cameraPosRotAtStartY = 0f;
	private bool updateCameraOnceAtStart = true;

	public float camYDownUpEffectValue = 0f;
	public float camBehindVehicleSnapDistance;

	void Start () {

		Vector3 angles = transform.eulerAngles;
		rotationYAxis = angles.y;
		rotationXAxis = angles.x;

		// Added to rotationYAxis on the first LateUpdate, not assigned to it.
		cameraPosRotAtStartX = camRigT.localEulerAngles.y;
	}
 
	void Update() {
		// Zeroing on release stops leftover velocity from being added by a later CamSwitch or
		// CamSnap, which both add velocityX and velocityY.
		if(Input.GetMouseButtonUp(0)) {
			velocityX = 0f;
			velocityY = 0f;
		}
	}
	 
	void LateUpdate () { 
		if(!drag) return;
		if(updateCameraOnceAtStart) {
			velocityX = cameraPosRotAtStartX;
			velocityY = cameraPosRotAtStartY;
		}

		rotationYAxis += velocityX;
        rotationXAxis -= velocityY;
        // Pitch is clamped but yaw is not, so yaw can grow without bound over many turns.
        rotationXAxis = ClampAngle (rotationXAxis, yMinLimit, yMaxLimit);
		Quaternion rotation = Quaternion.Euler(rotationXAxis, rotationYAxis, 0);
 
		Vector3 negDistance = new Vector3 (0.0f, distanceUp, -distance);
		// The offset (0, distanceUp, -distance) is rotated, then moved to the target; with no
		// rotation, distance 5 and distanceUp 2, the pivot sits at target + (0, 2, -5).
		Vector3 position = rotation * negDistance + target.position;
 
		camPivot.transform.rotation = rotation;
		camPivot.transform.position = position;
 
		// Lerp clamps its factor to 1; at deltaTime 0.02 and smoothTime 5 the factor is 0.1, so
		// 90% of the velocity is kept each frame.
		velocityX = Mathf.Lerp(velocityX, 0, Time.deltaTime * smoothTime);
		velocityY = Mathf.Lerp(velocityY, 0, Time.deltaTime * smoothTime);

		// Da kamera nicht an die vorgegebene Position flackert
		if(updateCameraOnceAtStart) {
			drag = false;
			velocityX = 0f;
			velocityY = 0f;
			mainCam.transform.position = new Vector3(camPivot.transform.position.x, camPivot.transform.position.y - camYDownUpEffectValue, camPivot.transform.position.z);

			camSnapHelper.transform.rotation = camPivot.transform.rotation;
			camSnapHelper.transform.position = camPivot.transform.position;

			lastCam1PivotPosRotHelper.rotation = camPivot.transform.rotation;
			lastCam1PivotPosRotHelper.position = camPivot.transform.position;

			updateCameraOnceAtStart = false;
		}
	}
	 
	/// <summary>
	/// Wraps by one 360 step at most, then clamps; 370 becomes 10 before clamping, while 730
	/// becomes 370 and depends on the clamp alone.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max) {
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp (angle, min, max);
	}

	public void OnBeginDrag (PointerEventData pointerEventData)
	{
		// Yaw continues from the last stored pivot pose, including one set by a snap or CamSwitch;
		// pitch keeps its current value.
		Vector3 angles = lastCam1PivotPosRotHelper.transform.eulerAngles;
		rotationYAxis = angles.y;
		drag = true;
	}

	public void OnDrag (PointerEventData pointerEventData)
	{
		velocityX += pointerEventData.delta.x * 0.3f; // * 0.3 FOR WEBGL OTHERWISE SEMI JERKY MOTION!
		if(yInvert)
			velocityY -= pointerEventData.delta.y * 0.2f;
		else
			velocityY += pointerEventData.delta.y * 0.2f;
	}
	public void OnEndDrag (PointerEventData pointerEventData)
	{
		drag = false;

		lastCam1PivotPosRotHelper.rotation = camPivot.transform.rotation;
		lastCam1PivotPosRotHelper.position = camPivot.transform.position;


		// DeltaAngle returns the signed shortest difference in -180..180; a helper yaw of 350 and
		// a pivot yaw of 10 give 20, which snaps when camBehindVehicleSnapDistance is above 20.
		float camAngleToCheck = Mathf.DeltaAngle(camSnapHelper.transform.localEulerAngles.y, camPivot.transform.localEulerAngles.y);
		if(Mathf.Abs(camAngleToCheck) < camBehindVehicleSnapDistance) {
			Vector3 angles = camSnapHelper.transform.eulerAngles;
			rotationYAxis = angles.y;
			// Passes the current distances, so only the yaw changes, plus any velocity not yet
			// cleared.
			CamSnap(distance, distanceUp);
		}
	}

	/// <summary>
	/// Public entry point that repositions the pivot at once with new distances, starting from the
	/// last stored yaw and keeping the stored pose in step.
	/// </summary>
	public void CamSwitch(float nDistance, float nDistanceUp) {
		Vector3 angles = lastCam1PivotPosRotHelper.transform.eulerAngles;
		rotationYAxis = angles.y;

		distance = nDistance;
		distanceUp = nDistanceUp;

		rotationYAxis += velocityX;
        rotationXAxis -= velocityY;
        rotationXAxis = ClampAngle (rotationXAxis, yMinLimit, yMaxLimit);
		Quaternion rotation = Quaternion.Euler(rotationXAxis, rotationYAxis, 0);
 
		Vector3 negDistance = new Vector3 (0.0f, distanceUp, -distance);
		Vector3 position = rotation * negDistance + target.position;
 
		camPivot.transform.rotation = rotation;
		camPivot.transform.position = position;

		lastCam1PivotPosRotHelper.rotation = camPivot.transform.rotation;
		lastCam1PivotPosRotHelper.position = camPivot.transform.position;
	}

	private void CamSnap(float nDistance, float nDistanceUp) {
		distance = nDistance;
		distanceUp = nDistanceUp;

		rotationYAxis += velocityX;
        rotationXAxis -= velocityY;
        rotationXAxis = ClampAngle (rotationXAxis, yMinLimit, yMaxLimit);
		Quaternion rotation = Quaternion.Euler(rotationXAxis, rotationYAxis, 0);
 

		Vector3 negDistance = new Vector3 (0.0f, distanceUp, -distance);
		Vector3 position = rotation * negDistance + target.position;
 
		camPivot.transform.rotation = rotation;
		camPivot.transform.position = position;

		lastCam1PivotPosRotHelper.rotation = camPivot.transform.rotation;
		lastCam1PivotPosRotHelper.position = camPivot.transform.position;
	}
}
