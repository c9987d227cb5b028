/*
 * Passes every trigger that enters the trailer to the truck's WheelDrive.OnTriggerEnter, so
 * trailer hits count as truck hits. PlayContr.Awake sets the truck references.
 */
using UnityEngine;

public class TruckTrailerCrashCheck : MonoBehaviour
{
    public WheelDrive truckWheelDrive;
    public Rigidbody rb;
    public Rigidbody truckRigidbody;

	void Start ()
	{
	    rb = GetComponent<Rigidbody> ();
	}

	void OnTriggerEnter (Collider other)
	{
	    truckWheelDrive.OnTriggerEnter (other);
	}
}
