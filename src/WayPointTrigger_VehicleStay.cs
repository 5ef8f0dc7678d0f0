/*
 * Pauses the arriving vehicle's VehicleMoveAgent and leaves it paused. Nothing in this component
 * resumes it.
 */
using UnityEngine;

/// <summary>
/// 路点，运输工具停留路点，载具停下
/// </summary>
public class WayPointTrigger_VehicleStay : WayPointTrigger
{
    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        VehicleMoveAgent moveAgenet = sender.GetComponent<VehicleMoveAgent>();
        moveAgenet.Pause();
        return true;
    }
}
