using System;
using UnityEngine;

/// <summary>
/// One vehicle of a spawn wave or spawn point: its VehicleInfo row, where it appears, the route it
/// drives and the units riding it.
/// </summary>
[Serializable]
public class VehicleItem
{
    // VehicleInfo id.
    public int dbid;

    public SPawnType _type;

    // Levels added to the row's own level.
    public int incLevel;

    public GameObject SpawnPoint;

    // A GameObject with a Route.
    public GameObject MovePath;

    // Units riding the vehicle.
    public SpawnItem[] SpawnItems = new SpawnItem[0];

    // Whether the wave waits for this vehicle to be destroyed.
    public bool CheckDead;

    [NonSerialized]
    public GameObject VehicleObject;

    [NonSerialized]
    public bool IsStart;
}
