/*
 * Sets up and runs one parking level. Awake loads the level, sorts the direct children of
 * instantiatedGameObjects by tag, and wires the player vehicle to the cameras, the game manager
 * and any trailer. FillParkingSpacesAtStart then puts a random static vehicle on every parking
 * slot, hides all zones and reveals the first one. Each NextParkingZone call hides the finished
 * zone, reveals the next and shows the preview camera. After the last zone it saves progress in
 * ObscuredPrefs and tells gameManager the level is over. fillParkingSpacesCounter is the shared
 * index into parkingZonesNew used by FillParkingSpaces, NextParkingZone and
 * ShowCamNextParkingZone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class PlayContr : MonoBehaviour {

	public LevelContr levelContr;
	public GameManager gameManager;
	public CamDrag panelCameraDrag;
	public GameObject camRig;
	public GameObject camSnapHelper;

	// FAKE LEVELS
	public int maxEmptyParkingSpaces;

	// PARKING SPACE
	private Transform vehicleStartT;
	public GameObject instantiatedGameObjects;
	public List<GameObject> vehiclesStaticForParkingSpaces;
	/// <summary>
	/// Index of the zone currently in play. When it reaches parkingZonesNew.Count, the level is
	/// complete.
	/// </summary>
	private int fillParkingSpacesCounter = 0;
	/// <summary>
	/// Number of definite-zone vehicles hidden so far, which is also the index of the next one to
	/// hide.
	/// </summary>
	private int tempVehiclesAtParkingZonesDefiniteCounter = 0;
	public float vehicleRotOnParkingSpaceMin;
	public float vehicleRotOnParkingSpaceMax;
	/// <summary>
	/// Parked vehicles are shifted along their own forward axis by a random amount within plus or
	/// minus this value.
	/// </summary>
	public float vehicleForwardOnParkingSpace;

	// FADING
	public SceneFading fadingObj;

	// GAME
	public GameObject steeringWheelObj;
	public GameObject gasObj;
	public GameObject brakeObj;
	/// <summary>
	/// Set in Awake and required by FillParkingSpacesAtStart, GetRandomVehicle and
	/// ShowCamNextParkingZone, so a child tagged "Player" must exist.
	/// </summary>
	private GameObject tmpPlayerVehicleObjHolder;
	private Rigidbody vehicleControllerRb;
	public bool gameRunning = true;

	// LEVELS
	List<ParkingZone> parkingZonesNew = new List<ParkingZone> ();
	private List<GameObject> parkingSpaces = new List<GameObject>();
	/// <summary>
	/// Vehicles on slots that share x/z with a definite zone. They are hidden one at a time, in
	/// creation order, as each definite zone comes into play.
	/// </summary>
	public List<GameObject> tempVehiclesAtParkingZonesDefinite = new List<GameObject>();
	/// <summary>
	/// Vehicles on all other slots, each parented to its slot so a random zone can copy the slot's
	/// transform. An entry is removed when a zone takes its slot.
	/// </summary>
	public List<GameObject> tempVehiclesAtParkingSpaces = new List<GameObject> ();

	// TEMP
	private List<int> randomVehicle = new List<int> ();

	// CHECKPOINT CAM
	public GameObject mainCam;
	public GameObject camShowNextParkingZoneObj;
	public CNextPZ camNextPZScr;

	// TARGET FPS
	private int targetFrameRate = 60;

	// BILLBOARD
	public Texture2D[] billboardTexs;
	List<GameObject> billboards = new List<GameObject>();

	List<GameObject> environmentShadowObjs = new List<GameObject> ();

	/// <summary>
	/// The strings "definite" and "random" are compared literally elsewhere, so no other value is
	/// ever acted on.
	/// </summary>
	public class ParkingZone
	{
		public GameObject pZoneObj { get; set; }
		public string definiteOrRandom { get; set; }
	}

	private void Awake ()
	{
		// Enabled so that SceneFadeIn, invoked from Start, has an active object to run on.
		fadingObj.gameObject.SetActive (true);

		levelContr.LoadLevel();

		// Objects from the scene
		foreach (Transform child in instantiatedGameObjects.transform) {
			
			// Bilboards
			if (child.CompareTag ("Billboard")) {
				billboards.Add (child.gameObject);
			}
			
			// Player Vehicle
			if (child.CompareTag ("Player")) {
				// The player's starting slot is found by comparing against this transform.
				vehicleStartT = child.gameObject.transform;
				tmpPlayerVehicleObjHolder = child.gameObject;

				tmpPlayerVehicleObjHolder.GetComponent<WheelDrive> ().playContr = gameObject.GetComponent<PlayContr> ();

				WheelDrive wheelDrive = (WheelDrive)tmpPlayerVehicleObjHolder.GetComponent (typeof(WheelDrive));
				gameManager.wheelDrive = wheelDrive;

				// Camera
				this.mainCam.GetComponent<SmoothFollow> ().lookTarget = tmpPlayerVehicleObjHolder.transform;
				panelCameraDrag.target = child.gameObject.transform;
				camRig.transform.parent = child.gameObject.transform;
				// Keeps the rig's own x and z angles but takes the vehicle's local yaw, so the
				// camera starts out facing the way the vehicle does.
				camRig.transform.localEulerAngles = new Vector3 (camRig.transform.localEulerAngles.x, child.gameObject.transform.localEulerAngles.y, camRig.transform.localEulerAngles.z);
			}

			// Trailer Vehicle
			if (child.CompareTag ("TruckTrailer") && tmpPlayerVehicleObjHolder != null) {
				
				// Add Wheels to the Fake Array, so the rotation of the truck wheels will be linked to the trailer
				WheelDrive wDScript = tmpPlayerVehicleObjHolder.GetComponent<WheelDrive> ();
				// Children 1 to 4 of the trailer are taken as its wheels, so it needs at least
				// five children. The trailer is only wired if the player child comes earlier in
				// sibling order.
				wDScript.truckFakeWheels.Add (child.gameObject.transform.GetChild (1).gameObject);
				wDScript.truckFakeWheels.Add (child.gameObject.transform.GetChild (2).gameObject);
				wDScript.truckFakeWheels.Add (child.gameObject.transform.GetChild (3).gameObject);
				wDScript.truckFakeWheels.Add (child.gameObject.transform.GetChild (4).gameObject);

				HingeJoint hinge = (HingeJoint)child.gameObject.GetComponent (typeof(HingeJoint));
				hinge.connectedBody = wDScript.trailerJointRb;

				TruckTrailerCrashCheck tTCCheck = (TruckTrailerCrashCheck)child.gameObject.GetComponent (typeof(TruckTrailerCrashCheck));
				tTCCheck.truckRigidbody = tmpPlayerVehicleObjHolder.GetComponent<Rigidbody> ();
				tTCCheck.truckWheelDrive = wDScript;

				// Looks two levels down the player hierarchy for "BoxTruckTrailer". The flag
				// breaks the outer loop after the first match.
				bool tmpBool = false;
				foreach (Transform child1 in tmpPlayerVehicleObjHolder.transform) {
					foreach (Transform child2 in child1) {
						if (child2.name == "BoxTruckTrailer") {
							TruckColliderCorrection tCScr = (TruckColliderCorrection)child.gameObject.GetComponent (typeof(TruckColliderCorrection));
							tCScr.truckT = tmpPlayerVehicleObjHolder.transform;
							tCScr.truckBoxColliderGObj = child2.gameObject.transform;
							tmpBool = true;
							break;
						}

					}
					if (tmpBool) {
						break;
					}
				}

			}

			// Parking Zones
			if (child.CompareTag ("ParkingZoneDefinite")) {
				// Zones are appended in sibling order, and that order is the order they are played
				// in.
				parkingZonesNew.Add (new ParkingZone () {
					pZoneObj = child.gameObject,
					definiteOrRandom = "definite",
				});
			}
			if (child.CompareTag ("ParkingZoneRandom")) {
				parkingZonesNew.Add (new ParkingZone () {
					pZoneObj = child.gameObject,
					definiteOrRandom = "random",
				});
			}
				
			// Parking Spaces
			if (child.CompareTag ("ParkingSpaces")) {
				parkingSpaces.Add (child.gameObject);
			}
		}

		// Runs after the scan because it needs vehicleStartT and the complete zone and space
		// lists.
		FillParkingSpacesAtStart ();

		// Kept so NextParkingZone can freeze the vehicle when the level ends.
		vehicleControllerRb = tmpPlayerVehicleObjHolder.GetComponent<Rigidbody> ();

		for (int i = 0; i < billboards.Count; i++) {
			// Random.Range with int bounds excludes the upper bound, so any texture index from 0
			// to Length-1 can be picked.
			billboards [i].transform.GetComponent<Renderer> ().material.mainTexture = billboardTexs [UnityEngine.Random.Range (0, billboardTexs.Length)];
		}
	}

	private void Start() {
		// The value under "nl" is read as "name|count". Only name "LevelPack1" with count 0 skips
		// the zone preview; the fade-in is invoked in every case.
		bool tmpEvaluation = true;
		string key = ObscuredPrefs.GetString("nl");
		string challengeName = key.Split('|')[0];
		ObscuredInt challengeCountCompleted = int.Parse(key.Split('|')[1]);

		if (challengeName == "LevelPack1" && challengeCountCompleted == 0) {
			tmpEvaluation = false;
		} 
		if (tmpEvaluation) {
			Invoke ("ShowCamNextParkingZone", 0.3f);
		}
		Invoke ("StartSceneFading", 0.3f);
	}

	/// <summary>
	/// Every child of every space group is a slot. The player's slot is skipped. Slots matching a
	/// definite zone go to tempVehiclesAtParkingZonesDefinite and all others to
	/// tempVehiclesAtParkingSpaces. Slots named "ParkingSpaceEmpty" still get a vehicle, but it is
	/// inactive.
	/// </summary>
	void FillParkingSpacesAtStart ()
	{
		if (parkingSpaces.Count > 0) {
			for (int i = 0; i < parkingSpaces.Count; i++) {
				foreach (Transform child in parkingSpaces[i].transform) {

					// Player Vehicle is here
					if (Mathf.Approximately (RoundFloatTwoDecimalPlaces (child.position.x), RoundFloatTwoDecimalPlaces (vehicleStartT.position.x))) {
						if (Mathf.Approximately (RoundFloatTwoDecimalPlaces (child.position.z), RoundFloatTwoDecimalPlaces (vehicleStartT.position.z))) {
							continue;
						}
					}

					bool tmpDefiniteOrRandomBool = false;
					// The loop does not break, so a match with any definite zone sets the flag.
					for (int k = 0; k < parkingZonesNew.Count; k++) {
						if (parkingZonesNew [k].definiteOrRandom == "definite") {
							Vector3 tmpPos = parkingZonesNew [k].pZoneObj.transform.position;
							if (Mathf.Approximately (RoundFloatTwoDecimalPlaces (child.position.x), RoundFloatTwoDecimalPlaces (tmpPos.x))) {
								if (Mathf.Approximately (RoundFloatTwoDecimalPlaces (child.position.z), RoundFloatTwoDecimalPlaces (tmpPos.z))) {
									tmpDefiniteOrRandomBool = true;
								}
							}
						}
					}

					int tmpRandomVehicle = GetRandomVehicle ();
					if (tmpDefiniteOrRandomBool) {
						GameObject tmpVehicleGameObject = Instantiate (vehiclesStaticForParkingSpaces[tmpRandomVehicle], child.transform.position, child.transform.rotation);
						tmpVehicleGameObject.transform.Rotate(0, VehicleRotOnParkingSpace(), 0);
						// Translate works in local space by default, so the shift follows the
						// already rotated vehicle's forward.
						tmpVehicleGameObject.transform.Translate (Vector3.forward * UnityEngine.Random.Range(-vehicleForwardOnParkingSpace, vehicleForwardOnParkingSpace));
						if (child.transform.name == "ParkingSpaceEmpty") {
							tmpVehicleGameObject.SetActive (false);
						}
						tmpVehicleGameObject.transform.parent = instantiatedGameObjects.transform;
						tempVehiclesAtParkingZonesDefinite.Add (tmpVehicleGameObject);
					} else {
						GameObject tmpVehicleGameObject = Instantiate (vehiclesStaticForParkingSpaces[tmpRandomVehicle], child.transform.position, child.transform.rotation);
						tmpVehicleGameObject.transform.Rotate(0, VehicleRotOnParkingSpace(), 0);
						tmpVehicleGameObject.transform.Translate (Vector3.forward * UnityEngine.Random.Range(-vehicleForwardOnParkingSpace, vehicleForwardOnParkingSpace));
						if (child.transform.name == "ParkingSpaceEmpty") {
							tmpVehicleGameObject.SetActive (false);
						}
						tmpVehicleGameObject.transform.parent = child.transform;
						tempVehiclesAtParkingSpaces.Add (tmpVehicleGameObject);
					}
				}
			}

			EmtpyParkingSpaces ();
		}

		// Hide all Parking Zones
		for (int i = 0; i < parkingZonesNew.Count; i++) {
			// Zones are hidden so FillParkingSpaces can reveal them one at a time. Their positions
			// were only needed for the matching above.
			parkingZonesNew[i].pZoneObj.SetActive (false);
		}

		// Reveals zone 0, so at least one zone tag must exist.
		FillParkingSpaces ();
	}

	float RoundFloatTwoDecimalPlaces (float val)
	{
		// For example, 1.236 becomes 123.6, rounds to 124, and divides back to 1.24.
		return Mathf.Round (val * 100) / 100;
	}

	void EmtpyParkingSpaces ()
	{
		// About 30% of the time, and only if at least maxEmptyParkingSpaces random-slot vehicles
		// exist, it makes that many coin flips. Each hit hides a random vehicle. Picks can repeat
		// and hidden vehicles stay in the list, so fewer may disappear.
		bool tmpGameplayBool = UnityEngine.Random.value > 0.3f;
		if (!tmpGameplayBool) {
			if (tempVehiclesAtParkingSpaces.Count >= maxEmptyParkingSpaces) {
				for (int i = 0; i < maxEmptyParkingSpaces; i++) {
					bool tmpVehicleHideBoolean = UnityEngine.Random.value > 0.5f;
					if (tmpVehicleHideBoolean) {
						int tmpRandomVehicIndex = UnityEngine.Random.Range (0, tempVehiclesAtParkingSpaces.Count);
						tempVehiclesAtParkingSpaces [tmpRandomVehicIndex].SetActive (false);
					}
				}
			}
		}
	}

	/// <summary>
	/// For a definite zone, it hides the next definite vehicle and shows the zone where it was
	/// placed. For a random zone, it moves the zone onto a random occupied slot, keeping the zone's
	/// own height, and takes that slot's rotation. That vehicle is then hidden and removed so no
	/// later zone picks it. If none remain, the random zone stays hidden.
	/// </summary>
	void FillParkingSpaces ()
	{
		if (parkingZonesNew [fillParkingSpacesCounter].definiteOrRandom == "definite") {
			if (tempVehiclesAtParkingZonesDefinite.Count > 0) {
				int tmpCounter = tempVehiclesAtParkingZonesDefiniteCounter + 1;

				// Guards against running past the list. For example, with 3 vehicles and counter
				// 3, tmpCounter is 4, which is greater than 3, so nothing is hidden.
				if (tmpCounter <= tempVehiclesAtParkingZonesDefinite.Count) {
					tempVehiclesAtParkingZonesDefinite [tempVehiclesAtParkingZonesDefiniteCounter].SetActive (false);
					tempVehiclesAtParkingZonesDefiniteCounter++;
				}
			}
			// Show Parking Zone
			parkingZonesNew [fillParkingSpacesCounter].pZoneObj.SetActive (true);
		}
		if (parkingZonesNew [fillParkingSpacesCounter].definiteOrRandom == "random") {
			if (tempVehiclesAtParkingSpaces.Count > 0) {
				int tmpRandom = UnityEngine.Random.Range (0, tempVehiclesAtParkingSpaces.Count);

				// Position of a random parking vehicle, assign to parking zone
				parkingZonesNew [fillParkingSpacesCounter].pZoneObj.transform.position = new Vector3 (tempVehiclesAtParkingSpaces [tmpRandom].transform.parent.position.x, parkingZonesNew [fillParkingSpacesCounter].pZoneObj.transform.position.y, tempVehiclesAtParkingSpaces [tmpRandom].transform.parent.position.z);

				// Rotation of a random parking vehicle, assign to parking zone
				parkingZonesNew [fillParkingSpacesCounter].pZoneObj.transform.rotation = tempVehiclesAtParkingSpaces [tmpRandom].transform.parent.rotation;

				tempVehiclesAtParkingSpaces [tmpRandom].SetActive (false);
				tempVehiclesAtParkingSpaces.RemoveAt (tmpRandom);

				// Show Parking Zone
				parkingZonesNew [fillParkingSpacesCounter].pZoneObj.SetActive (true);
			}
		}

		// ShadowSetUp runs after every fill and appends to environmentShadowObjs again, so an
		// object can be listed more than once. Toggling is unaffected.
		ShadowSetUp ();
	}

	public void NextParkingZone ()
	{
		fillParkingSpacesCounter++;

		// Past the last zone. Progress is bumped only when the count stored with "nl" equals the
		// count saved under that name. For example, "LevelPack1|4" with saved "LevelPack1|4"
		// becomes "LevelPack1|5" and "plvs" goes up by one. A lower assigned count changes
		// nothing.
		if (parkingZonesNew.Count == fillParkingSpacesCounter) {
			
			vehicleControllerRb.isKinematic = true;

			string tmpChallengeSetting = ObscuredPrefs.GetString ("nl");
			string assignedChallengeName = tmpChallengeSetting.Split('|')[0];
			ObscuredInt assignedChallengeCountCompleted = int.Parse(tmpChallengeSetting.Split('|')[1]);
			string savedChallengeSetting = ObscuredPrefs.GetString (assignedChallengeName);
			ObscuredInt savedChallengeCurrentlyCompleted = int.Parse(savedChallengeSetting.Split('|')[1]);

			if (assignedChallengeCountCompleted == savedChallengeCurrentlyCompleted) {
				ObscuredPrefs.SetString (assignedChallengeName, assignedChallengeName + "|" + ((int)savedChallengeCurrentlyCompleted + 1));
				ObscuredInt tmpLevelsCompleted = ObscuredPrefs.GetInt ("plvs", 0);
				tmpLevelsCompleted++;
				ObscuredPrefs.SetInt ("plvs", tmpLevelsCompleted);
			}

			mainCam.GetComponent<SmoothFollow> ().gameRunningEnded = true;

			// GameFinished100Percent fires only the first time "plvs" reaches totalLevels, because
			// the flag key is set then. Every other finish calls GameFinished.
			if (ObscuredPrefs.GetInt ("plvs", 0) == GlobalStaticVariables.totalLevels) {
				if (!ObscuredPrefs.HasKey ("90Lvls100PercentCompleted")) {
					ObscuredPrefs.SetInt ("90Lvls100PercentCompleted", 1);
					gameManager.GameFinished100Percent ();
				} else {
					gameManager.GameFinished ();
				}
			} else {
				gameManager.GameFinished ();
			}
		} else {
			// Index minus 1 is the zone just completed.
			parkingZonesNew [fillParkingSpacesCounter - 1].pZoneObj.SetActive (false);
			FillParkingSpaces ();
			ShowCamNextParkingZone ();
			gameRunning = true;
		}
	}

	/// <summary>
	/// Undoes the camera swap made by ShowCamNextParkingZone.
	/// </summary>
	public void SwitchToGameRunning ()
	{
		mainCam.SetActive (true);
		camShowNextParkingZoneObj.SetActive (false);
	}

	void Update () {
		// Reapplies 60 whenever anything else changes Application.targetFrameRate.
		if (targetFrameRate != UnityEngine.Application.targetFrameRate) {
			UnityEngine.Application.targetFrameRate = targetFrameRate;
		}
	}

	/// <summary>
	/// Draws from -max to max and pushes values inside (-min, min) out by min. Half the time it
	/// adds 180 so the car faces the other way. With min 2 and max 8: 1.5 becomes 3.5, -0.5 becomes
	/// -2.5, and 0 becomes 2.
	/// </summary>
	float VehicleRotOnParkingSpace ()
	{
		float tmpFloat1 = 0;
		bool tmpBoolRot180 = UnityEngine.Random.value > 0.5f;

		float tmpFloat2 = UnityEngine.Random.Range (-vehicleRotOnParkingSpaceMax, vehicleRotOnParkingSpaceMax);
		if (tmpFloat2 >= 0 && tmpFloat2 < vehicleRotOnParkingSpaceMin) {
			tmpFloat2 += vehicleRotOnParkingSpaceMin;
		}
		if (tmpFloat2 <= 0 && tmpFloat2 > -vehicleRotOnParkingSpaceMin) {
			tmpFloat2 += -vehicleRotOnParkingSpaceMin;
		}

		if (tmpBoolRot180) {
			tmpFloat1 = tmpFloat2 + 180;
		} else {
			tmpFloat1 = tmpFloat2;
		}

		return tmpFloat1;
	}

	int GetRandomVehicle ()
	{
		int tmpInt = 0;

		// The pool is refilled with every index except the static vehicle whose fourth underscore
		// part matches the player name's fifth part. RemoveAt(i) removes index i because the pool
		// was just filled in order.
		if (randomVehicle.Count == 0) {
			for (int i = 0; i < vehiclesStaticForParkingSpaces.Count; i++) {
				randomVehicle.Add (i);
			}
			string[] tmpVehicleSplitString = tmpPlayerVehicleObjHolder.transform.name.Split ('_');
			string tmpVehicleName = tmpVehicleSplitString [4].Replace("(Clone)", string.Empty);

			for (int i = 0; i < vehiclesStaticForParkingSpaces.Count; i++) {
				string[] tmpVehicleStaticSplitString = vehiclesStaticForParkingSpaces [i].transform.name.Split ('_');
				if (tmpVehicleName == tmpVehicleStaticSplitString [3]) {
					randomVehicle.RemoveAt (i);
					break;
				}
			}
		}

		// If the pool is still empty, index 0 is returned.
		if (randomVehicle.Count > 0) {
			int tmpRandomVehicle = UnityEngine.Random.Range (0, randomVehicle.Count);
			tmpInt = randomVehicle [tmpRandomVehicle];
			randomVehicle.RemoveAt (tmpRandomVehicle);
		}
		return tmpInt;
	}

	private void StartSceneFading ()
	{
		fadingObj.SceneFadeIn ();
	}

	/// <summary>
	/// Collects direct "Shadow" children of active billboards and active parked vehicles, so
	/// shadows of hidden ones are skipped. They are hidden at once when the "EnvironmentShadows"
	/// preference is "Off".
	/// </summary>
	void ShadowSetUp ()
	{
		if (billboards.Count > 0) {
			for (int i = 0; i < billboards.Count; i++) {
				if (billboards [i].activeSelf) {
					foreach (Transform child in billboards[i].transform) {
						if (child.name == "Shadow") {
							environmentShadowObjs.Add (child.gameObject);
						}
					}
				}
			}
		}

		if (tempVehiclesAtParkingSpaces.Count > 0) {
			for (int i = 0; i < tempVehiclesAtParkingSpaces.Count; i++) {
				if (tempVehiclesAtParkingSpaces [i].activeSelf) {
					foreach (Transform child in tempVehiclesAtParkingSpaces[i].transform) {
						if (child.name == "Shadow") {
							environmentShadowObjs.Add (child.gameObject);
						}
					}
				}
			}
		}

		if (tempVehiclesAtParkingZonesDefinite.Count > 0) {
			for (int i = 0; i < tempVehiclesAtParkingZonesDefinite.Count; i++) {
				if (tempVehiclesAtParkingZonesDefinite [i].activeSelf) {
					foreach (Transform child in tempVehiclesAtParkingZonesDefinite[i].transform) {
						if (child.name == "Shadow") {
							environmentShadowObjs.Add (child.gameObject);
						}
					}
				}
			}
		}

		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("EnvironmentShadows", "On") == "Off") {
			EnvironmentShadowOnOff (false);
		}
	}

	public void EnvironmentShadowOnOff (bool shadowOnOff)
	{
		for (int i = 0; i < environmentShadowObjs.Count; i++) {
			environmentShadowObjs [i].SetActive (shadowOnOff);
		}
	}

	void ShowCamNextParkingZone ()
	{
		// Reads fillParkingSpacesCounter, so the counter must already point at the zone to
		// preview.
		camNextPZScr.camYRot = tmpPlayerVehicleObjHolder.transform.localEulerAngles.y;
		camNextPZScr.vPos = tmpPlayerVehicleObjHolder.transform.position;
		camNextPZScr.tPos = parkingZonesNew [fillParkingSpacesCounter].pZoneObj.transform.position;

		gameManager.GameStopped ();
		camShowNextParkingZoneObj.SetActive (true);
		mainCam.SetActive (false);
	}

	public void GameRunningEnded ()
	{
		// The follow camera switches to orbiting the player, as it does on finishing.
		gameManager.GameVehicleCrash ();
		mainCam.GetComponent<SmoothFollow> ().gameRunningEnded = true;
	}
}
