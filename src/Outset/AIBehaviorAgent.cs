/*
 * Drives a bot pawn in a PVE battle. On Awake it gathers its weapon, movement and sound components
 * and collects every BehaviorTree component into a dictionary keyed by group, disabling them so
 * none runs until OnBorn, OnAniOver or EnableAI selects group 0. Each frame Update counts down the
 * appearance sound, steers the aim blend angles by the current state-machine state and ticks the
 * event timers that OnBorn builds; player and bot events arm or reset those timers, and the tree
 * polls them through CheckEventIsTrigger. OnHit scales and applies damage, then plays a hurt state
 * that later restores the previous state, or runs kill scoring, ragdoll and OnDie. Cover moves
 * from a reserved slot (_curMovBunker) to an occupied slot (_curAtkBunker) through paired
 * OnMoveStart and OnMoveEnd calls.
 */
using UnityEngine;
using System;
using Outset;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;

namespace Outset
{
    /// <summary>
    /// Builds on AIAgent, whose _acOwner, _stateMech, _target, _weaponManager and AniAgent it uses
    /// throughout, so those must be set before Update, OnBorn or OnHit run.
    /// </summary>
    public class AIBehaviorAgent : AIAgent
    {
        /// <summary>
        /// Handlers receive this bot's GameObject; the event fires from OnDie when the pawn has no
        /// death animation, and from OnExcuteBoomDie.
        /// </summary>
        public delegate void OnDiedDelegate(GameObject obj);
        public event OnDiedDelegate onDied;
        /// <summary>
        /// Disabled only switches this animator on before IsDestroy is scheduled; a null value
        /// gives the same 13.5 second delay without the animation.
        /// </summary>
        public Animator DestroyAni;

        /// <summary>
        /// Supplies reaction delays for GetReactionTime, the crouch timer length and the avoidance
        /// probabilities read by CheckEventIsTrigger; with no config the reaction delays are 0 and
        /// the crouch timer falls back to 10 seconds without repeat.
        /// </summary>
        public BotAIConfig _botAIConfig;

        public HFlagType[] flags;

        //army related 
        public int _curSkillType = -1;
        /// <summary>
        /// Read only by ChooseShootingPose for an uncovered pose when forceStand is false; if both
        /// flags are set the crouch branch is tested first and wins.
        /// </summary>
        public bool isForceCrouch = false;
        public bool isForceStand = false;
        public int time = 0;

        //position data
        [HideInInspector]
        public SpawnPoint spawnPos;
        [HideInInspector]
        public AIAttackPosition _curMovBunker;
        [HideInInspector]
        public AIAttackPosition _curAtkBunker;
        [HideInInspector]
        public BotMoveAgent _botMoveAgent;
        public int Force = 25;

        [HideInInspector]
        public GestureType _gestureType = GestureType.None;
        public WeaponHoldType holdHand = WeaponHoldType.RightHand;

        /// <summary>
        /// Starts at -1 and is read and written only through CurrentPositionIndex.
        /// </summary>
        private int _currentPositionIndex = -1;
        /// <summary>
        /// These three flags are set together in OnHit only on the killing hit, so at most one is
        /// true; OnDie reads them to pick the death state.
        /// </summary>
        protected bool _headshot = false;
        protected bool _limbashot = false;
        protected bool _chestshoot = false;

        /// <summary>
        /// OnMoveEnd plays the hide pose for the newly occupied bunker only while this is true, so
        /// a subclass can clear it to keep its current pose.
        /// </summary>
        protected bool setHidingPostureWhenMoveEnd = true;

        //-----------------------------------------------------------
        //run time signal
        //-----------------------------------------------------------
        public HEventTimer[] _evtTimers;

        //-----------------------------------------------------------
        //AI state
        //-----------------------------------------------------------
        protected Dictionary<int, BehaviorTree> _btGroups;

        /// <summary>
        /// The tree chosen from _btGroups; it stays null until group 0 is picked, and OnAniOver
        /// treats a null value as a reason to start group 0.
        /// </summary>
        protected BehaviorTree _curBt;
        /// <summary>
        /// CanSeekAttackBunker falls back to false when this is null, but GetAttackBunker and
        /// OnTimerOver_Assault call it directly.
        /// </summary>
        protected HAIConfigHelper _aiHelper;

        /// <summary>
        /// True from a successful OnMoveStart until OnMoveEnd or OnCancelMove; while set, further
        /// OnMoveStart calls are refused and OnMoveEnd is accepted.
        /// </summary>
        protected bool _isEnterMoveStart = false;

        //-----------------------------------------------------------
        //private signal
        //-----------------------------------------------------------
        protected PVEUIManager _uiManager;
        protected AIPlayerBase _localPlayer;
        protected BotSndEffect botSndEffect;

        protected int _randMoveIdx = 0;

        private AIWarningValueSystem _warningValueSystem;
        private bool _warningTriger;
        /// <summary>
        /// Recorded by ShowHurtState so LeaveHurtState can return to it once the hit reaction ends.
        /// </summary>
        protected AI_STATE beforeHurtState = AI_STATE.None;

        private bool _beHit;
        private bool _isMoving = false;
        /// <summary>
        /// Index into spawnPos.attackPositionSets, starting at 0; each bunker search begins from it
        /// and, when it returns a position, stores the level where that position was found.
        /// </summary>
        private int currentLevel;

        public bool BeHit
        {
            get
            {
                return _beHit;
            }
            set
            {
                _beHit = value;
            }
        }
        public int CurrentPositionIndex
        {
            get
            {
                return _currentPositionIndex;
            }
            set
            {
                _currentPositionIndex = value;
            }
        }
        public bool WarningTriger
        {
            get
            {
                return _warningTriger;
            }
            set
            {
                _warningTriger = value;
            }
        }
        /// <summary>
        /// Created and initialised on first read only, so later reads share one instance bound to
        /// this agent.
        /// </summary>
        public AIWarningValueSystem WarningValueSystem
        {
            get
            {
                if (_warningValueSystem == null)
                {
                    _warningValueSystem = new AIWarningValueSystem(this);
                    _warningValueSystem.Init();
                }
                return _warningValueSystem;
            }
        }

        /// <summary>
        /// Horizontal sweep value and step for snipers while detecting;
        /// UpdateDetectingValue_RandomAimX adds the step every frame and flips its sign at the ±2.5
        /// bounds.
        /// </summary>
        private float _curDetectVal = 0.0f;
        private float _deltaDetectVal = 0.1f;
        /// <summary>
        /// Counted down in Update; the appear sound plays on the frame it first drops to zero or
        /// below, and never again, because the value then fails the positive check.
        /// </summary>
        public float _appearSndTime = 3f;
        /// <summary>
        /// Guards collectEnergy so the kill bonus is paid only once per bot.
        /// </summary>
        public bool addKillEnergy = false;
        private Pawn _Attack;
        /// <summary>
        /// Reset in OnBorn and set by OnDie; OnHit on an already dead pawn calls OnDie only while
        /// this is false, so later hits do not repeat the death handling.
        /// </summary>
        private bool _dieHandled = false;
        public GameObject _bornEffect;
        public GameObject _dieEffect;
        public GameObject _ExplodeEffect;
        /// <summary>
        /// Copied from the pawn config in OnBorn; when true the bot starts in the Born state and
        /// its tree waits for OnAniOver.
        /// </summary>
        protected bool _needBornAnim = false;
        /// <summary>
        /// Blocks ShowHurtState from starting a second reaction; LeaveHurtState clears it only if
        /// the pawn is still alive.
        /// </summary>
        protected bool ishurting = false;
        private bool triggerResetAni = true;
        public BotSndEffect BSndEffect
        {
            get
            {
                return botSndEffect;
            }
        }

        public bool IsHeadshot
        {
            get
            {
                return _headshot;
            }
        }

        public bool IsLimbashot
        {
            get
            {
                return _limbashot;
            }
        }

        public bool IsChestshot
        {
            get
            {
                return _chestshoot;
            }
        }

        public bool TriggerResetAni
        {
            get
            {
                return triggerResetAni;
            }
            set
            {
                triggerResetAni = value;
            }
        }

        /// <summary>
        /// Seconds from OnDie to Disabled, which adds another 13.5 seconds before IsDestroy; with
        /// the default 3 the object deactivates about 16.5 seconds after death.
        /// </summary>
        public float _disappearTime = 3f;

        /// <summary>
        /// Wait time in LeaveHurtState; any value above 2 is clamped to 1.5 when the coroutine
        /// starts.
        /// </summary>
        protected float _hurtAnimDuration = 0.5f;

        /// <summary>
        /// The base setup runs first, then components are fetched, then the trees are collected and
        /// disabled, so no tree can start before OnBorn chooses one.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            InitAgents();

            InitBehaviorTree();
        }

        /// <summary>
        /// Returns at once without an owner or after death, so the appear sound, aim angles and
        /// every event timer freeze once the pawn dies.
        /// </summary>
        protected virtual void Update()
        {
            if (_acOwner == null || !_acOwner.IsAlived)
                return;
            if (_appearSndTime > 0f)
            {
                _appearSndTime = _appearSndTime - Time.deltaTime;
                if (_appearSndTime <= 0f && botSndEffect != null)
                {
                    botSndEffect.PlayAppear();
                }
            }
            UpdateRotation();

            if (_evtTimers != null)
            {
                for (int i = 0; i < _evtTimers.Length; i++)
                {
                    // The index passed to OnTick equals the HAIEventFlag value cast in
                    // InitEventTimers, since each timer sits at its flag's slot.
                    _evtTimers[i].OnTick(i);
                }
            }
        }

        /// <summary>
        /// Only the Detecting, Aim and Firing states touch the aim angles; IsSniperGun also counts
        /// shotguns, so those sweep while detecting instead of tracking the target.
        /// </summary>
        protected virtual void UpdateRotation()
        {
            switch (StateMech.CurrentState)
            {
                case AI_STATE.Detecting:
                    if (IsSniperGun())
                    {
                        UpdateDetectingValue_RandomAimX();
                    }
                    else
                    {
                        UpdateAimValue_FollowTarget();
                    }
                    break;
                case AI_STATE.Aim:
                    UpdateAimValue_FollowTarget();
                    break;
                case AI_STATE.Firing:
                    UpdateAimValue_FollowTarget();
                    break;
            }
        }

