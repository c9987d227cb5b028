/*
 * Drives a WheelCollider vehicle from input flags (gas, brake, steering, steeringRot) that other
 * code sets on it. Update turns steering input into a wheel angle and eases that angle back to
 * zero while the car rolls with no steering. FixedUpdate turns the flags into motor torque or
 * direct forces, applies angle and torque per axle, and copies wheel poses to the visible meshes.
 * It also reports a finished park to PlayContr when the car stops inside a parking zone.
 * OnTriggerEnter treats any trigger other than a parking zone as a crash, playing a sound picked
 * by forward speed, freezing the body and ending the run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// FixedUpdate uses this to pick which axles get motor torque.
/// </summary>
[System.Serializable]
public enum DriveType
{
    RearWheelDrive,
    FrontWheelDrive,
    AllWheelDrive
}

// Vehicle script for the car.
public class WheelDrive : MonoBehaviour
{
    // Maximum steering angle of the wheels.
    [Tooltip("Maximum steering angle of the wheels")]
    public float maxAngle = 30f;

    // Maximum torque applied to the driving wheels.
    [Tooltip("Maximum torque applied to the driving wheels")]
    public float maxTorque = 300f;

    // Maximum brake torque applied to the driving wheels.
    [Tooltip("Maximum brake torque applied to the driving wheels")]
    public float brakeTorque = 30000f;

    // The vehicle's drive type: rear-wheels drive, front-wheels drive or all-wheels drive.
    [Tooltip("The vehicle's drive type: rear-wheels drive, front-wheels drive or all-wheels drive.")]
    public DriveType driveType;

    // The vehicle's speed when the physics engine can use different amount of sub-steps (in m/s).
    [Tooltip("The vehicle's speed when the physics engine can use different amount of sub-steps (in m/s).")]
    public float criticalSpeed = 5f;

    // Simulation sub-steps when the speed is above critical.
    [Tooltip("Simulation sub-steps when the speed is above critical.")]
    public int stepsBelow = 5;

    // Simulation sub-steps when the speed is below critical.
    [Tooltip("Simulation sub-steps when the speed is below critical.")]
    public int stepsAbove = 1;

    /// <summary>
    /// Collected from children in Start. FixedUpdate treats positive local z as the front axle and
    /// negative z as the rear.
    /// </summary>
    private WheelCollider[] m_Wheels;

    public PlayContr playContr;
    public bool suspesionPartsExists = false;
    public GameObject suspensionPartFL;
    public GameObject suspensionPartFR;
    public string automaticTransmissionMode;
    public bool autoGearShift = false;
    public bool isTruck = false;
    public bool isTrailer = false;
    public Rigidbody trailerJointRb;
    public bool brake = false;
    public bool gas = false;
    public bool steering = false;
    public float steeringRot = 0f;
    public float angle;
    public Rigidbody rigidB;
    public bool isMoving;
    public float horStep;
    /// <summary>
    /// Scales maxTorque and is fixed at 1 here, so torque is plus or minus maxTorque.
    /// </summary>
    private float accel = 1;
    public float carForwardBackwardWaitTimerMax;
    public float carForwardBackwardWaitTimerStep;
    /// <summary>
    /// Without automatic gears, these timers delay torque after a change of direction. Each starts
    /// at 1, so the first drive is not delayed when the max is 1 or less.
    /// </summary>
    private float carForwardWaitTimer = 1f;
    private float carBackwardWaitTimer = 1f;
    public bool vehicleInsideParkingZone = false;
    public float gasAndBrakeForceMultiplier;
    public List<GameObject> truckFakeWheels = new List<GameObject>();

    /// <summary>
    /// Only the first crash trigger plays a crash sound.
    /// </summary>
    private bool vechileCrashSoundOnlyOnce = true;

    private void Start()
    {
        rigidB = GetComponent<Rigidbody>();
        m_Wheels = GetComponentsInChildren<WheelCollider>();
    }

    private void Update()
    {
        if (steering)
        {
            angle = maxAngle * steeringRot;
        }

        // Below 0.1 m/s and 0.1 rad/s (squared magnitudes under 0.01) the car counts as stopped.
        if (rigidB.velocity.sqrMagnitude < 0.01f && rigidB.angularVelocity.sqrMagnitude < 0.01f)
        {
            isMoving = false;
        }
        else
        {
            isMoving = true;
        }

        // With no steering input, the angle moves toward zero at a rate set by squared speed, and
        // it stops at zero rather than crossing it. For example, at 2 m/s with horStep 5 and a
        // 0.02 s frame, it moves 4 × 5 × 0.02 = 0.4 degrees.
        if (isMoving && !steering)
        {
            if (angle < 0)
            {
                angle += rigidB.velocity.sqrMagnitude * horStep * Time.deltaTime;
                if (angle > 0)
                {
                    angle = 0;
                }
            }

            if (angle > 0)
            {
                angle -= rigidB.velocity.sqrMagnitude * horStep * Time.deltaTime;
                if (angle < 0)
                {
                    angle = 0;
                }
            }
        }
    }

    private void FixedUpdate()
    {
        // Unity applies this sub-step setting to the whole vehicle, so calling it on one wheel is
        // enough.
        m_Wheels[0].ConfigureVehicleSubsteps(criticalSpeed, stepsBelow, stepsAbove);

        float thrustTorque = 0f;
        // Stays 0 in this method, so the rear wheels' brake torque is cleared every step.
        float handBrake = 0f;

        if (gas)
        {
            // Automatic mode sets torque from the transmission mode string. Any mode other than
            // "drive" or "reverse" gives no torque.
            if (autoGearShift)
            {
                if (automaticTransmissionMode == "drive")
                {
                    thrustTorque = maxTorque * accel;
                }

                if (automaticTransmissionMode == "reverse")
                {
                    thrustTorque = maxTorque * -accel;
                }
            }
            else
            {
                // Manual gas while rolling forward waits until carForwardWaitTimer reaches its
                // max, then gives full torque and resets the backward timer. For example, with max
                // 1 and step 2, that is 0.5 s after a reset. When the car is not rolling forward,
                // a forward force is pushed instead.
                if (transform.InverseTransformDirection(rigidB.velocity).z > 0f)
                {
                    if (carForwardWaitTimer >= carForwardBackwardWaitTimerMax)
                    {
                        thrustTorque = maxTorque * accel;
                        carBackwardWaitTimer = 0f;
                    }
                    else
                    {
                        carForwardWaitTimer += carForwardBackwardWaitTimerStep * Time.deltaTime;
                    }

                }
                else
                {
                    AddGasAndBrakeForceForVehicleStop(true);
                }
            }
        }

        // Brake runs after gas, so with both pressed its reverse torque replaces the forward
        // torque.
        if (brake)
        {
            Vector3 localVelo = transform.InverseTransformDirection(rigidB.velocity);

            // Automatic mode pushes against the motion, and inside ±0.1 m/s it sets velocity and
            // spin to zero, which stops the car dead.
            if (autoGearShift)
            {
                if (localVelo.z > 0.1)
                {
                    AddGasAndBrakeForceForVehicleStop(false);
                }
                else if (localVelo.z < -0.1)
                {
                    AddGasAndBrakeForceForVehicleStop(true);
                }
                else
                {
                    rigidB.velocity = Vector3.zero;
                    rigidB.angularVelocity = Vector3.zero;
                }
            }
            else
            {
                // Manual mode pushes backward while moving forward. Once not moving forward, it
                // gives reverse torque after the backward timer fills, and resets the forward
                // timer so the next forward drive waits again.
                if (localVelo.z > 0f)
                {
                    AddGasAndBrakeForceForVehicleStop(false);
                }
                else
                {
                    if (carBackwardWaitTimer >= carForwardBackwardWaitTimerMax)
                    {
                        thrustTorque = maxTorque * -accel;
                        carForwardWaitTimer = 0f;
                    }
                    else
                    {
                        carBackwardWaitTimer += carForwardBackwardWaitTimerStep * Time.deltaTime;
                    }
                }
            }
        }

        foreach (WheelCollider wheel in m_Wheels)
        {
            if (wheel.transform.localPosition.z > 0)
            {
                wheel.steerAngle = angle;

                if (suspesionPartsExists == true)
                {
                        suspensionPartFL.transform.localEulerAngles = new Vector3(suspensionPartFL.transform.localEulerAngles.x, suspensionPartFL.transform.localEulerAngles.y, angle);

                        suspensionPartFR.transform.localEulerAngles = new Vector3(suspensionPartFR.transform.localEulerAngles.x, suspensionPartFR.transform.localEulerAngles.y, angle);
                }
            }

            if (wheel.transform.localPosition.z < 0)
            {
                wheel.brakeTorque = handBrake;
            }

            // A wheel at exactly local z 0 counts as front for torque but gets no steering.
            if (wheel.transform.localPosition.z < 0 && driveType != DriveType.FrontWheelDrive)
            {
                wheel.motorTorque = thrustTorque;
            }

            if (wheel.transform.localPosition.z >= 0 && driveType != DriveType.RearWheelDrive)
            {
                wheel.motorTorque = thrustTorque;
            }

            // Visual wheels are the first child of each collider. They are moved only while the
            // game is running.
            if (playContr.gameRunning == true)
            {
                Quaternion quat;
                Vector3 pos;
                wheel.GetWorldPose(out pos, out quat);
                Transform wheelTransform = wheel.transform.GetChild(0);

                wheelTransform.position = pos;
                wheelTransform.rotation = quat;


                if (isTruck)
                {
                    // Every fake wheel is rewritten for each real wheel, so it ends up with the
                    // last wheel's pose. Only the x and w parts of its rotation against the vehicle,
                    // the turn about the axle, are kept.
                    for (int i = 0; i < truckFakeWheels.Count; i++)
                    {
                        Quaternion quatLocal = wheelTransform.localRotation;
                        quatLocal.y = 0;
                        quatLocal.z = 0;
                        truckFakeWheels[i].transform.localRotation = quatLocal;
                    }
                }
            }
        }

        // Fires once per entry into a zone, because the flag is cleared here. Stopping the game
        // also keeps the visual wheels still.
        if (vehicleInsideParkingZone && !isMoving)
        {
            // Parked success
            if (SoundManager.instance != null)
            {
                SoundManager.instance.Play("parked");
            }

            playContr.gameRunning = false;

            vehicleInsideParkingZone = false;

            playContr.NextParkingZone();
        }

    }

    /// <summary>
    /// Trailers and parking-zone triggers are ignored. Every other trigger freezes the body and
    /// ends the run, even after the crash sound has played.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if (isTrailer)
        {
            return;
        }

        if (other.CompareTag("ParkingZoneDefinite") || other.CompareTag("ParkingZoneRandom"))
        {
            return;
        }

        if (vechileCrashSoundOnlyOnce)
        {
            Vector3 localVelo = transform.InverseTransformDirection(rigidB.velocity);
            float localForwardValue = Mathf.Abs(localVelo.z);


            // Speed bands are open at both ends, so a forward speed of exactly 0, 3 or 6 m/s plays
            // no crash sound.
            bool randomBool = UnityEngine.Random.Range(0, 2) == 0;
            if (localForwardValue > 0 && localForwardValue < 3)
            {
                if (SoundManager.instance != null)
                {
                    if (randomBool == true)
                    {
                        SoundManager.instance.Play("carhit0");
                    }
                    else
                    {
                        SoundManager.instance.Play("carhit3");
                    }
                }
            }

            if (localForwardValue > 3 && localForwardValue < 6)
            {
                if (SoundManager.instance != null)
                {
                    if (randomBool == true)
                    {
                        SoundManager.instance.Play("carhit1");
                    }
                    else
                    {
                        SoundManager.instance.Play("carhit2");
                    }

                    SoundManager.instance.Play("glassbreak");

                }
            }

            if (localForwardValue > 6)
            {

                if (SoundManager.instance != null)
                {
                    SoundManager.instance.Play("carhit4");
                    SoundManager.instance.Play("glassbreak");
                }
            }

            vechileCrashSoundOnlyOnce = false;
        }

        rigidB.isKinematic = true;
        playContr.GameRunningEnded();
    }

    private void RestartLevelTest()
    {
        SceneManager.LoadScene("Play");
    }

    /// <summary>
    /// Pushes along the car's local forward or back axis. Being called from FixedUpdate, it pushes
    /// again on every physics step while the condition holds.
    /// </summary>
    private void AddGasAndBrakeForceForVehicleStop(bool forward)
    {
        if (forward == true)
        {
            rigidB.AddRelativeForce(Vector3.forward * gasAndBrakeForceMultiplier);
        }
        else
        {
            rigidB.AddRelativeForce(Vector3.back * gasAndBrakeForceMultiplier);
        }
    }
}
