/*
 * Drives an enemy or friendly bot pawn on top of AIBehaviorAgent. It maps each AI state the state
 * machine enters to an animator cross-fade, picks the pawn's group and registers it in
 * Pawn.AlivedPawns at birth, dresses it with pooled props, and builds its weapon and skills from
 * the pawn's ConfigData. Birth also caches a bleed bone and the local player's master weapon and
 * starts a repeating invoke; death and destruction undo the registration, cancel invokes and
 * unsubscribe from the game-end event. Awake subscribes to OnGameEnd, so a bot that is alive and
 * active at game end is frozen one real-time second later. An invoke chain started from
 * OnPathMoveEnd scripts an aim, fire and idle sequence from a config string.
 */
using UnityEngine;
using System.Collections;
using BehaviorDesigner.Runtime;
using System.Collections.Generic;
using Outset;
using FrameWork;

// 敌方BOT逻辑
public class BotAgent : AIBehaviorAgent
{
	float T;
	StageLevel _stageLevelInfo;

	HWeapon playerWeapon;
	Transform bleedPosition;
	public BotAgent() {

	}

	double _hitChance = 0.10f;

	/// <summary>
	/// The Enemy group is set before base.Awake runs; OnBorn later overwrites it by pawn type, so
	/// friendly types end up in FriendlyForces.
	/// </summary>
	protected override void Awake()
	{
		_groupId = GROUP_ID.Enemy;
		base.Awake();
		PVEGameEvents.Instance.OnGameEnd +=  OnGameEnd;

	}

