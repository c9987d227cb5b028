using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Builds the level chosen in "nl" from its level string: each part of the string places one part
/// prefab under instantiatedGameObjects, in string order.
/// </summary>
public class LevelContr : MonoBehaviour {

	public GameObject instantiatedGameObjects; //Reference to "empty" parent of the instantiated level parts (PlayContr scans its children).

	//Level parts. A part prefab is picked by the start of its trimmed name:
	//  PCA  player car (tagged Player; name with five '_' fields, e.g. "PCA_Player_Vehicle_Car_Sedan")
	//  PTR  player truck (tagged Player), always followed by its trailer
	//  TRL  truck trailer (tagged TruckTrailer), placed 7 units behind the truck with its rotation
	//  PSP  row of 5 parking spaces (tagged ParkingSpaces), children at local x -6, -3, 0, 3, 6;
	//       the middle one is "ParkingSpaceEmpty", the others "ParkingSpace"; rotation 0 or 180
	//  PZD  definite parking zone (tagged ParkingZoneDefinite), exactly on one space of a row
	//  PZR  random parking zone (tagged ParkingZoneRandom), moved onto a parked car at run time
	//  BIL  billboard (tagged Billboard)
	public List<GameObject> lvlParts;

	// Level strings as LevelCreationContr prints them: "|TOK:x,y,z,rotY|TOK:...". The player comes
	// first, then the rows and the zones in the order they are played (definite zones in the order
	// of their spaces). LevelPack1 levels 4, 9, ... 44 keep clear of the platforms of
	// PlatformLevelContr.
	private Dictionary<string, string[]> levelDesigns = new Dictionary<string, string[]>
	{
		{"LevelPack1", new string[]
		{
			"|PCA:0,0,-12,0|PSP:0,0,0,0|PZD:0,0,0,0", // 0 tutorial
			"|PCA:-3,0,-18,0|PSP:0,0,0,0|PZD:3,0,0,0", // 1
			"|PCA:6,0,-18,0|PSP:0,0,0,0|PZD:-6,0,0,0", // 2
			"|PCA:-6,0,-18,0|PSP:6,0,0,0|PZD:0,0,0,0", // 3
			"|PCA:0,0,-20,0|PSP:0,0,-2,0|PZR:0,0,-2,0|BIL:20,0,12,270", // 4 platforms
			"|PCA:3,0,-18,0|PSP:0,0,0,0|PZR:0,0,0,0", // 5
			"|PCA:6,0,-18,0|PSP:-6,0,0,0|PZD:-3,0,0,0", // 6
			"|PCA:3,0,-18,0|PSP:6,0,0,180|PZR:6,0,0,180", // 7
			"|PCA:6,0,-18,0|PSP:3,0,0,180|PZD:9,0,0,180|BIL:-17,0,14,270", // 8
			"|PCA:-17,0,-18,0|PSP:-20,0,0,0|PZR:-20,0,0,0", // 9 platforms
			"|PCA:0,0,-18,0|PSP:0,0,0,0|PZR:0,0,0,0", // 10
			"|PCA:0,0,-18,0|PSP:0,0,0,180|PSP:6,0,14,180|PZD:3,0,14,180", // 11
			"|PCA:0,0,-18,0|PSP:-3,0,0,0|PSP:-6,0,14,0|PZD:0,0,14,0|BIL:17,0,28,180", // 12
			"|PCA:3,0,-18,0|PSP:0,0,0,180|PZD:6,0,0,180", // 13
			"|PCA:0,0,-40,0|PSP:6,0,-22,0|PZR:6,0,-22,0", // 14 platforms
			"|PCA:-6,0,-18,0|PSP:-6,0,0,0|PSP:3,0,14,0|PZD:-9,0,0,0|PZR:-6,0,0,0", // 15
			"|PCA:24,0,21,270|PSP:0,0,0,180|PSP:-3,0,14,180|PZR:0,0,0,180|BIL:-23,0,28,0", // 16
			"|PTR:6,0,-22,0|TRL:6,0,-29,0|PSP:0,0,0,0|PSP:-6,0,14,180|PZR:0,0,0,0", // 17
			"|PCA:30,0,21,270|PSP:3,0,0,180|PSP:6,0,14,0|PZD:-3,0,0,180|PZD:9,0,14,0", // 18
			"|PCA:27,0,-18,0|PSP:30,0,0,0|PSP:30,0,14,180|PZR:30,0,0,0", // 19 platforms
			"|PCA:-6,0,-18,0|PSP:-3,0,0,0|PSP:6,0,14,180|PZR:-3,0,0,0|PZR:-3,0,0,0|BIL:-23,0,28,0", // 20
			"|PCA:-30,0,7,90|PSP:-6,0,0,180|PSP:6,0,14,0|PZR:-6,0,0,180|PZR:-6,0,0,180", // 21
			"|PCA:24,0,7,270|PSP:-3,0,0,0|PSP:0,0,14,180|PZR:-3,0,0,0|PZD:3,0,14,180", // 22
			"|PCA:-3,0,-18,0|PSP:0,0,0,180|PSP:3,0,14,180|PZD:0,0,14,180", // 23
			"|PCA:-47,0,-18,0|PSP:-52,0,0,180|PSP:-30,0,0,180|PSP:-52,0,16,0|PZR:-52,0,0,180|PZR:-52,0,0,180|BIL:-72,0,30,270", // 24 platforms
			"|PCA:24,0,21,270|PSP:0,0,0,0|PSP:0,0,14,0|PSP:-3,0,28,0|PZD:-6,0,28,0|PZD:3,0,28,0", // 25
			"|PCA:-6,0,-18,0|PSP:6,0,0,180|PSP:-6,0,14,0|PZR:6,0,0,180|PZD:12,0,0,180", // 26
			"|PTR:-6,0,-22,0|TRL:-6,0,-29,0|PSP:3,0,0,0|PSP:6,0,14,180|PSP:-3,0,28,180|PZR:3,0,0,0|PZD:9,0,14,180", // 27
			"|PCA:-24,0,21,90|PSP:3,0,0,0|PSP:0,0,14,0|PZR:3,0,0,0|PZR:3,0,0,0|BIL:-20,0,28,270", // 28
			"|PCA:3,0,4,0|PSP:0,0,22,0|PSP:6,0,36,180|PSP:3,0,50,0|PZD:0,0,36,180|PZD:0,0,50,0", // 29 platforms
			"|PCA:-35,0,23,90|PSP:-11,0,0,0|PSP:11,0,0,0|PSP:-11,0,16,180|PZD:17,0,0,0|PZR:-11,0,0,0", // 30
			"|PCA:0,0,-18,0|PSP:-3,0,0,180|PSP:3,0,14,0|PSP:0,0,28,0|PZR:-3,0,0,180|PZD:-9,0,0,180", // 31
			"|PCA:30,0,35,270|PSP:6,0,0,0|PSP:3,0,14,0|PSP:-6,0,28,180|PZR:6,0,0,0|PZD:12,0,0,0|BIL:26,0,42,270", // 32
			"|PCA:30,0,21,270|PSP:6,0,0,0|PSP:3,0,14,180|PSP:-6,0,28,180|PZD:6,0,14,180|PZD:0,0,14,180", // 33
			"|PCA:0,0,-18,0|PSP:-11,0,0,0|PSP:11,0,0,0|PSP:-11,0,16,180|PZD:-14,0,0,0|PZR:-11,0,0,0|PZD:-5,0,16,180", // 34 platforms
			"|PCA:0,0,-18,0|PSP:-11,0,0,0|PSP:11,0,0,0|PSP:-11,0,16,0|PZD:-17,0,0,0|PZD:-8,0,0,0", // 35
			"|PCA:30,0,7,270|PSP:0,0,0,180|PSP:6,0,14,180|PSP:3,0,28,180|PZD:9,0,28,180|PZR:0,0,0,180|BIL:-20,0,42,0", // 36
			"|PTR:3,0,-22,0|TRL:3,0,-29,0|PSP:-6,0,0,180|PSP:0,0,14,180|PSP:-6,0,28,0|PZD:0,0,0,180|PZD:-12,0,0,180|PZD:-9,0,28,0", // 37
			"|PCA:3,0,-18,0|PSP:-11,0,0,180|PSP:11,0,0,180|PSP:-11,0,16,180|PZR:-11,0,0,180|PZD:8,0,0,180|PZD:-8,0,16,180", // 38
			"|PCA:-35,0,-18,0|PSP:-35,0,0,180|PSP:-35,0,14,0|PSP:-23,0,28,180|PZD:-20,0,28,180|PZD:-26,0,28,180", // 39 platforms
			"|PCA:35,0,7,270|PSP:-11,0,0,180|PSP:11,0,0,180|PSP:-11,0,16,0|PZD:14,0,0,180|PZR:-11,0,0,180|BIL:31,0,30,270", // 40
			"|PCA:6,0,-18,0|PSP:-6,0,0,180|PSP:3,0,14,180|PSP:3,0,28,180|PZD:-9,0,0,180|PZD:-12,0,0,180|PZR:-6,0,0,180", // 41
			"|PCA:24,0,35,270|PSP:0,0,0,180|PSP:-3,0,14,180|PSP:-6,0,28,0|PZR:0,0,0,180|PZD:-9,0,14,180|PZD:-12,0,28,0", // 42
			"|PTR:-3,0,-22,0|TRL:-3,0,-29,0|PSP:-6,0,0,0|PSP:0,0,14,180|PSP:6,0,28,180|PSP:0,0,42,180|PZD:-3,0,0,0|PZD:3,0,14,180|PZD:9,0,28,180", // 43
			"|PCA:-28,0,-18,0|PSP:-42,0,0,180|PSP:-20,0,0,0|PSP:-42,0,16,180|PSP:-20,0,16,180|PZD:-17,0,0,0|PZR:-42,0,0,180|PZR:-42,0,0,180|BIL:-62,0,30,270", // 44 platforms
		}},
		{"LevelPack2", new string[]
		{
			"|PCA:27,0,7,270|PSP:3,0,0,0|PSP:-6,0,14,180|PZD:0,0,14,180", // 0
			"|PCA:6,0,-18,0|PSP:-3,0,0,180|PSP:-3,0,14,0|PZD:-9,0,0,180|PZR:-3,0,0,180", // 1
			"|PTR:30,0,21,270|TRL:37,0,21,270|PSP:0,0,0,0|PSP:-6,0,14,0|PZD:-3,0,0,0|PZR:0,0,0,0", // 2
			"|PCA:18,0,7,270|PSP:-6,0,0,0|PZR:-6,0,0,0|BIL:14,0,14,180", // 3
			"|PCA:0,0,-18,0|PSP:0,0,0,180|PSP:6,0,14,0|PZD:12,0,14,0|PZR:0,0,0,180", // 4
			"|PTR:-6,0,-22,0|TRL:-6,0,-29,0|PSP:-3,0,0,180|PSP:-6,0,14,180|PZR:-3,0,0,180|PZR:-3,0,0,180", // 5
			"|PCA:0,0,-18,0|PSP:-6,0,0,180|PSP:0,0,14,180|PZD:-3,0,0,180", // 6
			"|PCA:-6,0,-18,0|PSP:6,0,0,0|PSP:-3,0,14,0|PZD:-9,0,14,0|PZD:0,0,14,0|BIL:-23,0,28,0", // 7
			"|PTR:30,0,21,270|TRL:37,0,21,270|PSP:0,0,0,180|PSP:-3,0,14,180|PZR:0,0,0,180|PZR:0,0,0,180", // 8
			"|PCA:30,0,7,270|PSP:3,0,0,0|PSP:6,0,14,0|PZR:3,0,0,0", // 9
			"|PCA:-6,0,-18,0|PSP:-6,0,0,0|PSP:-3,0,14,0|PZD:-9,0,0,0|PZD:-3,0,0,0", // 10
			"|PTR:6,0,-22,0|TRL:6,0,-29,0|PSP:-3,0,0,0|PSP:0,0,14,180|PZR:-3,0,0,0|PZR:-3,0,0,0|BIL:-23,0,28,90", // 11
			"|PCA:6,0,-18,0|PSP:6,0,0,180|PSP:6,0,14,180|PZD:12,0,14,180|PZD:9,0,14,180", // 12
			"|PCA:-35,0,7,90|PSP:-11,0,0,180|PSP:11,0,0,0|PSP:-11,0,16,0|PZD:-17,0,0,180|PZD:5,0,0,0", // 13
			"|PTR:-33,0,7,90|TRL:-40,0,7,90|PSP:-3,0,0,180|PSP:6,0,14,0|PZD:-9,0,0,180|PZD:12,0,14,0", // 14
		}},
		{"LevelPack3", new string[]
		{
			"|PCA:30,0,7,270|PSP:0,0,0,0|PSP:6,0,14,180|PZD:0,0,14,180|PZR:0,0,0,0", // 0
			"|PCA:0,0,-18,0|PSP:3,0,0,0|PSP:0,0,14,0|PZD:6,0,0,0|PZR:3,0,0,0", // 1
			"|PTR:-3,0,-22,0|TRL:-3,0,-29,0|PSP:-11,0,0,180|PSP:11,0,0,0|PSP:-11,0,16,0|PZD:-14,0,0,180|PZD:8,0,0,0|BIL:31,0,30,90", // 2
			"|PCA:6,0,-18,0|PSP:-3,0,0,180|PSP:3,0,14,180|PSP:6,0,28,180|PZR:-3,0,0,180|PZD:-9,0,0,180", // 3
			"|PCA:18,0,7,270|PSP:-6,0,0,0|PSP:-6,0,14,180|PZR:-6,0,0,0|PZR:-6,0,0,0", // 4
			"|PTR:-6,0,-22,0|TRL:-6,0,-29,0|PSP:-11,0,0,180|PSP:11,0,0,0|PSP:-11,0,16,0|PZR:-11,0,0,180|PZD:-14,0,0,180", // 5
			"|PCA:-6,0,-18,0|PSP:-11,0,0,0|PSP:11,0,0,0|PSP:-11,0,16,0|PZR:-11,0,0,0|PZD:17,0,0,0|BIL:-31,0,30,90", // 6
			"|PCA:-6,0,-18,0|PSP:-6,0,0,180|PSP:6,0,14,180|PZR:-6,0,0,180|PZD:3,0,14,180", // 7
			"|PTR:0,0,-22,0|TRL:0,0,-29,0|PSP:3,0,0,0|PSP:0,0,14,180|PZR:3,0,0,0|PZD:3,0,14,180", // 8
			"|PCA:24,0,21,270|PSP:0,0,0,180|PSP:-3,0,14,0|PSP:-6,0,28,0|PZR:0,0,0,180|PZD:-9,0,28,0|PZR:0,0,0,180", // 9
			"|PCA:0,0,-18,0|PSP:0,0,0,0|PSP:0,0,14,180|PSP:3,0,28,0|PZR:0,0,0,0|PZD:-3,0,0,0|PZD:6,0,14,180|BIL:-20,0,42,0", // 10
			"|PTR:33,0,21,270|TRL:40,0,21,270|PSP:0,0,0,180|PSP:0,0,14,0|PSP:3,0,28,180|PZR:0,0,0,180|PZD:-3,0,14,0", // 11
			"|PCA:35,0,23,270|PSP:-11,0,0,0|PSP:11,0,0,0|PSP:-11,0,16,0|PZD:-5,0,0,0|PZD:-5,0,16,0", // 12
			"|PCA:6,0,-18,0|PSP:-3,0,0,180|PSP:-6,0,14,0|PSP:6,0,28,180|PZD:0,0,14,0|PZD:9,0,28,180", // 13
			"|PTR:0,0,-22,0|TRL:0,0,-29,0|PSP:0,0,0,0|PSP:6,0,14,0|PSP:3,0,28,180|PZR:0,0,0,0|PZD:-6,0,0,0|BIL:26,0,42,0", // 14
		}},
		{"LevelPack4", new string[]
		{
			"|PCA:0,0,-18,0|PSP:-11,0,0,0|PSP:11,0,0,180|PSP:-11,0,16,180|PZD:5,0,0,180|PZD:-14,0,16,180", // 0
			"|PCA:3,0,-18,0|PSP:6,0,0,0|PSP:6,0,14,0|PSP:3,0,28,180|PZR:6,0,0,0|PZR:6,0,0,0|BIL:-17,0,42,0", // 1
			"|PTR:-3,0,-22,0|TRL:-3,0,-29,0|PSP:3,0,0,0|PSP:6,0,14,180|PSP:-6,0,28,180|PZD:-12,0,28,180|PZR:3,0,0,0", // 2
			"|PCA:-27,0,21,90|PSP:3,0,0,180|PSP:-3,0,14,180|PSP:6,0,28,180|PZD:-6,0,14,180|PZD:9,0,28,180", // 3
			"|PCA:-35,0,7,90|PSP:-11,0,0,180|PSP:11,0,0,180|PSP:-11,0,16,0|PZD:-8,0,0,180|PZD:-14,0,0,180", // 4
			"|PTR:3,0,-22,0|TRL:3,0,-29,0|PSP:-11,0,0,180|PSP:11,0,0,0|PSP:-11,0,16,180|PZD:14,0,0,0|PZD:-14,0,16,180|BIL:-31,0,30,90", // 5
			"|PCA:30,0,7,270|PSP:6,0,0,180|PSP:6,0,14,0|PSP:6,0,28,180|PSP:-6,0,42,0|PZR:6,0,0,180|PZD:0,0,0,180|PZD:-3,0,42,0", // 6
			"|PCA:-3,0,-18,0|PSP:-3,0,0,0|PSP:-3,0,14,0|PSP:0,0,28,0|PZR:-3,0,0,0|PZD:3,0,0,0|PZD:-6,0,14,0", // 7
			"|PTR:0,0,-22,0|TRL:0,0,-29,0|PSP:3,0,0,0|PSP:-3,0,14,0|PSP:6,0,28,0|PZD:6,0,0,0|PZD:3,0,28,0", // 8
			"|PCA:-6,0,-18,0|PSP:-11,0,0,180|PSP:11,0,0,180|PSP:-11,0,16,180|PZD:-14,0,0,180|PZR:-11,0,0,180|PZR:-11,0,0,180|BIL:31,0,30,270", // 9
			"|PCA:6,0,-18,0|PSP:-11,0,0,0|PSP:11,0,0,180|PSP:-11,0,16,0|PSP:11,0,16,0|PZR:-11,0,0,0|PZR:-11,0,0,0|PZD:-5,0,16,0", // 10
			"|PTR:-6,0,-22,0|TRL:-6,0,-29,0|PSP:-6,0,0,180|PSP:-3,0,14,180|PSP:-6,0,28,180|PZD:-6,0,14,180|PZD:-9,0,28,180", // 11
			"|PCA:35,0,23,270|PSP:-11,0,0,0|PSP:11,0,0,180|PSP:-11,0,16,180|PZD:-17,0,0,0|PZR:-11,0,0,0|PZR:-11,0,0,0", // 12
			"|PCA:3,0,-18,0|PSP:-11,0,0,180|PSP:11,0,0,0|PSP:-11,0,16,0|PSP:11,0,16,0|PZD:-8,0,0,180|PZR:-11,0,0,180|PZD:14,0,16,0|BIL:31,0,30,180", // 13
			"|PTR:-6,0,-22,0|TRL:-6,0,-29,0|PSP:-11,0,0,0|PSP:11,0,0,0|PSP:-11,0,16,0|PSP:11,0,16,0|PZR:-11,0,0,0|PZR:-11,0,0,0|PZD:-8,0,16,0", // 14
		}},
	};

