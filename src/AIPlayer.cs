/*
 * Drives the locally controlled player character: it equips the first configured weapon and skills
 * after spawning, reacts to state-machine transitions with animations, sounds and HUD changes, and
 * routes hits, reloads, weapon switches and skill events to the UI and to enemy agents. Most setup
 * waits on the weapon manager, because hit points, speed and skills are set only inside the
 * weapon-creation callback. Waiting coroutines defer standing and crosshair logic until a current
 * weapon exists. Update drives a gradual turn toward an enemy while the character is standing;
 * StartRote starts that turn. Timed melee and skill callbacks are scheduled as coroutines measured
 * from animation clip lengths.
 */
using UnityEngine;
using System.Collections;
using Outset;
using System;
using System.Collections.Generic;

/// <summary>
/// Remembers which way the last turning step went, for yaw (left, right) and pitch (up, down), so
/// that a turn keeps one direction until it ends.
/// </summary>
public enum RotateType
{
    /// <summary>
    /// middle is -1 and means no direction is latched yet, so the next step may go either way; the
    /// other members count up from 0.
    /// </summary>
    middle = -1,
    left,
    right,

    up,
    down,
}

public class AIPlayer : AIPlayerBase
{

    /// <summary>
    /// Set by PlayWin and cleared in OnBorn; while set, the reload and bolt handlers hide their UI
    /// but skip the animation and sound, and OnReloadOver skips restoring the skill buttons.
    /// </summary>
    private bool _onPlayWin = false;

    /// <summary>
    /// Starts false, so the first entry into the standing state through WaitBunker plays no take-up
    /// sound; later entries do.
    /// </summary>
    private bool _IsPlayTake = false;

    public GameObject playerModel;

    public GameObject hatmodel;

    public GameObject maskmodel;

    /// <summary>
    /// Subtracted from the punch clip length in RiotAttckHead to get the hit-callback delay, so a
    /// larger value fires the callback earlier.
    /// </summary>
    [Header("挥拳攻击时间修正(值越小事件执行越晚)")]
    public float RiotAttckHeadoffTime;

    /// <summary>
    /// Subtracted from the kick clip length in RiotAttck to get the hit-callback delay; for a 1.5 s
    /// clip and 0.4 here the callback fires after 1.1 s.
    /// </summary>
    [Header("脚蹬攻击时间修正(值越小事件执行越晚)")]
    public float RiotAttckoffTime;

    /// <summary>
    /// Used as a divisor in every turning step of UpdatePreMove, so a larger value makes the turn
    /// slower.
    /// </summary>
    [Header("人物旋转速度")]
    public float PlayerMoveRotateSpeed;

    /// <summary>
    /// Set by StartRote and cleared by UpdatePreMove when the turn snaps to the target; Update only
    /// advances the turn while the state is Std.
    /// </summary>
    bool StartRotate = false;
    /// <summary>
    /// World position captured once from the first alive pawn when a turn starts; it is not
    /// refreshed during the turn.
    /// </summary>
    Vector3 TargetPosition;

    /// <summary>
    /// Read by GotoBunker0 and SetForward, so it has to be assigned before either is called.
    /// </summary>
    private Transform _targetForward;
    float moveNowYaw;       ///< 当前Yar
    float moveDesiredYaw;   ///< 要转到的Yaw
    /// <summary>
    /// Pitch the turn is steering toward, kept as a 0..360 Unity euler x value.
    /// </summary>
    float moveDesiredPitch;
    //上次角度
    RotateType _rotateType;
    /// <summary>
    /// Pitch-direction latch, working like _rotateType but with up and down.
    /// </summary>
    RotateType _rotateTypeX;
    /// <summary>
    /// Euler angles of the transform when the turn started or last snapped; UpdatePreMove subtracts
    /// it from the look rotation, so each frame's step scales with the whole turn rather than what
    /// is left of it, giving a roughly steady turn rate.
    /// </summary>
    Vector3 RateAngle;

    public Transform TargetForward
    {
        set { _targetForward = value; }
        get { return _targetForward; }
    }

    /// <summary>
    /// The group id is assigned before base.Awake runs; the move agent and player effect are then
    /// bound to this agent.
    /// </summary>
    protected override void Awake()
    {
        _groupId = GROUP_ID.LocalPlayer;
        base.Awake();

        _moveAgent = GetComponent<PVEMoveAgent>();
        _weaponManager = GetComponentInChildren<PVEWeaponManager>();
        _cameraController = GetComponentInChildren<PVECameraController>();

        _moveAgent.Init(this);
        _playerEffect.Init(this);
    }

    /// <summary>
    /// Only the first configured weapon is created, and everything that depends on it runs in the
    /// creation callback; if the list is empty or its first entry is null, hit points, speed and
    /// skills are never set up here.
    /// </summary>
    private void initWeaponsSystem()
    {
        HWeapon master = null;

        WeaponData[] data = _acOwner.ConfigData.playerWeapons;
        if (data.Length >= 1 && null != data[0])
        {
            _weaponManager.CreateWeaponByDetail(data[0], delegate(HWeapon weapon)
            {
                master = weapon;
                _weaponManager.EnableMaster();

                if (PVEUIManager.Instance != null)
                {
                    PVEUIManager.Instance.InitWeapons(master);
                }

                // Applies the configured reload speed factor once the master weapon exists.
                _weaponManager.SetPlayerAndLansWeaponParam(_acOwner.ConfigData.reloadSpeedFactor);
                // InitSkills hands the skills to the weapon manager, so it runs only after the
                // weapon exists.
                InitSkills();

                if (null != buffManager)
                {
                    buffManager.Init(_acOwner);
                }

                // Resets the default and current hit points from the configured hp and pushes the
                // full value to the HUD with a change of 0.
                _acOwner._defaultHitPoint = _acOwner.ConfigData.hp;
                _acOwner._hitPoint.Init(0, _acOwner.ConfigData.hp, _acOwner.ConfigData.hp, _acOwner.ConfigData.hp);
                PVEUIManager.Instance.OnPlayerHpChange(_acOwner._hitPoint.Value, _acOwner.ConfigData.hp, 0);
                _moveInfo.MoveSpeed = _acOwner.ConfigData.speed;

                PVEUIManager.Instance.crosshairMng.ChangeWeaponCrosshair(weapon, true);

                // In any boss mode the hit-point minimum is raised to 1.
                if (TaskLevel.Instance.bossMode != BossMode.None)
                {
                    _acOwner._hitPoint.SetMinValue(1);
                }

                GlobalHitRateManager.GetInstance().InitData();

                // ShowRate is invoked by name after 0.5 s and then every 10 s until StopShowRate
                // cancels it.
                InvokeRepeating("ShowRate", 0.5f, 10f);

                // In level 100103 the attack controls and crosshair are hidden and the move-up
                // animation is played instead.
                if (SectionManager.Instance.CurLevelId == 100103)
                {
                    PVEUIManager.Instance.HideAttackControl(true);
                    PVEUIManager.Instance.crosshairMng.gameObject.SetActive(false);
                    gameObject.GetComponent<ActionController>().AIAgent.AniAgent.CrossFade("Base.Move.MoveUp", 1, null);
                }

                _weaponManager.MasterWeapon.SkmShow();

            });
        }
    }

