/*
 * Pauses an arriving civilian in an idle clip chosen by its configured civilian type, then resumes
 * its route at NewSpeed after StayTime seconds. MoveMode 1 resumes through the Move state, while
 * any other value only cross-fades to the matching walk clip before resuming. If the agent becomes
 * alerted, Update cancels the pending resume. ContinueMove also cancels rather than moving when
 * the agent is alerted.
 */
using System;
using UnityEngine;
using Outset;

public class WayPointTrigger_StayWander : WayPointTrigger
{
    private Outset.AIBehaviorAgent _enemy;
    [Tooltip("停留时间，默认0.1秒")]
    public float StayTime = 10;
    [Tooltip("继续移动的速度")]
    public float NewSpeed;

    [Tooltip("继续移动的方式，默认跑,2为走路")]
    public int MoveMode = 1;

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        _enemy = sender.GetComponent<Outset.AIBehaviorAgent>();
        int i = _enemy._botAIConfig.fCivilianType;
        _enemy.AniAgent.CrossFade("Base.Environment.Idle" + i);
        _enemy._botMoveAgent.PauseMove();

        Invoke("ContinueMove", StayTime);
        return true;
    }

    protected override void Update()
    {
        if (_enemy)
        {
            if (_enemy.WarningTriger)
            {
                CancelInvoke();
            }
        }
    }

    void ContinueMove()
    {
        if (_enemy && !_enemy.WarningTriger)
        {
            if (MoveMode == 1)
            {
                _enemy.StateMech.SetNextState(AI_STATE.Move, true);
            }
            else
            {
                int i = _enemy._botAIConfig.fCivilianType;
                _enemy.AniAgent.CrossFade("Base.Environment.Walk" + i);
            }

            _enemy._botMoveAgent.ContinueMove(NewSpeed);
        }
        else
        {
            CancelInvoke();
        }
    }
}
