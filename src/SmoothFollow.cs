/*
 * Moves the camera each physics step. It lerps toward target while looking at lookTarget, and once
 * gameRunningEnded is set (by PlayContr on finish or crash) it orbits lookTarget about the
 * vertical axis instead.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {

	public Transform target;
	public Transform lookTarget;
	public float followSpeed;
	public bool gameRunningEnded;
	public float gameRunningEndedCamRotSpeed;

	void FixedUpdate () {
		if (gameRunningEnded) {
			transform.RotateAround (lookTarget.transform.position, -Vector3.up, gameRunningEndedCamRotSpeed * Time.deltaTime);
		} else {
			// The factor is deltaTime*followSpeed. For example, 0.02*5 = 0.1 closes 10% of the gap
			// per step, and a factor of 1 or more snaps to the target.
			transform.position = Vector3.Lerp (this.gameObject.transform.position, target.transform.position, Time.deltaTime * followSpeed);
			transform.LookAt (lookTarget);
		}
	}
}
