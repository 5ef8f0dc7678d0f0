using System;
using UnityEngine;

namespace Outset
{
    /// <summary>
    /// The brain of a unit: its side, state machine, animation and weapons. The pawn on the same
    /// object (AcOwner) holds the body and hit points; hits reach the agent through it.
    /// </summary>
    public class AIAgent : MonoBehaviour
    {
        [HideInInspector]
        public ActionController _acOwner;

        [HideInInspector]
        public PVEWeaponManager _weaponManager;

        [HideInInspector]
        public CharSndEffect _sndEffect;

        [HideInInspector]
        public GROUP_ID _groupId = GROUP_ID.Enemy;

        [HideInInspector]
        public Pawn _target;

        // The last unit this agent killed.
        [HideInInspector]
        public Pawn _dietarget;

        // Length of the current hit animation.
        [HideInInspector]
        public float mHitAniaTime;

        public bool _hasDeadAni = true;
        public bool _hasHeadshotAni = true;
        public bool _hasHurtAni = true;

        // Blood effect spawned where the unit is hit.
        public GameObject BleedEffect;

        // Set while a skill is being cast.
        [HideInInspector]
        public bool _onSkill;

        protected AIStateMech _stateMech;
        private AniAgent _aniAgent;
        private Transform _cachedTr;

        public ActionController AcOwner
        {
            get { return _acOwner; }
        }

        public AniAgent AniAgent
        {
            get { return _aniAgent; }
        }

        public AIStateMech StateMech
        {
            get { return _stateMech; }
        }

        public Pawn Target
        {
            get { return _target; }
            set { _target = value; }
        }

        public Pawn DieTarget
        {
            get { return _dietarget; }
        }

        public Transform cachedTr
        {
            get
            {
                if (_cachedTr == null)
                {
                    _cachedTr = transform;
                }
                return _cachedTr;
            }
        }

        public bool IsFiring { get; set; }

        public bool IsLocalPlayer
        {
            get { return _groupId == GROUP_ID.LocalPlayer; }
        }

        public bool IsOfflinePlayer
        {
            get { return _groupId == GROUP_ID.OfflinePlayer; }
        }

        // Another player's unit in a shared game.
        public bool IsClientPlayer
        {
            get { return _groupId == GROUP_ID.Player; }
        }

        public bool IsExecutioner
        {
            get { return _groupId == GROUP_ID.Executioner; }
        }

        public bool IsLansquenet
        {
            get { return _groupId == GROUP_ID.Lansquenet; }
        }

        /// <summary>
        /// The side the unit fights on: 1 for the enemy groups, 0 for the players and their allies.
        /// </summary>
        public int Side
        {
            get { return (_groupId == GROUP_ID.Enemy || _groupId == GROUP_ID.Executioner) ? 1 : 0; }
        }