        /// <summary>
        /// Keeps vertical aim on the target while horizontal aim sweeps; with the starting step of
        /// 0.1 the value climbs 0.1, 0.2 and so on until it passes 2.5, then the step becomes -0.1
        /// and it descends until it passes -2.5, repeating each way.
        /// </summary>
        protected void UpdateDetectingValue_RandomAimX()
        {
            float outAngleX = 0f;
            float outAngleY = 0f;
            // If the target is behind, the vertical angle stays 0; if it is beyond 45 degrees, the
            // unsigned angle computed before the rejection is still written back.
            if (_target != null)
                IsTargetInVision(_target.gameObject, ref outAngleX, ref outAngleY, true);
            AniAgent.AngleVertical = outAngleY;
            _curDetectVal += _deltaDetectVal;

            if (_curDetectVal > 2.5 || _curDetectVal < -2.5f)
            {
                _deltaDetectVal = -_deltaDetectVal;
            }
            AniAgent.AngleHorizontal = _curDetectVal;
        }

        /// <summary>
        /// Angles change only when the target is inside the vision cone; otherwise the animator
        /// keeps its previous values, while IsTargetInVision turns the bot toward the target.
        /// </summary>
        protected void UpdateAimValue_FollowTarget()
        {
            float outAngleX = 0f;
            float outAngleY = 0f;
            if (_target == null)
                return;
            if (IsTargetInVision(_target.gameObject, ref outAngleX, ref outAngleY, true))
            {
                AniAgent.AngleHorizontal = outAngleX;
                AniAgent.AngleVertical = outAngleY;
            }
        }

        /// <summary>
        /// Invoked by name from OnDie; if the task manager has already checked game over it does
        /// nothing, and the object stays active.
        /// </summary>
        protected virtual void Disabled()
        {
            if (FrameWork.Singleton<TaskManager>.Instance.GameOverChecked) return;
            if (DestroyAni != null)
            {
                DestroyAni.enabled = true;
                Invoke("IsDestroy", 13.5f);
            }
            else
                Invoke("IsDestroy", 13.5f);
        }

        /// <summary>
        /// Deactivating the object triggers OnDisable, which stops the behavior tree; the owner is
        /// also removed from the shared alive list so searches skip it.
        /// </summary>
        void IsDestroy()
        {
            gameObject.SetActive(false);
            if (Pawn.AlivedPawns.Contains(_acOwner))
                Pawn.AlivedPawns.Remove(_acOwner);
        }

        /// <summary>
        /// Only the four avoidance flags have configured delays; any other flag, such as
        /// PlayerAttack or PlayerTrigerWarning, returns 0, so its timer is armed with no reaction
        /// delay.
        /// </summary>
        private float GetReactionTime(HAIEventFlag flag)
        {
            if (_botAIConfig == null)
            {
                return 0.0f;
            }

            float outTime = 0.0f;
            switch (flag)
            {
                case HAIEventFlag.AvoidShooting:
                    outTime = _botAIConfig.fAvoidShootReactionTime;
                    break;

                case HAIEventFlag.AvoidGrenade:
                    outTime = _botAIConfig.fAvoidGrenadeReactionTime;
                    break;

                case HAIEventFlag.AvoidAim:
                    outTime = _botAIConfig.fAvoidAimingReactionTime;
                    break;

                case HAIEventFlag.AvoidRocket:
                    outTime = _botAIConfig.fAvoidRocketReactionTime;
                    break;
                default:
                    break;
            }
            return outTime;
        }

        //-----------------------------------------------------------
        //private function
        //-----------------------------------------------------------   
        protected virtual void Hide()
        {
            // Both Hoplite pawn types keep their current pose and never play a hide animation.
            if (_acOwner.Type == SPawnType.Hoplite || _acOwner.Type == SPawnType.HopliteOnlyBeHitByBomb)
                return;
            if (_curAtkBunker != null && _curAtkBunker.hidePoseType != EHiddenPoseType.None)
            {
                EHiddenPoseType hideType = _curAtkBunker.hidePoseType;
                // The state name is built from the enum name, so a Crouch pose crossfades to
                // Base.Hide.Crouch, and the animator must contain a state for each pose used.
                string ani = string.Format("Base.Hide.{0}", hideType.ToString());
                AniAgent.CrossFade(ani);
                UpdateWeaponHand(CheckWeaponHandType.Hiding, _curAtkBunker.hidePoseType);
            }
            else
            {
                AniAgent.CrossFade("Base.Hide.None");
            }
        }

        /// <summary>
        /// The UI manager is fetched again in OnBorn, so a bot born after a UI reload still uses
        /// the current instance.
        /// </summary>
        protected virtual void InitAgents()
        {
            _weaponManager = GetComponentInChildren<PVEWeaponManager>();
            _botMoveAgent = GetComponent<BotMoveAgent>();
            botSndEffect = GetComponent<BotSndEffect>();
            _uiManager = PVEUIManager.Instance;
        }

        /// <summary>
        /// Every tree is keyed by its Group, so two trees sharing a group make Dictionary.Add
        /// throw; all are disabled here and enabled only through Restart or EnableAI.
        /// </summary>
        protected virtual void InitBehaviorTree()
        {
            //init beaviour 
            _btGroups = new Dictionary<int, BehaviorDesigner.Runtime.BehaviorTree>();
            BehaviorTree[] bts = GetComponents<BehaviorDesigner.Runtime.BehaviorTree>();
            for (int i = 0; i < bts.Length; i++)
            {
                _btGroups.Add(bts[i].Group, bts[i]);
                bts[i].enabled = false;
            }
        }

        /// <summary>
        /// Allocates 31 timers indexed by the integer value of HAIEventFlag, so any flag used
        /// elsewhere must be below 31 or the lookup throws.
        /// </summary>
        protected virtual void InitEventTimers()
        {
            _evtTimers = new HEventTimer[31];

            for (int i = 0; i < _evtTimers.Length; i++)
            {
                _evtTimers[i] = new HEventTimer();
            }

            // The array is rebuilt on every OnBorn, so these handlers attach to fresh timers and
            // are not subscribed twice when a bot is reborn.
            _evtTimers[(int)HAIEventFlag.PlayerCrouching].onTimeOver += OnTimerOver_PlayerCrouching;
            _evtTimers[(int)HAIEventFlag.CycleAddSkill].onTimeOver += OnTimerOver_CycleUseSkill;
            // CycleAddSkill and AssaultAll are armed at once with a zero first argument and true
            // as the third, driving OnTimerOver_CycleUseSkill and OnTimerOver_Assault on their 10
            // and 15 second settings.
            _evtTimers[(int)HAIEventFlag.CycleAddSkill].ScheduleAfterDelay(0f, 10f, true);

            _evtTimers[(int)HAIEventFlag.AssaultAll].onTimeOver += OnTimerOver_Assault;
            _evtTimers[(int)HAIEventFlag.AssaultAll].ScheduleAfterDelay(0f, 15f, true);
        }

        protected virtual void InitWeapons()
        {
        }

        protected virtual void AttachEvent()
        {

        }
        protected virtual void DetachEvent()
        {

        }

        public virtual void InitBot()
        {

        }
        public override void Flip(bool flip)
        {
            AniAgent.Flip(flip);
        }

        /// <summary>
        /// The effect is parented under this bot keeping its local offset, and is returned to the
        /// pool after the configured born animation time.
        /// </summary>
        public void PlayBornEffect()
        {
            if (_bornEffect != null)
            {
                GameObject fx = PoolUtils.Spawn(_bornEffect, EPoolType.Effect);
                fx.transform.SetParent(cachedTr, false);
                PoolUtils.Despawn(fx, AcOwner.ConfigData.BornAnimTime, EPoolType.Effect);
            }
        }

        public void PlayDieEffect()
        {
            if (_dieEffect != null)
            {
                // The float-drop sound plays only for bots that have a death animation but no
                // headshot animation.
                if (!_hasHeadshotAni && _hasDeadAni)
                    botSndEffect.PlayFloatDropClipSound();
                GameObject fx = PoolUtils.Spawn(_dieEffect, EPoolType.Effect);
                fx.transform.position = cachedTr.transform.position;
                PoolUtils.Despawn(fx, 10, EPoolType.Effect);
            }
        }

        /// <summary>
        /// Weapons are bound to the configured hand before InitWeapons and the timers are set up,
        /// and base.OnBorn runs before the tree starts, so subclasses see a ready weapon manager.
        /// </summary>
        protected override void OnBorn()
        {
            _dieHandled = false;
            _uiManager = PVEUIManager.Instance;
            // Lansquenet bots also pass the back mount to the weapon manager.
            if (IsLansquenet)
                _weaponManager.Init(_acOwner, _acOwner.HoldPoints(holdHand), _acOwner._back);
            else if (_weaponManager != null)
                _weaponManager.Init(_acOwner, _acOwner.HoldPoints(holdHand));

            _acOwner.SelfUIAgent.CanvasTransfrom = _uiManager.GetComponent<RectTransform>();
            _acOwner.SelfUIAgent.Init(_acOwner);

            InitWeapons();

            InitEventTimers();

            if (_weaponManager != null)
                _weaponManager.EnableMaster();

            // Holds null when the local player's agent is not an AIPlayerBase.
            _localPlayer = ActorManager.Instance.LocalPlayer.AIAgent as AIPlayerBase;

            base.OnBorn();
            _needBornAnim = AcOwner.ConfigData._needBornAnim;
            // Without a born animation the group-0 tree restarts now; with one the bot enters Born
            // and OnAniOver starts the tree when the animation ends.
            if (_needBornAnim == false)
            {
                if (_btGroups.ContainsKey(0))
                {
                    _curBt = _btGroups[0];
                    Assert.Be(_curBt != null, "the bot not have one ai behavior tree");
                    Restart();
                }
            }
            else
            {
                if (botSndEffect != null)
                {
                    botSndEffect.PlaySpawnSound();
                }
                if (_bornEffect != null)
                {
                    PlayBornEffect();
                }
                AniAgent.CrossFade("Base.Born.Default");
                _stateMech.SetNextState(AI_STATE.Born, false);
                PlayBornEffect();
            }
            // Registers with the damage-direction indicator; OnDie removes it again.
            PVEUIManager.Instance.indicator.damageFromIndicator.Add(_acOwner);
        }

        public void OnExcuteBoomDie()
        {
            if (onDied != null)
            {
                onDied(gameObject);
            }
        }

