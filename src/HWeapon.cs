using System;
using System.Collections.Generic;
using UnityEngine;
using Outset;

/// <summary>
/// A gun in a unit's hands: clip and reserve ammo, fire rate, reload, and the shot itself, a ray
/// from the aimer that hits the pawn behind the collider. Subclasses shape accuracy and recoil.
/// </summary>
public class HWeapon : MonoBehaviour
{
    // Muzzle the bullets leave from.
    public Transform _port;

    public WeaponEffect _weaponEffect;

    // Layers a bullet can hit.
    public int _layermask = -1;

    [HideInInspector]
    public WeaponType _type;

    [HideInInspector]
    public float _damage;

    // Shots per second.
    [HideInInspector]
    public float _fireRate = 1f;

    [HideInInspector]
    public int _ammoPerCharge;

    [HideInInspector]
    public WeaponBulletType _WeaponBulletType = WeaponBulletType.None;

    [HideInInspector]
    public float armorburstingradius;

    [HideInInspector]
    public float armorburstingDamge;

    // The bullet skill loaded into the gun; 0 for plain bullets.
    [HideInInspector]
    public int BulletSkillID;

    // While set, shots do not use up ammo.
    [HideInInspector]
    public bool _NotReduceAmmo;

    // Crosshair spread drawn for this gun.
    public float crosshairStroke = 1f;

    protected Pawn _owner;
    protected PVEWeaponManager _manager;
    protected Aimer _aimer;
    protected AttackInfo _attackInfo = new AttackInfo();
    protected WeaponData _detail;
    protected float _fireDelay = 1f;
    [HideInInspector]
    public float _reloadTime = 2f;
    protected float _lastShootTime = -100f;
    protected float _BoltTime;
    protected bool _isFiring;
    protected bool _isReloading;
    protected bool isPre;
    protected int _currAmmo;
    protected int _bullPerShot = 1;
    protected int _brustNum;
    protected bool _isPlayShellSound;

    // Pawns hit by the current shot, each counted once.
    protected List<Pawn> HitTargetlist = new List<Pawn>();

    // The last pawn a bullet hit.
    protected Pawn finalpawn;

    private int _currAmmoTotal;
    private float _reloadStartTime;
    private GameObject _target;
    private Vector3 _botAimPoint;
    private bool _hasBotAimPoint;
    private Vector3 _laserAimPoint;
    private Vector3 _hitPoint;
    private bool _canShowMove;

    public WeaponInfo WeaponInfo { get; private set; }

    public WeaponData Detail
    {
        get { return _detail; }
    }

    public int CurrAmmo
    {
        get { return _currAmmo; }
        set { _currAmmo = value; }
    }

    public int CurrAmmoTotal
    {
        get { return _currAmmoTotal; }
        set { _currAmmoTotal = value; }
    }

    public bool IsFiring
    {
        get { return _isFiring; }
    }

    public bool IsReloading
    {
        get { return _isReloading; }
    }

    // Set while the player looks through the scope.
    public bool IsAiming { get; set; }

    public float FireDelay
    {
        get { return _fireDelay; }
    }

    public float CurrReloadTime
    {
        get { return _reloadTime; }
    }

    // Where the last bullet landed.
    public Vector3 HitPoint
    {
        get { return _hitPoint; }
    }

    // The last shot's ray.
    public Vector3 Origin { get; private set; }

    public Vector3 Direction { get; private set; }

    // Whether the gun keeps its moving pose (the player is still moving between bunkers).
    public bool CanShowMove
    {
        get { return _canShowMove; }
    }

    // Damage of one bullet before body part and range.
    protected float WeaponManagerDamage
    {
        get { return _damage; }
    }

    public virtual void Init(Pawn owner, PVEWeaponManager manager)
    {
        _owner = owner;
        _manager = manager;
        if (_weaponEffect == null)
        {
            _weaponEffect = GetComponent<WeaponEffect>();
            if (_weaponEffect == null)
            {
                _weaponEffect = gameObject.AddComponent<WeaponEffect>();
            }
        }
        if (_port == null)
        {
            _port = transform;
        }
        if (owner._aiAgent is AIPlayerBase)
        {
            _aimer = new PlayerAimer();
        }
        else if (owner._aiAgent != null && owner._aiAgent.IsExecutioner)
        {
            _aimer = new ExecutionerAimer();
        }
        else
        {
            _aimer = new BotAimer();
        }
        _aimer.Init(this);
    }

