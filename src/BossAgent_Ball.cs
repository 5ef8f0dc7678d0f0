/*
 * Boss AI for a ball enemy, built directly on AIBehaviorAgent with its own hurt, timer and death
 * handling. Each unit death reported through EventDispatcher re-arms timer 18. InitEventTimers
 * swaps the rage and shooting timers for a repeating skill cycle that re-arms timer 17 against the
 * local player. A hurt pause switches the behavior tree off, and a delayed Invoke restores it. On
 * death the boss cancels that Invoke, leaves the alive list and announces SomeEnemyDead. When more
 * than one skill is loaded, it also kills every remaining bot.
 */
using UnityEngine;
using System.Collections.Generic;
using Outset;

public class BossAgent_Ball : AIBehaviorAgent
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
    protected bool _isPlayingHurtAnim = false;

    public float delayShowJudeLineTime = 1.5f;
    public float changeStage1ToStage2HpRate = 0.5f;
    public int notifyMoveEventId = -1;

    public float _hurtAnimDuration = 2f;

    protected override void Awake()
    {
        _groupId = GROUP_ID.Enemy;
        base.Awake();
    }

    /// <summary>
    /// RegEvent and UnRegEvent must be used as a pair with the same handlers.
    /// </summary>
    public void RegEvent()
    {
        EventDispatcher.RegEvent("OnUnitSpawn", OnUnitSpawn);
        EventDispatcher.RegEvent("OnUnitDie", OnUnitDie);
    }

    protected override void OnBorn()
    {
        if (_groupId == GROUP_ID.Enemy)
        {
            Pawn.AlivedPawns.Add(_acOwner);
        }

        base.OnBorn();
        string name = Localization.Instance.GetText(_acOwner.ConfigData.name);
        _acOwner.SelfUIAgent.SetBotName(name, _acOwner.ConfigData.level, _acOwner.ConfigData.titleColor);
        _acOwner.SelfUIAgent.SetBotIcon(_acOwner.ConfigData.headIcon);
    }

    public void UnRegEvent()
    {
        EventDispatcher.UnRegEvent("OnUnitSpawn", OnUnitSpawn);
        EventDispatcher.UnRegEvent("OnUnitDie", OnUnitDie);
    }

    /// <summary>
    /// 设置敌人
    /// </summary>
    public override void SetTarget(Pawn controller)
    {
        this._target = controller;
    }

    /// <summary>
    /// 初始化开火武器
    /// </summary>
    protected override void InitWeapons()
    {
        // Unlike BossAgent, this runs the base weapon setup first and then adds the configured
        // skills on top.
        base.InitWeapons();

        if (_acOwner.ConfigData.skills != null)
        {
            List<EquipSkill> tmpList = new List<EquipSkill>(_acOwner.ConfigData.skills);
            _weaponManager.InitBotSkill(tmpList, AcOwner.ConfigData.skillPower);
        }
    }

    public override bool CanSeekAttackBunker()
    {
        return true;
    }

    public object[] OnUnitDie(bool callBack, object[] options)
    {
        // Every reported unit death, whatever options carries, resets timer 18 to a 10-second
        // setting with no target.
        _evtTimers[18].Reset();
        _evtTimers[18].ScheduleAfterDelay(0, 10f, true);
        _evtTimers[18].Enable();
        _evtTimers[18].Restart();
        _evtTimers[18].Target = null;
        return null;
    }

    public object[] OnUnitSpawn(bool callBack, object[] options)
    {
        // Spawn events get a null reply and have no other effect.
        return null;
    }

    public override void OnDie(bool isSuicide = false)
    {
        // Cancelling first stops a pending LeaveHurtState from re-enabling the behavior tree on a
        // dead bot.
        CancelInvoke("LeaveHurtState");
        _isPlayingHurtAnim = false;
        base.OnDie(isSuicide);

        if (Pawn.AlivedPawns.Contains(_acOwner))
        {
            Pawn.AlivedPawns.Remove(_acOwner);
        }

        EventDispatcher.SendEvent("SomeEnemyDead", new object[] { this });

        // Only a boss with two or more skills clears the level; with one skill or none, the other
        // bots live on.
        if (_weaponManager.SkillList.Count > 1)
        {
            //关卡中其余的所有怪物
            MakeAllBotsDie();
        }
    }

    private void MakeAllBotsDie()
    {
        TaskLevel.Instance.StopSpawnEnemy();
        List<Pawn> alivePawns = Pawn.AlivedPawns;

        // This is the same drain as in BossAgent: index 0 is killed over and over until killSelf
        // has emptied the shared list.
        while (alivePawns.Count > 0)
        {
            alivePawns[0].killSelf();
        }
    }

    public void EnterHurtState()
    {
        // The guard stops a second hit during the pause from restarting the animation or
        // scheduling another Invoke.
        if (!_isPlayingHurtAnim)
        {
            if (_curBt != null && _curBt.enabled)
            {
                // The tree is both disabled and switched off, so LeaveHurtState can spot the
                // paused case through enabled.
                _curBt.DisableBehavior(true);
                _curBt.enabled = false;
            }
            _isPlayingHurtAnim = true;
            AniAgent.CrossFade("Base.Hurt.Default", 0.1f);

            Invoke("LeaveHurtState", _hurtAnimDuration);
        }
    }

    public void LeaveHurtState()
    {
        if (_curBt != null && !_curBt.enabled)
        {
            _curBt.enabled = true;
            _curBt.EnableBehavior();
        }
        _isPlayingHurtAnim = false;

        // 如果没有技能
        if (!_onSkill)
        {
            switch (_stateMech.CurrentState)
            {
                case AI_STATE.Idle:
                case AI_STATE.Hiding:
                    AniAgent.CrossFade("Base.Idle.Default", 0.1f);
                    break;
            }
        }
    }

    protected override void InitEventTimers()
    {
        base.InitEventTimers();

        if (_botAIConfig != null)
        {
            _evtTimers[14].Enable(false); // 禁用暴怒计时器
            _evtTimers[12].Enable(false); // 禁用射击计时器

            _evtTimers[13].Reset();
            _evtTimers[13].ScheduleAfterDelay(0, _botAIConfig.fCycleUseSkillInterval, true);
            _evtTimers[13].Enable();
            _evtTimers[13].Restart();
            _evtTimers[13].onTimeOver += OnCycleUseSkill;
        }
    }

    protected override void OnTaskEnter(AI_STATE state)
    {
        switch (state)
        {
            case AI_STATE.Idle:
            case AI_STATE.Hiding:
                AniAgent.CrossFade("Base.Idle.Default", 0.1f);
                break;
            case AI_STATE.Move:
                AniAgent.CrossFade("Base.Move.Default", 0.1f);
                // Each entry into Move also plays a step sound.
                botSndEffect.PlayStep();
                break;
            case AI_STATE.Detecting:
            case AI_STATE.Aim:
                if (_target != null)
                    transform.LookAt(_target.transform.position);
                break;
            case AI_STATE.Firing:
                AniAgent.CrossFade("Base.Attack.Default", 0.1f);
                break;
        }
    }

    /// <summary>
    /// This mirrors AIBoss_ZombieEye: each skill-cycle expiry re-arms timer 17 at 10 seconds, aimed
    /// at the local player.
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
