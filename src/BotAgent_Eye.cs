/*
 * A BotAgent variant in the Enemy group that always reports standing and is always allowed to seek
 * attack bunkers. When its birth animation ends it switches to Idle and starts behavior tree group
 * 0. It reworks the timers so the bunker and chat timers are off and the cycling skill timer runs,
 * and each skill tick rearms a critical-bullet timer aimed at the local player. On death it also
 * broadcasts SomeEnemyDead.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using Outset;
using FrameWork;

/// <summary>
/// 眼球机械人的AI
/// </summary>
public class BotAgent_Eye : BotAgent
{
    private bool isNotifyMove;
    public float delayShowJudeLineTime = 1.5f;  //通知移动直线的延迟
    public float changeStage1ToStage2HpRate = 0.5f;
    public int notifyMoveEventId = -1;

    private float stageAnimStartTime; //阶段动画开始时间
    private float stageAnimDuration = 2.0f; // 2秒

    public BotAgent_Eye()
    {

    }

    protected override void Awake()
    {
        _groupId = GROUP_ID.Enemy;
        base.Awake();
    }

    public override void SetTarget(Pawn controller)
    {
        // Only stores the target; no other work happens when the target changes.
        _target = controller;
    }

    public override void OnAniOver()
    {
        // Only the end of the Born animation matters here. If tree group 0 exists it becomes the
        // current tree and the AI restarts, and Assert.Be checks the entry is not null.
        if (_stateMech.CurrentState == AI_STATE.Born)
        {
            _stateMech.SetNextState(AI_STATE.Idle, false);
            if (_btGroups.ContainsKey(0))
            {
                _curBt = _btGroups[0];
                Assert.Be(_curBt != null, "the bot not have one ai behavior tree");
                Restart();
            }
        }
    }

    public override bool CanSeekAttackBunker()
    {
        return true;
    }

    // 死亡
    public override void OnDie(bool isSuicide = false)
    {
        if (Pawn.AlivedPawns.Contains(_acOwner))
        {
            Pawn.AlivedPawns.Remove(_acOwner);
        }
        // The event is sent after the base death logic, so listeners see a bot that is already
        // dead.
        base.OnDie(isSuicide);
        EventDispatcher.SendEvent("SomeEnemyDead", this);
    }

    protected override void InitEventTimers()
    {
        base.InitEventTimers();
        if (_botAIConfig != null)
        {
            _evtTimers[(int)EVENT_TIMER.SEEK_ATTACK_BUNKER_TIMER].Enable(false);
            _evtTimers[(int)EVENT_TIMER.ENEMY_CHAT_TIMER].Enable(false);

            // The skill timer is reset, rescheduled, enabled and restarted in that order, and only
            // then is OnCycleUseSkill attached to its expiry.
            _evtTimers[(int)EVENT_TIMER.CYCLE_AI_SKILL_TIMER].Reset();
            _evtTimers[(int)EVENT_TIMER.CYCLE_AI_SKILL_TIMER].ScheduleAfterDelay(0, _botAIConfig.fCycleUseSkillInterval, true);
            _evtTimers[(int)EVENT_TIMER.CYCLE_AI_SKILL_TIMER].Enable(true);
            _evtTimers[(int)EVENT_TIMER.CYCLE_AI_SKILL_TIMER].Restart();

            _evtTimers[(int)EVENT_TIMER.CYCLE_AI_SKILL_TIMER].onTimeOver += OnCycleUseSkill;
        }
    }

    void OnCycleUseSkill()
    {

		// Each skill tick rebuilds the critical-bullet timer from scratch: a repeating 10-second
		// schedule aimed at the local player.
		_evtTimers[(int)EVENT_TIMER.CRITICAL_BULLET_TIMER].Reset();
		_evtTimers[(int)EVENT_TIMER.CRITICAL_BULLET_TIMER].ScheduleAfterDelay(0, 10, true);
		_evtTimers[(int)EVENT_TIMER.CRITICAL_BULLET_TIMER].Enable(true);
		_evtTimers[(int)EVENT_TIMER.CRITICAL_BULLET_TIMER].Restart();
        _evtTimers[(int)EVENT_TIMER.CRITICAL_BULLET_TIMER].Target = ActorManager.Instance.LocalPlayer;

    }


    public override bool IsStand()
    {
        return true;
    }
}