	public void LoadLevel ()
	{
		// The saved value must look like "LevelPack1|7" (pack name | zero-based level index).
		string currentLevel = ObscuredPrefs.GetString("nl");
		string currentPack = currentLevel.Split('|')[0];
		int currentLvl = int.Parse(currentLevel.Split('|')[1]);

		LoadStr(levelDesigns[currentPack][currentLvl]);
	}

	// Parses and places the parts the way LevelCreationContr.LoadStr does.
	void LoadStr (string levelStr)
	{
		List<string> splitted = new List<string>();

		string[] spStr = levelStr.Split(char.Parse("|"));
		// The string starts with "|", so element 0 of the split is empty and is skipped.
		for(int i = 1; i < spStr.Length; i++)
		{
			string[] partStr = spStr[i].Split(char.Parse(":"));
			for(int j = 0; j < partStr.Length; j++)
			{
				string[] allBut = partStr[j].Split(char.Parse(","));
				for(int k = 0; k < allBut.Length; k++)
				{
					splitted.Add(allBut[k]);
				}
			}
		}

		for(int i = 0; i < splitted.Count; i++)
		{
			for(int j = 0; j < lvlParts.Count; j++)
			{
				// A token is a part type when a level part's name starts with it; the four tokens
				// that follow are x, y, z and rotation.
				if(lvlParts[j].transform.name.Trim().StartsWith(splitted[i]))
				{
					GameObject instantiatedObj = Instantiate(lvlParts[j], new Vector3(float.Parse(splitted[i + 1], CultureInfo.InvariantCulture), float.Parse(splitted[i + 2], CultureInfo.InvariantCulture), float.Parse(splitted[i + 3], CultureInfo.InvariantCulture)), Quaternion.Euler(0, float.Parse(splitted[i + 4], CultureInfo.InvariantCulture), 0));

					// Parented in string order, so PlayContr sees the player before its trailer.
					instantiatedObj.transform.parent = instantiatedGameObjects.transform;

					i += 4;
					break;
				}
			}
		}
	}

}
