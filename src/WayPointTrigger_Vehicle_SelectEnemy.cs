/*
 * Has the arriving object's vehicle choose its target by the configured priority. It returns false
 * when the object has no VehicleController.
 */
using UnityEngine;

/// <summary>
/// 路点，载具攻击设定，设置攻击目标
/// </summary>
public class WayPointTrigger_Vehicle_SelectEnemy : WayPointTrigger
{
    public VehicleTargetPriority priority;

    private VehicleController _controller;

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        base.OnTrigger(wayPoint, sender);
        _controller = sender.GetComponent<VehicleController>();
        if (_controller != null)
        {
            _controller.vehicle.SelectTarget(priority);
            return true;
        }
        return false;
    }
}
