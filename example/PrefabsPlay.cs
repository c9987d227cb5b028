// Prefabs of the Play scene: the level parts that the level strings name (LevelContr picks them by
// their first three letters), the parked vehicles, and the platforms with their parts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Prefabs
{
    // The parked models; the player's own model ("Sedan") is left out of the spaces by PlayContr.
    private static readonly string[] playParkedModels = { "Sedan", "Hatchback", "Van", "Pickup", "Coupe", "Wagon" };

    /// <summary>
    /// Each part's name begins with the three letters that level strings use for it.
    /// </summary>
    public static List<GameObject> LevelParts() => new List<GameObject>
    {
        PlayerVehiclePrefab("PCA_Player_Vehicle_Car_Sedan", false),
        PlayerVehiclePrefab("PTR_Player_Vehicle_Truck_Box", true),
        TrailerPrefab(),
        ParkingSpacesPrefab(),
        ParkingZonePrefab("PZD_Parking_Zone_Definite", "ParkingZoneDefinite"),
        ParkingZonePrefab("PZR_Parking_Zone_Random", "ParkingZoneRandom"),
        BillboardPrefab(),
    };

    public static List<GameObject> ParkedVehicles() => playParkedModels.Select(model =>
    {
        GameObject car = Build.Obj("Vehicle_Static_Car_" + model);
        AddShadow(car.transform);
        // The collider sits on a child, not on the car root.
        Build.Obj("CarCollider", car.transform).AddComponent<BoxCollider>();
        return Build.Prefab(car);
    }).ToList();

    // A platform body; PlatformLevelContr puts its parts under InstantiatedPlatformParts.
    public static GameObject Platform()
    {
        GameObject platform = Build.Obj("Platform");
        // Kinematic, so physics forces never move the platform.
        platform.AddComponent<Rigidbody>().isKinematic = true;
        PlatformContr contr = platform.AddComponent<PlatformContr>();
        contr.platformRotateSpeed = 10;
        contr.instantiatedPlatformParts = Build.Obj("InstantiatedPlatformParts", platform.transform);
        return Build.Prefab(platform);
    }

    /// <summary>
    /// As with the level parts, the first three letters name each platform part.
    /// </summary>
    public static List<GameObject> PlatformParts() =>
        new[] { "BAN_Platform_Plain", "BAQ_Platform_Square", "BAZ_Platform_Bridge", "BAD_Platform_Disc", "BAR_Platform_Ramp", "BAW_Platform_Wall" }
            .Select(name => Build.Prefab(Build.Obj(name))).ToList();

    // Tagged Player; the PlayerCollider sits at root/Body/PlayerCollider (ParkingZone finds the
    // WheelDrive two levels up), the truck's BoxTruckTrailer at root/Body/BoxTruckTrailer; each
    // wheel collider holds its mesh as first child, front wheels at z > 0.
    private static GameObject PlayerVehiclePrefab(string name, bool truck)
    {
        GameObject vehicle = Build.Obj(name, null, "Player");
        Rigidbody body = vehicle.AddComponent<Rigidbody>();
        WheelDrive drive = vehicle.AddComponent<WheelDrive>();
        // The truck gets 900 torque and 8000 force multiplier; the car gets 300 and 2500.
        drive.maxTorque = truck ? 900 : 300;
        drive.brakeTorque = 30000;
        drive.maxAngle = 30;
        drive.horStep = 2;
        drive.carForwardBackwardWaitTimerMax = 1;
        drive.carForwardBackwardWaitTimerStep = 2;
        drive.gasAndBrakeForceMultiplier = truck ? 8000 : 2500;
        drive.isTruck = truck;
        // The truck's trailer joint is tied to the truck's own body.
        if (truck) drive.trailerJointRb = body;

        GameObject frame = Build.Obj("Body", vehicle.transform);
        // PlayerCollider, then Body, then the root that holds WheelDrive. Another level between
        // them would break the two-levels-up lookup.
        Build.Obj("PlayerCollider", frame.transform, "PlayerCollider").AddComponent<BoxCollider>();
        if (truck) Build.Obj("BoxTruckTrailer", frame.transform).AddComponent<BoxCollider>();
        // Car wheels sit at z ±1.3 and truck wheels at ±2.2; the front pair has positive z.
        float axle = truck ? 2.2f : 1.3f;
        foreach (var (wheel, x, z) in new[] { ("WheelFL", -0.8f, axle), ("WheelFR", 0.8f, axle), ("WheelRL", -0.8f, -axle), ("WheelRR", 0.8f, -axle) })
        {
            GameObject collider = Build.Obj(wheel, vehicle.transform, new Vector3(x, 0.35f, z));
            collider.AddComponent<WheelCollider>();
            // The mesh must stay the collider's first child.
            Build.Obj(wheel + "Mesh", collider.transform);
        }
        VShadow shadow = Build.Obj("VehicleShadow", vehicle.transform).AddComponent<VShadow>();
        shadow.car = vehicle.transform;
        shadow.offset = new Vector3(0, 0.02f, 0);
        return Build.Prefab(vehicle);
    }

    // Children 1 to 4 are the wheels that follow the truck's.
    private static GameObject TrailerPrefab()
    {
        GameObject trailer = Build.Obj("TRL_Truck_Trailer", null, "TruckTrailer");
        // TrailerBox is made first so it is child 0, which puts the wheels at 1 to 4 in the order
        // FL, FR, RL, RR.
        Build.Obj("TrailerBox", trailer.transform);
        foreach (var (wheel, x, z) in new[] { ("TrailerWheelFL", -0.9f, 1f), ("TrailerWheelFR", 0.9f, 1f), ("TrailerWheelRL", -0.9f, -1f), ("TrailerWheelRR", 0.9f, -1f) })
        {
            Build.Obj(wheel, trailer.transform, new Vector3(x, 0.4f, z));
        }
        trailer.AddComponent<Rigidbody>();
        trailer.AddComponent<HingeJoint>();
        trailer.AddComponent<TruckTrailerCrashCheck>();
        trailer.AddComponent<TruckColliderCorrection>();
        trailer.AddComponent<BoxCollider>();
        return Build.Prefab(trailer);
    }

    private static GameObject ParkingSpacesPrefab()
    {
        GameObject row = Build.Obj("PSP_Parking_Spaces", null, "ParkingSpaces");
        // Five spaces 3 apart, at x -6, -3, 0, 3 and 6; the middle one (i == 2) is empty.
        for (int i = 0; i < 5; i++)
        {
            Build.Obj(i == 2 ? "ParkingSpaceEmpty" : "ParkingSpace", row.transform, new Vector3(-6 + 3 * i, 0, 0));
        }
        return Build.Prefab(row);
    }

    // The zone and its detectors share the zone's tag, so the car's WheelDrive does not count them
    // as a crash; "inside" covers the space, the outer detectors its edges.
    private static GameObject ParkingZonePrefab(string name, string tag)
    {
        GameObject zone = Build.Obj(name, null, tag);
        ParkingZone contr = zone.AddComponent<ParkingZone>();
        // The materials are named so that look shows which one is in use.
        contr.parkingZoneDefault = new Material { name = "parkingZoneDefault" };
        contr.parkingZoneHighlight = new Material { name = "parkingZoneHighlight" };
        contr.roadSurfaceMarkingObj = Build.Obj("RoadSurfaceMarking", zone.transform);
        contr.roadSurfaceMarkingObj.AddComponent<MeshRenderer>().sharedMaterial = contr.parkingZoneDefault;
        contr.arrowTransform = Build.Obj("Arrow", zone.transform, new Vector3(0, 2, 0)).transform;
        contr.floatSpan = 0.5f;
        contr.floatSpeed = 3;
        // Front and back sit at z ±3 and the sides at x ±1.5.
        foreach (var (detector, position) in new[] { ("DetectorInside", Vector3.zero), ("DetectorFront", new Vector3(0, 0, 3)), ("DetectorBack", new Vector3(0, 0, -3)), ("DetectorLeft", new Vector3(-1.5f, 0, 0)), ("DetectorRight", new Vector3(1.5f, 0, 0)) })
        {
            GameObject go = Build.Obj(detector, zone.transform, position, tag);
            go.AddComponent<BoxCollider>();
            ParkingZoneDetectors detectors = go.AddComponent<ParkingZoneDetectors>();
            detectors.parkingZone = contr;
            // Only DetectorInside reports "inside"; the other four report "outside".
            detectors.detector = detector == "DetectorInside" ? "inside" : "outside";
        }
        return Build.Prefab(zone);
    }

    private static GameObject BillboardPrefab()
    {
        GameObject billboard = Build.Obj("BIL_Billboard", null, "Billboard");
        billboard.AddComponent<MeshRenderer>();
        AddShadow(billboard.transform);
        return Build.Prefab(billboard);
    }

    private static void AddShadow(Transform parent)
    {
        GameObject shadow = Build.Obj("Shadow", parent, new Vector3(0, 0.02f, 0));
        shadow.AddComponent<MeshFilter>();
        shadow.AddComponent<MeshRenderer>();
        // The four UV corners, in this order.
        shadow.AddComponent<Shadow>().uvPos = new[] { new Vector2(0, 0), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 1) };
    }
}
