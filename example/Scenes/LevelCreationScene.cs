using System.Collections.Generic;
using UnityEngine;

// The level editor's scene: part markers named with the level string's prefixes, a few laid out by
// hand under CreationObjs; with a level string (argument or LEVEL_STRING) it rebuilds that instead.
public static class LevelCreationScene
{
    public static void Build()
    {
        var parts = new List<GameObject>();
        foreach (string name in new[] { "PCA_Player_Vehicle_Car_Sedan", "PTR_Player_Vehicle_Truck_Box", "TRL_Trailer", "PSP_ParkingSpaces", "PZD_ParkingZoneDefinite", "PZR_ParkingZoneRandom", "BIL_Billboard" })
        {
            GameObject part = global::Build.Obj(name);
            if (name.StartsWith("PSP"))
            {
                for (int i = 0; i < 5; i++)
                {
                    global::Build.Obj(i == 2 ? "ParkingSpaceEmpty" : "ParkingSpace", part.transform, new Vector3(-6 + 3 * i, 0, 0)).AddComponent<ObjectPosition>();
                }
            }
            parts.Add(global::Build.Prefab(part));
        }

        GameObject creationObjs = global::Build.Obj("CreationObjs");
        var editor = global::Build.Obj("LevelCreationContr").AddComponent<LevelCreationContr>();
        editor.creationObjs = creationObjs;
        editor.instantiatedGameObjects = global::Build.Obj("InstantiatedGameObjects");
        editor.lvlParts = parts;
        editor.btnGetStringObj = global::Build.Button("ButtonGetString", global::Build.Canvas().transform, 0, -800, editor, "GetStr").gameObject;
        editor.existingStr = Host.levelString ?? "";
        editor.loadExistingStr = Host.levelString != null;
        if (editor.loadExistingStr)
        {
            return;
        }

        // Laid out by hand: a car before a row of spaces with a zone on it.
        Place(parts[0], new Vector3(0, 0, -12), 0, creationObjs);
        Place(parts[3], new Vector3(0, 0, 0), 180, creationObjs);
        Place(parts[4], new Vector3(3, 0, 0), 180, creationObjs);
    }

    private static void Place(GameObject prefab, Vector3 position, float rotY, GameObject parent)
    {
        GameObject part = Object.Instantiate(prefab, position, Quaternion.Euler(0, rotY, 0));
        part.name = prefab.name;
        part.transform.parent = parent.transform;
    }
}