        /// <summary>
        /// Frees both bunkers, reports the death, rolls a drop, picks a death state and animation
        /// path, locks the state machine, stops firing and schedules Disabled after _disappearTime.
        /// </summary>
        public override void OnDie(bool isSuicide = false)
        {
            _dieHandled = true;
            PVEUIManager.Instance.indicator.ShowTaskLabel();
            if (_curAtkBunker != null)
            {
                _curAtkBunker.Clear();
            }

            if (_curMovBunker != null)
            {
                _curMovBunker.Clear();
            }

            EventDispatcher.SendEvent(EventKeys.OnUnitDead.ToString(), _acOwner);

            // Random.Range for floats includes both ends, so a DropRate of 0.25 drops about one
            // death in four, and a DropRate of 0 never drops.
            float f = UnityEngine.Random.Range(0f, 1f);
            if (_acOwner.ConfigData != null && f < _acOwner.ConfigData.DropRate)
            {
                FrameWork.Singleton<DropDataManager>.Instance.AddDropID(_acOwner.ConfigData.killDropId);
            }

            // closeCalm becomes true when there is an attacker, some current-stage task is
            // complete, the last task phase is running and a close-up is needed.
            bool closeCalm = false;
            if (_Attack != null)
            {
                for (int i = 0; i < TaskManager.CurrentStageTaskList.Count; i++)
                {
                    if (TaskManager.CurrentStageTaskList[i].IsComplete &&
                        FrameWork.Singleton<TaskManager>.Instance.TotalTaskPhase == FrameWork.Singleton<TaskManager>.Instance.CurTaskPhase
                        && FrameWork.Singleton<TaskManager>.Instance.IsNeedClose_Up)
                    {
                        closeCalm = true;
                    }
                }
                // Armor-bursting or armor-piercing bullets, bomb bullets, or a kill by another bot
                // cancel the calm close-up, so the normal death state is used.
                if (_Attack.AIAgent != null && _Attack.AIAgent._weaponManager.MasterWeapon != null)
                {
                    if (_Attack.AIAgent._weaponManager.MasterWeapon._WeaponBulletType == WeaponBulletType.ArmorBursting
                        || _Attack.AIAgent._weaponManager.MasterWeapon._WeaponBulletType == WeaponBulletType.ArmorPiercing
                        || (_Attack.AIAgent._weaponManager.MasterWeapon.Detail != null
                        && _Attack.AIAgent._weaponManager.MasterWeapon.Detail._BulletType == BulletType.Bomb))
                    {
                        closeCalm = false;
                    }
                }
                if (_Attack.AIAgent is AIBehaviorAgent)
                {
                    closeCalm = false;
                }
            }
            if (!closeCalm)
            {
                // When calm, no hit-location death state is set here and the state machine is not
                // locked below, so a close-up can drive the pawn.
                if (_headshot)
                    _stateMech.SetNextState(AI_STATE.HeadDead, false);
                else if (_limbashot)
                    _stateMech.SetNextState(AI_STATE.LArmDead, false);
                else if (_chestshoot)
                    _stateMech.SetNextState(AI_STATE.ChestDead, false);
            }
            // Without a death animation the animator is disabled and onDied fires at once; with
            // one, hostages choose a squat or stand death from their born stage and animals enter
            // Dead.
            if (_hasDeadAni == false)
            {
                if (AniAgent)
                {
                    AniAgent.Disabled();
                }
                if (onDied != null)
                {
                    onDied(gameObject);
                }
            }
            else
            {
                if (_acOwner.Type == SPawnType.Hostage)
                {
                    if (_stateMech.HostageBornStage == AI_STATE.Hosetage_squat_idle)
                    {
                        _stateMech.SetNextState(AI_STATE.Hosetage_squat_death, false);
                    }
                    else
                    {
                        _stateMech.SetNextState(AI_STATE.Hosetage_stand_death, false);
                    }
                }
                else if (_acOwner.Type == SPawnType.Animal)
                {
                    _stateMech.SetNextState(AI_STATE.Dead, false);
                }

            }
            if (!closeCalm)
            {
                // Locking keeps later transitions from replacing the chosen death state.
                _stateMech.LockState = true;
            }
            if (_weaponManager != null && _weaponManager.MasterWeapon != null)
            {
                _weaponManager.MasterWeapon.StopFire(false);
            }
            TaskLevel.Instance.OnAIDead(this.gameObject);
            PVEUIManager.Instance.indicator.damageFromIndicator.Remove(_acOwner);
            if (AcOwner.SelfUIAgent != null)
                AcOwner.SelfUIAgent.dieHidePanel(true);
            // Invoke by name, so Disabled must keep its name and signature.
            Invoke("Disabled", _disappearTime);
        }

        /// <summary>
        /// Disabling both the component and the behavior hides this bot's damage-direction markers
        /// only when a tree was running and the UI manager still exists.
        /// </summary>
        public void StopBT()
        {
            if (_curBt != null)
            {
                _curBt.enabled = false;
                _curBt.DisableBehavior();
                if (PVEUIManager.Instance != null)
                {
                    PVEUIManager.Instance.indicator.damageFromIndicator.HideAll(AcOwner);
                }
            }
        }

        /// <summary>
        /// Ends the born phase: invincibility is removed, the bot goes Idle and the group-0 tree
        /// restarts; the same runs whenever no tree has been chosen yet.
        /// </summary>
        public override void OnAniOver()
        {
            if (_stateMech.CurrentState == AI_STATE.Born || _curBt == null)
            {
                _acOwner.SetInvincible(false);
                _stateMech.SetNextState(AI_STATE.Idle, false);

                if (_btGroups.ContainsKey(0))
                {
                    _curBt = _btGroups[0];
                    Assert.Be(_curBt != null, "the bot not have one ai behavior tree");
                    Restart();
                }
            }
        }