    /// <summary>
    /// Each configured skill is fetched by id and its icon name copied back into the config entry,
    /// which the items UI then reads; when the list is null the weapon manager gets no skills, yet
    /// the items UI is still initialized with that null list.
    /// </summary>
    private void InitSkills()
    {
        List<SkillBase> skills = new List<SkillBase>();

        if (null != _acOwner.ConfigData.skills)
        {
            for (int i = 0; i < _acOwner.ConfigData.skills.Count; ++i)
            {
                SkillBase skill = DAO<SkillBase>.GetById(_acOwner.ConfigData.skills[i].skillId);

                _acOwner.ConfigData.skills[i].icon = skill.szIconName;
                skills.Add(skill);
            }

            _weaponManager.InitPlayerSkill(skills, _acOwner.ConfigData.propStrength, _acOwner.ConfigData.propCdFactor);
        }

        // The items UI is skipped only when both the tutorial phase is TutorialSkillThird and the
        // level is 100104; every other combination initializes it.
        if (GlobalMiscData.TutorialPhase != TutorialPhase.TutorialSkillThird)
        {
            PVEUIManager.Instance.InitItems(_acOwner.ConfigData.skills);
        }
        else if (SectionManager.Instance.CurLevelId != 100104)
        {
            PVEUIManager.Instance.InitItems(_acOwner.ConfigData.skills);
        }

    }


    /// <summary>
    /// Runs only in the standing state: it advances a pending turn and marks the player as stood
    /// once StandUpTime has passed since _startStandTIme, e.g. with a 0.3 s stand time and a start
    /// at 10.0 it turns true on the first frame after 10.3.
    /// </summary>
    protected void Update()
    {
        if (_stateMech.CurrentState == AI_STATE.Std)
        {//更新 转身时和有墙时角色的旋转状态
            if (StartRotate)
            {
                UpdatePreMove();
            }

            if (Time.time - _startStandTIme > StandUpTime)
            {
                _isStanded = true;
            }
        }
    }