    /// <summary>
    /// Takes damage, rate, clip and reload from the weapon row (or the player's upgraded data).
    /// </summary>
    public virtual void InitWeaponData(WeaponInfo info, int level = 0, WeaponData data = null)
    {
        WeaponInfo = info;
        _detail = data;
        _type = (WeaponType)info.type;
        _damage = info.hurt + info.hurt_growth * level;
        _fireRate = info.fire_speed;
        _reloadTime = info.reload_time;
        _ammoPerCharge = info.clip;
        // The player's upgraded values replace the row's where they are set.
        if (data != null)
        {
            if (data.damage != null)
            {
                _damage = data.damage.Value;
            }
            if (data.shotsPerSec != null)
            {
                _fireRate = data.shotsPerSec.Value;
            }
            if (data.reload != null)
            {
                _reloadTime = data.reload.Value;
            }
            if (data.ammo != null)
            {
                _ammoPerCharge = data.ammo.Value;
            }
        }
        if (_fireRate <= 0)
        {
            _fireRate = 1f;
        }
        _fireDelay = 1f / _fireRate;
        if (_ammoPerCharge <= 0)
        {
            _ammoPerCharge = 1;
        }
        _currAmmo = _ammoPerCharge;
        _currAmmoTotal = info.firemax > 0 ? info.firemax : _ammoPerCharge;
        _attackInfo.Init(info, _damage);
    }

    // Bots and vehicles get their damage and hit rate from their config.
    public void SetBotWeaponParam(int damage, int hitPercent)
    {
        _damage = damage;
        _attackInfo.damage = damage;
        SetBotHitPercent(hitPercent);
    }

    public void SetBotHitPercent(int hitPercent)
    {
        if (_aimer != null)
        {
            _aimer.SetHitPercent(hitPercent);
        }
    }

    // Reload time scaled by the soldier's reload speed.
    public void SetReloadSpeedFactor(float factor)
    {
        if (factor > 0)
        {
            _reloadTime /= factor;
        }
    }

    public bool IsSnipeGun()
    {
        return _type == WeaponType.Snipe;
    }

    public void SetTarget(GameObject target)
    {
        _target = target;
        _hasBotAimPoint = false;
    }

    public void SetBotAimPoint(Vector3 point)
    {
        _botAimPoint = point;
        _hasBotAimPoint = true;
    }

    public void SetLaserRayAimPoint(Vector3 point)
    {
        _laserAimPoint = point;
    }

    /// <summary>
    /// Where a bot aims: the point it was given, else the target.
    /// </summary>
    public Vector3 GetBotAimPosition()
    {
        if (_hasBotAimPoint)
        {
            return _botAimPoint;
        }
        return GetPointOnTartgetPawn();
    }

    /// <summary>
    /// Sweeps from the muzzle to the aim point; true with the point hit when something is in the
    /// way.
    /// </summary>
    public bool GetBotSweepPosition(out Vector3 pos)
    {
        Vector3 aim = GetBotAimPosition();
        RaycastHit hit;
        if (Physics.Raycast(_port.position, aim - _port.position, out hit, Vector3.Distance(aim, _port.position), _layermask))
        {
            pos = hit.point;
            return true;
        }
        pos = aim;
        return false;
    }

    /// <summary>
    /// The chest of the target pawn, or the target object itself.
    /// </summary>
    public Vector3 GetPointOnTartgetPawn()
    {
        if (_target == null)
        {
            return _port.position + _port.forward * 10f;
        }
        Pawn pawn = _target.GetComponent<Pawn>();
        if (pawn != null)
        {
            return pawn.GetPosByBodyPart(BodyPart.CHEST).position;
        }
        return _target.transform.position;
    }