        /// <summary>
        /// Predicts death using armor reduction, then any strike factor; for example 100 damage
        /// with 2500 armor gives 100×10000/12500 = 80, and a pawn with 80 or fewer hit points would
        /// die.
        /// </summary>
        public bool checkThisDamageWillBeDie(float damage)
        {
            int real_damage = (int)((damage * 10000) / (10000.0f + (float)_acOwner.ConfigData.armor));

            real_damage = GetRealDamage(real_damage);

            if (_acOwner._hitPoint.RealValue - real_damage <= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Scales damage by body part, applies damage and strike, then either runs kill scoring,
        /// ragdoll and sound, or plays a hurt reaction; strike breaking and player shot statistics
        /// follow in both cases.
        /// </summary>
        public override void OnHit(Pawn attack, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false, StrikeType strick = StrikeType.None, float addStrike = 0f, bool needLockBlood = false)
        {
            // Stored before the alive check so OnDie can inspect the attacker's weapon for the
            // close-up rule.
            _Attack = attack;
            if (!_acOwner.IsAlived)
            {
                if (!_dieHandled)
                    OnDie();
                return;
            }
            _acOwner.SelfUIAgent.ShowPanel();
            int real_damage;
            // Body-part multipliers come from the pawn config; other types are left unscaled, for
            // example 40 damage on the head with a multiplier of 2.5 becomes 100.
            switch (type)
            {
                case BodyType.Head:
                    damage *= _acOwner.ConfigData.heatBeHit;
                    break;
                case BodyType.Limb:
                    damage *= _acOwner.ConfigData.limbBeHit;
                    break;
                case BodyType.Chest:
                    damage *= _acOwner.ConfigData.chestBeHit;
                    break;
                case BodyType.Shield:
                    damage *= _acOwner.ConfigData.shieldBeHit;
                    break;
            }
            // Truncated toward zero, so 99.9 becomes 99.
            real_damage = (int)damage;
            // Car pawns take no damage from the local player.
            if (_acOwner.Type == SPawnType.Car && attack.AIAgent != null && attack.AIAgent.IsLocalPlayer)
                real_damage = 0;
            // Damage is passed as a negative change; the lock-blood step below passes a positive
            // amount of 1.1% of max hit points, 11 for a max of 1000, and then makes the pawn
            // invincible.
            _acOwner.TakeDamage(attack, -real_damage);
            _acOwner.TakeStrike(attack, -addStrike, strick);
            if (needLockBlood)
            {
                int num = (int)((float)_acOwner._hitPoint.Max * 0.011f);
                _acOwner.TakeDamage(attack, num);
                _acOwner.SetInvincible();
            }
            // Scaled damage of 1000 or more is treated as an execution hit, so it shows no number
            // and later scores as Execute.
            if (attack.AIAgent != null && attack.AIAgent.IsLocalPlayer && damage < 1000f)
            {
                _uiManager.ShowDamageText(real_damage, hitPoint, type, isCrit);
            }
            if (!_acOwner.IsAlived)
            {
                // Only the killing hit records where it landed; OnDie reads these flags to choose
                // the death state.
                _headshot = (type == BodyType.Head);
                _limbashot = (type == BodyType.Limb);
                _chestshoot = (type == BodyType.Chest);


                AniAgent.CrossFade("Layer_Arm.None");
                // For one game mode and level, a bomb kill is credited to the bomber's agent
                // instead of the bomb pawn.
                if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList && FrameWork.Singleton<SectionManager>.Instance.CurLevelId == 200105
                    && attack is BombPawnCtrl)
                {
                    FrameWork.Singleton<PVEGameManager>.Instance.OnKilled((attack as BombPawnCtrl).Bomber.AIAgent, _acOwner, type, hitPoint);
                }
                else
                {
                    FrameWork.Singleton<PVEGameManager>.Instance.OnKilled(attack._aiAgent, _acOwner, type, hitPoint);
                }
                // Passes false for lock-blood so the base handler does not repeat that step.
                base.OnHit(attack, (int)damage, hitPoint, hitDir, type, hitPart, isCrit, strick, addStrike, false);

                if (_headshot)
                {
                    if (hitPart != null)
                    {
                        HitTriggerAgent col = hitPart.GetComponent<HitTriggerAgent>();
                        if (col && col.canBroken)
                        {
                            col.OnBroken(col.transform.position);
                        }
                    }
                    // Headshots below 1000 damage score HeadShot and show the head marker; larger
                    // ones raise a task event naming this victim and score Execute.
                    if (damage < 1000f)
                    {
                        _acOwner.SelfUIAgent.ShowShootHead();
                        FrameWork.Singleton<PVEGameManager>.Instance.OnGetPoint(attack._aiAgent, _acOwner, BattlePointType.HeadShot, hitPoint);
                    }
                    else
                    {
                        TaskEventData taskEventData = new TaskEventData();
                        taskEventData.victim = AcOwner;
                        FrameWork.Singleton<TaskManager>.Instance.OnExecute(taskEventData);
                        FrameWork.Singleton<PVEGameManager>.Instance.OnGetPoint(attack._aiAgent, _acOwner, BattlePointType.Execute, hitPoint);
                    }
                }
                else
                {
                    FrameWork.Singleton<PVEGameManager>.Instance.OnGetPoint(attack._aiAgent, _acOwner, BattlePointType.Kill, hitPoint);
                }
                // Bots with a headshot animation only log here and rely on that animation; ragdoll
                // death is used only when there is no death animation at all.
                if (_headshot && _hasHeadshotAni)
                {
                    Debug.Log("Play head shoot animation");
                }
                else if (!_hasDeadAni)
                {
                    // Same close-up test as OnDie, except it also needs spawning finished or the
                    // MultipleHit mode, and the bomb exemption applies only in SinglePVE or
                    // BlackList modes.
                    bool closingUp = false;
                    for (int i = 0; i < TaskManager.CurrentStageTaskList.Count; i++)
                    {
                        if (TaskManager.CurrentStageTaskList[i].IsComplete &&
                            FrameWork.Singleton<TaskManager>.Instance.TotalTaskPhase == FrameWork.Singleton<TaskManager>.Instance.CurTaskPhase
                            && FrameWork.Singleton<TaskManager>.Instance.IsNeedClose_Up && TaskLevel.Instance.IsFinishSpawn)
                        {
                            closingUp = true;
                        }
                        if (TaskManager.CurrentStageTaskList[i].IsComplete &&
                            FrameWork.Singleton<TaskManager>.Instance.TotalTaskPhase == FrameWork.Singleton<TaskManager>.Instance.CurTaskPhase
                            && FrameWork.Singleton<TaskManager>.Instance.IsNeedClose_Up
                            && GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.MultipleHit)
                        {
                            closingUp = true;
                        }
                    }
                    if (attack.AIAgent != null && attack.AIAgent._weaponManager.MasterWeapon != null)
                    {
                        if (attack.AIAgent._weaponManager.MasterWeapon._WeaponBulletType == WeaponBulletType.ArmorBursting
                            || attack.AIAgent._weaponManager.MasterWeapon._WeaponBulletType == WeaponBulletType.ArmorPiercing
                            || ((GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE
                            || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList)
                            && _Attack.AIAgent._weaponManager.MasterWeapon.Detail != null
                            && _Attack.AIAgent._weaponManager.MasterWeapon.Detail._BulletType == BulletType.Bomb))
                        {
                            closingUp = false;
                        }
                    }
                    if (attack.AIAgent is AIBehaviorAgent)
                    {
                        closingUp = false;
                    }

                    if (closingUp == false)
                    {
                        // Both branches give a force of 25, so head and body kills push the
                        // ragdoll equally along the hit direction.
                        int destroyForce = _headshot ? 25 : 25;
                        if (_acOwner._ragdollAgent != null)
                        {
                            _acOwner._ragdollAgent.ShowDead(hitPart, hitDir * 1.0f, destroyForce, hitPoint);
                        }
                    }
                }

                if (botSndEffect != null)
                {
                    // Execution-sized hits on bots with a death animation but no headshot
                    // animation play the float sound; every other kill plays the normal death
                    // sound.
                    if (damage >= 1000f && !_hasHeadshotAni && _hasDeadAni)
                    {
                        botSndEffect.PlayFloatSound();
                    }
                    else
                    {
                        botSndEffect.PlayDeadSound();
                    }
                }
            }
            else
            {
                // Only head hits use the Head reaction; limb, chest, shield and untyped hits all
                // use Body.
                switch (type)
                {
                    case BodyType.Head:
                        ShowHurtState("Head");
                        break;
                    case BodyType.Limb:
                        ShowHurtState("Body");
                        break;
                    case BodyType.Chest:
                        ShowHurtState("Body");
                        break;
                    case BodyType.Shield:
                        ShowHurtState("Body");
                        break;
                    default:
                        ShowHurtState("Body");
                        break;
                }
                FrameWork.Singleton<PVEGameManager>.Instance.OnGetPoint(attack._aiAgent, _acOwner, BattlePointType.Hit, hitPoint);
            }
            // When the hit leaves the pawn stricken, the break state is entered even if it just
            // died.
            if (_acOwner.IsStricked)
            {
                EnterBreaking();
            }
            if (attack._aiAgent is AIPlayer)
            {
                FrameWork.Singleton<PVEGameManager>.Instance.DataManager.OnPlayerShot(real_damage);
            }
        }

        /// <summary>
        /// Starts a timed hit reaction unless the transform name contains OX or Riding, the pawn is
        /// Dead, or a reaction is already running; movement is paused and the tree disabled until
        /// LeaveHurtState restores them.
        /// </summary>
        public void ShowHurtState(string part)
        {
            if (transform.name.Contains("OX"))
            {
                return;
            }
            if (transform.name.Contains("Riding"))
            {
                return;
            }

            if (_stateMech.CurrentState == AI_STATE.Dead)
            {
                return;
            }

            if (ishurting)
            {
                return;
            }
            ishurting = true;
            WarningTriger = true;

            // Captured before any change, since the hit state set below replaces the current
            // state.
            beforeHurtState = _stateMech.CurrentState;
            if (beforeHurtState == AI_STATE.Move || beforeHurtState == AI_STATE.Flee)
            {
                _botMoveAgent.PauseMove();
            }

            if (_curBt != null)
            {
                _curBt.DisableBehavior(true);
            }
            AniAgent.CrossFade("Layer_Arm.None");

            // Outside cover the part decides between head and body reactions; while hiding, only
            // Crouch, Stand_L and Stand_R poses have hit states, so other poses keep the current
            // state.
            if (part == "Head" && _stateMech.CurrentState != AI_STATE.Hiding)
            {
                _stateMech.SetNextState(AI_STATE.HeadBeHit, false);
            }
            else if (part == "Body" && _stateMech.CurrentState != AI_STATE.Hiding)
            {
                _stateMech.SetNextState(AI_STATE.BodyBeHit, false);
            }
            else if (_stateMech.CurrentState == AI_STATE.Hiding &&
                _curAtkBunker != null && _curAtkBunker.hidePoseType != EHiddenPoseType.None)
            {
                switch (_curAtkBunker.hidePoseType)
                {
                    case EHiddenPoseType.Crouch:
                        _stateMech.SetNextState(AI_STATE.Crouch_BeHit, false);
                        break;
                    case EHiddenPoseType.Stand_L:
                        _stateMech.SetNextState(AI_STATE.Stand_L_BeHit, false);
                        break;
                    case EHiddenPoseType.Stand_R:
                        _stateMech.SetNextState(AI_STATE.Stand_R_BeHit, false);
                        break;
                }
            }
            StopCoroutine(LeaveHurtState());
            StartCoroutine(LeaveHurtState());
        }

        /// <summary>
        /// Waits for the clamped hurt duration, then re-enables the tree and resumes the recorded
        /// state, restarting paused movement for Move and Flee; unlisted states fall back to Idle.
        /// </summary>
        IEnumerator LeaveHurtState()
        {
            if (_hurtAnimDuration > 2f)
            {
                _hurtAnimDuration = 1.5f;
            }
            Debug.Log("_hurtAnimDuration1: " + _hurtAnimDuration);
            yield return new WaitForSeconds(_hurtAnimDuration);
            Debug.Log("_hurtAnimDuration2: " + _hurtAnimDuration);
            // A pawn that died during the wait keeps ishurting set, so no further hurt reaction
            // can start for it.
            if (_acOwner.IsAlived)
            {
                if (_curBt != null)
                {
                    _curBt.EnableBehavior();
                }
                if (beforeHurtState == AI_STATE.Move)
                {
                    _stateMech.SetNextState(AI_STATE.Move, true);
                    _botMoveAgent.ContinueMove();
                }
                else if (beforeHurtState == AI_STATE.Flee)
                {
                    _stateMech.SetNextState(AI_STATE.Flee, true);
                    _botMoveAgent.ContinueMove();
                }
                else if (beforeHurtState == AI_STATE.Aim)
                {
                    _stateMech.SetNextState(AI_STATE.Aim, true);
                }
                else if (beforeHurtState == AI_STATE.SquatWarning)
                {
                    _stateMech.SetNextState(AI_STATE.SquatWarning, true);
                }
                else if (beforeHurtState == AI_STATE.StandWarning)
                {
                    _stateMech.SetNextState(AI_STATE.StandWarning, true);
                }
                else if (beforeHurtState == AI_STATE.SquatWarning)
                {
                    _stateMech.SetNextState(AI_STATE.SquatWarning, true);
                }
                else if (beforeHurtState == AI_STATE.StandWarning)
                {
                    _stateMech.SetNextState(AI_STATE.StandWarning, true);
                }
                else if (beforeHurtState == AI_STATE.Firing)
                {
                    _stateMech.SetNextState(AI_STATE.Firing, true);
                }
                else
                {
                    _stateMech.SetNextState(AI_STATE.Idle);
                }
                ishurting = false;
            }
        }

        public override void EnterHurtState(Action Callback = null)
        {
        }

        /// <summary>
        /// Maps damage to a force band: below 70 gives 40, 70 to 109 gives 75, 110 to 699 gives
        /// 120, and 700 or more gives 300.
        /// </summary>
        private int GetDeadForce(int damage)
        {
            int force_type = 40;
            if (damage < 70)
            {
                force_type = 40;
            }
            else if (damage < 110)
            {
                force_type = 75;
            }
            else if (damage < 700)
            {
                force_type = 120;
            }
            else if (damage >= 700)
            {
                force_type = 300;
            }
            return force_type;
        }

        /// <summary>
        /// Applies the configured strike damage factor only while the pawn is stricken, for example
        /// 80 with a factor of 1.5 becomes 120.
        /// </summary>
        private int GetRealDamage(int damage)
        {
            float fModify = 1f;
            if (_acOwner.IsStricked)
            {
                fModify = _acOwner.ConfigData.strick.sDamageFactor;
            }

            return (int)(damage * fModify);
        }

        /// <summary>
        /// Against a player the aim point depends on whether the player is aiming, using the second
        /// point dropped by 0.01 when they are; against others it aims 0.05 above the head, or 1
        /// unit above the root when no head exists.
        /// </summary>
        public virtual void OnStartAim()
        {
            if (_target != null)
            {
                if (_target._aiAgent is AIPlayer)
                {
                    Vector3 targetPos;
                    var playerAgent = _target._aiAgent as AIPlayerBase;
                    if (!playerAgent._weaponManager.MasterWeapon.IsAiming)
                    {
                        targetPos = _target.GetPosByBodyPart(BodyPart.AIMING_POINT1).position;
                    }
                    else
                    {
                        targetPos = _target.GetPosByBodyPart(BodyPart.AIMING_POINT2).position + new Vector3(0, -0.01f, 0);
                    }
                    _weaponManager.MasterWeapon.SetBotAimPoint(targetPos);
                    _weaponManager.MasterWeapon.SetLaserRayAimPoint(targetPos);
                }
                else
                {
                    Transform headTransform = _target.GetPosByBodyPart(BodyPart.HEAD);
                    Vector3 targetPos;
                    if (headTransform == null)
                    {
                        targetPos = _target.cachedTr.position + new Vector3(0, 1.0f, 0);
                    }
                    else
                    {
                        targetPos = headTransform.position + new Vector3(0, 0.05f, 0);
                    }

                    _weaponManager.MasterWeapon.SetBotAimPoint(targetPos);
                    _weaponManager.MasterWeapon.SetLaserRayAimPoint(targetPos);
                }
            }
        }

        public void OnEndAim()
        {
        }

        /// <summary>
        /// Grants energy to player attackers at 25 per damage unit; the first call after death adds
        /// a 300 bonus and 200 more when the local player's combo is 2 or higher, and the total is
        /// capped at totalSp.
        /// </summary>
        public override void collectEnergy(Pawn attack, float damage)
        {
            if (attack._aiAgent is AIPlayer)
            {
                if (_acOwner.IsAlived)
                {
                    attack.ConfigData.sp += (int)(25.0f * damage);
                }
                // A kill with damage 4 and a combo of 3 gives 100 + 300 + 200 = 600; later calls
                // on the dead bot add nothing, since addKillEnergy is then true.
                if (!_acOwner.IsAlived && !addKillEnergy)
                {
                    attack.ConfigData.sp += (int)(25.0f * damage);
                    attack.ConfigData.sp += 300;
                    addKillEnergy = true;
                    if (FrameWork.Singleton<PVEGameManager>.Instance.IsCombo(ActorManager.Instance.LocalPlayer) && FrameWork.Singleton<PVEGameManager>.Instance.DataManager.CurrentCombo >= 2)
                    {
                        attack.ConfigData.sp += 200;
                    }
                }
                if (attack.ConfigData.sp > attack.ConfigData.totalSp)
                {
                    attack.ConfigData.sp = attack.ConfigData.totalSp;
                }
            }
        }

        /// <summary>
        /// Reserves pos for a move; it succeeds if this bot already reserved it, fails if it is
        /// occupied or reserved by another, and otherwise releases both current bunkers and marks
        /// pos as reserved by this GameObject.
        /// </summary>
        public bool OnWillOccupyBunker(AIAttackPosition pos)
        {
            if (pos != null)
            {
                if (pos.WillUsedObj == gameObject)
                {
                    return true;
                }
                else if (pos.Used || pos.WillBeUsed)
                {
                    return false;
                }
                else
                {
                    if (_curMovBunker != null)
                    {
                        _curMovBunker.Clear();
                    }
                    if (_curAtkBunker != null)
                    {
                        _curAtkBunker.Clear();
                    }
                    _curMovBunker = pos;
                    _curMovBunker.Clear();
                    _curMovBunker.WillBeUsed = true;
                    _curMovBunker.WillUsedObj = gameObject;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Begins a move toward pos: the weapon hand resets even when the move is refused, and a
        /// new target pos must already be reserved and not yet occupied, normally through
        /// OnWillOccupyBunker.
        /// </summary>
        public virtual bool OnMoveStart(AIAttackPosition pos)
        {
            UpdateWeaponHand(CheckWeaponHandType.None, EHiddenPoseType.None);
            if (_isEnterMoveStart)
            {
                Log.D("OnMoveStart Not call ");
                return false;
            }

            // Moving out of the current attack bunker only forgets it here without UnUse, unlike
            // moving to another target, which releases the old bunker first.
            if (_curAtkBunker == pos)
            {
                _curAtkBunker = null;
            }
            else
            {
                if (pos != null)
                {
                    if (!pos.WillBeUsed)
                    {
                        Log.D("{0} will used by {1}", pos.name, pos.WillUsedObj);
                        return false;
                    }
                    else if (pos.Used)
                    {
                        Log.D("{0} used by {1}", pos.name, pos.WillUsedObj);
                        return false;
                    }
                }
                if (_curAtkBunker != null)
                {
                    _curAtkBunker.UnUse();
                    _curAtkBunker = null;
                }
            }
            _isEnterMoveStart = true;

            return true;
        }

        /// <summary>
        /// Must follow a successful OnMoveStart; both slots are cleared, pos becomes the occupied
        /// attack bunker and the hide pose plays, while a null pos leaves the bot uncovered.
        /// </summary>
        public virtual void OnMoveEnd(AIAttackPosition pos)
        {
            if (!_isEnterMoveStart)
            {
                Log.D("you should call this method now baby");
                return;
            }

            if (_curMovBunker != null)
            {
                _curMovBunker.Clear();
            }
            if (_curAtkBunker != null)
            {
                _curAtkBunker.Clear();
            }

            _curMovBunker = null;
            _curAtkBunker = pos;

            if (_curAtkBunker != null)
            {
                _curAtkBunker.Use(_acOwner);
                if (setHidingPostureWhenMoveEnd)
                {
                    Hide();
                }
            }
            _isEnterMoveStart = false;
        }

        /// <summary>
        /// Drops the reservation made by OnWillOccupyBunker without touching the occupied bunker.
        /// </summary>
        public virtual void OnCancleWillOccupyBunker()
        {
            if (_curMovBunker == null)
            {
                return;
            }

            _curMovBunker.Clear();
            _curMovBunker = null;
        }

        /// <summary>
        /// Releases both bunkers with UnUse, stops navigation and clears the move flag, so the next
        /// OnMoveStart is accepted.
        /// </summary>
        public virtual void OnCancelMove()
        {
            if (_curAtkBunker != null)
            {
                _curAtkBunker.UnUse();
                _curAtkBunker = null;
            }
            if (_curMovBunker != null)
            {
                _curMovBunker.UnUse();
                _curMovBunker = null;
            }
            _botMoveAgent.StopMove();

            _isEnterMoveStart = false;
        }

        public virtual bool OnReachLastAttackLevel(GameObject go)
        {
            return true;
        }

        /// <summary>
        /// A shotgun in a posed bunker uses an arm-layer state named after the pose, such as
        /// Layer_Arm.Crouch; every other reload uses Layer_Arm.Reload, and movement pauses until
        /// OnReloadOver.
        /// </summary>
        public override void OnReloadStart(HWeapon weapon)
        {
            if (_curAtkBunker != null)
            {
                if (_weaponManager.MasterWeapon._type == WeaponType.Shotgun && _curAtkBunker.hidePoseType != EHiddenPoseType.None)
                {
                    string ani = string.Format("Layer_Arm.{0}", _curAtkBunker.hidePoseType.ToString());
                    AniAgent.CrossFade(ani);
                }
                else
                {
                    AniAgent.CrossFade("Layer_Arm.Reload");
                }
            }
            else
            {
                AniAgent.CrossFade("Layer_Arm.Reload");
            }
            _botMoveAgent.PauseMove();
        }

        public override void OnReloadOver(HWeapon weapon)
        {
            AniAgent.CrossFade("Layer_Arm.None");
            _botMoveAgent.ContinueMove();
        }

        /// <summary>
        /// Player actions arm or reset the timer for each reaction flag, passing the reaction delay
        /// from GetReactionTime; the behavior tree later consumes the armed timers through
        /// CheckEventIsTrigger.
        /// </summary>
        public override void OnPlayerEvent(AIPlayerBase player, PlayerEvent @event)
        {
            if (_evtTimers == null)
            {
                return;
            }

            if (!AcOwner.IsAlived)
            {
                return;
            }

            switch (@event)
            {
                case PlayerEvent.AimingStart:
                    {
                        HEventTimer timer = _evtTimers[(int)HAIEventFlag.AvoidAim];
                        timer.ScheduleAfterDelay(GetReactionTime(HAIEventFlag.AvoidAim), 9999f);
                    }
                    break;

                case PlayerEvent.AimingEnd:
                    {
                        HEventTimer timer = _evtTimers[(int)HAIEventFlag.AvoidAim];
                        timer.Reset();
                    }
                    break;

                case PlayerEvent.StartShootting:
                    {
                        HEventTimer timer = _evtTimers[(int)HAIEventFlag.AvoidShooting];

                        timer.ScheduleAfterDelay(GetReactionTime(HAIEventFlag.AvoidShooting), 5f);
                    }
                    break;

                case PlayerEvent.ShootingSound:
                    {
                        HEventTimer timer = _evtTimers[(int)HAIEventFlag.PlayerAttack];

                        timer.ScheduleAfterDelay(GetReactionTime(HAIEventFlag.PlayerAttack), 5f);
                    }
                    break;

                case PlayerEvent.TrigerWarning:
                    {
                        HEventTimer timer = _evtTimers[(int)HAIEventFlag.PlayerTrigerWarning];
                        timer.ScheduleAfterDelay(GetReactionTime(HAIEventFlag.PlayerTrigerWarning), 5f);
                    }
                    break;

                case PlayerEvent.ThrowGrenade:
                    {
                        HEventTimer timer = _evtTimers[(int)HAIEventFlag.AvoidGrenade];
                        timer.ScheduleAfterDelay(GetReactionTime(HAIEventFlag.AvoidGrenade), 2f);
                    }
                    break;

                case PlayerEvent.LaunchRocket:
                    {
                        HEventTimer timer = _evtTimers[(int)HAIEventFlag.AvoidRocket];
                        timer.ScheduleAfterDelay(GetReactionTime(HAIEventFlag.AvoidRocket), 2f);
                    }
                    break;

                case PlayerEvent.Stand:
                    {
                        HEventTimer timer = _evtTimers[(int)HAIEventFlag.PlayerCrouching];
                        timer.Reset();
                    }
                    break;

                // While the player crouches the timer repeats on the configured crouch time, and
                // OnTimerOver_PlayerCrouching then uses a skill actively; standing resets it.
                case PlayerEvent.Crouch:
                    {
                        HEventTimer timer = _evtTimers[(int)HAIEventFlag.PlayerCrouching];
                        if (_botAIConfig != null)
                        {
                            timer.ScheduleAfterDelay(0, _botAIConfig.fPlayerCrouchMaxTime, true);
                        }
                        else
                        {
                            timer.ScheduleAfterDelay(0f, 10f, false);
                        }
                    }
                    break;

                case PlayerEvent.OrderLansquenetAttack:
                    HEventTimer timerLans = _evtTimers[(int)HAIEventFlag.OrderLansquenetAttack];
                    HEventTimer timerAvoidSkill = _evtTimers[(int)HAIEventFlag.LansquenetAvoidSkill];
                    // The third tutorial level delays the lansquenet attack order by 20 seconds;
                    // elsewhere it is armed immediately.
                    if (Application.loadedLevelName == GameRoot.TUTORIAL_03)
                        timerLans.ScheduleAfterDelay(20f, 10f, false);
                    else
                        timerLans.ScheduleAfterDelay(0f, 10f, false);
                    timerAvoidSkill.Reset();
                    break;

                case PlayerEvent.EndLansquenetAttack:
                    HEventTimer timerAvoidSkill_ = _evtTimers[(int)HAIEventFlag.LansquenetAvoidSkill];
                    timerAvoidSkill_.ScheduleAfterDelay(0f, 9999f, false);
                    HEventTimer timerLans_ = _evtTimers[(int)HAIEventFlag.OrderLansquenetAttack];
                    timerLans_.Reset();
                    break;

                case PlayerEvent.LansquenetSwitchSkillWeapon:
                    {
                        HEventTimer timer = _evtTimers[(int)HAIEventFlag.OrderLansquenetSwitchSkillWeapon];
                        timer.ScheduleAfterDelay(0f, 10f, false);
                        break;
                    }
                // Health tiers are cumulative: InHealth1 arms 0_3, InHealth2 arms 0_3 and 0_2,
                // InHealth3 arms all three, and InHealth0 resets them all.
                case PlayerEvent.InHealth0:
                    {
                        _evtTimers[(int)HAIEventFlag.PlayerHealth0_3].Reset();
                        _evtTimers[(int)HAIEventFlag.PlayerHealth0_2].Reset();
                        _evtTimers[(int)HAIEventFlag.PlayerHealth0_1].Reset();
                    }
                    break;
                case PlayerEvent.InHealth1:
                    {
                        HEventTimer timer = _evtTimers[(int)HAIEventFlag.PlayerHealth0_3];
                        timer.ScheduleAfterDelay(0f, 9999f, false);

                        _evtTimers[(int)HAIEventFlag.PlayerHealth0_2].Reset();
                        _evtTimers[(int)HAIEventFlag.PlayerHealth0_1].Reset();
                    }
                    break;
                case PlayerEvent.InHealth2:
                    {
                        HEventTimer timer = _evtTimers[(int)HAIEventFlag.PlayerHealth0_3];
                        timer.ScheduleAfterDelay(0f, 9999f, false);

                        HEventTimer timer1 = _evtTimers[(int)HAIEventFlag.PlayerHealth0_2];
                        timer1.ScheduleAfterDelay(0f, 9999f, false);

                        _evtTimers[(int)HAIEventFlag.PlayerHealth0_1].Reset();
                    }
                    break;
                case PlayerEvent.InHealth3:
                    {
                        HEventTimer timer = _evtTimers[(int)HAIEventFlag.PlayerHealth0_3];
                        timer.ScheduleAfterDelay(0f, 9999f, false);

                        HEventTimer timer1 = _evtTimers[(int)HAIEventFlag.PlayerHealth0_2];
                        timer1.ScheduleAfterDelay(0f, 9999f, false);

                        HEventTimer timer2 = _evtTimers[(int)HAIEventFlag.PlayerHealth0_1];
                        timer2.ScheduleAfterDelay(0f, 9999f, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// A dead bot hides its UI panel and ignores the event; a live bot hitting something arms
        /// AddEnergy.
        /// </summary>
        public override void OnBotEvent(BotEvent @event)
        {
            if (_evtTimers == null)
            {
                return;
            }
            if (!AcOwner.IsAlived)
            {
                AcOwner.SelfUIAgent.HidePanel(false);
                return;
            }
            switch (@event)
            {
                case BotEvent.BotHittingOther:
                    {
                        HEventTimer timer = _evtTimers[(int)HAIEventFlag.AddEnergy];
                        timer.ScheduleAfterDelay(0f, 0.5f, false);
                        break;
                    }
            }
        }

        /// <summary>
        /// Weighted random pick among usable skills; with weights 10, 30 and 60 the roll covers 0
        /// to 99, so 0–9 picks the first, 10–39 the second and 40–99 the third.
        /// </summary>
        public override int GetRandomSkillID()
        {
            CanUseSkill.Clear();
            for (int i = 0; i < AcOwner.ConfigData.skills.Count; i++)
            {
                int skillId = AcOwner.ConfigData.skills[i].skillId;
                if (_weaponManager.CanUseSkillById(skillId))
                {
                    CanUseSkill.Add(AcOwner.ConfigData.skills[i]);
                }
            }


            int totalWeight = 0;
            for (int i = 0; i < CanUseSkill.Count; i++)
            {
                totalWeight += CanUseSkill[i].SkillWeight;
            }
            // With no usable skills the total is 0, the integer range returns 0, no entry matches
            // and the method returns -1; zero-weight skills are never chosen.
            int random = UnityEngine.Random.Range(0, totalWeight);

            int addWeight = 0;

            for (int i = 0; i < CanUseSkill.Count; i++)
            {
                addWeight += CanUseSkill[i].SkillWeight;
                if (random < addWeight)
                {
                    return CanUseSkill[i].skillId;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns false for a single hard-coded skill id and true for every other id.
        /// </summary>
        public bool CheckSkillCanInterrupt(int skillId)
        {
            if (skillId == 6022)
            {
                return false;
            }
            return true;
        }

        public virtual void OnChangeBehavior()
        {
            OnCancelMove();
        }

        public virtual void OnPathMoveEnd()
        {

        }

        public virtual void OnRetreatSuccess()
        {

        }

        /// <summary>
        /// Falls back to the group-0 tree, so a bot without one throws a KeyNotFoundException here.
        /// </summary>
        public virtual void EnableAI()
        {
            if (_curBt == null)
            {
                _curBt = _btGroups[0];
            }
            _curBt.enabled = true;
            _botMoveAgent.EnableNavMesh();
        }

        /// <summary>
        /// Stops the tree through the behavior manager and turns off the nav mesh; DisableAIBtree
        /// below does the same but keeps the nav mesh.
        /// </summary>
        public virtual void DisableAI()
        {
            if (_curBt != null)
            {
                BehaviorManager.instance.DisableBehavior(_curBt);
                _curBt.enabled = false;
            }
            _botMoveAgent.DisableNavMesh();
        }

        public void DisableAIBtree()
        {
            if (_curBt != null)
            {
                BehaviorManager.instance.DisableBehavior(_curBt);
                _curBt.enabled = false;
            }
        }

        public bool HasTarget()
        {
            return _target != null;
        }

        /// <summary>
        /// Also points the master weapon at the new target or clears it; SetTargetOnlySetPawn
        /// changes only the pawn, leaving the weapon aimed as before.
        /// </summary>
        public virtual void SetTarget(Pawn controller)
        {
            _target = controller;
            if (controller != null)
            {
                _weaponManager.MasterWeapon.SetTarget(controller.gameObject);
            }
            else
            {
                _weaponManager.MasterWeapon.SetTarget(null);
            }
        }

        public virtual void SetTargetOnlySetPawn(Pawn controller)
        {
            _target = controller;
        }

        /// <summary>
        /// Disables the tree, has the behavior manager restart it when one exists, and enables it
        /// again, so the tree starts from its root.
        /// </summary>
        public virtual void Restart()
        {
            if (_curBt != null)
            {
                _curBt.DisableBehavior(false);
                if (BehaviorManager.instance)
                {
                    BehaviorManager.instance.RestartBehavior(_curBt);
                }
                _curBt.EnableBehavior();
            }
        }

        public virtual HObject SeekEnemy()
        {
            return null;
        }

        public bool isMoving()
        {
            return _stateMech.CurrentState == AI_STATE.Move;
        }

        /// <summary>
        /// Tells the tree whether an armed timer should fire; the four avoidance flags pass only by
        /// chance, every other armed flag always passes, and a pass retargets to the timer's
        /// target.
        /// </summary>
        public bool CheckEventIsTrigger(HAIEventFlag flag)
        {
            HEventTimer timer = _evtTimers[(int)flag];
            bool isShoot = false;

            float randomPro = UnityEngine.Random.Range(0f, 1f);

            if (timer.IsTrigger)
            {
                switch (flag)
                {
                    case HAIEventFlag.AvoidShooting:
                        {
                            // With fAvoidShootProbability of 0.3, a draw of 0.2 reacts and a draw
                            // of 0.5 does not.
                            if (randomPro < _botAIConfig.fAvoidShootProbability)
                            {
                                isShoot = true;
                            }
                        }
                        break;

                    case HAIEventFlag.AvoidGrenade:
                        {
                            if (randomPro < _botAIConfig.fAvoidGrenadeProbability)
                            {
                                isShoot = true;
                            }
                        }
                        break;

                    case HAIEventFlag.AvoidAim:
                        {
                            if (randomPro < _botAIConfig.fAvoidAimingProbability)
                            {
                                isShoot = true;
                            }
                        }
                        break;

                    case HAIEventFlag.AvoidRocket:
                        {
                            if (randomPro < _botAIConfig.fAvoidRocketProbability)
                            {
                                isShoot = true;
                            }
                        }
                        break;
                    case HAIEventFlag.OrderLansquenetSwitchSkillWeapon:
                        {
                            isShoot = true;
                        }
                        break;
                    case HAIEventFlag.OrderLansquenetAttack:
                        {
                            isShoot = true;
                        }
                        break;
                    case HAIEventFlag.LansquenetAvoidSkill:
                        {
                            isShoot = true;
                        }
                        break;

                    case HAIEventFlag.PlayerAttack:
                        {
                            isShoot = true;
                        }
                        break;
                    case HAIEventFlag.PlayerTrigerWarning:
                        {
                            isShoot = true;
                        }
                        break;

                    default:
                        {
                            isShoot = true;
                        }
                        break;
                }
            }
            // A failed roll resets the armed timer, so it cannot pass on a later poll until an
            // event arms it again.
            if (!isShoot)
            {
                if (timer.IsTrigger)
                {
                    timer.Reset();
                }
            }
            else
            {
                if (timer.Target != null)
                {
                    SetTarget(timer.Target);
                }
            }
            return isShoot;
        }

        public virtual void Suicide()
        {
            AcOwner.killSelf();
        }

        public virtual float Reload()
        {
            //real reload
            _weaponManager.MasterWeapon.Reload();

            return _weaponManager.MasterWeapon.CurrReloadTime;
        }


        /// <summary>
        /// Tests whether target lies within 45 degrees of forward, both sideways and vertically,
        /// from the head or spine; the signed angles come back through the refs, and a target
        /// behind or outside the cone can turn the bot toward it.
        /// </summary>
        public bool IsTargetInVision(GameObject target, ref float angleX, ref float angleY, bool autoAdjustToTarget)
        {
            if (target == null)
            {
                return false;
            }

            const float defaultXCorrection = 45;
            const float defaultYCorrection = 45;

            Vector3 selfPos;
            if (_acOwner._head != null)
            {
                selfPos = _acOwner._head.position;
            }
            else
            {
                selfPos = _acOwner._spine.position;
            }

            var targetPawn = target.GetComponent<ActionController>();
            Vector3 vectorTarget;
            if (targetPawn != null && targetPawn._head != null)
            {
                // Aims 0.4 below the target's head, and 1.6 below it in total for executioners.
                Vector3 bodyCenter = targetPawn._head.position;
                //down offset
                bodyCenter.y -= 0.4f;

                if (IsExecutioner)
                {
                    bodyCenter.y -= 1.2f;
                }
                vectorTarget = bodyCenter - selfPos;
            }
            else
            {
                vectorTarget = target.transform.position - selfPos;
            }

            var projectVectorZ = Vector3.Project(vectorTarget, cachedTr.forward);
            if (Vector3.Dot(projectVectorZ, cachedTr.forward) < 0)
            {
                if (autoAdjustToTarget)
                {
                    transform.LookAt(target.transform.position);
                }
                return false;
            }

            var projectVectorY = Vector3.Project(vectorTarget, transform.up);
            var projectVectorX = Vector3.Project(vectorTarget, transform.right);

            // Each angle lies between forward and forward plus one side component; a target 1
            // right and 1 ahead gives angleX of 45, which is not above the limit and so stays in
            // vision.
            angleY = Vector3.Angle(projectVectorZ, projectVectorY + projectVectorZ);
            angleX = Vector3.Angle(projectVectorZ, projectVectorX + projectVectorZ);

            if (angleY > defaultYCorrection || angleX > defaultXCorrection)
            {
                if (autoAdjustToTarget)
                {
                    transform.LookAt(target.transform.position);
                }
                return false;
            }

            // The signs follow the up and right axes, so negative values mean below or left.
            if (Vector3.Dot(projectVectorY, transform.up) < 0)
            {
                angleY = -angleY;
            }

            if (Vector3.Dot(projectVectorX, transform.right) < 0)
            {
                angleX = -angleX;
            }

            return true;
        }

        /// <summary>
        /// Uses the right of the flat forward in the XZ plane, (z, -x); facing +z, right becomes
        /// +x, so a target at +x is on the right; a bunker's facing replaces the bot's when given.
        /// </summary>
        public bool IsTargetInRight(GameObject target, AIAttackPosition selfAttackPos)
        {
            var selfVector = selfAttackPos == null ? transform.forward : selfAttackPos.transform.forward;
            Vector2 selfVectorRight = Vector2.zero;
            selfVectorRight.x = selfVector.z;
            selfVectorRight.y = -selfVector.x;

            var targetVector = target.transform.position - cachedTr.position;
            Vector2 directionVector = Vector2.zero;
            directionVector.x = targetVector.x;
            directionVector.y = targetVector.z;

            return (Vector2.Dot(selfVectorRight, directionVector) > 0);

        }
        public virtual bool NeedCheckAttackable()
        {
            return true;
        }

        /// <summary>
        /// Returns false only for a null target; every non-null target is reported as attackable.
        /// </summary>
        public virtual bool CanTargetAttackable(GameObject target)
        {
            if (target == null)
            {
                return false;
            }
            //check wall
            if (_weaponManager.MasterWeapon != null)
            {
                Transform port = _weaponManager.MasterWeapon._port;
                if (port != null)
                {
                    Ray ray;
                    ray = new Ray();
                    var curDir = (target.transform.position - port.position);
                    curDir.y = 0;
                    ray.direction = Vector3.Normalize(curDir);
                    ray.origin = port.position;
                    RaycastHit hitInfo;
                    if (Physics.Raycast(ray, out hitInfo))
                    {
                        var go = hitInfo.transform.gameObject;
                    }
                }
            }

            return true;
        }

        public virtual bool StopShootingPose()
        {
            return true;
        }

        /// <summary>
        /// An uncovered pose picks stand when forced, otherwise the crouch or stand flags,
        /// otherwise a 50/50 roll, since Random.Range(0, 2) returns 0 or 1; left and right cover
        /// poses use their crouch firing states.
        /// </summary>
        public virtual bool ChooseShootingPose(EHiddenPoseType poseType, bool targetInRight, bool forceStand)
        {
            if (_acOwner.Type == SPawnType.Hoplite)
            {
                Debug.Log("----------------------------->>重甲兵开始用护盾掩护自己");
            }
            switch (poseType)
            {
                case EHiddenPoseType.None:
                    {
                        if (!forceStand)
                        {
                            if (isForceCrouch)
                            {
                                AniAgent.CrossFade("Base.Shot.Crouch");
                            }
                            else if (isForceStand)
                            {
                                AniAgent.CrossFade("Base.Shot.Stand");
                            }
                            else if (UnityEngine.Random.Range(0, 2) == 0)
                            {
                                AniAgent.CrossFade("Base.Shot.Crouch");
                            }
                            else
                            {
                                AniAgent.CrossFade("Base.Shot.Stand");
                            }
                        }
                        else
                        {
                            AniAgent.CrossFade("Base.Shot.Stand");
                        }
                    }
                    break;

                case EHiddenPoseType.Crouch_L:
                case EHiddenPoseType.Stand_L:
                    AniAgent.CrossFade("Base.Shot.Crouch_L");
                    break;
                case EHiddenPoseType.Crouch_R:
                case EHiddenPoseType.Stand_R:
                    AniAgent.CrossFade("Base.Shot.Crouch_R");
                    break;
                case EHiddenPoseType.Stand_Shoot:
                    AniAgent.CrossFade("Base.Shot.Stand");
                    break;
            }
            UpdateWeaponHand(CheckWeaponHandType.StartShooting, poseType);
            return true;
        }

        public virtual EHiddenPoseType GetCurAttackPosPose()
        {
            if (_curAtkBunker != null)
            {
                return _curAtkBunker.hidePoseType;
            }
            return EHiddenPoseType.None;
        }

        /// <summary>
        /// SwitchHand(true) is called for None and for the listed cover poses; other pose types,
        /// such as Stand_Shoot, leave the weapon hand unchanged.
        /// </summary>
        public void UpdateWeaponHand(CheckWeaponHandType checkType, EHiddenPoseType type)
        {
            if (_weaponManager == null)
            {
                return;
            }
            switch (checkType)
            {
                case CheckWeaponHandType.None:
                    _weaponManager.SwitchHand(true);
                    break;
                case CheckWeaponHandType.Hiding:
                case CheckWeaponHandType.StartShooting:
                    {
                        switch (type)
                        {
                            case EHiddenPoseType.Crouch_L:
                            case EHiddenPoseType.Stand_L:
                                _weaponManager.SwitchHand(true);
                                break;

                            case EHiddenPoseType.None:
                            case EHiddenPoseType.Crouch_R:
                            case EHiddenPoseType.Stand_R:
                                _weaponManager.SwitchHand(true);
                                break;
                        }
                    }
                    break;
            }
        }

        public virtual string GetCondition()
        {
            return "11";
        }

        public virtual bool CanSeekAttackBunker()
        {
            if (_aiHelper != null)
            {
                return _aiHelper.CanSeekAttackBunker();
            }
            return false;
        }

        public virtual Bunker SeekBunker()
        {
            return null;
        }

        /// <summary>
        /// On success it notifies the helper, which is called without a null check.
        /// </summary>
        public AIAttackPosition GetAttackBunker(bool findNearestApWhenLastLayer)
        {
            AIAttackPosition pos = ChooseSuitableAttackPos(findNearestApWhenLastLayer);
            if (pos != null)
            {
                _aiHelper.OnSeekAttackBunker();
            }
            return pos;
        }

        /// <summary>
        /// Searches from the current level toward level 0 for the first free non-special position,
        /// moving currentLevel there; with currentLevel 2 and level 2 full, a free level-1 position
        /// is returned and currentLevel becomes 1.
        /// </summary>
        public AIAttackPosition GetRetreatBunker()
        {
            if (spawnPos == null)
            {
                return null;
            }

            if (currentLevel < spawnPos.attackPositionSets.Length)
            {
                for (int i = currentLevel; i >= 0; i--)
                {
                    AttackPositionSet set = spawnPos.attackPositionSets[i];
                    int j = 0;
                    while (j < set.attackPositions.Length)
                    {
                        AIAttackPosition pos = set.attackPositions[j].GetComponent<AIAttackPosition>();
                        if (pos != null && !pos.WillBeUsed)
                        {
                            if (!pos.IsSpecialPos)
                            {
                                currentLevel = i;
                                return pos;
                            }
                        }
                        j++;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// This method, GetRoutePoints and GetFleePoints return the spawn point's object, or null
        /// when there is no spawn point or no such object.
        /// </summary>
        public GameObject GetPatrolPoints()
        {
            if (spawnPos != null)
            {
                if (spawnPos.patrolPoints != null)
                {
                    return spawnPos.patrolPoints;
                }
            }
            return null;
        }

        public GameObject GetRoutePoints()
        {
            if (spawnPos != null)
            {
                if (spawnPos.routePoints != null)
                {
                    return spawnPos.routePoints;
                }
            }
            return null;
        }

        /// <summary>
        /// For each other live pawn it logs when this bot is within 20 units, within 45 degrees of
        /// that pawn's flat facing, and less than 5 units above it; a bot lower down passes at any
        /// height.
        /// </summary>
        public void BeSeen()
        {
            foreach (Pawn pawn in Pawn.AlivedPawns)
            {
                if (pawn.Equals(_acOwner))
                {
                    continue;
                }
                var pos = pawn.transform.position;
                var pos1 = transform.position;

                var distance = Vector3.Distance(pos, pos1);

                var direction = pos1 - pos;
                direction.y = 0;

                var diraction1 = pawn.transform.forward;
                diraction1.y = 0;

                var isInTerrain = pos1.y - pos.y < 5;

                var angle = Vector3.Angle(direction, diraction1);

                if (distance < 20 && angle < 45 && isInTerrain)
                {
                    Debug.Log(pawn.name + "发现了队友死亡！");
                }
            }
        }

        /// <summary>
        /// Returns the closest live pawn of the given type, or null when none is nearer than 100
        /// units.
        /// </summary>
        public Pawn GetNearnestPawnByType(SPawnType specifiedType)
        {
            var distance = 100f;
            Pawn found = null;
            foreach (Pawn pawn in Pawn.AlivedPawns)
            {
                if (pawn.Type == specifiedType)
                {
                    var currentDistance = Vector3.Distance(pawn.transform.position, this.transform.position);
                    if (currentDistance < distance)
                    {
                        distance = currentDistance;
                        found = pawn;
                    }
                }
            }
            return found;
        }
        public GameObject GetFleePoints()
        {
            if (spawnPos != null)
            {
                if (spawnPos.retreatPoints != null)
                {
                    return spawnPos.retreatPoints;
                }
            }
            return null;
        }

        /// <summary>
        /// Looks only at levels above the current one and returns the first free non-special
        /// position, moving currentLevel to its level.
        /// </summary>
        public AIAttackPosition GetAvoidGrenadeBunker()
        {
            if (spawnPos == null)
            {
                return null;
            }

            if (currentLevel < spawnPos.attackPositionSets.Length)
            {
                for (int i = currentLevel + 1; i < spawnPos.attackPositionSets.Length; i++)
                {
                    AttackPositionSet set = spawnPos.attackPositionSets[i];
                    for (int j = 0; j < set.attackPositions.Length; j++)
                    {
                        AIAttackPosition pos = set.attackPositions[j].GetComponent<AIAttackPosition>();
                        if (pos != null && !pos.WillBeUsed)
                        {
                            if (!pos.IsSpecialPos)
                            {
                                currentLevel = i;
                                return pos;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the first special position from the current level upward without checking
        /// reservations, and moves currentLevel to that level.
        /// </summary>
        public AIAttackPosition ChooseSpecialPos()
        {
            if (currentLevel < spawnPos.attackPositionSets.Length)
            {
                for (int i = currentLevel; i < spawnPos.attackPositionSets.Length; i++)
                {
                    AttackPositionSet set = spawnPos.attackPositionSets[i];
                    for (int j = 0; j < set.attackPositions.Length; j++)
                    {
                        AIAttackPosition pos = set.attackPositions[j].GetComponent<AIAttackPosition>();
                        if (pos != null && pos.IsSpecialPos)
                        {
                            currentLevel = i;
                            return pos;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Picks the next attack position: from the current level's set, an occupied bunker
        /// advances the search to the next level; at the last level OnReachLastAttackLevel may
        /// refuse, or the free position nearest the local player is taken.
        /// </summary>
        public AIAttackPosition ChooseSuitableAttackPos(bool findNearestApWhenLastLaye)
        {
            if (currentLevel < spawnPos.attackPositionSets.Length)
            {
                AttackPositionSet set = spawnPos.attackPositionSets[currentLevel];
                int indexInSet = -1;
                if (_curAtkBunker != null)
                {
                    indexInSet = set.GetAttackPositionIndex(_curAtkBunker.gameObject);
                }

                bool isLastLayerPos = false;
                int nextLevel = currentLevel;
                if (indexInSet != -1)
                {
                    //current not null
                    if (currentLevel + 1 < spawnPos.attackPositionSets.Length)
                    {
                        nextLevel = currentLevel + 1;
                    }
                    else
                    {
                        isLastLayerPos = true;
                    }
                }
                if (isLastLayerPos && !OnReachLastAttackLevel(_curAtkBunker.gameObject))
                {
                    return null;
                }
                if (findNearestApWhenLastLaye && isLastLayerPos)
                {
                    var localPlayer = ActorManager.Instance.LocalPlayer;
                    float distance = 9999f;
                    int availableIndex = -1;
                    if (_curAtkBunker != null)
                    {
                        // Squared distances are compared, and only a position strictly nearer than
                        // the current bunker is chosen; when none is nearer, null is returned.
                        distance = Vector3.SqrMagnitude(_curAtkBunker.GetPosition() - localPlayer.cachedTr.position);
                    }

                    AttackPositionSet lastSet = spawnPos.attackPositionSets[nextLevel];

                    for (int i = 0; i < lastSet.attackPositions.Length; i++)
                    {
                        AIAttackPosition pos = lastSet.attackPositions[i].GetComponent<AIAttackPosition>();
                        if (pos != null && !pos.WillBeUsed && !pos.IsSpecialPos)
                        {
                            Vector3 _Vec = pos.GetPosition() - localPlayer.cachedTr.position;
                            float currentDistance = Vector3.SqrMagnitude(_Vec);
                            if (currentDistance < distance)
                            {
                                distance = currentDistance;
                                availableIndex = i;
                            }
                        }
                    }
                    if (availableIndex != -1)
                    {
                        return lastSet.attackPositions[availableIndex].GetComponent<AIAttackPosition>();
                    }
                }
                else
                {
                    List<AIAttackPosition> acps = new List<AIAttackPosition>();
                    for (int i = nextLevel; i < spawnPos.attackPositionSets.Length; i++)
                    {
                        AttackPositionSet set2 = spawnPos.attackPositionSets[i];
                        for (int j = 0; j < set2.attackPositions.Length; j++)
                        {
                            GameObject go = set2.attackPositions[j];
                            AIAttackPosition pos = null;
                            if (go != null)
                            {
                                pos = go.GetComponent<AIAttackPosition>();
                            }
                            if (pos != null && !pos.WillBeUsed)
                            {
                                if (!pos.IsSpecialPos)
                                {
                                    acps.Add(pos);
                                }
                            }
                        }

                        // Returns a random entry from the first level that yields any free
                        // non-special position and stores that level, so with level 1 full and two
                        // free at level 2 either one is picked.
                        if (acps.Count > 0)
                        {
                            int index = UnityEngine.Random.Range(0, acps.Count);
                            this.currentLevel = i;
                            return acps[index];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Any configured strike type other than None lets the pawn be stricken.
        /// </summary>
        public override bool CanStrick()
        {
            if (AcOwner.ConfigData.strick.sType != StrikeType.None)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shotguns count as sniper guns here, so they also sweep horizontally while detecting.
        /// </summary>
        public virtual bool IsSniperGun()
        {
            if (_weaponManager.MasterWeapon != null)
            {
                return _weaponManager.MasterWeapon._type == WeaponType.Snipe || _weaponManager.MasterWeapon._type == WeaponType.Shotgun;
            }
            return false;
        }

        public virtual bool IsMachineGun()
        {
            if (_weaponManager.MasterWeapon != null)
            {
                return _weaponManager.MasterWeapon._type == WeaponType.MachineGun;
            }
            return false;
        }

        public virtual bool IsShotGun()
        {
            if (_weaponManager.MasterWeapon != null)
            {
                return _weaponManager.MasterWeapon._type == WeaponType.Shotgun;
            }
            return false;
        }

        public virtual bool IsAssaultGun()
        {
            if (_weaponManager.MasterWeapon != null)
            {
                return _weaponManager.MasterWeapon._type == WeaponType.Rifle;
            }
            return false;
        }

        /// <summary>
        /// Arms the timer for the current skill type on a 5 second setting; an active use also
        /// restarts the 10 second cycle, and type 2 is armed only from the cycle, not from an
        /// active use.
        /// </summary>
        protected virtual void UseSkillToPlayer(bool isActiveUse)
        {
            if (isActiveUse)
            {
                _evtTimers[(int)HAIEventFlag.CycleAddSkill].Restart();
            }

            float fScheduleTime = 5f;
            switch (_curSkillType)
            {
                case 1:
                    {
                        HEventTimer timer = _evtTimers[(int)HAIEventFlag.UseFrozenBullet];
                        timer.ScheduleAfterDelay(0f, fScheduleTime);
                    }
                    break;
                case 2:
                    {
                        if (!isActiveUse)
                        {
                            HEventTimer timer = _evtTimers[(int)HAIEventFlag.UseRepairKit];
                            timer.ScheduleAfterDelay(0f, fScheduleTime);
                        }
                    }
                    break;
                case 3:
                    {
                        HEventTimer timer = _evtTimers[(int)HAIEventFlag.UseBullet];
                        timer.ScheduleAfterDelay(0f, fScheduleTime);
                    }
                    break;
                case 4:
                    {
                        HEventTimer timer = _evtTimers[(int)HAIEventFlag.UseRage];
                        timer.ScheduleAfterDelay(0f, fScheduleTime);
                    }
                    break;
                case 8:
                    {
                        HEventTimer timer = _evtTimers[(int)HAIEventFlag.UseLightningStorm];
                        timer.ScheduleAfterDelay(0f, fScheduleTime);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The crouch timer triggers an active skill use, while the cycle timer triggers a passive
        /// one.
        /// </summary>
        public void OnTimerOver_PlayerCrouching()
        {
            UseSkillToPlayer(true);
        }

        public void OnTimerOver_CycleUseSkill()
        {
            UseSkillToPlayer(false);
        }

        /// <summary>
        /// Arms the Assault timer only when the helper allows seeking an attack bunker.
        /// </summary>
        public void OnTimerOver_Assault()
        {
            if (!_aiHelper.CanSeekAttackBunker())
            {
                return;
            }
            HEventTimer timer = _evtTimers[(int)HAIEventFlag.Assault];
            timer.ScheduleAfterDelay(0f, 3f);
        }

        /// <summary>
        /// Runs when IsDestroy deactivates the object, so the behavior tree stops with it.
        /// </summary>
        protected void OnDisable()
        {
            StopBT();
        }

        protected override void OnDestroy()
        {
            _uiManager = null;
        }

        /// <summary>
        /// Counts down with scaled frame time, so a pause stretches the wait; a skill id of 0 gives
        /// nothing, any other id gives one charge to the local player.
        /// </summary>
        protected System.Collections.IEnumerator AddSkillDelay(int skillId, float delaySecs)
        {
            while (delaySecs > 0f)
            {
                delaySecs -= Time.deltaTime;
                yield return null;
            }
            if (skillId != 0)
            {
                ActorManager.Instance.LocalPlayer.PickedUpSkill(skillId, 1);
            }
        }

        public virtual void RandomAnimation(string type)
        {

        }

        /// <summary>
        /// Cleared and refilled on every GetRandomSkillID call, so it holds only the last usable
        /// set.
        /// </summary>
        public List<EquipSkill> CanUseSkill = new List<EquipSkill>();
    }

}
