/*
 * Counts enters and exits of colliders tagged PlayerCollider on one parking-zone detector, routing
 * the "inside" detector to the inside counters and any other detector to the outer ones, then
 * calls Check with the collider's object.
 */
using UnityEngine;

public class ParkingZoneDetectors : MonoBehaviour {

	public ParkingZone parkingZone;
	public string detector;

	void OnTriggerEnter (Collider other)
	{
		if(!other.CompareTag("PlayerCollider")){return;}
		if(detector == "inside")
		{
			parkingZone.detectorInside = true;
			parkingZone.insideEnterCounter++;
		}

		else
		{
			parkingZone.enterCounter++;
		}

		parkingZone.Check (other.gameObject);
	}

	void OnTriggerExit (Collider other)
	{

		if(!other.CompareTag("PlayerCollider")){return;}
        if (detector == "inside")
		{
			parkingZone.detectorInside = false;
			parkingZone.insideExitCounter++;
		}

		else
		{
			parkingZone.exitCounter++;
		}
        parkingZone.Check (other.gameObject);

    }
}
