/*
 * Broadcasts the BossActive event delay seconds (2.3 by default) after any object triggers the
 * point. The editor draws the point as a green wire cube.
 */
using UnityEngine;

public class WayPointTrigger_Show_Boss : WayPointTrigger
{
    public float delay = 2.3f;

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        Invoke("SendEvent", delay);
        return true;
    }

    void SendEvent()
    {
        EventDispatcher.SendEvent("BossActive");
    }

    protected void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(this.transform.position, Vector3.one);
    }
}
