/*
 * Drives hitscan weapons for the local player and AI: firing, crosshair bloom and camera recoil.
 * CrossAndKickInfo holds tuning copied from a WeaponBulletInfo record in InitWeaponData. Each
 * trigger pull raises _shotsFired and may bloom _inAccuracy. OnUpdateWeapon shrinks _inAccuracy,
 * redraws the crosshair when it changed, decays _shotsFired after firing stops and runs the bolt
 * cycle for bolt-action weapons. Each ray cast ends in KickBack, which writes WeaponPunchAngle on
 * the camera. The subclasses swap in other recoil curves, shotgun-style single kicks and bloom, or
 * a melee hit on the owner's current target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Outset;

/// <summary>
/// Serializable, so the field defaults below show in the inspector and apply only until Init
/// overwrites them from the config record.
/// </summary>
[Serializable]
public class CrossAndKickInfo
{
    /// <summary> crosshairShrinkSpeed </summary>
    public float crosshair_shrink_speed; // 准星缩小速度

    /// <summary> crosshairShrinkWaitThreshold </summary>
    public float crosshair_rest_time; // 准星静置时间（现已没用）

    /// <summary> accuraticDivisor </summary>
    public int accu_divisor = 200; // 准星扩散切换Max的值（在该时间内恢复到最大值）

    /// <summary> accuracyOffset </summary>
    public float accu_offset = 0.09f; // 准确度初始偏移量

    /// <summary> accuracyMax </summary>
    public float accu_max = 1.25f; // 准确度最大值

    /// <summary> upKickBase </summary>
    public float up_base = 0.5f; // 上扬单次初始值

    /// <summary> upKickModifier </summary>
    public float up_modifier = 0.175f; // 上扬开枪时间系数

    /// <summary> upKickMax </summary>
    public float up_max = 6.0f; // 上扬Max

    /// <summary> lateralKickBase </summary>
    public float lateral_base = 0.1f; // 偏移单次初始值

    /// <summary> lateralKickModifier </summary>
    public float lateral_modifier = 0.0375f; // 偏移开枪时间系数

    /// <summary> lateralKickMax </summary>
    public float lateral_max = 2.1f; // 偏移Max

    /// <summary> direction_change </summary>
    public float direction_change = 8f; // 偏移概率系数

    /// <summary> upDirection_change </summary>
    public float upDirection_change = 2f; //  上扬概率系数
    /// <summary> PUNCH_DAMPING </summary>
    public float PUNCH_DAMPING = 4.5f; //  后座力幅度衰减系数
    /// <summary> PUNCH_SPRING_CONSTANT </summary>
    public float PUNCH_SPRING_CONSTANT = 15f; //  后座力趋势衰减系数
    /// <summary> cameraShakeFactor </summary>
    public float cameraShakeFactor = 1f; //  震动系数
    /// <summary>
    /// Copies the config values field by field under different source names. crosshair_rest_time is
    /// not copied and keeps its serialized value.
    /// </summary>
    public void Init(WeaponBulletInfo info)
    {
        accu_divisor = info.accu_divisor;
        accu_offset = info.accu_offset;

        accu_max = info.accu_max;

        up_base = info.up_base;
        up_modifier = info.up_modifier;
        up_max = info.up_max;

        lateral_base = info.lateral_base;
        lateral_modifier = info.lateral_modifier;
        lateral_max = info.lateral_max;

        direction_change = info.dir_change;
        upDirection_change = info.up_dirchange;

        crosshair_shrink_speed = info.crosshair_shrink_speed;

        PUNCH_DAMPING = info.fpunch_damping;
        PUNCH_SPRING_CONSTANT = info.fpunch_spring_constant;
        cameraShakeFactor = info.camera_shake_factor;
    }
}
/// <summary>
/// Base weapon that ties firing, shot counting, crosshair bloom and camera recoil together. The
/// accuracy hook RefreshCurAccuracyByShotsFired is empty here and filled in by subclasses.
/// </summary>
public class HWeaponBase : HWeapon
{
    /// <summary>
    /// Filled by InitWeaponData only when a matching WeaponBulletInfo row exists;
    /// RecalculateCrosshairAccuracy returns early while it is null.
    /// </summary>
    [Tooltip("准星和后座力数据(走配置表)")]
    [HideInInspector]
    public CrossAndKickInfo _crossAndKickInfo;

    /// <summary>
    /// In CalculateFireDirectionOffset each axis sums two draws in [-r, r], so with 0.22 the
    /// per-axis offset lies in [-0.44, 0.44] before it is scaled by spread.
    /// </summary>
    [Tooltip("随机扩散范围")]
    public float _randomRange = 0.22f;          // 随机扩散范围

    /// <summary>
    /// The shot count is compared after its increment, so with 1 the first shot skips the bloom
    /// refresh and the second shot triggers it.
    /// </summary>
    [Tooltip("开始扩散数(射击次数大于此值扩散)")]
    public int _StartRandomNum = 1;         // 开始扩散数(射击次数大于此值扩散)

    /// <summary>
    /// Reload sets its speed and cross-fades it into the "Base.reload" state.
    /// </summary>
    public Animator _WeaponAniator;

    protected WeaponBulletInfo _bulletInfo;    // 配置档

    /// <summary>
    /// Reset to 0.2 on Init and on equip, and to 0 when a local reload starts.
    /// </summary>
    protected float _accuracy;                  // 当前武器准确度
    /// <summary>
    /// Drives the crosshair size. Bloom hooks raise it, and RecalculateCrosshairAccuracy lowers it
    /// and clamps it to 0..1 on each local update before DrawCrosshair reads it.
    /// </summary>
    protected float _inAccuracy;                // 内部准确度
    /// <summary>
    /// Starts at -1 in Init, which can never equal a clamped _inAccuracy, so the first
    /// DrawCrosshair always refreshes.
    /// </summary>
    protected float _lastInAccuracy;            // 上一次的内部准确度
    protected int _shotsFired;                  // 射击数
    /// <summary>
    /// Replaced by fCrosshairResetTime from the config record when one is found.
    /// </summary>
    private float _decreaseShotsFiredDelay = 0.4f;    // 减少射击数的延迟
    protected bool _isLastFiring;               // 上一次是否开枪
    protected PVEUIManager _uiManager;          // UI管理器引用
    protected float _lastSetPunchTime;          // 上一次设置后坐力时间
    /// <summary>
    /// Either 0 or 1. The base KickBack adds its lateral step when this is 1 and subtracts it
    /// otherwise, and it randomly flips after each kick.
    /// </summary>
    private int _direction = 0;
    /// <summary>
    /// Holds a realtimeSinceStartup timestamp, not a count. ItemPostFrame decrements _shotsFired
    /// only once the current time has passed it.
    /// </summary>
    private float _decreaseShotsFired = 0;      // 减少射击数
    /// <summary>
    /// isStart marks the short window right after a bolt-action shot, and isEnd marks the bolt
    /// itself until it finishes.
    /// </summary>
    private bool isStart;
    private bool isEnd;
    /// <summary>
    /// True while either bolt phase is running.
    /// </summary>
    public bool IsBolting // 真实的行为状态
    {
        get { return isEnd || isStart; }
    }
    /// <summary>
    /// 描绘准星
    /// </summary>
    private void DrawCrosshair()
    {
        // Exact float compare; an unchanged value skips both the UI call and the coroutine.
        if (_lastInAccuracy == _inAccuracy)
        {
            return;
        }
        _lastInAccuracy = _inAccuracy;
        // _uiManager is set in Init only when the owner's agent is an AIPlayerBase, so other
        // owners never draw.
        if (_uiManager)
        {
            // Each change starts its own coroutine, so the crosshair can be refreshed even before
            // the crosshair object exists.
            StartCoroutine(WaitCrosshair());
        }
    }

    private IEnumerator WaitCrosshair()
    {
        // WaitUntil polls once per frame. _inAccuracy is read after the wait ends, so the newest
        // value is drawn, not the one that started the coroutine.
        yield return new WaitUntil(() => { return PVEUIManager.Instance.crosshairMng.currCrosshair != null; });
        _uiManager.RefreshCrosshair(_inAccuracy);
        PVEUIManager.Instance.crosshairMng.currCrosshair.SetCrosshairDistance(crosshairStroke);
    }
    public override float GetHurtInfo(float distance, BodyType bodyType, bool isCrit)
    {
        // Damage is fully delegated to _attackInfo, which InitWeaponData fills from the same
        // config row.
        return _attackInfo.GetHurtInfo(distance,bodyType,isCrit);
    }
    public override void Init(Pawn owner, PVEWeaponManager manager)
    {
        base.Init(owner, manager);
        _accuracy = 0.2f;
        _inAccuracy = 0;
        _shotsFired = 0;
        // -1 forces the next DrawCrosshair to refresh, because _inAccuracy never goes below 0.
        _lastInAccuracy = -1;
        if (owner._aiAgent is AIPlayerBase)
            _uiManager = PVEUIManager.Instance;
    }

    /// <summary>
    /// 初始化武器数据
    /// </summary>
    /// <param name="info">配置档</param>
    /// <param name="level">级别</param>
    public override void InitWeaponData(WeaponInfo info, int level = 0, WeaponData data = null)
    {
        base.InitWeaponData(info, level, data);
        // Config rows are keyed by weapon id times 100 plus 1, so weapon id 12 looks up row 1201.
        WeaponBulletInfo weaponBulletInfo = DAO<WeaponBulletInfo>.GetInfoWithCondition("WeaponBulletInfo", new object[] { "id", info.id*100+1});
        // With no row, the CrossAndKickInfo defaults, the shot-count delay and the attack info
        // keep their previous values.
        if (weaponBulletInfo != null)
        {
            _bulletInfo = weaponBulletInfo;
            _decreaseShotsFiredDelay = weaponBulletInfo.fCrosshairResetTime;
            _crossAndKickInfo.Init(weaponBulletInfo);
            _attackInfo.InitWithWeaponBulletInfo(weaponBulletInfo);
        }
        // Runs whether or not a row was found, pushing the current punch factors to the camera.
        InitCameraPunchFactor();
    }

    private void InitCameraPunchFactor()
    {
        // Only the local player's camera gets this weapon's factors, and only when the camera
        // controller exists.
        if (!_owner._aiAgent.IsLocalPlayer || PVECameraController.Instance == null)
            return;
        // Also called on equip and reload, so the camera carries the factors of the weapon
        // currently in hand after a switch.
        PVECameraController.Instance.SetPunchStringFactor(_crossAndKickInfo.PUNCH_DAMPING, _crossAndKickInfo.PUNCH_SPRING_CONSTANT);
        PVECameraController.Instance.SetPunchShakeFactor(_crossAndKickInfo.cameraShakeFactor);
    }
    public override bool Reload()
    {
        // base.Reload reports whether a reload actually started; the punch factors below are
        // reapplied even when it did not.
        var isReloading = base.Reload();
        if (_owner._aiAgent.IsLocalPlayer)
        {
            InitCameraPunchFactor();
        }
        if (_owner._aiAgent.IsLocalPlayer && isReloading)
        {
            // Playback speed is 3.3 divided by _reloadTime, so a 1.65 second reload plays the clip
            // at speed 2.
            _WeaponAniator.speed = 3.3f / _reloadTime;
            _WeaponAniator.CrossFadeInFixedTime("Base.reload", 0.1f);
            // Clears accuracy, shot count and camera punch so recoil and bloom start fresh after
            // the reload.
            _accuracy = 0;
            _shotsFired = 0;
            RefreshCurAccuracyByShotsFired(false);
            PVECameraController.Instance.WeaponPunchAngle = Vector3.zero;
        }
        return isReloading;
    }
    protected override void TryToShotTheTarget()
    {
        // Nothing below runs unless OnPreFire allows the shot.
        if (OnPreFire())
        {
            if (_owner._aiAgent.IsLocalPlayer)
            {
                BtManager.Instance.ReduceBtBullet();
            }

            HitTargetlist.Clear();
            OnFireStateChange();
            _isPlayShellSound = false;
            _weaponEffect.PlayShootSound();

            // Only friendly and enemy AI are pushed into the Firing state, and only when they have
            // a state machine.
            if (_owner.AIAgent._groupId == GROUP_ID.FriendlyForces || _owner.AIAgent._groupId == GROUP_ID.Enemy)
            {
                if (_owner._aiAgent.StateMech != null)
                {
                    _owner._aiAgent.StateMech.SetNextState(AI_STATE.Firing);
                }
            }
            if (_owner._aiAgent.IsLocalPlayer)//如果是玩家
            {
                // The extra fire effect plays only for weapons whose _fireRate is above 3.
                if (_fireRate > 3f)
                    _weaponEffect.OnFireEffect();
            }

            // One hit check per bullet of the shot. _brustNum carries the 1-based index of the
            // current bullet.
            for (int i = 0; i < _bullPerShot; ++i)
            {
                _brustNum = i + 1;
                OnChecktHit(IsCritShot());
            }

            if (_owner._aiAgent.IsLocalPlayer)
            {
                PVEUIManager.Instance.indicator.PlayerShootCDShow(); //子弹消耗指示数值填充
                // Bolt-action weapons hide the sniper slider here. OnUpdateWeapon turns it back on
                // when the bolt ends, or whenever the bolt conditions are not met.
                if(WeaponInfo.isbolt == 1)
                {
                    PVEUIManager.Instance.control.SniperSlider.enabled = false; //波动条关闭
                }
            }
            // Incremented after the hit checks, so KickBack inside those checks still sees the
            // count from before this shot.
            _shotsFired++;
            if (_shotsFired > _StartRandomNum)
            {
                RefreshCurAccuracyByShotsFired(true);
            }
            OnPostFire();
        }
    }

    public override void GenerateBulletFlyAnimationEffect(Vector3 targetPos, Action endFuction)
    {
        base.GenerateBulletFlyAnimationEffect( targetPos,  endFuction);
        // Returns after the base effect when no bullet-fly prefab is set; otherwise a pooled copy
        // is spawned at the muzzle, rotated from forward toward the target.
        if (_weaponEffect._BulletEffctAniamtion == null) return;
        Vector3 dir = (targetPos - _port.position);
        GameObject go = PoolUtils.Spawn(_weaponEffect._BulletEffctAniamtion, _port.position, Quaternion.FromToRotation(Vector3.forward, dir), EPoolType.Effect);
        var flyEffect = go.GetComponent<BulletFlyEffect>();
        flyEffect.SetFlyTrace(_port.position, targetPos, endFuction, finalpawn);
    }

    protected override void OnEquipWeapon()
    {
        base.OnEquipWeapon();
        _accuracy = 0.2f;
        // Setting the timestamp to now lets shot-count decay start at once after equipping.
        _decreaseShotsFired = Time.realtimeSinceStartup;
        _shotsFired = 0;
        if (_owner._aiAgent.IsLocalPlayer)
        {
            InitCameraPunchFactor();
        }
    }

    /// <summary>
    /// Everything after the base call runs only for the local player, including shot-count decay,
    /// punch recovery and the bolt cycle.
    /// </summary>
    protected override void OnUpdateWeapon()
    {
        base.OnUpdateWeapon();
        if (!_owner._aiAgent.IsLocalPlayer)
        {
            return;
        }
        // Shrink runs before the draw, so a bloom above 1 is clamped before the UI sees it.
        RecalculateCrosshairAccuracy();
        DrawCrosshair();

        // Acts only on the frame the firing state flips. On release it caps the count and
        // schedules decay after _decreaseShotsFiredDelay.
        if (_isFiring != _isLastFiring)
        {
            _isLastFiring = _isFiring;
            if (!_isFiring)
            {
                // With the cap at 15 and decrements at least 0.0225 s apart, full recovery takes
                // no less than about 0.34 s after the delay.
                if (_shotsFired > 15)
                {
                    _shotsFired = 15;
                }
                //在停止开火时的当前时间加上一个延迟再去减少射击数
                _decreaseShotsFired = Time.realtimeSinceStartup + _decreaseShotsFiredDelay;
            }
        }

        // For AIPlayer owners the fire delay is checked on realtimeSinceStartup and isPre marks
        // the delay window; other owners use scaled Time.time.
        if (_owner._aiAgent is AIPlayer)
        {
            if (Time.realtimeSinceStartup > _lastShootTime + _fireDelay)
            {
                isPre = false;
                ItemPostFrame();
            }
            else
            {
                isPre = true;
            }
        }
        else
        {
            if (Time.time > _lastShootTime + _fireDelay)
            {
                ItemPostFrame();
            }
        }
        // Runs every local update, firing or not.
        PVECameraController.Instance.RecoverPunchAngle();
        if(WeaponInfo.isbolt == 1)
        {
            // The bolt cycle needs no reload in progress, at least one round and Bt mode off;
            // otherwise the slider is simply re-enabled.
            if ((!_isReloading && _currAmmo >= 1 && !BtManager.Instance.isInBt))
            {
                
                if (_owner._aiAgent is AIPlayer)
                {
                    // Example with _fireDelay 1.0: isStart stays set for 0.3 s after a shot, the
                    // first update after that starts the bolt, and the bolt ends once 0.7 s have
                    // passed since _BoltTime, about 1.0 s after the shot.
                    if (Time.realtimeSinceStartup - _lastShootTime < _fireDelay * 0.3f)
                    {
                        isStart = true;
                    }
                    else if (isStart)
                    {
                        // This return leaves the whole update, which is safe only because the bolt
                        // logic is its last step.
                        if (ActorManager.Instance.LocalPlayer == null) return;
                        // When the master weapon can show movement, the bolt is skipped and only
                        // isStart is cleared.
                        if (!(ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.CanShowMove)
                        {
                            if (PVEUIManager.Instance.crosshairMng.currCrosshair != null)
                            {
                                (PVEUIManager.Instance.crosshairMng.currCrosshair as Crosshair_Snipe)._sinpeAnim.enabled = false;
                            }
                            _owner._aiAgent.OnBoltStart(this);
                            isStart = false;
                            _BoltTime = Time.realtimeSinceStartup;
                            isEnd = true;
                        }
                        else isStart = false;
                    }
                    else if (isEnd)
                    {
                        PVEUIManager.Instance.control.PlayerReloadHideBtn(false);
                        // OnReloadOver is skipped if a reload began during the bolt, but the
                        // slider and isEnd are reset either way.
                        if (Time.realtimeSinceStartup - _BoltTime > _fireDelay * 0.7f)
                        {
                            if (!_isReloading)
                            {
                                if (PVEUIManager.Instance.crosshairMng.currCrosshair != null)
                                {
                                    (PVEUIManager.Instance.crosshairMng.currCrosshair as Crosshair_Snipe)._sinpeAnim.enabled = true;
                                }
                                _owner._aiAgent.OnReloadOver(this);
                            }
                            PVEUIManager.Instance.control.SniperSlider.enabled = true;
                            isEnd = false;
                        }
                    }
                }
            }
            else { 
                PVEUIManager.Instance.control.SniperSlider.enabled = true;
            }
        }
    }

    protected override void OnRayCastHit(Vector3 origin, Vector3 direction, bool isCrit)
    {
        RaycastHit rst;
        if (_owner._aiAgent.IsLocalPlayer)
        {
            // Runs once per ray for the local player, before and regardless of the raycast result.
            TaskManager.Instance.OnMultipleKill(null);
        }
        // The first hit within 1000 units on _layermask decides hit or miss; its point also seeds
        // the area cast and places the hit effect.
        if (Physics.Raycast(origin, direction, out rst, 1000f, (int)_layermask))
        {
            switch (_WeaponBulletType)
            {
                case WeaponBulletType.ArmorPiercing:
                    // Starts half a unit along the normalized direction, reaches 100 units and
                    // uses no layer mask, so every collider on that line gets OnHit.
                    RaycastHit[] anotherHit = Physics.RaycastAll(origin + direction.normalized / 2, direction, 100f);
                    for (int i = 0; i < anotherHit.Length; i++)
                    {
                        OnHit(anotherHit[i], origin, direction, isCrit);
                    }
                    break;
                case WeaponBulletType.ArmorBursting:
                    // Casts a sphere of armorburstingradius from the impact point. Only colliders
                    // carrying a HitTriggerAgent count, and each pawn keeps the first hit seen for
                    // it.
                    RaycastHit[] hits = Physics.SphereCastAll(rst.point, armorburstingradius, direction, armorburstingradius);
                    Dictionary<Pawn, RaycastHit> targets = new Dictionary<Pawn, RaycastHit>();
                    for (int i = 0; i < hits.Length; i++)
                    {
                        HitTriggerAgent hitAgent = hits[i].collider.gameObject.GetComponent<HitTriggerAgent>();
                        Pawn pawn = null;
                        if (hitAgent != null)
                        {
                            pawn = hitAgent.GetOwnerPawn();
                            if (!targets.ContainsKey(pawn))
                            {
                                targets.Add(pawn, hits[i]);
                            }
                        }
                    }
                    foreach (var hit in targets)
                    {
                        OnHit(hit.Value, origin, direction, isCrit);
                    }
                    break;
                // Any other bullet type value matches no case, so no OnHit runs, but the hit
                // effect and KickBack below still do.
                case WeaponBulletType.None:
                    OnHit(rst, origin, direction, isCrit);
                    break;
            }

            _weaponEffect.PlayEffectWhenHit(rst);
        }
        else
        {
            // On a miss rst is the default struct; only the direction scaled by 5 carries
            // information.
            OnMiss(rst, direction * 5f);
        }
        // Recoil is applied for hits and misses alike, once per ray.
        KickBack();
    }

    protected virtual void ItemPostFrame()
    {
        // While firing, neither the accuracy hook nor decay runs.
        if (_isFiring)
        {
            return;
        }
        RefreshCurAccuracyByShotsFired(false);
        if(_shotsFired <= 0 || _decreaseShotsFired >= Time.realtimeSinceStartup)
        {
            return;
        }
        // Schedules the next decrement, so at most one shot is removed per update and at least
        // 0.0225 s apart.
        _decreaseShotsFired = Time.realtimeSinceStartup + 0.0225f;//45帧=1/45=0.0225ms持续时间
        _shotsFired--;
    }
    protected bool CouldSetPunchAngle()
    {
        // The timestamp updates only when writing is allowed. At 20 shots per second, shots at 0,
        // 0.05, 0.10 and 0.15 s are allowed, blocked, allowed and blocked.
        if (Time.realtimeSinceStartup - _lastSetPunchTime < 0.077f)//13帧=1/13=0.077ms持续时间
        {
            return false;
        }
        _lastSetPunchTime = Time.realtimeSinceStartup;
        return true;
    }

    /// <summary>
    /// 计算开枪后坐力
    /// </summary>
    protected virtual void KickBack()
    {
        if (!_owner._aiAgent.IsLocalPlayer)
        {
            return;
        }
        // Base kicks scale by the camera's field of view: with up_base 0.5 and a field of view of
        // 60, each kick subtracts 30 from x, clamped at -up_max times 60.
        float upkickBase = _crossAndKickInfo.up_base * PVECameraController.Instance.Core.fieldOfView;
        float lateralKickBase = _crossAndKickInfo.lateral_base * PVECameraController.Instance.Core.fieldOfView;

        Vector3 temp = PVECameraController.Instance.WeaponPunchAngle;
        temp.x -= upkickBase;
        if (temp.x < -1.0f * _crossAndKickInfo.up_max * PVECameraController.Instance.Core.fieldOfView)
        {
            temp.x = -1.0f * _crossAndKickInfo.up_max * PVECameraController.Instance.Core.fieldOfView;
        }
        if(_direction == 1)
        {
            // The lateral step is lateral_base multiplied by fieldOfView once, like the clamp.
            temp.y += lateralKickBase;
            if (temp.y > _crossAndKickInfo.lateral_max * PVECameraController.Instance.Core.fieldOfView)
            {
                temp.y = _crossAndKickInfo.lateral_max * PVECameraController.Instance.Core.fieldOfView;
            }
        }
        else
        {
            temp.y -= lateralKickBase;
            if (temp.y < -1.0f * _crossAndKickInfo.lateral_max * PVECameraController.Instance.Core.fieldOfView)
            {
                temp.y = -1.0f * _crossAndKickInfo.lateral_max * PVECameraController.Instance.Core.fieldOfView;
            }
        }
        // The integer Random.Range excludes its max, so direction_change 8 draws 0 to 8 and flips
        // direction with a chance of 1 in 9, which takes effect on the next kick.
        float change = UnityEngine.Random.Range(0, (int)_crossAndKickInfo.direction_change + 1);
        if(change == 0)
        {
            _direction = 1 - _direction;
        }
        // A throttled kick is dropped, not queued, because temp starts from the camera's current
        // angle each time.
        if (CouldSetPunchAngle())
            PVECameraController.Instance.WeaponPunchAngle = temp;
    }

    /// <summary>
    /// Empty here, so the bloom calls in this class do nothing unless a subclass overrides it.
    /// </summary>
    protected virtual void RefreshCurAccuracyByShotsFired(bool calculateCrosshair)
    {
    }
    /// <summary>
    /// 重新计算准星准确度（以此来计算准星距离）
    /// </summary>
    protected virtual void RecalculateCrosshairAccuracy()
    {
        if (_crossAndKickInfo == null)
        {
            return;
        }
        // Unscaled time at 2 per second takes the crosshair from 1 to 0 in 0.5 s, even in slow
        // motion.
        _inAccuracy -= Time.unscaledDeltaTime * 2;
        _inAccuracy = Mathf.Clamp(_inAccuracy,0f,1f);
    }
    /// <summary>
    /// 计算开枪方向偏移
    /// </summary>
    protected virtual Vector3 CalculateFireDirectionOffset(Vector3 direction, float spread)
    {
        float x = 0f;
        float y = 0f;
        if ( _owner._aiAgent.IsLocalPlayer)
        {
            // The local player uses a triangular spread per axis built from two uniform draws in
            // ±_randomRange.
            x = UnityEngine.Random.Range(-_randomRange, _randomRange) + UnityEngine.Random.Range(-_randomRange, _randomRange);
            y = UnityEngine.Random.Range(-_randomRange, _randomRange) + UnityEngine.Random.Range(-_randomRange, _randomRange);
        }
        else
        {
            do
            {
                // Other owners redraw until the point lies in the unit circle, so their offset is
                // never longer than 1 before scaling by spread.
                x = UnityEngine.Random.Range(-0.5f, 0.5f) + UnityEngine.Random.Range(-0.5f, 0.5f);
                y = UnityEngine.Random.Range(-0.5f, 0.5f) + UnityEngine.Random.Range(-0.5f, 0.5f);
            }
            while (((x * x) + (y * y)) > 1);
        }
        var rotVec = new Vector3(x * spread, y * spread, 0);
        // Rotates the offset from the forward frame into the aim frame. It is added to direction
        // as given, so callers pass a normalized direction to keep spread in scale.
        var rot = Quaternion.FromToRotation(Vector3.forward, direction) * rotVec;
        direction += rot;
        return direction.normalized;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        _uiManager = null;
    }
}
/// <summary>
/// Variant whose recoil grows with the square root of the shot count in random directions, without
/// field-of-view scaling or throttling, and whose crosshair shrinks at the configured speed on
/// scaled time.
/// </summary>
public class HWeaponBase_Ex : HWeaponBase
{
    protected override void KickBack()
    {
        if (!_owner._aiAgent.IsLocalPlayer)
        {
            return;
        }
        if (_crossAndKickInfo == null)
        {
            return;
        }
        int upDirection = -1;
        // The integer Random.Range excludes its max: with upDirection_change 2 the sign is -1 or
        // +1 with equal chance and never 0.
        switch (UnityEngine.Random.Range(0, (int)_crossAndKickInfo.upDirection_change))
        {
            case 0:
                upDirection = -1;
                break;
            case 1:
                upDirection = 1;
                break;
            default:
                upDirection = 0;
                break;
        }
        int hDirection = -1;
        // With direction_change 8, -1 and +1 each come up 1 time in 8 and 0 comes up 6 times in 8.
        switch (UnityEngine.Random.Range(0, (int)_crossAndKickInfo.direction_change))
        {
            case 0:
                hDirection = -1;
                break;
            case 1:
                hDirection = 1;
                break;
            default:
                hDirection = 0;
                break;
        }
        float upkick = 0, hkick = 0;
        if(_shotsFired <= 1)
        {
            upkick = _crossAndKickInfo.up_base;
            hkick = _crossAndKickInfo.lateral_base;
        }
        else
        {
            // With 4 shots, up_base 0.5 and up_modifier 0.175, upkick is 0.85 for +1 and 0.15 for
            // -1. From 9 shots with -1 it turns negative, so x moves back up.
            upkick = _crossAndKickInfo.up_base + Mathf.Sqrt(_shotsFired) * _crossAndKickInfo.up_modifier * upDirection;
            hkick = _crossAndKickInfo.lateral_base + Mathf.Sqrt(_shotsFired) * _crossAndKickInfo.lateral_modifier * hDirection;
        }
        Vector3 temp = PVECameraController.Instance.WeaponPunchAngle;
        temp.y += hkick;
        // Both axes are clamped by magnitude to ±max and written every shot without the
        // CouldSetPunchAngle throttle.
        if (Mathf.Abs(temp.y) > _crossAndKickInfo.lateral_max)
        {
            temp.y = temp.y >= 0 ? _crossAndKickInfo.lateral_max : -1.0f * _crossAndKickInfo.lateral_max;
        }
        temp.x -= upkick;
        if (Mathf.Abs(temp.x) > _crossAndKickInfo.up_max)
        {
            temp.x = temp.x >= 0 ? _crossAndKickInfo.up_max : -1.0f * _crossAndKickInfo.up_max;
        }
        PVECameraController.Instance.WeaponPunchAngle = temp;
    }
    protected override void RecalculateCrosshairAccuracy()
    {
        if (_crossAndKickInfo == null)
        {
            return;
        }
        // Uses scaled time and the configured speed: at speed 4 the crosshair goes from 1 to 0 in
        // 0.25 s, and at speed 0 it never shrinks.
        _inAccuracy -= Time.deltaTime * _crossAndKickInfo.crosshair_shrink_speed;
        _inAccuracy = Mathf.Clamp(_inAccuracy, 0f, 1f);
    }
}
public class HWeapon_ShotGun : Weapon_Snipe
{
    /// <summary>
    /// Unlike the base path, it always shows the fire effect for the local player, skips the AI
    /// state and UI indicator, blooms on every shot and kicks once per trigger pull after all
    /// pellets.
    /// </summary>
    protected override void TryToShotTheTarget()
    {
        if (OnPreFire())
        {
            if (_owner._aiAgent.IsLocalPlayer)
            {
                BtManager.Instance.ReduceBtBullet();
            }

            HitTargetlist.Clear();
            OnFireStateChange();
            _isPlayShellSound = false;
            _weaponEffect.PlayShootSound();
            if (_owner._aiAgent.IsLocalPlayer)
            {
                _weaponEffect.OnFireEffect();
            }

            for (int i = 0; i < _bullPerShot; ++i)
            {
                _brustNum = i + 1;
                OnChecktHit(IsCritShot());
            }
            _shotsFired++;
            RefreshCurAccuracyByShotsFired(true);
            KickBack();
            OnPostFire();
        }
    }

    /// <summary>
    /// Vertical-only recoil that grows linearly with the count: with 3 shots, 0.5 plus 3 times
    /// 0.175 gives 1.025 per kick, clamped at -up_max.
    /// </summary>
    protected override void KickBack()
    {
        if (!_owner._aiAgent.IsLocalPlayer)
        {
            return;
        }
        float upkickBase = _crossAndKickInfo.up_base;

        float upkickModifier = _crossAndKickInfo.up_modifier;

        float upkickMax = _crossAndKickInfo.up_max;
        float upkick = upkickBase + _shotsFired * upkickModifier;

        Vector3 temp = PVECameraController.Instance.WeaponPunchAngle;
        temp.x -= upkick;
        if (temp.x < -1.0f * upkickMax)
        {
            temp.x = -1.0f * upkickMax;
        }
        PVECameraController.Instance.WeaponPunchAngle = temp;
    }

    protected override void RefreshCurAccuracyByShotsFired(bool calculateCrosshair)
    {
        // Each shot sets the bloom straight to accu_max instead of adding to it; shrinking then
        // brings it back down.
        if (_crossAndKickInfo != null && calculateCrosshair)
        {
            _inAccuracy = _crossAndKickInfo.accu_max;
        }
    }

    protected override void OnRayCastHit(Vector3 origin, Vector3 direction, bool isCrit)
    {
        // Spread defaults to 0.1475. For the local player it becomes 10 divided by accu_divisor,
        // so 200 gives 0.05, with the zero case guarded.
        float randomRange = 0.1475f;
        if (_owner._aiAgent.IsLocalPlayer)
        {
            if(_crossAndKickInfo.accu_divisor != 0)
                randomRange = (10f / _crossAndKickInfo.accu_divisor);
        }
        // Spread is applied only to Bomb bullets whose detail type is 5; other shots fly straight
        // along direction.
        if (_detail._BulletType == BulletType.Bomb && _detail.type == 5)
            direction = CalculateFireDirectionOffset(direction.normalized, randomRange);
        RaycastHit rst;
        // A single raycast and no KickBack here, so recoil stays at once per trigger pull.
        if (Physics.Raycast(origin, direction, out rst, 1000f, (int)_layermask))
        {
            OnHit(rst, origin, direction, isCrit);
            _weaponEffect.PlayEffectWhenHit(rst);
        }
        else
        {
            OnMiss(rst, direction * 5f);
        }
    }
}
/// <summary>
/// Melee variant that does nothing on the normal fire path. StartAttack casts a short sphere and
/// damages the owner's current target.
/// </summary>
public class Hweapon_Slap : HWeaponBase
{
    public Pawn TargetPawn;
    void InitThridWeaponEffect(GameObject ThirdWeaponEffect)
    {
        // Spawns a pooled effect at the owner's left hand with no rotation.
        GameObject tmp = PoolUtils.Spawn(ThirdWeaponEffect, _owner.AIAgent.AcOwner._leftHand.transform.position, Quaternion.identity, EPoolType.Effect);
    }
    public override void InitWeaponData(WeaponInfo info, int level = 0, WeaponData data = null)
    {
        base.InitWeaponData(info, level, data);
    }
    void Attack()
    {
        // A dead owner stops firing before any cast or sound.
        if (!_owner.IsAlived)
        {
            StopFire();
            return;
        }
        // Only owners other than the local player cast here. The local player only plays the
        // sound, and a missing aimer returns before the sound.
        if (_owner != null && _owner != ActorManager.Instance.LocalPlayer)
        {
            Vector3 origin = Vector3.zero;
            Vector3 direction = Vector3.zero;
            if (_aimer == null)
            {
                return;
            }
            _aimer.GetShootOriginAndDirection(ref origin, ref direction);
            OnRayCastHit(origin, direction, false);
        }
        _weaponEffect.PlayShootSound();
    }
    public override void StartAttack()
    {
        Attack();
    }
    protected override void TryToShotTheTarget()
    {
        
    }
    /// <summary>
    /// The RaycastHit is passed along but the damage target comes from OnHitPawn.
    /// </summary>
    protected override void OnHit(RaycastHit rst, Vector3 origin, Vector3 direction, bool isCrit)
    {
        OnHitPawn(rst, direction, isCrit);
    }
    /// <summary>
    /// 射线检测命中
    /// </summary>
    /// <param name="origin">射线起始点</param>
    /// <param name="direction">射线方向</param>
    /// <param name="isCrit">是否暴击</param>
    protected override void OnRayCastHit(Vector3 origin, Vector3 direction, bool isCrit)
    {
        RaycastHit rst;
        // Both branches call OnHit, and OnHitPawn reads the owner's target instead of the hit, so
        // the cast result does not decide who is damaged.
        if (Physics.SphereCast(origin,0.5f, direction, out rst, 0.5f, (int)_layermask))
        {
            OnHit(rst, origin, direction, isCrit);
        }
        else
        {
            OnHit(rst, origin, direction, isCrit);
        }
    }
    public override void OnHitPawn(RaycastHit hit, Vector3 direction, bool isCrit)
    {
        Pawn targetPawn = null;
        targetPawn = _owner.AIAgent.Target;
        // Only ActionController or VehicleController targets are damaged; a null target fails both
        // checks and nothing happens.
        if(targetPawn is ActionController || targetPawn is VehicleController)
        {
            // In PVP games, targets on the owner's side are skipped.
            if (GlobalMiscData.Instance.isPVPGame())
            {
                if (targetPawn.AIAgent.Side == _owner.AIAgent.Side)
                {
                    return;
                }
            }

            // The damage value is truncated to an int, so 37.8 becomes 37.
            int cTemp = (int)WeaponManagerDamage;//原始系数
            int cTemp2 = targetPawn.ConfigData.pulse_off;//目标冲击系数修正值
            float cTemp3 = targetPawn.ConfigData.stoic_hurt;//目标霸体系数修正值
            // Every hit lands on the target's position as a Head hit with a null extra argument.
            targetPawn.OnHit(_owner, cTemp, _owner.AIAgent.Target.transform.position, direction,BodyType.Head, null, isCrit);
        }
    }
}
