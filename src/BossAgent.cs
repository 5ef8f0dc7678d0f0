/*
 * Base behavior for game-controlled boss bots. It sets up weapons, skills, UI and movement from
 * the owner's ActorData and maps AI states to animation cross-fades. It also handles hurt pauses,
 * breaking and death. Bosses join Pawn.AlivedPawns when born and leave it when they die, after
 * which every other live pawn is killed. Breaking is signalled through the BossEvent flag, which
 * CheckBossEventIsTrigger tests. A hurt pause disables the AI until a delayed Invoke turns it back
 * on.
 */
using UnityEngine;
using System.Collections.Generic;
using Outset;

/// <summary>
/// 游戏控制的AIBehavior不受外部事件影响
/// </summary>
public class BossAgent : AIBehaviorAgent
{
    private HAIEventFlag_Boss mBossEvent;
    public HAIEventFlag_Boss BossEvent{get{return mBossEvent;} set{mBossEvent = value;} }
    protected bool _isPlayingHurtAnim = false;
    protected float _hurtAnimDuration = 1.8f;

    protected override void Awake()
    {
        _groupId = GROUP_ID.Enemy;
        base.Awake();
        // The flags array is assigned after base.Awake, so afterwards it holds only the Boss flag.
        this.flags = new HFlagType[] { HFlagType.Boss };
    }

    public override void InitBot()
    {
        base.InitBot();

        ActorData dataInfo = this._acOwner.ConfigData;
        _aiHelper = new HAIConfigHelper();
        _aiHelper.aiConfig = _botAIConfig;
        // Move speed is read from the owner's ActorData, so ConfigData must be loaded before
        // InitBot runs.
        _botMoveAgent.SetMoveSpeed(dataInfo.speed);
    }

    protected override void InitWeapons()
    {
        // If the first weapon id is zero, no master weapon is created and no weapon parameters are
        // set.
        if (_acOwner.ConfigData.botWeaponIds[0] != 0)
        {
            _weaponManager.CreateWeapon(_acOwner.ConfigData.botWeaponIds[0]);
            _weaponManager.MasterWeapon.SetBotWeaponParam(_acOwner.ConfigData.weaponDamage, (int)_acOwner.ConfigData.aiHitPercent);
        }
        if (_acOwner.ConfigData.skills != null)
        {
            List<EquipSkill> tmpList = new List<EquipSkill>(_acOwner.ConfigData.skills);
            _weaponManager.InitBotSkill(tmpList, this.AcOwner.ConfigData.skillPower);
        }

        if (_weaponManager.SkillList.Count > 0)
        {
            // The first skill in the manager's list becomes the current skill type; with no
            // skills, the current type is left unchanged.
            this._curSkillType = _weaponManager.SkillList[0]._skillType;
        }
    }

    protected override void OnBorn()
    {
        if (_groupId == GROUP_ID.Enemy)
        {
            // Only enemy-group bosses are registered as alive, and this is the list MakeAllBotsDie
            // later drains.
            Pawn.AlivedPawns.Add(_acOwner);
        }

        base.OnBorn();
        string name = Localization.Instance.GetText(_acOwner.ConfigData.name);
        _acOwner.SelfUIAgent.SetBotName(name, _acOwner.ConfigData.level, _acOwner.ConfigData.titleColor);
        _acOwner.SelfUIAgent.SetBotIcon(_acOwner.ConfigData.headIcon);
        _acOwner.SelfUIAgent.GetBossProperty(_acOwner.ConfigData.strick.sType);

        setHidingPostureWhenMoveEnd = false;
    }

    public override void OnDie(bool isSuicide = false)
    {
        if (Pawn.AlivedPawns.Contains(_acOwner))
        {
            Pawn.AlivedPawns.Remove(_acOwner);
        }

        base.OnDie(isSuicide);
        // By this point the boss has already left the alive list, so the sweep reaches only the
        // pawns still in it.
        MakeAllBotsDie();

        // 死亡声
        if (botSndEffect != null)
        {
            botSndEffect.PlayDeadSound();
        }

        // The as-cast gives null for a UI agent that is not a BossUIAgent, and then no panel is
        // hidden.
        BossUIAgent uiAgemt = AcOwner.SelfUIAgent as BossUIAgent;

        if (uiAgemt != null)
        {
            uiAgemt.HidePanel(true);
        }
    }

    /// <summary>
    /// 设置敌人
    /// </summary>
    public override void SetTarget(Pawn controller)
    {
        this._target = controller;
    }

