/*
 * Drives one spawned platform: each frame it may spin the rigidbody about Y, and it walks a list
 * of waypoint behaviors. For each behavior it picks the next index, waits that behavior's delay,
 * then moves at its speed until it lands exactly on the waypoint. PlatformLevelContr sets the
 * fields after instantiation, and Start reads them to place the platform and arm the first
 * waypoint choice.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlatformContr : MonoBehaviour {

	private Transform myTransform;
	private Rigidbody rigidB;
	public bool movePlatform = false;
	private bool platformCheckDelay = false;

	public bool platformRotate = false;
	public float platformRotateSpeed = 0;
	public float platformRotateClockwise = 1;
	public float rotatePlatformAtStart = 0;

	public Vector3 platformStartPos = Vector3.zero;
	public bool platformOriginChange = false;
	public Vector3 platformOrigin = Vector3.zero;
	public GameObject instantiatedPlatformParts;

	private bool rewind = false;
	public bool stopAtEnd = false;
	public bool closedPath = false;

	public List<PlatformBehavior> platformBehaviors = new List<PlatformBehavior>();

	/// <summary>
	/// -1 so the first increment selects index 0.
	/// </summary>
	private int counter = -1;

	void Awake ()
	{
		myTransform = transform;
		rigidB = GetComponent<Rigidbody>();
	}

	void Start ()
	{
		if(!Mathf.Approximately(rotatePlatformAtStart, 0))
		{
			instantiatedPlatformParts.transform.Rotate(0, rotatePlatformAtStart, 0);
		}

		myTransform.position = platformStartPos;
		if(platformOriginChange)
		{
			instantiatedPlatformParts.transform.position = platformOrigin;
		}

		if(platformBehaviors.Count > 0)
		{
			// Arms waypoint selection in Update; with no behaviors the platform never moves.
			platformCheckDelay = true;
		}
	}

	void Update ()
	{
		if(platformRotate)
		{
			RotatePlatform();
		}

		if(platformCheckDelay)
		{
			// Two waypoints cycle 0,1,0,1: at the last index rewind turns on and steps back, and
			// at 0 it turns off; closedPath instead wraps to -1 so the increment returns to 0.
			if(counter == 0)
			{
				rewind = false;
			}
			// Check if we are at the last waypoint
			if(counter == platformBehaviors.Count - 1)
			{
				if(stopAtEnd)
				{
					// platformCheckDelay stays set, so every later frame returns here and the
					// platform stays at its last waypoint.
					return;
				}
				if(closedPath)
				{
					counter = -1;
				}
				else
				{
					rewind = true;
				}
			}

			if(rewind)
			{
				counter--;
			}

			else
			{
				counter++;
			}

			// Check if we need to use a delay
			if(Mathf.Approximately(platformBehaviors[counter].delay, 0))
			{
				movePlatform = true;
			}

			else
			{
				Invoke ("PlatformDelay", platformBehaviors[counter].delay);
			}

			platformCheckDelay = false;
		}

		if(movePlatform)
		{
			// MoveTowards returns the target exactly once it is within one step, so exact equality
			// ends the leg.
			if(myTransform.position.x == platformBehaviors[counter].waypoint.x)
			{
				if(myTransform.position.y == platformBehaviors[counter].waypoint.y)
				{
					if(myTransform.position.z == platformBehaviors[counter].waypoint.z)
					{
						movePlatform = false;

						// A single behavior is travelled once and is not re-armed.
						if(platformBehaviors.Count != 1)
						{
							platformCheckDelay = true;
						}
					}
				}
			}
		}

		MovePlatform();
	}

	void FixedUpdate ()
	{
	}

	void MovePlatform ()
	{
		if(movePlatform)
		{
			// speed is distance per second; speed 1 at 0.02 s per frame moves 0.02 units.
			float step = platformBehaviors[counter].speed * Time.smoothDeltaTime;
			rigidB.position = Vector3.MoveTowards(rigidB.position, platformBehaviors[counter].waypoint, step);
		}
	}

	void RotatePlatform ()
	{
		// platformRotateClockwise acts as a sign: a speed of 10 with -1 turns -10 degrees per
		// second.
		Quaternion deltaRotation = Quaternion.Euler(0, Time.smoothDeltaTime * platformRotateSpeed * platformRotateClockwise, 0);
		rigidB.MoveRotation(rigidB.rotation * deltaRotation);
	}

	void PlatformDelay ()
	{
		movePlatform = true;
	}

	public void AddPlatformBehavior (Vector3 setWaypoint, float setDuration, float setDelay)
	{
		PlatformBehavior pb = new PlatformBehavior();
		pb.waypoint = setWaypoint;
		pb.speed = setDuration;
		pb.delay = setDelay;
		platformBehaviors.Add(pb);
	}

	void OnTriggerEnter (Collider other)
	{
		// Any trigger contact halts movement and spinning and makes the rigidbody kinematic.
		rigidB.isKinematic = true;
		movePlatform = false;
		platformRotate = false;
	}

	public class PlatformBehavior
	{
		public Vector3 waypoint { get; set; }
		public float speed { get; set; }
		public float delay { get; set; }
	}
}
