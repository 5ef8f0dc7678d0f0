/*
 * When triggered, kills every pawn in Pawn.AlivedPawns whose AI agent is not a MeleeAgent_dog. The
 * targets are copied into a second list before any kill, so killSelf runs outside the enumeration
 * of AlivedPawns. That list is then emptied from front to back.
 */
using UnityEngine;
using System.Collections.Generic;
using Outset;

/// <summary>
/// 杀死当前带僵尸（不包括僵尸狗）
/// </summary>
public class WayPointTrigger_Kill_Zombie : WayPointTrigger
{
    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        List<Pawn> _pawns = Pawn.AlivedPawns;
        List<Pawn> _tempPDeads = new List<Pawn>();
        foreach(Pawn tempP in _pawns)
        {
            if (tempP._aiAgent is MeleeAgent_dog)
                continue;
            _tempPDeads.Add(tempP);
        }
        while(_tempPDeads.Count > 0)
        {
            _tempPDeads[0].killSelf();
            _tempPDeads.RemoveAt(0);
        }
        return true;
    }

    protected void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(this.transform.position, Vector3.one);
    }
}
