/*
 * Makes an arriving object with a BombPawn on itself or a child blow up, then reports the blast to
 * TaskManager with the object's ActionController as the victim. Objects without a BombPawn are
 * left unchanged.
 */
using UnityEngine;
using FrameWork;

public class WayPointTrigger_Explode : WayPointTrigger
{
    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        // 对方自爆
        BombPawn bombPawn = sender.GetComponentInChildren<BombPawn>();
        ActionController acSender = sender.GetComponent<ActionController>();
        if (bombPawn != null)
        {
            bombPawn.Bomb();

            TaskEventData eventData = new TaskEventData();
            eventData.victim = acSender;
            TaskManager.Instance.OnBombBoom(eventData);
        }
        return true;
    }
}
