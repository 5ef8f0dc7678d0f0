using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A cover spot of the player in a level: where the soldier crouches, which way he faces, the
/// route to the next stage, and the melee points of the enemies that attack it.
/// </summary>
public class Bunker : MonoBehaviour
{
    // Where the soldier stands in cover; the bunker itself when unset.
    public Transform coverPoint;

    // Side of the cover the soldier leans out of.
    public BunkerSideType sideType;

    // Yaw the soldier faces from here.
    public float PlayerYaw;

    // Set when the soldier keeps his own facing here.
    public bool IsRotation;

    // The first bunker of a stage, where the battle UI is set up.
    public bool IsInitPoint;

    // Set when moving on from here changes the scene, with no take-up sound.
    public bool IsChangeScene;

    // The way (a Route) to the next stage, and the bunker it ends at.
    public GameObject Route;
    public GameObject NextStageStartBunker;

    private readonly List<MeleeAttackPoint> _meleeAttackPoints = new List<MeleeAttackPoint>();
    private int _netId;

    public Vector3 GetCoverPosition()
    {
        return coverPoint != null ? coverPoint.position : transform.position;
    }

    public void AddMeleeAttackPoint(MeleeAttackPoint point)
    {
        if (!_meleeAttackPoints.Contains(point))
        {
            _meleeAttackPoints.Add(point);
        }
    }

    // The id the bunker is known by in a shared game.
    public void RegisterNetID(int id)
    {
        _netId = id;
    }
}
