/*
 * Spawns the moving or rotating platforms for the current level. Awake reads a stored string of
 * the form chapter|number and, for chosen LevelPack1 levels, instantiates platform prefabs. Each
 * Add method fills a new PlatformContr's fields before that platform's Start runs. It then calls
 * CreatePlatform to build the platform's body from a design string and parents the platform under
 * instantiatedGameObjects.
 */
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class PlatformLevelContr : MonoBehaviour {

	public GameObject platformPrefab;
	public GameObject instantiatedGameObjects;
	public List<GameObject> partsPlatform = new List<GameObject>();

	/// <summary>
	/// Indexed by the pDesign argument. Each '|' segment holds a part-name prefix, a colon, then x,
	/// y, z and a Y rotation in degrees, all parsed by CreatePlatform.
	/// </summary>
	private string[] platformDesigns =
	{
		"|BAN:0,0.5,0,0",
		"|BAQ:0,0.5,-8,0|BAZ:1,0.5,0,0|BAZ:-1,0.5,0,180|BAQ:0,0.5,8,180|BAQ:-8,0.5,0,90|BAZ:0,0.5,-1,90|BAQ:8,0.5,0,270|BAZ:0,0.5,1,270",
		"|BAQ:10,0.5,0,270|BAQ:0,0.5,-10,0|BAQ:0,0.5,10,180|BAQ:-10,0.5,0,90",
		"|BAQ:-1.75,0.5,0,270|BAQ:-17.75,0.5,0,90|BAZ:-9.75,0.5,-1,90|BAZ:-9.75,0.5,1,270|BAZ:9.75,0.5,1,270|BAZ:9.75,0.5,-1,90|BAQ:1.75,0.5,0,90|BAQ:17.75,0.5,0,270",
		"|BAD:0,0.5,0,0|BAR:4,0.5,-4,0|BAR:4,0.5,4,270|BAR:-4,0.5,-4,90|BAR:-4,0.5,4,180|BAW:4,0.5,0,0|BAW:-4,0.5,0,180|BAW:0,0.5,-4,90|BAW:0,0.5,4,270",
		"|BAD:0,0.5,0,0|BAD:10,0.5,-10,0|BAD:-10,0.5,0,0|BAD:10,0.5,0,0|BAD:10,0.5,10,0|BAD:0,0.5,10,0|BAD:-10,0.5,10,0|BAD:-10,0.5,-10,0|BAD:0,0.5,-10,0|BAD:0,0.5,15,0|BAD:15,0.5,0,0|BAD:0,0.5,-15,0|BAD:-15,0.5,0,0",
		"|BAD:0,0.5,0,0",
		"|BAN:0,0.5,-10,0|BAN:0,0.5,10,0|BAN:0,0.5,22,0|BAN:0,0.5,-22,0"
	};

	void Awake ()
	{
		// A stored value without a '|', or with a non-integer after it, makes the Split index or
		// int.Parse throw.
		string currentLevel = ObscuredPrefs.GetString("nl");
		string currentChapter = currentLevel.Split('|')[0];
		int currentLvl = int.Parse(currentLevel.Split('|')[1]);
		if(currentChapter == "LevelPack1")
		{
			if(currentLvl == 4)
			{
				// new float[2] gives zero delays, so each leg starts as soon as the previous one
				// ends; these two platforms shuttle between x=-5 and -2 and between x=5 and 2 at
				// speed 1.
				AddPlatformMovementBehaviour(new Vector3(-5, 0, 12),
				new Vector3[]{new Vector3(-5, 0, 12), new Vector3(-2, 0, 12)},
				new float[]{1, 1}, new float[2], 0, false, Vector3.zero, false, false);
				AddPlatformMovementBehaviour(new Vector3(5, 0, 12),
				new Vector3[]{new Vector3(5, 0, 12), new Vector3(2, 0, 12)},
				new float[]{1, 1}, new float[2], 0, false, Vector3.zero, false, false);
			}
			if(currentLvl == 9)
			{
				AddPlatformMovementBehaviour(new Vector3(0, 0, -35),
				new Vector3[]{new Vector3(0, 0, -35), new Vector3(0, 0, -25)},
				new float[]{1, 1}, new float[2], 0, false, Vector3.zero, false, false);
				AddPlatformMovementBehaviour(new Vector3(0, 0, -10),
				new Vector3[]{new Vector3(0, 0, -10), new Vector3(0, 0, 0)},
				new float[]{1, 1}, new float[2], 0, false, Vector3.zero, false, false);
			}
			if(currentLvl == 14)
			{
				// Arguments: start position, design, degrees per second, starting yaw, origin
				// change, origin, direction sign.
				AddPlatformRotationBehaviour(Vector3.zero, 1, 10, 0, false, Vector3.zero, 1);
			}
			if(currentLvl == 19)
			{
				AddPlatformRotationBehaviour(Vector3.zero, 2, 10, 60, false, Vector3.zero, 1);
				AddPlatformRotationBehaviour(new Vector3(0, 0, -32), 2, 10, 60, false, Vector3.zero, 1);
			}
			if(currentLvl == 24)
			{
				AddPlatformRotationBehaviour(Vector3.zero, 2, 10, 0, false, Vector3.zero, 1);
				AddPlatformRotationBehaviour(new Vector3(0, 0, -10), 2, 10, 45, false, Vector3.zero, 1);
				AddPlatformRotationBehaviour(new Vector3(0, 0, -20), 2, 10, 90, false, Vector3.zero, 1);
				AddPlatformRotationBehaviour(new Vector3(0, 0, -30), 2, 10, 135, false, Vector3.zero, 1);
			}
			if(currentLvl == 29)
			{
				AddPlatformMovementBehaviour(new Vector3(2, 0, -10),
				new Vector3[]{new Vector3(2, 0, -10), new Vector3(3, 0, -10)},
				new float[]{0.5f, 0.5f}, new float[2], 3, false, Vector3.zero, false, false);
				AddPlatformMovementBehaviour(new Vector3(-6, 0, -22),
				new Vector3[]{new Vector3(-6, 0, -22), new Vector3(-7, 0, -22)},
				new float[]{0.5f, 0.5f}, new float[2], 3, false, Vector3.zero, false, false);
				AddPlatformMovementBehaviour(new Vector3(2, 0, -34),
				new Vector3[]{new Vector3(2, 0, -34), new Vector3(3, 0, -34)},
				new float[]{0.5f, 0.5f}, new float[2], 3, false, Vector3.zero, false, false);
			}
			if(currentLvl == 34)
			{
				// Origin change makes Start place the platform parts at (-7,0,-36.5), 2 units from
				// the root's start position.
				AddPlatformRotationBehaviour(new Vector3(-7, 0, -38.5f), 4, 10, 0, true, new Vector3(-7, 0, -36.5f), 1);
			}
			if(currentLvl == 39)
			{
				AddPlatformRotationBehaviour(Vector3.zero, 5, 5, 45, false, Vector3.zero, 1);
				// A speed of 0 is skipped by the Add method, so these keep the prefab's
				// platformRotateSpeed.
				AddPlatformRotationBehaviour(new Vector3(-15, 0, -14), 6, 0, 0, false, Vector3.zero, 1);
				AddPlatformRotationBehaviour(new Vector3(15, 0, -14), 6, 0, 0, false, Vector3.zero, 1);
				AddPlatformRotationBehaviour(new Vector3(-15, 0, 14), 6, 0, 0, false, Vector3.zero, 1);
				AddPlatformRotationBehaviour(new Vector3(15, 0, 14), 6, 0, 0, false, Vector3.zero, 1);
			}
			if(currentLvl == 44)
			{
				// The start position (0,0,-5) differs from the first waypoint, so the platform
				// first moves to z=-10 and then shuttles between -10 and 8.
				AddPlatformMovementBehaviour(new Vector3(0, 0, -5),
				new Vector3[]{new Vector3(0, 0, -10), new Vector3(0, 0, 8)},
				new float[]{1f, 1f}, new float[2], 7, false, Vector3.zero, false, false);
			}
		}
	}

	// Movement
	void AddPlatformMovementBehaviour (Vector3 pStartPos, Vector3[] wayPoints, float[] wayPointDurations, float[] wayPointDelays, int pDesign, bool pOriginChange, Vector3 pOriginPos, bool pStopAtEnd, bool pClosedPath)
	{
		// Fields set here are read in PlatformContr.Start, which runs after this Awake returns, so
		// the start position and waypoints apply before the platform's first Update.
		GameObject go = Instantiate(platformPrefab, platformPrefab.transform.position, Quaternion.identity);
		PlatformContr pc = go.GetComponent<PlatformContr>();
		pc.platformStartPos = pStartPos;
		// wayPointDurations and wayPointDelays must be at least as long as wayPoints; each entry
		// becomes one behavior, with its duration value used as speed.
		for(int i = 0; i < wayPoints.Length; i++ )
		{
			pc.AddPlatformBehavior(wayPoints[i], wayPointDurations[i], wayPointDelays[i]);
		}
		CreatePlatform(pc, platformDesigns[pDesign]);
		if(pOriginChange)
		{
			pc.platformOriginChange = pOriginChange;
			pc.platformOrigin = pOriginPos;
		}
		if(pStopAtEnd)
		{
			pc.stopAtEnd = true;
		}
		if(pClosedPath)
		{
			pc.closedPath = true;
		}

		go.transform.parent = instantiatedGameObjects.transform;
	}


	// Rotation
	void AddPlatformRotationBehaviour (Vector3 pStartPos, int pDesign, float pRotateSpeed, float pRotateAtStart, bool pOriginChange, Vector3 pOriginPos, int clockwiseOrCounterClockwise)
	{
		GameObject go = Instantiate(platformPrefab, platformPrefab.transform.position, Quaternion.identity);
		PlatformContr pc = go.GetComponent<PlatformContr>();
		pc.platformStartPos = pStartPos;
		CreatePlatform(pc, platformDesigns[pDesign]);
		pc.platformRotate = true;
		// A zero speed or starting yaw leaves the prefab's own value in place.
		if(pRotateSpeed != 0)
		{
			pc.platformRotateSpeed = pRotateSpeed;
		}
		if(pRotateAtStart != 0)
		{
			pc.rotatePlatformAtStart = pRotateAtStart;
		}
		if(pOriginChange)
		{
			pc.platformOriginChange = pOriginChange;
			pc.platformOrigin = pOriginPos;
		}
		// 1 spins one way and -1 the other, because the value scales the rotation step.
		pc.platformRotateClockwise = clockwiseOrCounterClockwise;
		go.transform.parent = instantiatedGameObjects.transform;
	}

	public void CreatePlatform (PlatformContr pContr, string platformStr)
	{
		List<string> stringList = new List<string>();
		// Indexing a one-character string yields the char separator. Segment 0 is the empty text
		// before the leading '|', so the loop starts at 1.
		string[] nodes = platformStr.Split("|"[0]);
		for(int i = 1; i < nodes.Length; i++)
		{
			string[] parameters = nodes[i].Split(":"[0]);
			for(int j = 0; j < parameters.Length; j++)
			{
				// All segments flatten into one token list; "|BAN:0,0.5,0,0" becomes BAN, 0, 0.5,
				// 0, 0.
				string[] param = parameters[j].Split(","[0]);
				for(int k = 0; k < param.Length; k++)
				{
					stringList.Add(param[k]);
				}
			}
		}
		for(int i = 0; i < stringList.Count; i++)
		{
			for(int j = 0; j < partsPlatform.Count; j++)
			{
				// A token that starts a part's trimmed name spawns that part, using the next three
				// tokens as position and the fourth as Y rotation. They are parsed with invariant
				// culture so '.' is the decimal mark in any locale.
				if(partsPlatform[j].transform.name.Trim().StartsWith(stringList[i]))
				{
					GameObject go = Instantiate(partsPlatform[j],
					new Vector3(float.Parse(stringList[i + 1], CultureInfo.InvariantCulture),
					float.Parse(stringList[i + 2], CultureInfo.InvariantCulture),
					float.Parse(stringList[i + 3], CultureInfo.InvariantCulture)),
					Quaternion.Euler(0,
					float.Parse(stringList[i + 4], CultureInfo.InvariantCulture),
					0));

					// Setting parent keeps the part's world position.
					go.transform.parent = pContr.instantiatedPlatformParts.transform;
					// Skips the four numeric tokens so scanning resumes at the next part prefix.
					i += 4;
				}
			}
		}
	}

}