    /// <summary>
    /// The pawn under the aim right now, or null.
    /// </summary>
    public Pawn GetCurAimed()
    {
        Vector3 origin = Vector3.zero;
        Vector3 dir = Vector3.zero;
        _aimer.GetShootOriginAndDirection(ref origin, ref dir, _layermask);
        RaycastHit hit;
        if (Physics.Raycast(origin, dir, out hit, 1000f, _layermask))
        {
            return PawnOf(hit);
        }
        return null;
    }

    protected static Pawn PawnOf(RaycastHit hit)
    {
        if (hit.collider == null)
        {
            return null;
        }
        HitTriggerAgent agent = hit.collider.gameObject.GetComponent<HitTriggerAgent>();
        if (agent != null)
        {
            return agent.GetOwnerPawn();
        }
        return hit.collider.gameObject.GetComponent<Pawn>();
    }

    /// <summary>
    /// Starts the trigger; false while reloading or out of ammo (an empty clip starts a reload).
    /// </summary>
    public bool StartFire()
    {
        if (_isReloading)
        {
            return false;
        }
        if (_currAmmo <= 0)
        {
            Reload();
            return false;
        }
        _isFiring = true;
        return true;
    }

    public void StopFire(bool notify = true)
    {
        bool wasFiring = _isFiring;
        _isFiring = false;
        if (notify && wasFiring && _owner != null && _owner._aiAgent != null)
        {
            _owner._aiAgent.IsFiring = false;
        }
    }

    // Melee weapons strike here; guns pull the trigger.
    public virtual void StartAttack()
    {
        StartFire();
    }

    /// <summary>
    /// Starts a reload from the reserve; false when there is nothing to reload.
    /// </summary>
    public virtual bool Reload()
    {
        if (_isReloading || _currAmmo >= _ammoPerCharge || _currAmmoTotal <= 0)
        {
            return false;
        }
        StopFire();
        _isReloading = true;
        _reloadStartTime = Time.time;
        _weaponEffect.PlayReloadSound(1f);
        if (_owner != null && _owner._aiAgent != null)
        {
            _owner._aiAgent.OnReloadStart(this);
        }
        return true;
    }

    // Fills the clip at once.
    public void FastReload()
    {
        _isReloading = false;
        FillClip();
    }

    private void FillClip()
    {
        int need = _ammoPerCharge - _currAmmo;
        int take = Mathf.Min(need, _currAmmoTotal);
        _currAmmo += take;
        _currAmmoTotal -= take;
    }

    public void ChangeshowMoveState(bool canShowMove)
    {
        _canShowMove = canShowMove;
    }

