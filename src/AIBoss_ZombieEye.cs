/*
 * Drives a stationary boss enemy that fires skills on a timer. When the born animation finishes,
 * OnAniOver clears invincibility, switches to Idle and restarts behavior tree group 0.
 * InitEventTimers turns off the rage and shooting timers and arms timer 13. Each time timer 13
 * expires, it re-arms timer 17 aimed at the local player. On death the boss leaves the shared
 * alive list, announces SomeEnemyDead and kills the remaining bots.
 */
using UnityEngine;
using System.Collections.Generic;
using Outset;

/**
 * faked zombie eye pawn implement a behavior of AI.
 */
public class AIBoss_ZombieEye : BossAgent
{
    public enum ESatgeAnimState
    {
        ESatgeAnimState_Start,
        ESatgeAnimState_Update,
        ESatgeAnimState_End,
    }

    //about notify move event
    private bool isNotifyMove = false;
    private ESatgeAnimState curStageAnimState;
    private float stageAnimStartTime;
    private float stageAnimDuration = 2f;

    public float delayShowJudeLineTime = 1.5f;
    public float changeStage1ToStage2HpRate = 0.5f;
    public int notifyMoveEventId = -1;

	/// <summary>
	/// The enemy group is set here ahead of base.Awake, and BossAgent.Awake then sets it again and
	/// adds the Boss flag.
	/// </summary>
	protected override void Awake()
	{
        _groupId = GROUP_ID.Enemy;
        base.Awake();
	}

    /// <summary>
    /// 设置敌人
    /// </summary>
    public override void SetTarget(Pawn controller)
    {
        this._target = controller;
    }

    public override void OnAniOver()
    {
        if (_stateMech.CurrentState == AI_STATE.Born)
        {
            _acOwner.SetInvincible(false, 100f);
            _stateMech.SetNextState(AI_STATE.Idle);
            // Only group key 0 is used; if that key is absent, the bot reaches Idle with no
            // behavior tree restarted.
            if (_btGroups.ContainsKey(0))
            {
                _curBt = _btGroups[0];
                Assert.Be(_curBt != null, "the bot not have one ai behavior tree");
                Restart();
            }
        }
        else if (_stateMech.CurrentState == AI_STATE.BrokenLimb)
        {
            // When a broken-limb animation ends, the only effect is to lift invincibility, and
            // only if it is currently on.
            if (_acOwner.IsInvincible)
                _acOwner.SetInvincible(false, 100f);
        }
    }

    public override bool CanSeekAttackBunker()
    {
        return true;
    }

    public override void OnDie(bool isSuicide = false)
    {
        if (Pawn.AlivedPawns.Contains(_acOwner))
        {
            Pawn.AlivedPawns.Remove(_acOwner);
        }

        base.OnDie(isSuicide);

        // 发消息给任务系统，并出现boss死亡提示
        EventDispatcher.SendEvent("SomeEnemyDead", new object[] { this });

        // boss死亡需要杀死关卡中其余怪物
        MakeAllBotsDie();
    }

    protected override void InitEventTimers()
    {
        base.InitEventTimers();

        if (_botAIConfig != null)
        {
            _evtTimers[14].Enable(false); // 禁用暴怒计时器
            _evtTimers[12].Enable(false); // 禁用射击计时器  

            // 循环释放技能的计时器
            _evtTimers[13].Reset();
            // The timer is armed with fCycleUseSkillInterval from the AI config, and
            // OnCycleUseSkill is subscribed to its expiry.
            _evtTimers[13].ScheduleAfterDelay(0, _botAIConfig.fCycleUseSkillInterval, true);
            _evtTimers[13].Enable();
            _evtTimers[13].Restart();
            _evtTimers[13].onTimeOver += OnCycleUseSkill;
        }
    }

    /// <summary>
    /// Each skill-cycle expiry resets and restarts timer 17 with a 10-second setting and points it
    /// at the local player rather than at _target.
    /// </summary>
    private void OnCycleUseSkill()
    {
        _evtTimers[17].Reset();
        _evtTimers[17].ScheduleAfterDelay(0, 10f, true);
        _evtTimers[17].Enable();
        _evtTimers[17].Restart();
        _evtTimers[17].Target = ActorManager.Instance.LocalPlayer;
    }

    public override bool IsStand()
    {
        return true;
    }
}
