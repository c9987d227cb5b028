/*
 * Each frame, sets the box collider object's local yaw to the trailer's local yaw minus the
 * truck's, keeping its x and z. PlayContr.Awake assigns both transforms.
 */
using UnityEngine;

public class TruckColliderCorrection : MonoBehaviour
{
    public Transform truckT;
    public Transform truckBoxColliderGObj;

    void Update ()
    {
        truckBoxColliderGObj.localEulerAngles = new Vector3 (truckBoxColliderGObj.localEulerAngles.x, this.transform.localEulerAngles.y - truckT.localEulerAngles.y, truckBoxColliderGObj.localEulerAngles.z);
    }
}
