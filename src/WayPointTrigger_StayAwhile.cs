/*
 * Makes an arriving AI pause at the point: it cross-fades to the idle clip numbered by
 * stayAction's integer value and stops moving. With UseRandomIdle, one or two seconds later it
 * switches to RandomIdle and schedules ContinueMove, either after 3 to 5 seconds or after
 * StayTime. Without UseRandomIdle the agent stays paused. Update cancels every pending step once
 * the agent is alerted or dead. ContinueMove itself cancels instead of moving if the agent is
 * alerted.
 */
using System;
using UnityEngine;

/// <summary>
/// 停留
/// </summary>
public class WayPointTrigger_StayAwhile : WayPointTrigger
{
    private Outset.AIBehaviorAgent _enemy;
    [Tooltip("停留时间，默认0.1秒")]
    public float StayTime = 10;
    [Tooltip("继续移动的速度")]
    public float NewSpeed;

    public bool UseSpecificTime;

    [Tooltip("继续移动的方式，默认跑,2为走路")]
    public int MoveMode = 1;

    public bool UseRandomIdle = true;

    public StayAction stayAction = StayAction.Default;
    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        _enemy = sender.GetComponent<Outset.AIBehaviorAgent>();
        _enemy.AniAgent.CrossFade("Base.Environment.Idle" + (int)stayAction);
        _enemy._botMoveAgent.PauseMove();
        if (UseRandomIdle)
        {
            Invoke("RandomIdle", UnityEngine.Random.Range(1, 3));
        }
        return true;
    }

    protected override void Update()
    {
        if (_enemy)
        {
            if (_enemy.WarningTriger || !_enemy.AcOwner.IsAlived)
            {
                CancelInvoke();
            }
        }
    }

    void RandomIdle()
    {
        _enemy.StateMech.SetNextState(AI_STATE.RandomIdle);
        if (UseSpecificTime)
        {
            Invoke("ContinueMove", UnityEngine.Random.Range(3, 6));
        }
        else
        {
            Invoke("ContinueMove", StayTime);
        }
    }

    void ContinueMove()
    {
        if (_enemy && !_enemy.WarningTriger)
        {
            _enemy.StateMech.SetNextState(AI_STATE.RandomWalk);

            _enemy._botMoveAgent.ContinueMove(NewSpeed);
        }
        else
        {
            CancelInvoke();
        }
    }
}
