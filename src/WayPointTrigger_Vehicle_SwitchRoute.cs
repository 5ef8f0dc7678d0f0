using UnityEngine;

/// <summary>
/// 路点，切换路线，通过此通知PVE汽车切换下一段路
/// </summary>
public class WayPointTrigger_Vehicle_SwitchRoute : WayPointTrigger_Vehicle_Stop
{
    public GameObject newRoute;
    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        if (!base.OnTrigger(wayPoint, sender))
        {
            return false;
        }

        // RestartVehicle uses _vehicleObject, so it is set here from the sender in every case.
        // The base may also schedule its own resume at the same delay.
        _vehicleObject = sender;
        Invoke("RestartVehicle", stopDuration);
        return true;
    }

    protected override void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube(this.transform.position, Vector3.one);
    }

    void RestartVehicle()
    {
        // newRoute must be set and carry a Route; otherwise the restart is skipped.
        Route route = newRoute.GetComponent<Route>();
        if (null != route)
        {
            Vehicle vehicle = _vehicleObject.GetComponent<Vehicle>();
            vehicle.MyWave.ActiveVehicle(vehicle.SpawnConfig, vehicle.MyLevel, route);
        }
    }
}
