/*
 * Highlights a parking zone's road marking and sets the vehicle's
 * WheelDrive.vehicleInsideParkingZone flag from enter and exit counts that ParkingZoneDetectors
 * triggers feed into Check, and bobs a guide arrow up and down each frame.
 */
using UnityEngine;

public class ParkingZone : MonoBehaviour {

	public GameObject roadSurfaceMarkingObj;
	public Material parkingZoneDefault;
	public Material parkingZoneHighlight;
	public bool detectorInside;
	public int enterCounter;
	public int exitCounter;
	public Transform arrowTransform;
	public int insideEnterCounter;
	public int insideExitCounter;

	public float floatSpan;
	public float floatSpeed;
	private Vector3 floatStart;

	void Start () {
		floatStart = arrowTransform.position;
	}

	public void Check (GameObject go)
	{

		// Equal counts mean every outer-detector enter has a matching exit, so both reset to zero.
		if(enterCounter == exitCounter)
		{
			enterCounter = 0;
			exitCounter = 0;
		}

		if(detectorInside)
		{
			arrowTransform.gameObject.SetActive(false);
			// With the inside detector occupied, balanced outer counts mean nothing still overlaps
			// an outer detector.
			if(enterCounter == exitCounter)
			{
				roadSurfaceMarkingObj.GetComponent<Renderer>().material = parkingZoneHighlight;
                go.transform.parent.parent.GetComponent<WheelDrive>().vehicleInsideParkingZone = true;
			}
			else
			{
				go.transform.parent.parent.GetComponent<WheelDrive>().vehicleInsideParkingZone = false;
				roadSurfaceMarkingObj.GetComponent<Renderer>().material = parkingZoneDefault;
			}
		}

		if(insideEnterCounter == insideExitCounter)
		{
			// center arrow
			arrowTransform.gameObject.SetActive(true);
		}
	}

	void Update ()
	{
		Vector3 temp = arrowTransform.position;
		// The sine keeps the arrow between floatStart.y minus and plus half of floatSpan; a span
		// of 2 moves it from y-1 to y+1.
		temp.y = floatStart.y + Mathf.Sin(Time.time * floatSpeed) * floatSpan / 2;
		arrowTransform.position = temp;
	}
}