        protected virtual void Awake()
        {
            _cachedTr = transform;
            _acOwner = GetComponent<ActionController>();
            if (_acOwner != null)
            {
                _acOwner._aiAgent = this;
            }
            _aniAgent = GetComponent<AniAgent>();
            if (_aniAgent != null)
            {
                _aniAgent.Init(this);
            }
            _sndEffect = GetComponent<CharSndEffect>();
            _stateMech = new AIStateMech(this);
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Turns the agent on and brings the unit to life, or turns it off.
        /// </summary>
        public void ActiveAI(bool active)
        {
            enabled = active;
            if (active)
            {
                OnBorn();
            }
        }

        protected virtual void OnBorn()
        {
            if (_stateMech != null)
            {
                _stateMech.LockState = false;
            }
            IsFiring = false;
            _onSkill = false;
        }

        public virtual void OnDie(bool isSuicide = false)
        {
            StopFire();
            if (_stateMech != null)
            {
                _stateMech.SetNextState(AI_STATE.Dead, false);
                _stateMech.LockState = true;
            }
        }

        /// <summary>
        /// Applies a hit to the owner; a hit that leaves it dead runs OnDie.
        /// </summary>
        public virtual void OnHit(Pawn attack, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false, StrikeType strick = StrikeType.None, float addStrike = 0f, bool needLockBlood = false)
        {
            if (_acOwner == null)
            {
                return;
            }
            if (_acOwner.IsAlived)
            {
                _acOwner.TakeDamage(attack, -damage);
                _acOwner.TakeStrike(attack, -addStrike, strick);
            }
            if (!_acOwner.IsAlived)
            {
                OnDie();
            }
        }

        public virtual void StartFire()
        {
            if (_weaponManager != null && _weaponManager.MasterWeapon != null)
            {
                IsFiring = _weaponManager.MasterWeapon.StartFire();
            }
        }

        public virtual void StopFire()
        {
            if (_weaponManager != null && _weaponManager.MasterWeapon != null)
            {
                _weaponManager.MasterWeapon.StopFire();
            }
            IsFiring = false;
        }

        public virtual void Flip(bool flip)
        {
            if (_aniAgent != null)
            {
                _aniAgent.Flip(flip);
            }
        }

        public virtual bool IsStand()
        {
            return _stateMech != null && _stateMech.CurrentState == AI_STATE.Std;
        }

        public virtual bool CanStrick()
        {
            return _acOwner != null && _acOwner.ConfigData != null && _acOwner.ConfigData.strick != null
                && _acOwner.ConfigData.strick.sType != StrikeType.None;
        }

        public virtual void EnterHurtState(Action Callback = null)
        {
            if (Callback != null)
            {
                Callback();
            }
        }

        public virtual void EnterBreaking()
        {
            _stateMech.SetNextState(AI_STATE.EnterBreaking, false);
        }

        public virtual void ExitBreaking()
        {
            _stateMech.SetNextState(AI_STATE.ExitBreaking, false);
        }

        public virtual int GetRandomSkillID()
        {
            return -1;
        }

        public virtual void collectEnergy(Pawn attack, float damage)
        {
        }

        // Called when the current animation has finished.
        public virtual void OnAniOver()
        {
        }

        public virtual void OnBotEvent(BotEvent @event)
        {
        }

        public virtual void OnPlayerEvent(AIPlayerBase player, PlayerEvent @event)
        {
        }

        public virtual void OnReloadStart(HWeapon weapon)
        {
        }

        public virtual void OnReloadOver(HWeapon weapon)
        {
        }

        // A bolt-action weapon starts working its bolt after a shot.
        public virtual void OnBoltStart(HWeapon weapon)
        {
        }

        // Weapon notices from the weapon manager.
        public virtual void OnFireAmmo(int cur, int total)
        {
        }

        public virtual void OnStartFire()
        {
        }

        public virtual void OnSwitchWeaponStart()
        {
        }

        public virtual void OnSwitchWeapon()
        {
        }

        public virtual void OnSwitchWeaponEnd(bool hasAmmo)
        {
        }

        public virtual void OnWeaponEnabled()
        {
        }

        public virtual void OnPrepareSkill(SkillType type)
        {
        }

        public virtual void OnNotifyTakeOff(VehicleType vhType)
        {
        }

        public virtual void OnTakeOffFinish()
        {
        }

        public virtual void OnWayPointTrigger(WayPointTriggerType type, WayPoint point, params object[] options)
        {
        }

        // Movement callbacks from PVEMoveAgent; true when the agent took the event.
        public virtual bool OnMoveEnd()
        {
            _stateMech.SetNextState(AI_STATE.Idle, false);
            return true;
        }

        public virtual bool OnGoEnd()
        {
            _stateMech.SetNextState(AI_STATE.GoEnd, false);
            return true;
        }

        public virtual bool OnRtateEnd()
        {
            return true;
        }

        public virtual void OnStartMoveAni()
        {
            _stateMech.SetNextState(AI_STATE.Moveing, false);
        }

        /// <summary>
        /// Puts the unit straight at a bunker's cover position.
        /// </summary>
        public void Teleport(Bunker bunker)
        {
            cachedTr.position = bunker.GetCoverPosition();
            cachedTr.rotation = bunker.transform.rotation;
        }

        /// <summary>
        /// The battle is over: the unit stops firing and idles.
        /// </summary>
        public void OnBattleFinish(bool win)
        {
            StopFire();
            if (_stateMech != null)
            {
                _stateMech.SetNextState(AI_STATE.Idle, false);
            }
        }

        // State machine hooks: the state left and the state entered.
        protected virtual void OnTaskEnter(AI_STATE state)
        {
        }

        protected virtual void OnTaskQuit(AI_STATE state)
        {
        }

        internal void EnterTask(AI_STATE state)
        {
            OnTaskEnter(state);
        }

        internal void QuitTask(AI_STATE state)
        {
            OnTaskQuit(state);
        }
    }
}
