/*
 * Halts the arriving commander, switches it to the Kill_Hostage state, and sends StartExecut with
 * the nearest Executioner pawn. Three seconds later it returns a still-living commander to Walk
 * and resumes its route.
 */
using UnityEngine;
using Outset;

public class WayPointTriggerExecut : WayPointTrigger
{
    /// <summary>
    /// Kept from OnTrigger so the delayed ContinueMove can reach the same commander.
    /// </summary>
    AIBehaviorAgent _commander;

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        _commander = sender.GetComponent<AIBehaviorAgent>();
        _commander._botMoveAgent.PauseMove();
        _commander.StateMech.SetNextState(AI_STATE.Kill_Hostage, false);
        Pawn executPawn = _commander.GetNearnestPawnByType(SPawnType.Executioner);

        //处决者面前播放一段特写镜头
        EventDispatcher.SendEvent(EventKeys.StartExecut.ToString(), new object[] { executPawn });
        Debug.Log("指挥官发出处决命令，命令处决者：" + executPawn.name);

        // Invoke looks up ContinueMove by its name, so this string must match the method name.
        Invoke("ContinueMove", 3F);
        return true;
    }

    void ContinueMove()
    {
        if (!_commander.AcOwner.IsAlived)
            return;
        _commander.StateMech.SetNextState(AI_STATE.Walk, false);
        _commander._botMoveAgent.ContinueMove(0);
    }

}
