/*
 * Passes this trigger's type, the reached point and timmerDuration (15 seconds by default) to the
 * arriving object's AIAgent through OnWayPointTrigger. Objects without an AIAgent are ignored.
 */
using UnityEngine;
using Outset;

public class WayPointTrigger_Notify : WayPointTrigger
{
    public WayPointTriggerType type;
    public float timmerDuration = 15f;

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        AIAgent agent = sender.GetComponent<AIAgent>();
        if (agent != null)
        {
            agent.OnWayPointTrigger(type, wayPoint, new object[] { timmerDuration });
        }
        return true;
    }

    protected void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(this.transform.position, Vector3.one);
    }
}
