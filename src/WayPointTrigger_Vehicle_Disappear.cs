/*
 * Deactivates the arriving object. When the object carries a Pawn, it first hides that pawn's
 * SelfUIAgent panel. The editor marks the point with a black wire cube.
 */
using UnityEngine;

/// <summary>
/// 路点，移动路径为分支路线时，合路后原部分路线消失
/// </summary>
public class WayPointTrigger_Vehicle_Disappear : WayPointTrigger
{
    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        Pawn myPawn = sender.GetComponent<Pawn>();
        if (null != myPawn)
        {
            myPawn.SelfUIAgent.HidePanel(true);  //根据接口文档，乘客，油罐触发消失时要将头顶血条隐藏
        }
        sender.SetActive(false);
        return true;
    }

    protected void OnDrawGizmos()
    {
        Gizmos.color = Color.black;
        Gizmos.DrawWireCube(this.transform.position, Vector3.one);
    }
}