    protected override void OnTaskEnter(AI_STATE state)
    {
        switch (state)
        {
            case AI_STATE.Idle:
                AniAgent.CrossFade("Base.Idle.Default", 0.1f);
                break;
            case AI_STATE.Hiding:
                AniAgent.CrossFade("Base.Idle.Default", 0.1f);
                break;
            case AI_STATE.Move:
                AniAgent.CrossFade("Base.Move.Default", 0.1f);
                break;
            // These two states only turn the transform toward the target, with no animation
            // change; without a target nothing happens.
            case AI_STATE.Detecting:
            case AI_STATE.Aim:
                if (_target != null)
                    cachedTr.LookAt(_target.transform.position);
                break;
            case AI_STATE.Firing:
                AniAgent.CrossFade("Base.Attack.Default", 0.1f);
                break;
            case AI_STATE.Dead:
                AniAgent.CrossFade("Base.Dead.Default", 0.1f);
                break;
            case AI_STATE.Roar:
                // 添加大招语音
                botSndEffect.playCreazySound();
                AniAgent.CrossFade("Base.Roar.Default", 0.1f);
                break;
            case AI_STATE.EnterBreaking:
                AniAgent.CrossFade("Base.Breaking.Enter", 0.1f);
                break;
            case AI_STATE.ExitBreaking:
                AniAgent.CrossFade("Base.Breaking.Exit", 0.1f);
                break;
            case AI_STATE.BrokenLimb:
                AniAgent.CrossFade("Base.Hurt.Limb", 0.1f);
                // The hurt pause starts only if the bot has a hurt animation and is not already
                // playing one, so repeated limb breaks do not stack Invoke calls.
                if (_hasHurtAni && !_isPlayingHurtAnim)
                    EnterHurtState();
                break;
        }
    }

    /// <summary>
    /// This hook is empty here; AIBoss_ZombieEye overrides it to react to the Born and BrokenLimb
    /// states.
    /// </summary>
    public virtual void OnAniOver()
    {
    }

    public override void EnterBreaking()
    {
        // While the bot is already in EnterBreaking, a repeat call leaves BossEvent unchanged.
        if (StateMech.CurrentState == AI_STATE.EnterBreaking)
        {
            return;
        }

        // This only raises the flag and does not clear it. The state change is left to whatever
        // tests CheckBossEventIsTrigger(Breaking).
        mBossEvent = HAIEventFlag_Boss.Breaking;
    }

    public override void ExitBreaking()
    {
        StateMech.SetNextState(AI_STATE.ExitBreaking);
        AcOwner.RecoverStrick();
    }

    public void EnterHurtState()
    {
        if (_stateMech.CurrentState != AI_STATE.Dead)
        {
            // The AI stays off for _hurtAnimDuration (1.8 s by default) until the Invoke calls
            // LeaveHurtState; a dead bot is left alone.
            DisableAI();
            _isPlayingHurtAnim = true;
            AniAgent.CrossFade("Base.Hurt.Default", 0.1f);
            Invoke("LeaveHurtState", _hurtAnimDuration);
        }
    }

    public void LeaveHurtState()
    {
        // If the bot died during the pause, its AI is not re-enabled and its death animation is
        // not overridden.
        if (_stateMech.CurrentState != AI_STATE.Dead)
        {
            EnableAI();
            _isPlayingHurtAnim = false;
            AniAgent.CrossFade("Base.Idle.Default", 0.1f);
        }
    }

    /// <summary>
    /// 有的boss死亡的时候要杀死关卡中其余怪物
    /// </summary>
    protected virtual void MakeAllBotsDie()
    {
        // 停止关卡中的刷怪
        TaskLevel.Instance.StopSpawnEnemy();

        List<Pawn> alivePawns = Pawn.AlivedPawns;

        // The loop always kills index 0 and re-reads Count, so it moves forward only because each
        // killSelf removes that pawn from the shared list.
        while (alivePawns.Count > 0)
        {
            alivePawns[0].killSelf();
        }
    }

    protected virtual void MakeOtherBotsDie()
    {
        // 停止关卡中的刷怪
        TaskLevel.Instance.StopSpawnEnemy();

        List<Pawn> alivePawns = Pawn.AlivedPawns;

        List<Pawn> otherPawn = new List<Pawn>();
        while (otherPawn.Count > 0)
        {
            otherPawn[0].killSelf();
            otherPawn.RemoveAt(0);
        }
    }

    public virtual bool CheckBossEventIsTrigger(HAIEventFlag_Boss flag)
    {
        if (BossEvent == flag)
            return true;
        return false;
    }
}