	/// <summary>
	/// Only a bot that is alive and whose GameObject is active gets the delayed freeze, since Unity
	/// cannot start a coroutine on an inactive GameObject; any other bot just unsubscribes at once.
	/// </summary>
	void OnGameEnd(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
	{
		if (_acOwner.IsAlived && this.gameObject.activeSelf)
		{
			 StartCoroutine (SCOnGameEnd());
		}
		else
		{
			PVEGameEvents.Instance.OnGameEnd -=  OnGameEnd;
		}
	}

	IEnumerator SCOnGameEnd()
	{
		// WaitForSecondsRealtime counts unscaled time, so the one-second delay still elapses if
		// timeScale is set to zero at game end. Only after the animation is paused and the AI
		// disabled is the handler removed.
		yield return new WaitForSecondsRealtime(1);
		_acOwner._aniAgent.Pause();
		(_acOwner.AIAgent as AIBehaviorAgent).DisableAI();
		PVEGameEvents.Instance.OnGameEnd -=  OnGameEnd;
	}

 	// 任务启动
	protected override void OnTaskEnter(AI_STATE state)
	{
		if (state == AI_STATE.Walk)
		{
			AniAgent.CrossFade("Base.Walk", 0.1f, null);
		}
		else
		if (state == AI_STATE.Move)
		{
			AniAgent.CrossFade("Base.Move.Default",0.1f,null);
		}
		else
		if (state == AI_STATE.Flee)
		{
			if (_acOwner.Type == SPawnType.People)
			{
				int aniIndex = Random.Range(0, 2);
				string aniAction = "Base.Move.Run" + aniIndex;
				AniAgent.CrossFade(aniAction,0.25f,null);
			}
			else
			{
				AniAgent.CrossFade("Base.Move.Default",0.1f,null);
			}
		}
		else
		if (state == AI_STATE.Std)
		{
			AniAgent.CrossFade("Base.Hide.Stand_Shoot",0.1f,null);
		}
		else
		if (state == AI_STATE.Firing || state == AI_STATE.Aim)
		{
			// Chest rotation tracking is switched on for aim, firing and detecting, and OnTaskQuit
			// switches it off and resets the chest when any of those three states ends.
			AniAgent.needUpdateRotation = true;
			if(_acOwner.Type == SPawnType.Executioner || _acOwner.Type == SPawnType.Killer)
			{
				 // Executioner and Killer bots take the stand-shoot pose, sided by where the
				 // target lies relative to the current attack bunker; every other type picks one
				 // of three shot clips at random.
				 ChooseShootingPose(EHiddenPoseType.Stand_Shoot,IsTargetInRight(Target.gameObject,_curAtkBunker),false);
			}
			else{
				string[] attackName={"Crouch_R","Crouch_L","Stand"};
				string attack=attackName[Random.Range(0,attackName.Length)];
				AniAgent.CrossFade("Base.Shot."+attack, 0.1f, null);
			}
		}
		else
		if (state == AI_STATE.Hiding)
		{
			Hide();
		}
		else
		if (state == AI_STATE.Detecting)
		{
			AniAgent.needUpdateRotation = true;
			// Detecting needs both a bunker and a target to choose a pose; if either is missing,
			// only the rotation flag changes.
			if (_curAtkBunker != null && Target != null)
			 ChooseShootingPose(_curAtkBunker.hidePoseType,IsTargetInRight(Target.gameObject,_curAtkBunker),false);
		}
		else
		if (state == AI_STATE.Bazooka)
		{
			AniAgent.CrossFade("Base.Hide.Stand_Shoot",0.1f,null);
		}
		else
		if (state == AI_STATE.AttackMove)
		{
			AniAgent.CrossFade("Base.Move.Attack",0.1f,null);
		}
		else
		if (state == AI_STATE.FixBomb)
		{
			AniAgent.CrossFade("Base.Bomb_Set", 0.1f, null);
		}
		else
		if (state == AI_STATE.HeadDead)
		{
			string death = "Base.Dead.death_head" + Random.Range (0,3);
			AniAgent.CrossFade (death, 0.1f, null);
		}
		else
		if (state == AI_STATE.RLegDead)
		{
			string death = "Base.Dead.death_leg_R" + Random.Range (0,2);
			AniAgent.CrossFade (death, 0.1f, null);
		}
		else
		if (state == AI_STATE.LLegDead)
		{
			string death = "Base.Dead.death_leg_L" + Random.Range (0,2);
			AniAgent.CrossFade (death, 0.1f, null);
		}
		else
		if (state == AI_STATE.RArmDead)
		{
			string death = "Base.Dead.death_arm_R" + Random.Range (0,2);
			AniAgent.CrossFade (death, 0.1f, null);
		}
		else
		if (state == AI_STATE.LArmDead)
		{
			string death = "Base.Dead.death_arm_L" + Random.Range (0,2);
			AniAgent.CrossFade (death, 0.1f, null);
		}
		else
		if (state == AI_STATE.ChestDead)
		{
			string death = "Base.Dead.death_chest" + Random.Range (0,2);
			AniAgent.CrossFade (death, 0.1f, null);
		}
		else
			if (state == AI_STATE.BegGrab) {
				AniAgent.CrossFade ("Base.Dead.Grab01", 0.10f, null);
		}
		else
		if (state == AI_STATE.RotatAniamtion)
		{
			AniAgent.CrossFade ("Base.Move.Turn", 0.1f, null);
		}
		else
		if (state == AI_STATE.StandWarning)
		{
			AniAgent.CrossFade ("Base.StandWarning", 0.1f, null);
		}
		else
		if (state == AI_STATE.SquatWarning)
		{
			AniAgent.CrossFade ("Base.SquatWarning", 0.1f, null);
		}
		else
		if (state == AI_STATE.Idle)
		{
			if (AcOwner.Type == SPawnType.People){
			// Civilians idle with a clip whose name ends in fCivilianType from the AI config, so
			// each civilian type has its own idle clip.
			AniAgent.CrossFade ("Base.Environment.Idle"+_botAIConfig.fCivilianType, 0.1f, null);
			}
			else {
			AniAgent.CrossFade ("Base.Idle", 0.1f, null);
			}
		}
		else
		if (state == AI_STATE.Hosetage_stand_idle) {
			AniAgent.CrossFade ("Base.Hosetage_stand_idle", 0.1f, null);
		}
		else
		if (state == AI_STATE.Hosetage_squat_idle) {
			AniAgent.CrossFade ("Base.Hosetage_squat_idle", 0.1f, null);
		}
		else
		if (state == AI_STATE.Hosetage_squat_death) {
			AniAgent.CrossFade ("Base.Dead.Hostage_squat_death", 0.1f, null);
		}
		else
		if (state == AI_STATE.Hosetage_stand_death) {
			AniAgent.CrossFade ("Base.Dead.Hostage_stand_death", 0.1f, null);
		}
		else 
		if (state == AI_STATE.Kill_Hostage) {
			AniAgent.CrossFade ("Base.Kill_Hostage", 0.1f, null);
		}
		else
		if (state == AI_STATE.HeadBeHit)
		{
			// There is an even chance of the attack-variant or the idle-variant hurt clip.
			// mHitAniaTime is set to that clip's length, looked up by the clip's own name, which
			// differs from the animator state name.
			float randomValue =Random.Range(0.0f,1.0f);
			string hurt;
			if(randomValue<0.5f){
				hurt="Base.Hurt.HeadHurt_attack";
				mHitAniaTime=AniAgent.GetPlayTimeLength ("attack_head");
			}
			else{
				hurt = "Base.Hurt.HeadHurt_idle";
				mHitAniaTime=AniAgent.GetPlayTimeLength ("idle_attack_head");
			}
			AniAgent.CrossFade (hurt, 0.1f, null);

		}
		else
		if (state == AI_STATE.BodyBeHit)
		{
			float randomValue =Random.Range(0.0f,1.0f);
			string hurt;
			if(randomValue<0.5f){
				hurt="Base.Hurt.BodyHurt_attack";
				mHitAniaTime=AniAgent.GetPlayTimeLength ("attack_body");
			}
			else{
				hurt = "Base.Hurt.BodyHurt_idle";
				mHitAniaTime=AniAgent.GetPlayTimeLength ("idle_attack_body");
			}
			AniAgent.CrossFade (hurt, 0.1f, null);

		}
		else
		if (state == AI_STATE.Crouch_BeHit)
		{
			// Crouching and side-facing hurt states have a single clip each, and each records its
			// length in mHitAniaTime.
			AniAgent.CrossFade ("Base.Hurt.Crouch_Hurt", 0.1f, null);
			mHitAniaTime = AniAgent.GetPlayTimeLength ("Assault_squat_YH hit");
		}
		else
		if (state == AI_STATE.Stand_L_BeHit)
		{
			AniAgent.CrossFade ("Base.Hurt.Stand_L_Hurt", 0.1f, null);
			mHitAniaTime = AniAgent.GetPlayTimeLength ("Assault_stand_YH L hit");
		}
		else
		if (state == AI_STATE.Stand_R_BeHit)
		{
			AniAgent.CrossFade ("Base.Hurt.Stand_R_Hurt", 0.1f, null);
			mHitAniaTime = AniAgent.GetPlayTimeLength ("Assault_stand_YH R hit");
		}
		else
		if(state ==AI_STATE.RandomIdle )//随机idle动作
		{
		   
			// Random.Range(0,5) selects State0 to State4.
			int aniIndex = Random.Range(0,5);
			string aniAction = "Base.IdleRandom.State"+aniIndex;
			AniAgent.CrossFade(aniAction,0.1f,null);

		}
		else
		if(state ==AI_STATE.RandomWalk)//随机walk动作
		{
			// People, Informer and Assault walk with the civilian-type clip from the config; other
			// types pick one of five patrol clips.
			if (AcOwner.Type == SPawnType.People || AcOwner.Type == SPawnType.Informer ||AcOwner.Type == SPawnType.Assault)
			{
				string aniAction = "Base.Environment.Walk"+_botAIConfig.fCivilianType;
				AniAgent.CrossFade(aniAction,0.1f,null);
			}
			else
			{
				int aniIndex = Random.Range(0,5);
				string aniAction = "Base.PatrolRandom.State"+aniIndex;
				AniAgent.CrossFade(aniAction,0.1f,null);
			}

		}
		else
		if(state ==AI_STATE.RandomRun)//随机跑动作
		{}
		else
		if(state ==AI_STATE.OpenUmbrella)
		{
			AniAgent.CrossFade("Base.OpenUmbrella",0.1f,null);
		}
		else
			if(state ==AI_STATE.OpenUmbrellaIdle)
		{
			AniAgent.CrossFade("Base.OpenUmbrellaIdle",0.1f,null);
		}
			else
			if(state ==AI_STATE.OpenUmbrellaWalk)
			{
				AniAgent.CrossFade("Base.OpenUmbrellaWalk",0.1f,null);
			}

	}

	// 任务退出
	protected override void OnTaskQuit(AI_STATE state)
	{

		// Undoes what OnTaskEnter switched on for these three states, so the chest stops turning
		// once the bot leaves them.
		if (state == AI_STATE.Aim || state == AI_STATE.Firing || state == AI_STATE.Detecting)
		{
			AniAgent.needUpdateRotation = false;
			AniAgent.ResetChestRotation();
		}
	}


	// 出生
	protected override void OnBorn()
	{

		// 阵营ID
        if (_acOwner.Type == SPawnType.FriendlyForces 
		|| _acOwner.Type == SPawnType.Hostage
		|| _acOwner.Type == SPawnType.People
		|| _acOwner.Type == SPawnType.Informer)
        {
            // Friendly forces, hostages, civilians and informers join FriendlyForces; every other
            // type is Enemy.
            _groupId = GROUP_ID.FriendlyForces;
        }
        else
        {
            _groupId = GROUP_ID.Enemy;
        }

		//添加到存活Pawns中
		Pawn.AlivedPawns.Add (_acOwner);

		//人质的出生状态为蹲下
		if(_acOwner.Type==SPawnType.Hostage){
			// Hostages start squatting, and the state machine keeps that squat state as the
			// hostage's birth stage.
			_stateMech.SetNextState(AI_STATE.Hosetage_squat_idle, false);
			_stateMech.HostageBornStage=AI_STATE.Hosetage_squat_idle;
		}

		// A pooled briefcase is parented to the left hand only when the GameObject's name contains
		// "Official" and the current level id matches. Its local position is zeroed, it gets a
		// fixed rotation and unit scale.
		if(gameObject.name.Contains("Official")&& SectionManager.Instance.CurLevelId==100101)      // 反恐机动大队
        {
            GameObject cBriefcase = PoolUtils.Spawn("PVE/Prop/Briefcase", EPoolType.Default);
            cBriefcase.transform.SetParent(AcOwner._leftHand);
            cBriefcase.transform.localPosition = Vector3.zero;
            cBriefcase.transform.localRotation = Quaternion.Euler(334f, 97f, 111f);
            cBriefcase.transform.localScale = Vector3.one;
		}

		// The base birth runs after the group and hostage state are set, and before the name
		// plate, icon and props are filled in from ConfigData.
		base.OnBorn();
		string name = Localization.Instance.GetText(_acOwner.ConfigData.name);
        _acOwner.SelfUIAgent.SetBotName(name,_acOwner.ConfigData.level,_acOwner.ConfigData.titleColor);
        _acOwner.SelfUIAgent.SetBotIcon(_acOwner.ConfigData.headIcon);
        _acOwner.SelfUIAgent.GetBossProperty(_acOwner.ConfigData.strick.sType);

        // The clavicle bone is found by its full hierarchy path; ShowBleed uses its x and z to
        // place the blood effect.
        bleedPosition = this.transform.Find("Dummy001/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle");
        // The player's master weapon is read once at birth; WaitWeapon waits until this reference
        // is set.
        playerWeapon = ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon;
        // Runs after 0.5 s, then every 0.2 s, until CancelInvoke in OnDie or OnDestroy stops it.
        InvokeRepeating("CheckPlayerAimPoint", 0.5f, 0.2f);

		AddHat();
		AddBackPack ();
	}

	void AddHat()
	{
		// A nonzero ConfigData.head picks the prefab by number, for example head 3 spawns
		// PVE/Prop/Hat_3 on the head bone, rotated (270, 90, 0) and scaled 1.1. Zero leaves the
		// path empty and nothing spawns.
		string hat = string.Empty;
		Quaternion rotation = Quaternion.Euler(Vector3.zero);
	     if(_acOwner.ConfigData.head != 0)
         {
             hat = "PVE/Prop/Hat_" + _acOwner.ConfigData.head;
             rotation = Quaternion.Euler(270f, 90f, 0f);
         }

		if (hat != string.Empty)
        {
            GameObject cHat = PoolUtils.Spawn(hat, EPoolType.Default);
            cHat.transform.SetParent(AcOwner._head);
            cHat.transform.localPosition = Vector3.zero;
            cHat.transform.localRotation = rotation;
            cHat.transform.localScale = new Vector3(1.1f,1.1f,1.1f);
        }
	}


	void AddBackPack()
	{
		// Works like AddHat, but uses ConfigData.back on the back bone at unit scale, and one back
		// id gets the rotation (-180, 0, 90) instead of (270, 90, 0).
		string backpack = string.Empty;
		Quaternion rotation = Quaternion.Euler(Vector3.zero);
	    if(_acOwner.ConfigData.back != 0)
        {
            backpack = "PVE/Prop/BackPack_" + _acOwner.ConfigData.back;
            rotation = Quaternion.Euler(270f, 90f, 0f);
        }

		if (backpack != string.Empty)
        {
            GameObject cBackPack = PoolUtils.Spawn(backpack, EPoolType.Default);
            cBackPack.transform.SetParent(AcOwner._back);
            cBackPack.transform.localPosition = Vector3.zero;

            if (_acOwner.ConfigData.back == 35)
            {
                rotation = Quaternion.Euler(-180f, 0f, 90f);
            }
            cBackPack.transform.localRotation = rotation;
            cBackPack.transform.localScale = Vector3.one;
        }
	}

    public void StartFlushHitChance()
    {
        // The master weapon's bot hit percent is refreshed from GlobalHitRateManager once a
        // second, after a 0.5 s delay, only when a weapon exists and the bot is not friendly
        // forces; CancelInvoke in OnDie stops it.
        if( _weaponManager.MasterWeapon != null && _acOwner.Type != SPawnType.FriendlyForces)
            InvokeRepeating("FlushHitChance", 0.5f, 1f);
    }

    void FlushHitChance()
    {
        int hitPercent = GlobalHitRateManager.GetInstance().GetHitRate();
        _weaponManager.MasterWeapon.SetBotHitPercent(hitPercent);
    }

    public void ResetTime()
    {
        T *= GlobalHitRateManager.GetInstance().time_0;
        Debug.Log("玩家被击中，重置时间");
    }

    void CheckPlayerAimPoint()
    {
    }

    IEnumerator WaitWeapon()
    {
        // Suspends until playerWeapon is set, then measures the angle between the player's fire
        // direction and the line from the weapon origin to this bot. Under 5 degrees means the bot
        // is almost on the player's line of fire.
        yield return new WaitUntil(delegate {
            return playerWeapon != null;
        });
        Vector3 playerFire = playerWeapon.Direction;
        Vector3 self = cachedTr.position - playerWeapon.Origin;
        if (Vector3.Angle(playerFire, self) < 5)
        {
        }
    }

    // 死亡
    public override void OnDie(bool isSuicide = false)
	{
        // Unsubscribes so a dead bot is not frozen at game end. CancelInvoke with no argument
        // stops every pending invoke on this component, including the hit-chance refresh and the
        // informer chain. The ShowBleed invoke is scheduled afterwards, so it still runs.
        PVEGameEvents.Instance.OnGameEnd -=  OnGameEnd;

        CancelInvoke();

        if (Pawn.AlivedPawns.Contains(_acOwner)) {
			Pawn.AlivedPawns.Remove (_acOwner);
		}

		if (_curBt != null)
		{
            // The behavior tree is both disabled and told to stop, so the corpse no longer runs
            // AI.
            _curBt.enabled = false;
            _curBt.DisableBehavior();
		}

        if (_groupId == GROUP_ID.Enemy)
        {
            transform.GetComponent<ActionController>().DeadCancleOutline();
        }

        Transform shadowTransform = transform.Find("Shadow");
        if (shadowTransform != null)
        {
            shadowTransform.gameObject.SetActive(false);
        }

        //头盔
        Transform head = transform.Find("Dummy002/shield");
        // The shield and the weapon get a Rigidbody with gravity so they fall off the corpse. The
        // missing-Rigidbody checks stop a second Rigidbody from being added if OnDie runs again.
        if (head != null && head.gameObject.GetComponent<Rigidbody>() == null)
        {
            head.gameObject.AddComponent<Rigidbody>().useGravity = true;
        }

        if (_weaponManager.MasterWeapon != null && _weaponManager.MasterWeapon.gameObject.GetComponent<Rigidbody>() == null)
        {
            _weaponManager.MasterWeapon.gameObject.AddComponent<Rigidbody>().useGravity = true;
        }
        if (BleedEffect)
        {
            // The bleed effect appears two seconds after death, and only if a prefab is assigned.
            Invoke("ShowBleed", 2);
        }

        base.OnDie(isSuicide);
    }

    //伤口流血效果
    private void ShowBleed()
    {
        GameObject bleed = PoolUtils.Spawn(BleedEffect, EPoolType.Effect);
        bleed.SetActive(true);
        // The effect takes the clavicle's x and z but the root's y, so it sits on the ground under
        // the chest. It returns to the pool after 15 seconds, and the X-ray value is set to 0.
        bleed.transform.position = new Vector3(bleedPosition.position.x, transform.position.y, bleedPosition.position.z);

        PoolUtils.Despawn(bleed, 15, EPoolType.Effect);
        transform.GetComponent<ActionController>().SelfXray(0);
    }


	// 销毁时
	protected override void OnDestroy()
	{
		// Removes the pawn here too, because a bot can be destroyed without passing through OnDie.
		if (Pawn.AlivedPawns.Contains (_acOwner)) {
			Pawn.AlivedPawns.Remove (_acOwner);
		}
		base.OnDestroy();
        CancelInvoke("CheckPlayerAimPoint");
        // a bot destroyed alive (a battle left by the pause page's abort) hears no later game end
        PVEGameEvents.Instance.OnGameEnd -=  OnGameEnd;
    }

    //查找指定的AI
    public List<Pawn> SeekSpecifieldEnemy(SPawnType aiType)
    {
        // Returns null, not an empty list, when no alive pawn has the given type; the list is only
        // created on the first match.
        List<Pawn> finds = null;
        foreach (var ac in Pawn.AlivedPawns)
        {
            if (ac.Type == aiType)
            {
                if (finds == null)
                    finds = new List<Pawn>();
                finds.Add(ac);
            }
        }

        return finds;
    }

    public override void OnNotifyTakeOff(VehicleType vhType)
    {
        // Elevator riders move to their config spawn point, helicopter riders drop to the ground
        // and slide down, and truck riders jump with root motion. Only the truck case schedules
        // OnTakeOffFinish, two seconds later. Other vehicle types do nothing.
        switch (vhType)
        {
            case VehicleType.Elevator:      // 电梯运输器
                _botMoveAgent.TranslateToSpawnPos(AcOwner.ConfigData.spawnPoint);
                AniAgent.CrossFade("Base.Move.Default", 0.1f, null);
                break;
            case VehicleType.Helicopter:    // 气球
                _botMoveAgent.DropToSurface();
                AniAgent.CrossFade("Base.Slip_Down", 0.1f, null);
                break;
            case VehicleType.Truck:         // 卡车
                AniAgent.ApplyRootMotion(true);
                AniAgent.CrossFade("Base.Jump_Down", 0.1f, null);
                Invoke("OnTakeOffFinish", 2f);
                break;
        }
    }

    public override void OnTakeOffFinish()
    {
        // Turns root motion back off after the jump, crouches, and gives control back to the AI.
        AniAgent.ApplyRootMotion (false );
        AniAgent.CrossFade("Base.Hide.Crouch_R", 0.1f, null);
        EnableAI();
    }

    //获取配置文件
    public override void InitBot()
    {
        base.InitBot();
        ActorData agent = _acOwner.ConfigData;
        // A fresh helper is bound to this bot's AI config, and move speed comes from ConfigData.
        _aiHelper = new HAIConfigHelper();
        _aiHelper.aiConfig = this._botAIConfig;
        _botMoveAgent.SetMoveSpeed(agent.speed);
        
    }

    protected override void InitEventTimers()
    {
        base.InitEventTimers();
        // Without an AI config no extra timers are scheduled. The skill timer repeats every
        // fCycleUseSkillInterval; machine-gun bots never seek attack bunkers, and other bots
        // repeat the search every fSeekAttackBunkerInterval.
        if (_botAIConfig != null)
        {
            _evtTimers[(int)EVENT_TIMER.CYCLE_AI_SKILL_TIMER].ScheduleAfterDelay(0, _botAIConfig.fCycleUseSkillInterval, true);
            if (IsMachineGun())
            {
                _evtTimers[(int)EVENT_TIMER.SEEK_ATTACK_BUNKER_TIMER].Enable(false);
            }
            else
            {
                _evtTimers[(int)EVENT_TIMER.SEEK_ATTACK_BUNKER_TIMER].ScheduleAfterDelay(0, _botAIConfig.fSeekAttackBunkerInterval, true);
            }
        }
    }

	int RandomWeapon()
	{
		return 0;
	}
    //构造所需的武器
    protected override void InitWeapons()
    {
		// Only the first configured weapon id is used, and zero means no weapon, so MasterWeapon
		// can stay null. The weapon is given the config damage and aiHitPercent cast to int.
		if(_acOwner.ConfigData.botWeaponIds[0] != 0)
		{
			_weaponManager.CreateWeapon(TaskLevel.Instance.RandomWeaponwithType(_acOwner.ConfigData.botWeaponIds[0]));
			_weaponManager.MasterWeapon.SetBotWeaponParam(_acOwner.ConfigData.weaponDamage , (int)_acOwner.ConfigData.aiHitPercent);

		}
		

		//技能
        if (_acOwner.ConfigData.skills != null)
        {
            // The config skills are copied into a new list before InitBotSkill receives them; the
            // first resulting skill becomes the current one.
            List<EquipSkill> skills = new List<EquipSkill>(_acOwner.ConfigData.skills);
            _weaponManager.InitBotSkill(skills, AcOwner.ConfigData.skillPower);
		}

		if (_weaponManager.SkillList.Count > 0)
		{
			_curSkillType = _weaponManager.SkillList [0]._skillType;
		}

        // After weapons and skills are set up, the state machine moves to Idle.
        _stateMech.SetNextState(AI_STATE.Idle, false);
    }

    public override void Suicide()
    {
        AcOwner.killSelf();
    }
	
    public void Disapear()
    {
        Destroy(this.gameObject);
    }

    public override void OnRetreatSuccess()
    {
        // Reports the escape to TaskManager with this pawn as the victim, clears the local
        // player's _dietarget, then hides and disables the bot.
        TaskEventData evtData = new TaskEventData();
        evtData.victim = AcOwner;
        TaskManager.Instance.OnTargetEscape(evtData);

        ActorManager.Instance.LocalPlayer.AIAgent._dietarget = null;

        //返回之后隐藏
        gameObject.SetActive(false);
        Disabled();
    }

    #region 信使员AI处理

    public override void OnPathMoveEnd()
    {
        // Only the first character of fAfterArrival chooses the action: '1' disables the bot, '2'
        // idles, and '3' needs a delay after an underscore. For "3_2.5" the bot idles, targets the
        // nearest Informer, calls AimTarget after 2.5 s, KillInformer after fAimingDelay more, and
        // Stay 0.9 s later. Any other first character does nothing.
        string method = _botAIConfig.fAfterArrival;
        //无任何动作:隐藏
        //等待后无反应:等待
        //等待后攻击持有者:立即对任意持有者射击然后隐藏，静止不动
        switch (method[0])
        {
            case '1':
                Disabled();
                break;
            case '2':
                StateMech.SetNextState(AI_STATE.Idle, false);
                break;
            case '3':
                StateMech.SetNextState(AI_STATE.Idle, false);
                string[] str = method.Split('_');
                string delayTime = str[1];
                Pawn pawn = GetNearnestPawnByType(SPawnType.Informer);
                SetTarget(pawn);
                Invoke("AimTarget", float.Parse(delayTime));
                break;
        }
    }

    void AimTarget()
    {
        StateMech.SetNextState(AI_STATE.Aim, false);
        OnStartAim();
        Invoke("KillInformer", _botAIConfig.fAimingDelay);
    }

    void KillInformer()
    {
        StateMech.SetNextState(AI_STATE.Std, false);
        StartFire();
        Invoke("Stay", 0.9f);
    }

    void Stay()
    {
        StopFire();
        StateMech.SetNextState(AI_STATE.Idle,false);
    }
    #endregion

    /// <summary>
    /// 播放随机动作
    /// </summary>
    public override void RandomAnimation(string type)
    {
        // "idle" and "move" each pick one of five clips, State0 to State4; any other string plays
        // nothing.
        switch (type)
        {
            //站立
            case "idle":
                int index1 = Random.Range(0, 5);
                string aniAction1 = "Base.IdleRandom.State" + index1;
                AniAgent.CrossFade(aniAction1, 0.1f, null);
                break;
            //移动
            case "move":
                int index2 = Random.Range(0, 5);
                string aniAction2 = "Base.PatrolRandom.State" + index2;
                AniAgent.CrossFade(aniAction2, 0.1f, null);
                break;
        }
    }
}
