/*
 * Stops an arriving vehicle and, when stopDuration is positive, resumes it that many seconds
 * later. A zero or negative duration leaves it stopped. With isEventTrigger set, nothing happens
 * on arrival and the method still returns true. _vehicleObject is protected and is read by the
 * delayed ResumeMove.
 */
using UnityEngine;

/// <summary>
/// 路点，载具直接停靠
/// </summary>
public class WayPointTrigger_Vehicle_Stop : WayPointTrigger
{
    public int eventID = 0;
    public float stopDuration = 4f;//默认重头开始运动间隔时间4秒
    public bool isEventTrigger = false;
    protected GameObject _vehicleObject;

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        if (!base.OnTrigger(wayPoint, sender))
        {
            return false;
        }

        if (!isEventTrigger)
        {
            _vehicleObject = sender;
            _vehicleObject.GetComponent<VehicleMoveAgent>().Pause();
            if (stopDuration > 0f)
            {
                Invoke("ResumeMove", stopDuration);
            }
        }

        return true;
    }

    protected virtual void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(this.transform.position, Vector3.one);
    }

    void ResumeMove()
    {
        if (null != _vehicleObject)
        {
            _vehicleObject.GetComponent<VehicleMoveAgent>().Resume();
        }
    }
}