    // Shows the gun's model.
    public void SkmShow()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = true;
        }
    }

    public virtual float GetHurtInfo(float distance, BodyType bodyType, bool isCrit)
    {
        return _attackInfo.GetHurtInfo(distance, bodyType, isCrit);
    }

    protected bool IsCritShot()
    {
        return UnityEngine.Random.value < _attackInfo.critPercent;
    }

    void Update()
    {
        if (_owner == null)
        {
            return;
        }
        OnUpdateWeapon();
        if (_isFiring && !_isReloading && Now() - _lastShootTime >= _fireDelay)
        {
            TryToShotTheTarget();
        }
    }

    protected virtual void OnUpdateWeapon()
    {
        if (_isReloading && Time.time - _reloadStartTime >= _reloadTime)
        {
            _isReloading = false;
            FillClip();
            if (_owner._aiAgent != null)
            {
                _owner._aiAgent.OnReloadOver(this);
                _owner._aiAgent.OnFireAmmo(_currAmmo, _currAmmoTotal);
            }
        }
    }

    // The gun becomes the one in hand.
    protected virtual void OnEquipWeapon()
    {
        _isFiring = false;
        if (_owner != null && _owner._aiAgent != null)
        {
            _owner._aiAgent.OnWeaponEnabled();
        }
    }

    internal void Equip()
    {
        OnEquipWeapon();
    }

    protected virtual void TryToShotTheTarget()
    {
        if (OnPreFire())
        {
            HitTargetlist.Clear();
            OnFireStateChange();
            _weaponEffect.PlayShootSound();
            for (int i = 0; i < _bullPerShot; ++i)
            {
                _brustNum = i + 1;
                OnChecktHit(IsCritShot());
            }
            OnPostFire();
        }
    }

    /// <summary>
    /// Takes the round for a shot; false when the gun cannot shoot now.
    /// </summary>
    protected bool OnPreFire()
    {
        if (_isReloading || _currAmmo <= 0)
        {
            if (_currAmmo <= 0)
            {
                Reload();
            }
            return false;
        }
        _lastShootTime = Now();
        if (!_NotReduceAmmo)
        {
            _currAmmo--;
        }
        return true;
    }

    // The player's gun runs on real time so slow motion does not slow it.
    private float Now()
    {
        return _owner._aiAgent is AIPlayer ? Time.realtimeSinceStartup : Time.time;
    }

    protected void OnFireStateChange()
    {
        if (_owner._aiAgent != null)
        {
            _owner._aiAgent.IsFiring = true;
            _owner._aiAgent.OnStartFire();
        }
    }

    protected void OnPostFire()
    {
        if (_owner._aiAgent != null)
        {
            _owner._aiAgent.OnFireAmmo(_currAmmo, _currAmmoTotal);
        }
        if (_currAmmo <= 0)
        {
            Reload();
        }
    }

    // One bullet: the aimer gives the ray.
    protected void OnChecktHit(bool isCrit)
    {
        Vector3 origin = _port.position;
        Vector3 direction = _port.forward;
        if (_aimer != null)
        {
            _aimer.GetShootOriginAndDirection(ref origin, ref direction, _layermask);
        }
        Origin = origin;
        Direction = direction;
        OnRayCastHit(origin, direction, isCrit);
    }

    protected virtual void OnRayCastHit(Vector3 origin, Vector3 direction, bool isCrit)
    {
        RaycastHit rst;
        if (Physics.Raycast(origin, direction, out rst, 1000f, _layermask))
        {
            OnHit(rst, origin, direction, isCrit);
            _weaponEffect.PlayEffectWhenHit(rst);
        }
        else
        {
            OnMiss(rst, direction * 5f);
        }
    }

    protected virtual void OnHit(RaycastHit rst, Vector3 origin, Vector3 direction, bool isCrit)
    {
        _hitPoint = rst.point;
        OnHitPawn(rst, direction, isCrit);
    }

    /// <summary>
    /// Deals the bullet's damage to the pawn that owns the hit collider, once per shot.
    /// </summary>
    public virtual void OnHitPawn(RaycastHit hit, Vector3 direction, bool isCrit)
    {
        Pawn pawn = PawnOf(hit);
        if (pawn == null || pawn == _owner || !pawn.IsAlived || HitTargetlist.Contains(pawn))
        {
            if (pawn == null && _aimer != null)
            {
                _aimer.OnMissTarget();
            }
            return;
        }
        HitTargetlist.Add(pawn);
        finalpawn = pawn;
        HitTriggerAgent agent = hit.collider.gameObject.GetComponent<HitTriggerAgent>();
        BodyType bodyType = agent != null ? agent.bodyType : BodyType.Chest;
        float damage = GetHurtInfo(hit.distance, bodyType, isCrit);
        pawn.OnHit(_owner, damage, hit.point, direction, bodyType, hit.collider.gameObject, isCrit);
        if (_aimer != null)
        {
            _aimer.OnHitTarget();
        }
    }

    protected void OnMiss(RaycastHit rst, Vector3 offset)
    {
        _hitPoint = Origin + offset;
        if (_aimer != null)
        {
            _aimer.OnMissTarget();
        }
    }

    /// <summary>
    /// The kill-shot camera follows a bullet to targetPos; the gun stops firing meanwhile.
    /// </summary>
    public virtual void GenerateBulletFlyAnimationEffect(Vector3 targetPos, Action endFuction)
    {
        _hitPoint = targetPos;
        StopFire();
    }

    protected virtual void OnDestroy()
    {
        _owner = null;
        _manager = null;
    }
}
