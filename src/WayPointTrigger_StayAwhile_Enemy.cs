/*
 * Holds an arriving AI in RandomIdle with its route paused for StayTime seconds, then returns it
 * to RandomWalk and resumes with a speed argument of 0. If the agent is gone or alerted by then,
 * it stays put.
 */
using UnityEngine;

public class WayPointTrigger_StayAwhile_Enemy : WayPointTrigger
{
    private Outset.AIBehaviorAgent _enemy;

    [Tooltip("停留时间，默认4秒")]
    public float StayTime = 4f;

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        _enemy = sender.GetComponent<Outset.AIBehaviorAgent>();
        _enemy.StateMech.SetNextState(AI_STATE.RandomIdle);
        _enemy._botMoveAgent.PauseMove();
        Invoke("ContinueMove", StayTime);
        return true;
    }

    void ContinueMove()
    {
        if (_enemy && !_enemy.WarningTriger)
        {
            _enemy.StateMech.SetNextState(AI_STATE.RandomWalk);
            _enemy._botMoveAgent.ContinueMove(0);
        }
        else
        {
            CancelInvoke();
        }
    }
}
