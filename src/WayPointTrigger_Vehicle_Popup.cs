/*
 * Stops the arriving vehicle, has its VehicleController pop out the passengers, and resumes the
 * vehicle StopTime seconds later. The vehicle object is stored so the delayed ResumeMove can reach
 * it. The resume is skipped if the object has been destroyed by then.
 */
using UnityEngine;

/// <summary>
/// 路点，载具停靠，取出乘员
/// </summary>
public class WayPointTrigger_Vehicle_Popup : WayPointTrigger
{
    private GameObject _vehicleObject;
    public float StopTime = 3;//默认重头开始运动间隔时间3秒

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        _vehicleObject = sender;
        VehicleMoveAgent moveAgenet = sender.GetComponent<VehicleMoveAgent>();
        moveAgenet.Pause();

        VehicleController vehicleContr = sender.GetComponent<VehicleController>();
        vehicleContr.PopupPassengers();

        Invoke("ResumeMove", StopTime);
        return true;
    }

    protected void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(this.transform.position, Vector3.one);
    }


    void ResumeMove()
    {
        if (_vehicleObject != null)
        {
            _vehicleObject.GetComponent<VehicleMoveAgent>().Resume();
        }
    }
}