    /// <summary>
    /// Stops firing, converts the current bunker's route objects into WayPoint components, and only
    /// then moves curBunker to the next stage's start bunker; reading the route after that swap
    /// would take the wrong bunker's path.
    /// </summary>
    public virtual void OnNotifyMove()
    {   
        _weaponManager.MasterWeapon.StopFire(false);
        PVEUIManager.Instance.ReleaseFireButton();

        _moveInfo.type = PVEMoveAgent.MoveType.BUNKER_PATH;
        List<WayPoint> wayPointAgen = new List<WayPoint>();
        GameObject[] TempwayPoint = _moveInfo.curBunker.Route.GetComponent<Route>().wayPoints;
        for (int i = 0; i < TempwayPoint.Length; ++i)
        {
            wayPointAgen.Add(TempwayPoint[i].GetComponent<WayPoint>());
        }
        _moveInfo.wayPoints = wayPointAgen;

        _moveInfo.curBunker = _moveInfo.curBunker.NextStageStartBunker.GetComponent<Bunker>();
        _moveAgent.StartMove(_moveInfo);
        // The go sound plays only in Challenge mode.
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.Challenge)
        {
            _sndEffect.PlayWinGo();
        }
    }

    /// <summary>
    /// 更新 旋转 转身方向 和 上下左右 旋转
    /// </summary>
    void UpdatePreMove()
    {
        // Wraps the desired yaw back into 0..360 once per frame; a value more than one turn out of
        // range takes several frames to wrap.
        if (moveDesiredYaw > 360)
        {
            moveDesiredYaw = moveDesiredYaw - 360;
        }
        if (moveDesiredYaw < 0)
        {
            moveDesiredYaw = moveDesiredYaw + 360;
        }

        //将我们的需要瞄准的姿态转换为四元素 名字叫 Quternion 翻译为角度
        float _movePoseNum = Quaternion.LookRotation(TargetPosition - _moveAgent.CacheTransform.position).eulerAngles.y;
        //表示计算当前角度与上一次角度差
        Vector3 _playMovePoseNum = Quaternion.LookRotation(TargetPosition - _moveAgent.CacheTransform.position).eulerAngles - RateAngle;

        if (_playMovePoseNum.x > 360)
        {
            _playMovePoseNum.x = _playMovePoseNum.x - 360;//防止出现负角度
        }
        if (_playMovePoseNum.x < 0)
        {
            _playMovePoseNum.x = _playMovePoseNum.x + 360;//防止出现负角度
        }

        if (_playMovePoseNum.y > 360)
        {
            _playMovePoseNum.y = _playMovePoseNum.y - 360;//防止出现负角度
        }
        if (_playMovePoseNum.y < 0)
        {
            _playMovePoseNum.y = _playMovePoseNum.y + 360;//防止出现负角度
        }

        // Yaw steps up when the desired yaw is below the target yaw or more than 180 above it,
        // e.g. desired 30 and target 90 with a y difference of 60, speed 1 and 0.02 s frames add
        // 1.2 degrees per frame; this branch is taken only if no direction or right is latched.
        if (moveDesiredYaw < _movePoseNum || moveDesiredYaw > _movePoseNum + 180)
        {//如果值符合这个条件 就表示向左边转身
            if (_rotateType == RotateType.middle || _rotateType == RotateType.right)
            {
                //eulerAngles欧拉角度表现，x、y、z角度顺时针旋转 四元素无法看
                Vector3 __play = _moveAgent.CacheTransform.eulerAngles;
                // With pitch in (0, 180] the x difference is folded into 0..180 (e.g. 350 becomes
                // 10) and pitch steps down, unless an up latch is set.
                if (moveDesiredPitch <= 180 && moveDesiredPitch > 0)
                {//代表在右下角  
                    if (_rotateTypeX == RotateType.middle || _rotateTypeX == RotateType.down)
                    {
                        if (_playMovePoseNum.x > 180)
                        {
                            _playMovePoseNum.x = 360 - _playMovePoseNum.x;//得到当前差值
                        }
                        _rotateTypeX = RotateType.down;
                        moveDesiredPitch = moveDesiredPitch - _playMovePoseNum.x / PlayerMoveRotateSpeed * Time.deltaTime;//逆时针转动
                    }
                }
                // With pitch in (180, 360) pitch steps up by the unfolded x difference, unless a
                // down latch is set.
                if (moveDesiredPitch > 180 && moveDesiredPitch < 360)
                {//代表右上角  
                    if (_rotateTypeX == RotateType.middle || _rotateTypeX == RotateType.up)
                    {
                        _rotateTypeX = RotateType.up;
                        moveDesiredPitch = moveDesiredPitch + _playMovePoseNum.x / PlayerMoveRotateSpeed * Time.deltaTime;//顺时针转动
                    }
                }
                // Latching right blocks the opposite branch for the rest of the turn, so once the
                // yaw passes the target the code falls through to the final snap instead of
                // turning back.
                _rotateType = RotateType.right;//记录上一次的目标
                //时间越长乘以时间越长 时间越短 值越小 Time.deltaTime代表时间差
                moveDesiredYaw = moveDesiredYaw + _playMovePoseNum.y / PlayerMoveRotateSpeed * Time.deltaTime; //顺时针转
                // Only x and y are replaced; z keeps its current value.
                __play.y = moveDesiredYaw;
                __play.x = moveDesiredPitch;
                _moveAgent.CacheTransform.eulerAngles = __play;
                // At most one yaw step is applied per frame.
                return;
            }
        }

        // Mirror branch: yaw steps down when the desired yaw is above the target yaw or 180 or
        // more below it; unlike the first branch it folds a y difference above 180 into 0..180
        // first, e.g. 300 becomes 60.
        if (moveDesiredYaw > _movePoseNum || _movePoseNum >= moveDesiredYaw + 180)
        {
            //次朝向 就是向右边安全 反正就三个值 左中右
            if (_rotateType == RotateType.middle || _rotateType == RotateType.left)
            {//注意  四元素 无法像欧拉角度那样标记角度
                Vector3 __play = _moveAgent.CacheTransform.eulerAngles;
                if (moveDesiredPitch <= 180 && moveDesiredPitch > 0)
                {//代表在上面  左右下标看不到  
                    if (_rotateTypeX == RotateType.middle || _rotateTypeX == RotateType.down)
                    {
                        if (_playMovePoseNum.x > 180)
                        {
                            _playMovePoseNum.x = 360 - _playMovePoseNum.x;//得到当前差值
                        }
                        _rotateTypeX = RotateType.down;
                        moveDesiredPitch = moveDesiredPitch - _playMovePoseNum.x / PlayerMoveRotateSpeed * Time.deltaTime;//逆时针转
                    }
                }
                if (moveDesiredPitch > 180 && moveDesiredPitch < 360)
                {//代表在上面  左右下标看不到  
                    if (_rotateTypeX == RotateType.middle || _rotateTypeX == RotateType.up)
                    {
                        _rotateTypeX = RotateType.up;
                        moveDesiredPitch = moveDesiredPitch + _playMovePoseNum.x / PlayerMoveRotateSpeed * Time.deltaTime;//顺时针转
                    }
                }
                if (_playMovePoseNum.y > 180)
                {
                    _playMovePoseNum.y = 360 - _playMovePoseNum.y;
                }

                _rotateType = RotateType.left;
                moveDesiredYaw = moveDesiredYaw - _playMovePoseNum.y / PlayerMoveRotateSpeed * Time.deltaTime; //逆时针转
                __play.y = moveDesiredYaw;
                __play.x = moveDesiredPitch;
                _moveAgent.CacheTransform.eulerAngles = __play;
                return;
            }
        }

        // Reached when neither branch steps, which includes the frame after the latched direction
        // has passed the target; the yaw snaps to the exact target yaw, the latches and baselines
        // are reset and the turn ends.
        _rotateType = RotateType.middle;
        _rotateTypeX = RotateType.middle;
        Vector3 angle = _moveAgent.CacheTransform.eulerAngles;
        moveDesiredYaw = _movePoseNum;
        angle.y = moveDesiredYaw;
        _moveAgent.CacheTransform.eulerAngles = angle;
        // Pitch is not snapped; the transform's current x is kept as the new baseline.
        moveDesiredPitch = _moveAgent.CacheTransform.rotation.eulerAngles.x;
        RateAngle = _moveAgent.CacheTransform.rotation.eulerAngles;
        // The camera is synced to the final facing so the view does not lag behind the body.
        PVECameraController.Instance.Rotation = angle;
        PVECameraController.Instance.SetBaseCameraRotation(gameObject.transform.eulerAngles.y, 0);
        StartRotate = false;

    }

    /// <summary>
    /// Places the player at the bunker's cover position facing TargetForward, requests Hiding, then
    /// runs the move-end handling, which requests Std.
    /// </summary>
    public override void GotoBunker0(Bunker bunker)
    {
        _moveInfo.curBunker = bunker;

        cachedTr.position = bunker.GetCoverPosition();
        cachedTr.rotation = TargetForward.rotation;

        StateMech.SetNextState(AI_STATE.Hiding, false);

        OnMoveEnd();
    }

    /// <summary>
    /// Copies only the euler angles of TargetForward onto the player.
    /// </summary>
    public void SetForward()
    {
        cachedTr.eulerAngles = TargetForward.eulerAngles;
    }

    /// <summary>
    /// Sets a navmesh move toward dest before applying the bunker; the side check reads curBunker
    /// after ApplyBunker, and a left-side bunker flips the character.
    /// </summary>
    public override void FindPathToPos(Vector3 dest, Bunker appliedBunker)
    {
        _moveInfo.destPos = dest;
        _moveInfo.type = PVEMoveAgent.MoveType.NAVMESH;

        StateMech.SetNextState(AI_STATE.Move, true);

        ApplyBunker(appliedBunker);

        if (_moveInfo.curBunker.sideType == BunkerSideType.Left)
        {
            Flip(true);   //只有从左边开场 才设置左右走  true 左
        }
    }

    public void GotoStage()
    {

    }

    /// <summary>
    /// Events are dropped when no game level is loaded.
    /// </summary>
    public void SendPlayerEventToAI(PlayerEvent playerEvent)
    {
        if (PVEGameManager.Instance.gameLevel == null)
        {
            return;
        }
        PVEGameManager.Instance.gameLevel.OnPlayerEvent(this, playerEvent);
    }

    /// <summary>
    /// The hat and mask are toggled separately from the body model, each only if assigned; the
    /// master weapon is always toggled and the second weapon only if present.
    /// </summary>
    public override void SetVisible(bool visible)
    {
        //头盔和面具由于不在 _cacheObject，所以需要单独设置显隐
        if (hatmodel != null)
        {
            hatmodel.SetActive(visible);
        }

        if (maskmodel != null)
        {
            maskmodel.SetActive(visible);
        }

        if (playerModel != null)
        {
            playerModel.SetActive(visible);
        }

        _weaponManager.MasterWeapon.gameObject.SetActive(visible);
        if (_weaponManager.SecondWeapon != null)
        {
            _weaponManager.SecondWeapon.gameObject.SetActive(visible);
        }
    }
    /// <summary>
    /// Faces the player 35 degrees left of the camera yaw with no pitch or roll, clears the upper
    /// layer, plays the win pose, and schedules the second win sound by method name one second
    /// later.
    /// </summary>
    public void PlayWin()
    {
        _onPlayWin = true;
        transform.eulerAngles = new Vector3(0, _cameraController.Core.transform.eulerAngles.y - 35, 0);
        AniAgent.CrossFade("Layer1.None", 0.1f, null);
        AniAgent.CrossFade("Base.Win", 0.1f, null);
        Invoke("PlayWinYes", 1.0f);
    }



    /// <summary>
    /// Turns toward the first entry of the alive-pawn list; the call is ignored while a turn is
    /// running or when no pawn is alive, and the current yaw and pitch become the turn's start
    /// values.
    /// </summary>
    public void StartRote()
    {

        // 得到典型 怪
        List<Pawn> bossPawns = Pawn.AlivedPawns;
        if (bossPawns != null && bossPawns.Count > 0 && !StartRotate)
        {
            TargetPosition = bossPawns[0].gameObject.transform.position;
            _rotateType = RotateType.middle;
            _rotateTypeX = RotateType.middle;
            moveDesiredYaw = _moveAgent.CacheTransform.eulerAngles.y;
            moveDesiredPitch = _moveAgent.CacheTransform.rotation.eulerAngles.x;
            RateAngle = _moveAgent.CacheTransform.rotation.eulerAngles;

            StartRotate = true;
        }

    }

    /// <summary>
    /// Called through Invoke by name from PlayWin, so renaming it stops the sound.
    /// </summary>
    private void PlayWinYes()
    {
        _sndEffect.PlayWinYes();
    }

    /// <summary>
    /// The weapon manager is bound to the hand, left-hand and back mounts before any weapon is
    /// created.
    /// </summary>
    protected override void OnBorn()
    {
        _onPlayWin = false;
        _weaponManager.Init(_acOwner, _acOwner._hand, _acOwner._leftHand, _acOwner._back);
        initWeaponsSystem();
    }

    /// <summary>
    /// Called through InvokeRepeating by name.
    /// </summary>
    private void ShowRate()
    {
        GlobalHitRateManager.GetInstance().ShowRate();
    }

    public void StopShowRate()
    {
        CancelInvoke("ShowRate");

    }


    /// <summary>
    /// Animator speed goes back to 1 on every state entry because the reload and bolt handlers
    /// change it.
    /// </summary>
    protected override void OnTaskEnter(AI_STATE state)
    {
        AniAgent.animator.speed = 1;

        PVEUIManager.Instance.OnPlayerStateChange(state);

        // For every state except standing, moving and the four melee or skill states, the owner's
        // rotation quaternion has its x and z components zeroed, leaving its y and w parts.
        if (state != AI_STATE.Std && state != AI_STATE.RiotAttck && state != AI_STATE.RiotAttckHead && state != AI_STATE.StartFloat && state != AI_STATE.StartGrab && state != AI_STATE.Move)
        {
            Quaternion _to = _acOwner.gameObject.transform.rotation;
            _to.x = 0;
            _to.z = 0;
            _acOwner.gameObject.transform.rotation = _to;
        }
        switch (state)
        {
            // Movement, its animation and sounds start only if a current bunker is set.
            case AI_STATE.Move:

                if (_moveInfo.curBunker)
                {
                    _moveAgent.StartMove(_moveInfo);

                    AniAgent.CrossFade("Base.Move.MoveUp", 1, null);
                    _weaponManager.MasterWeapon._weaponEffect.PlayPullOutSound();
                    _sndEffect.PlayFootStep();
                }
                 break;
            // Each path plays the same Move.move clip whenever a bunker is set.
            case AI_STATE.Moveing:
                if (_moveInfo.curBunker)
                {
                    if (_moveInfo.type == PVEMoveAgent.MoveType.BUNKER)
                        AniAgent.CrossFade("Move.move", 0);
                    else
                    {
                        if (TaskLevel.Instance.bossMode == BossMode.Stand)
                        {
                            AniAgent.CrossFade("Move.move", 0);
                        }
                        else
                        {
                            AniAgent.CrossFade("Move.move", 0);
                        }
                    }
                }
                break;
            case AI_STATE.GoEnd:
                AniAgent.CrossFade("Move.Idle", 0);
                break;
            // Unless the bunker is a rotation bunker, the player faces opposite to its PlayerYaw:
            // 90 gives -90 and -30 gives 150.
            case AI_STATE.Hiding:
                AniAgent.animator.Play("Base.Idle");
                    if (_moveInfo.curBunker != null && !_moveInfo.curBunker.IsRotation)
                    {
                        if (_moveInfo.curBunker.PlayerYaw > 0.0f)
                        {
                            cachedTr.eulerAngles = new Vector3(cachedTr.eulerAngles.x, _moveInfo.curBunker.PlayerYaw - 180.0f, cachedTr.eulerAngles.z);
                        }
                        else
                        {
                            cachedTr.eulerAngles = new Vector3(cachedTr.eulerAngles.x, _moveInfo.curBunker.PlayerYaw + 180.0f, cachedTr.eulerAngles.z);
                        }
                    }
                break;
            // WaitBunker's body runs at once, while the crosshair change, the Stand event and the
            // stand timer used by Update wait until a current weapon exists.
            case AI_STATE.Std:
                StartCoroutine(WaitBunker());
                StartCoroutine(WaitWeapon(_weaponManager.CurrentWeapon, delegate()
                {
                    if (!_weaponManager.CurrentWeapon().IsSnipeGun())
                    {
                        PVEUIManager.Instance.crosshairMng.SetDefaultCrossfireEnable(false);
                    }
                    
                    
                    SendPlayerEventToAI(PlayerEvent.Stand);
                    //Calculate Stand Up Processing Time
                    _startStandTIme = Time.time;
                }));
                
                break;
            case AI_STATE.Born:
                AniAgent.CrossFade("Base.Born.Default", 0.1f, null);
                break;
            case AI_STATE.RiotAttck:
                AniAgent.CrossFade("Base.Shoot.RiotAttck", 0);
                break;
            case AI_STATE.RiotAttckHead:
                AniAgent.CrossFade("Base.Shoot.RiotAttckHead", 0);
                break;
            case AI_STATE.StartGrab:
                AniAgent.CrossFade("Base.Shoot.Grab", 0);
                break;
            case AI_STATE.StartFloat:
                AniAgent.CrossFade("Base.Shoot.Float", 0);
                break;
            case AI_STATE.Jump:
                AniAgent.CrossFade("Base.Move.Jump", 0);
                break;
            case AI_STATE.Hit:
                _sndEffect.PlayHit();
                AniAgent.CrossFade("Base.Hit", 0);
                break;
            case AI_STATE.Dead:
                AniAgent.CrossFade("Layer1.None", 0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Skipped when the bunker changes scene; otherwise plays the weapon pose and, from the second
    /// call on, the take-up sound.
    /// </summary>
    IEnumerator WaitBunker()
    {
      
        if (_moveInfo.curBunker != null)//留出剧情表现
        {
            if (!_moveInfo.curBunker.IsChangeScene)
            {
                 
            AniAgent.CrossFade("Base.Shoot.Rifle.weapon", 0.1f, null);

            if (_IsPlayTake)
            {
            
                _weaponManager.MasterWeapon._weaponEffect.PlayTakeUpSound();
            }

            _IsPlayTake = true;
            }
        }
        yield return null;
    }

    IEnumerator WaitWeapon(Func<HWeapon> weapon, Action callBack)
    {
        // The callback is delayed until the weapon is there. The check asks for it again each
        // frame, because the weapon is created asynchronously.
        yield return new WaitUntil(delegate()
        {
            return weapon() != null;
        }
        );
        // A null callback makes the wait a no-op beyond the delay.
        if (callBack != null)
        {
            callBack();
        }
    }





    /// <summary>
    /// Deferred until a weapon exists; leaving Std with a non-sniper weapon disables the default
    /// crosshair and clears the stood flag, while a sniper weapon leaves the flag set.
    /// </summary>
    protected override void OnTaskQuit(AI_STATE state)
    {
        StartCoroutine(WaitGun(state));
    }

    IEnumerator WaitGun(AI_STATE state)
    {
        yield return new WaitUntil(delegate() { return _weaponManager.CurrentWeapon() != null; });
        if (state == AI_STATE.Std)
            if(!_weaponManager.CurrentWeapon().IsSnipeGun())
            {
                PVEUIManager.Instance.crosshairMng.SetDefaultCrossfireEnable(false);
                _isStanded = false;
            }
    }

    /// <summary>
    /// The Dead state is requested before the state machine is locked, so later transitions are
    /// blocked; the task manager is then told this owner was killed.
    /// </summary>
    public override void OnDie(bool isSuicide = false)
    {
        _moveAgent.StopMove(true);
        _stateMech.SetNextState(AI_STATE.Dead, false);
        PVEUIManager.Instance.crosshairMng.HideAllCrosshairs();
        _cameraController.ChangeFOV(_cameraController.StandFOV, false);
        _stateMech.LockState = true;

        TaskEventData taskData = new TaskEventData();
        taskData.victim = _acOwner;

        TaskManager.Instance.OnKill(taskData);
    }

    /// <summary>
    /// Hits are ignored during the opening guard time of a wave that uses the global hit rate, e.g.
    /// with 3 s guard and a start at 10 s a hit at 12 s does nothing; the wave index is
    /// range-checked before it is read.
    /// </summary>
    public override void OnHit(Pawn attack, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null,
                               bool isCrit = false, StrikeType strick = StrikeType.None, float addStrike = 0f, bool needLockBlood = false)
    {
        if(TaskLevel.Instance.CurEventID <= TaskLevel.Instance._waves.Length -1 && TaskLevel.Instance._waves[TaskLevel.Instance.CurEventID].UseGlobalHitRate && (Time.time - PVELevelManager.Instance.GameStartTime) <= PVELevelManager.Instance.Guardtime)
        {
            return;
        }

        if (!_acOwner.IsAlived)
        {
		    return;
		} 

		if(god)
		{
			return;
		}

        // Damage is applied only outside bullet time; the hit reaction is skipped while aiming.
        if (!BtManager.Instance.isInBt)
        {
            if (!_weaponManager.MasterWeapon.IsAiming)
            {
                StateMech.SetNextState(AI_STATE.Hit, true);
            }

            // Damage is passed negated and truncated, so 12.7 becomes -12.
            _acOwner.TakeDamage(attack, -(int)damage);
            // Every alive pawn whose agent is a BotAgent has its timer reset on each hit.
            for (int i = 0; i < Pawn.AlivedPawns.Count; i++)
            {
                BotAgent m = Pawn.AlivedPawns[i].AIAgent as BotAgent;
                if (m)
                {
                    m.ResetTime();
                }
            }
            PVEUIManager.Instance.OnPlayerBeHit(attack, _acOwner);
            PVEUIManager.Instance.OnPlayerHpChange(_acOwner._hitPoint.Value, _acOwner.ConfigData.hp, -(int)damage);

            // Death is checked again after the damage, so only the hit that empties the hit points
            // calls OnDie.
            if (!_acOwner.IsAlived)
            {
                OnDie();
            }
        }
        else
        {
            Debug.Log("PlayerBtStateCanNotGetHurt");
        }
    }

    /// <summary>
    /// Hides the heart, scope, sniper slider and fire, reload and skill buttons, and shows the
    /// reload indicator; animation and sound are skipped after a win.
    /// </summary>
    public override void OnReloadStart(HWeapon weapon)
    {
        HeartChanged.Instance.Heart.SetActive(false);
        if (HeartCD.Instance.IsHoldingBreath == true)
        {
            BattleControl.Instance.EndBreathIcon();
        }
        PVEUIManager.Instance.control.OnCloseScopr();
        PVEUIManager.Instance.control.SniperSlider.gameObject.SetActive(false);
        PVEUIManager.Instance.control.bottom.btn_Fire.gameObject.SetActive(false);
        PVEUIManager.Instance.control.bottom.btn_Reload.gameObject.SetActive(false);
        PVEUIManager.Instance.control.bottom.node_Skill.gameObject.SetActive(false);

        PVEUIManager.Instance.crosshairMng.ShowReloadIndicator(weapon);

        if (_onPlayWin)
        return;

        if (BtManager.Instance.isShowbtbtn)
        {
            PVEUIManager.Instance.control.PlayerReloadHideBtn(false);
        }
        // The reload clip is treated as 3.3 s long, so a 2.2 s reload plays it at 1.5 times speed;
        // the clip name comes from the weapon's prefab name.
        float _playSpeedTime = 3.3f / weapon._reloadTime;
        AniAgent.animator.speed = _playSpeedTime;
        AniAgent.CrossFade("Layer1.reload_" + weapon.WeaponInfo.prefab_name, 0.2f, null);
        weapon._weaponEffect.PlayReloadSound(_playSpeedTime);
    }

    /// <summary>
    /// Like the reload handler, but the skill node stays visible and the bolt animation also runs
    /// on the weapon's own animator.
    /// </summary>
    public override void OnBoltStart(HWeapon weapon)
    {
        HeartChanged.Instance.Heart.SetActive(false);
        if (HeartCD.Instance.IsHoldingBreath == true)
        {
            BattleControl.Instance.EndBreathIcon();
        }
        PVEUIManager.Instance.control.SniperSlider.gameObject.SetActive(false);
        PVEUIManager.Instance.control.OnCloseScopr();
        PVEUIManager.Instance.control.bottom.btn_Fire.gameObject.SetActive(false);
        PVEUIManager.Instance.control.bottom.btn_Reload.gameObject.SetActive(false);

        PVEUIManager.Instance.crosshairMng.ShowReloadIndicator(weapon);

        if (_onPlayWin)
            return;

        if (BtManager.Instance.isShowbtbtn)
        {
            PVEUIManager.Instance.control.PlayerReloadHideBtn(false);
        }

        // The bolt clips are treated as 3 s long, so a fire rate of 1.5 gives speed 2 for both the
        // player and the weapon animator.
        AniAgent.animator.speed = 3 / weapon._fireRate;
        AniAgent.CrossFade("Layer1.Plug_" + weapon.WeaponInfo.prefab_name, 0.2f, null);
        float _playTime = 3 / weapon._fireRate;
        (weapon as HWeaponBase)._WeaponAniator.speed = _playTime;
        (weapon as HWeaponBase)._WeaponAniator.CrossFadeInFixedTime("Base.Plug", 0.2f);

        weapon._weaponEffect.PlayerBoltSound(_playTime);
    }

    

    /// <summary>
    /// The heart is shown when its fill is not full and bullet time is off, and hidden when full;
    /// after a win nothing past the sniper slider is restored.
    /// </summary>
    public override void OnReloadOver(HWeapon weapon)
    {
        if (HeartChanged.Instance.ProcessImage.fillAmount != 1)
        {
            if (!BtManager.Instance.isInBt)
            {
                HeartChanged.Instance.Heart.SetActive(true);
            }
        }
        else
        {
            HeartChanged.Instance.Heart.SetActive(false);
        }
        if (BtManager.Instance.isShowbtbtn)
        {
            PVEUIManager.Instance.control.PlayerReloadHideBtn(true);
        }
        PVEUIManager.Instance.control.SniperSlider.gameObject.SetActive(true);
        if (_onPlayWin)
        return;
        PVEUIManager.Instance.control.bottom.node_Skill.gameObject.SetActive(true);
        
        if (ActorManager.Instance.LocalPlayer != null && PVEUIManager.Instance != null && null != (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon)
        {
            // The second argument tells the UI whether the player is not standing.
            PVEUIManager.Instance.OnCurrentWeaponReloadOver(weapon, (StateMech.CurrentState != AI_STATE.Std));
            // Weapons that can show movement close the scope, others reopen it.
            if ((ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.CanShowMove)
            {
                PVEUIManager.Instance.control.MoveCloseScopr();
            }
            else
            {
                PVEUIManager.Instance.control.OtherStaOpenScope();
            }
        }

        DealyShowBtnFire();
    }

    public void DealyShowBtnFire()
    {
        if (ActorManager.Instance.LocalPlayer == null)
            return;
    }


    /// <summary>
    /// Stops footsteps before the GoEnd state.
    /// </summary>
    public override bool OnGoEnd()
    {
        _sndEffect.StopFootStep();
        StateMech.SetNextState(AI_STATE.GoEnd, false);
        return true;
    }

    public override bool OnRtateEnd()
    {
        StateMech.SetNextState(AI_STATE.Std, false);
        return true;
    }

    public override void OnStartMoveAni()
    {
        StateMech.SetNextState(AI_STATE.Moveing, false);
    }

    /// <summary>
    /// Lifts god mode except in TutorialSkillSecond, restores the battle UI, unlocks the camera and
    /// requests Std; init-point bunkers are applied again.
    /// </summary>
    public override bool OnMoveEnd()
    {
        if (GlobalMiscData.TutorialPhase != TutorialPhase.TutorialSkillSecond)
            (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase).god = false;

        PVEUIManager.Instance.control.SniperSlider.enabled = true;

        PVEUIManager.Instance.control.ShadeLayer.SetActive(false);

        PVEUIManager.Instance.control.ShowTouchlayer();

        PVEUIManager.Instance.ShowBattleControl();

        PVEUIManager.Instance.control.Pause.gameObject.SetActive(true);

        PVECameraController.Instance.UnLockCamera();
        StateMech.SetNextState(AI_STATE.Std, false);

        if (_moveInfo.curBunker.IsInitPoint)
        {
            ApplyBunker(_moveInfo.curBunker);
        }
        //调用BattleManager UI 相关
        PVEUIManager.Instance.OnMoveToBunker(_moveInfo.curBunker);


        // The master weapon is fetched again each frame through the local player, and once it
        // exists it leaves the moving state and the slider auto-zero flag is cleared.
        StartCoroutine(
             WaitWeapon(delegate() { return (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon; }, delegate() {

                 (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.ChangeshowMoveState(false);//当这个人物移动完成后 将状态从继续移动变为静止

                 PVEUIManager.Instance.control.AutoSetSliderZero = false;//重置这个状态


             })
            );

        return true;
    }

    /// <summary>
    /// The ammo HUD always updates, but the fire animation plays only while standing, with a
    /// separate clip for shotguns.
    /// </summary>
    public override void OnFireAmmo(int cur, int total)
    {
        PVEUIManager.Instance.OnFireAmmo(cur, total);

        if (_stateMech.CurrentState != AI_STATE.Std)
        {
            return;
        }

        if (_weaponManager.MasterWeapon._type == WeaponType.Shotgun)
        {
            AniAgent.CrossFade("Shoot.ShortGun", 0.1f, null);
        }
        else
        {
            AniAgent.CrossFade("Base.Shoot.Rifle.weapon", 0.1f, null);
        }
    }

    /// <summary>
    /// Returns to the stand FOV when stood; a sniper master weapon hides the reload indicator and
    /// either disables the default crosshair or hides all crosshairs, and other weapons swap the
    /// crosshair.
    /// </summary>
    public override void OnSwitchWeapon()
    {
        HWeapon wp0 = _weaponManager.MasterWeapon;

        if (IsStanded())
        {
            _cameraController.ChangeFOV(_cameraController.StandFOV, false);
        }

        if (wp0.IsSnipeGun())
        {
            PVEUIManager.Instance.crosshairMng.HideReloadIndicator();

            if (!IsStanded())
            {
                if (!_weaponManager.CurrentWeapon().IsSnipeGun())
                {
                    PVEUIManager.Instance.crosshairMng.SetDefaultCrossfireEnable(false);
                }
            }
            else
            {
                PVEUIManager.Instance.crosshairMng.HideAllCrosshairs();
            }


        }
        else
        {
            PVEUIManager.Instance.crosshairMng.ChangeWeaponCrosshair(wp0, IsStanded() ? false : true);
        }
    }

    /// <summary>
    /// Skipped when dead so a switch does not animate a dead player.
    /// </summary>
    public override void OnSwitchWeaponStart()
    {
        //武器替换玩家死了还会出剧情，这里做个判断
        if (!_acOwner.IsAlived)
        {
            return;
        }

        AniAgent.CrossFade("Layer1.ChangeWeapon", 0.3f, null);
        AniAgent.CrossFade("Base.Shoot.Rifle.weapon", 0.1f, null);
        _weaponManager.MasterWeapon._weaponEffect.PlayTakeUpSound();
    }

    /// <summary>
    /// WeaponChangeState 1 means the master weapon is active; any other value means the second.
    /// </summary>
    public override void OnWeaponEnabled()
    {
        HWeapon wp0;
        if (_weaponManager.WeaponChangeState == 1)
        {
            wp0 = _weaponManager.MasterWeapon;
        }
        else
        {
            wp0 = _weaponManager.SecondWeapon;
        }

        if (PVEUIManager.Instance != null)
        {
            PVEUIManager.Instance.control.OnEquipWeapon(wp0.WeaponInfo.id, wp0.CurrAmmo, wp0.CurrAmmoTotal);
        }
    }

    /// <summary>
    /// Only sniper master weapons refresh the crosshair, using the stood flag to choose the mode.
    /// </summary>
    public override void OnSwitchWeaponEnd(bool hasAmmo)
    {
        if (!_acOwner.IsAlived)
        {
            return;
        }

        if (_weaponManager.MasterWeapon.IsSnipeGun())
        {
            PVEUIManager.Instance.crosshairMng.ChangeWeaponCrosshair(_weaponManager.MasterWeapon, IsStanded() ? false : true);
        }
    }

    /// <summary>
    /// Only grenade, rocket and lightning skills produce AI events; other types do nothing here.
    /// </summary>
    public override void OnPrepareSkill(SkillType type)
    {
        switch (type)
        {
            case SkillType.Grenade:
                {
                    SendPlayerEventToAI(PlayerEvent.ThrowGrenade);
                    break;
                }
            case SkillType.RPG:
                {
                    SendPlayerEventToAI(PlayerEvent.LaunchRocket);
                    break;
                }
            case SkillType.Lightning:
                {
                    SendPlayerEventToAI(PlayerEvent.LaunchLightning);
                    break;
                }
        }
    }

    public override void OnStartFire()
    {

    }

    /// <summary>
    /// Tracks aim changes: losing aim sends AimingEnd to a controller target or hides a vehicle's
    /// HP bar; switching targets ends the old one and starts the new; aiming at the same target
    /// again sends nothing.
    /// </summary>
    public override Pawn GetCurrentAimed()
    {
        if (_weaponManager.MasterWeapon == null)
        {
            return null;
        }

        Pawn aimedPawn = _weaponManager.MasterWeapon.GetCurAimed();
        if (null == aimedPawn)
        {
            if (_target)
            {
                if (_target is ActionController)
                {
                    ActionController _ctrl = _target as ActionController;
                    if (_ctrl._aiAgent != null)
                        _ctrl._aiAgent.OnPlayerEvent(this, PlayerEvent.AimingEnd);
                }
                else
                {
                    _target.HideHPBar();
                }
            }
            _target = null;
        }
        else
        {
            if (aimedPawn != _target)
            {

                if (_target)
                {
                    if (_target is ActionController)
                    {
                        ActionController _ctrl = _target as ActionController;
                        if (_ctrl._aiAgent != null)
                            _ctrl._aiAgent.OnPlayerEvent(this, PlayerEvent.AimingEnd);
                    }
                    // On a switch the old target's HP bar is hidden whatever its type.
                    _target.HideHPBar();
                }

                _target = aimedPawn;
                _weaponManager.MasterWeapon.SetTarget(_target.gameObject);

                // Controller targets get AimingStart; a living vehicle gets its HP bar shown
                // instead.
                if (_target is ActionController)
                {
                    ActionController _ctrl = _target as ActionController;
                    if (_ctrl._aiAgent != null)
                        _ctrl._aiAgent.OnPlayerEvent(this, PlayerEvent.AimingStart);
                }
                else if (_target is VehicleController && _target.IsAlived)
                {
                    _target.ShowHPBar();
                }
            }
        }
        return aimedPawn;
    }

    /// <summary>
    /// Reloads whichever weapon WeaponChangeState marks as active.
    /// </summary>
    public override void ReloadAmmo()
    {
        if (_weaponManager.WeaponChangeState == 1)
        {
            _weaponManager.MasterWeapon.Reload();
        }
        else
        {
            _weaponManager.SecondWeapon.Reload();
        }
    }

    /// <summary>
    /// The state field is written directly before the transition request; the hit callback fires
    /// RiotAttckoffTime before the clip ends and succ at its end.
    /// </summary>
    public override void RiotAttck(Action Attckcallback, Action succ = null)
    {
        StateMech._state = AI_STATE.RiotAttck;
        StateMech.SetNextState(AI_STATE.RiotAttck, true);

        float time = AniAgent.GetPlayTimeLength("skill_02_02");
        if (Attckcallback != null)
        {
            StartCoroutine(
                AttckCallback(time - RiotAttckoffTime, delegate()
                {
                    Attckcallback();
                })
                );
        }
        if (succ != null)
        {
            StartCoroutine(AttckCallback(time, delegate()
            {
                succ();
            })
            );
        }


    }
    /// <summary>
    /// The hit callback fires 0.6 s before the grab clip ends.
    /// </summary>
    public override void StartGrab(Action Attckcallback, Action succ = null)
    {
        StateMech._state = AI_STATE.StartGrab;
        StateMech.SetNextState(AI_STATE.StartGrab, true);

        float time = AniAgent.GetPlayTimeLength("skill_02");
        if (Attckcallback != null)
        {
            StartCoroutine(
                AttckCallback(time - 0.6f, delegate()
                {
                    Attckcallback();
                })
                );
        }
        if (succ != null)
        {
            StartCoroutine(
                AttckCallback(time, delegate()
                {
                    succ();
                })
                );
        }

    }
    /// <summary>
    /// Unlike the other three, this does not write the state field directly; the callback fires 2 s
    /// before the clip ends.
    /// </summary>
    public override void StartFloat(Action Attckcallback, Action succ = null)
    {
        StateMech.SetNextState(AI_STATE.StartFloat, true);

        float time = AniAgent.GetPlayTimeLength("skill_01");
        if (Attckcallback != null)
        {
            StartCoroutine(
                AttckCallback(time - 2f, delegate()
                {
                    Attckcallback();
                })
                );
        }
        if (succ != null)
        {
            StartCoroutine(
                AttckCallback(time, delegate()
                {
                    succ();
                })
                );
        }

    }

    /// <summary>
    /// The extra time is added to the hit delay, and succ fires 0.2 s after the clip ends.
    /// </summary>
    public override void RiotAttckHead(Action Attckcallback, Action succ = null, float time = 0f)
    {
        StateMech._state = AI_STATE.RiotAttckHead;
        StateMech.SetNextState(AI_STATE.RiotAttckHead, true);
        float playtime = AniAgent.GetPlayTimeLength("skill_02_01");
        if (Attckcallback != null)
        {
            StartCoroutine(
                AttckCallback(playtime - RiotAttckHeadoffTime + time, delegate()
                {
                    Attckcallback();
                })
                );
        }
        if (succ != null)
        {
            StartCoroutine(
                AttckCallback(playtime + 0.2f, delegate()
                {
                    succ();
                })
                );
        }


    }

    /// <summary>
    /// Runs as a coroutine on this component, so it stops if the object is deactivated before the
    /// delay ends.
    /// </summary>
    IEnumerator AttckCallback(float time, Action Attckcallback)
    {
        yield return new WaitForSeconds(time);
        Attckcallback();
    }

    /// <summary>
    /// Firing needs a weapon that is not reloading and the standing fire phase; when not stood, Std
    /// is requested and a sniper stops there, while other weapons carry on and fire.
    /// </summary>
    public override void StartFire()
    {
        if (_weaponManager.MasterWeapon.IsReloading)
        {
            return;
        }

        if (_weaponManager.Phase != FirePhase.Standing)
        {
            return;
        }

        if (!IsStanded())
        {
            if (_weaponManager.MasterWeapon.IsSnipeGun())
            {
                _stateMech.SetNextState(AI_STATE.Std, false);
                return;
            }
            else
            {
                _stateMech.SetNextState(AI_STATE.Std, false);
            }
        }

        // A fire already in progress is not restarted; otherwise the task manager is told, every
        // alive pawn hears the shot and the active weapon starts.
        if (!_weaponManager.MasterWeapon.IsFiring)
        {

            TaskEventData taskData = new TaskEventData();
            taskData.victim = this;
            TaskManager.Instance.OnFire(taskData);

            List<Pawn> pawns = Pawn.AlivedPawns;
            for (int i = 0; i < pawns.Count; ++i)
            {
                pawns[i]._aiAgent.OnPlayerEvent(this, PlayerEvent.ShootingSound);
            }


            if (_weaponManager.WeaponChangeState == 1)
            {
                _weaponManager.MasterWeapon.StartFire();
            }
            else
            {
                _weaponManager.SecondWeapon.StartFire();
            }

            if (_target != null)
            {
                if (_target is ActionController && (_target as ActionController)._aiAgent != null)
                {
                    (_target as ActionController)._aiAgent.OnPlayerEvent(this, PlayerEvent.StartShootting);
                }
            }
        }
    }

    /// <summary>
    /// Shows, enables and fires the third weapon.
    /// </summary>
    public override void StartFireGrab()
    {
        if (_weaponManager != null)
        {//开启第三次射击武器模型或效果
            _weaponManager.ThirdWeapon.gameObject.SetActive(true);
            _weaponManager.ThirdWeapon.enabled = true;
            _weaponManager.ThirdWeapon.StartFire();
        }

    }

    /// <summary>
    /// Flips by the bunker side, then uses Slide_2 when the move direction matches the bunker side
    /// and Slide_1 otherwise.
    /// </summary>
    public override void BeginSlide()
    {//开启滑动动画
        if (_moveInfo.curBunker.sideType == BunkerSideType.Left)
        {
            Flip(true);
        }
        else
        {
            Flip(false);

        }
        string _slidName = "Base.Move.Slide_1";
        if (_moveInfo.MoveDirection == PVEMoveAgent.MoveDirectionType.LEFT && _moveInfo.curBunker.sideType == BunkerSideType.Left)
        {
            _slidName = "Base.Move.Slide_2";
        }
        if (_moveInfo.MoveDirection == PVEMoveAgent.MoveDirectionType.RIGHT && _moveInfo.curBunker.sideType == BunkerSideType.Right)
        {
            _slidName = "Base.Move.Slide_2";
        }
        AniAgent.CrossFade(_slidName, 0.1f, null);
    }

    public override void Flip(bool flip)
    {
        _acOwner._aniAgent.Flip(flip);

    }

    public override void Crouch()
    {
        base.Crouch();
    }

    public override void LockedByGrenade(GameObject projecile)
    {
        base.LockedByGrenade(projecile);
    }

    public override void GoRightBunker()
    {
        base.GoRightBunker();
    }

    public override void GoLeftBunker()
    {
        base.GoLeftBunker();
    }

    // PVE Lan死亡的时候是重新Reborn, 再此做一次前置动作
    public override void Reborn()
    {

       // Resets the camera and unlocks the state machine before GotoBunker0 so its state requests
       // take effect, then refills both weapons, resets ragdoll and hit points and makes the
       // player invincible.
       PVECameraController.Instance.Init(0);
        _stateMech.LockState = false;
        GotoBunker0(CurrentBunker);
        _playerEffect.PlayReborn();
        _playerEffect.PlayInvisible();
        _weaponManager.MasterWeapon.FastReload();

        if (_weaponManager.SecondWeapon != null)
        {
            _weaponManager.SecondWeapon.FastReload();
        }

        _acOwner._ragdollAgent.ResetRagdoll();
        _acOwner._aniAgent.Reable();
        _stateMech.LockState = false;
        _acOwner._hitPoint.Init(0, _acOwner.ConfigData.hp, _acOwner.ConfigData.hp, _acOwner.ConfigData.hp);
        PVEUIManager.Instance.OnPlayerHpChange(_acOwner._hitPoint.Value, _acOwner.ConfigData.hp, 0);
        _acOwner.SetInvincible(true, 3);
    }

    public override void UseSkill(SkillBase sk)
    {
        base.UseSkill(sk);
    }

    /// <summary>
    /// True only while in Move with a bunker-to-bunker move type.
    /// </summary>
    public bool IsInSwitchBunker()
    {
        if (_stateMech.CurrentState == AI_STATE.Move)
        {
            return _moveInfo.type == PVEMoveAgent.MoveType.BUNKER ? true : false;
        }

        return false;
    }

    public override bool IsStanded()
    {
        return _isStanded;
    }

    public override Bunker CurrentBunker
    {
        get { return _moveInfo.curBunker; }
    }
}
