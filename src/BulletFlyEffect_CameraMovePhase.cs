/*
 * Plays a close-up flight of the player's shot toward a target in phases, timed by real time so it
 * runs whatever Time.timeScale is. Awake creates the audio sources and hides the bot panels under
 * the UI manager. Outside level 100001 it also freezes time, then starts the flight sound and
 * reads the player's primary weapon. SetFlyTrace scales the first-phase distance to the shot
 * length, derives the top speed, hides the aiming UI and shows the bullet model that matches the
 * weapon. Update moves at a constant speed first, then ramps up to top speed. On arrival it slows
 * time, runs the callback, resolves the target's death or explosion and turns the animator's
 * object toward the target; ReTime restores normal time later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FrameWork;
public class BulletFlyEffect_CameraMovePhase : BulletFlyEffect
{


    float speed = 0;
    private Transform _cacheTransform;
    private Action ExcuteFunction;
    bool isMove;
    Pawn _TargetyPawn;
    /// <summary>
    /// 爆炸特效
    /// </summary>
    public GameObject Effect;


    /// <summary>
    /// 爆炸爆炸效
    /// </summary>
    public GameObject ExplodeEffect;
    /// <summary>
    /// 子弹特效
    /// </summary>
    public GameObject BulletGameObj;
    /// <summary>
    /// 子弹特效陆
    /// </summary>
    public GameObject BulletLuGameObj;
    /// <summary>
    /// 子弹特效度
    /// </summary>
    public GameObject BulletDuGameObj;

    /// <summary>
    /// 动画
    /// </summary>
    public Animator _Animator;

    public SpeedLIne SpeedLine;

    private float Dir;
    private float MostSpeed;



    #region 加减速
    [Header("jian su bei lv")]
    /// <summary>
    /// 减速倍率
    /// </summary>
    public float DecelerationRate;
    [Header("dong hua jian su bei lv")]
    /// <summary>
    /// 动画减速倍率
    /// </summary>
    public float AniDecelerationRate;
    [Tooltip("yi jie duan bian su ju li")]
    /// <summary>
    /// 第一阶段加速距离
    /// </summary>
    public float FirstChangeSpeedDistance = 10;
    [Tooltip("er jie duan bian su ju li")]
    /// <summary>
    /// 第二阶段加速距离
    /// </summary>
    public float SecondChangeSpeedDistance = 10;

    [Tooltip("jiao xue guan er jie duan bian su ju li")]
    /// <summary>
    /// 教学关第二阶段加速距离
    /// </summary>
    public float TutorialSecondChangeSpeedDistance = 15;

    /// <summary>
    /// 标尺值
    /// </summary>
    [Tooltip("biao zhun zhi")]
    public float StandardDistance = 300;

    private float AddSpeed;
    [Tooltip("旋转速度")]
    public float AdddRotationFactor = 1;
    private float _deltaTime = 0.0f;
    private float _remainTime = 0.0f;
    [Tooltip("qian qi shi jian")]
    public float _BeTime = 1;
    [Tooltip("zhong qi shi jian")]
    public float _BeMiTime = 1;
    //加速界面
    private BotPanel[] BotPanels;
    /// <summary>
    /// Real-time stamp of the last processed frame; the gap to now is the movement step.
    /// </summary>
    private float curtime;
    private float ForTime;
    private float startTime;
    private Vector3 EffectPostion;
    /// <summary>
    /// Set in SetFlyTrace and cleared by PlayAudioAddSpeed, so the speed-up clip plays at most once
    /// per flight.
    /// </summary>
    private bool IsPlay;
    /// <summary>
    /// Set on arrival; while true, Update turns the animator's object toward the target, and
    /// LookAtTarget clears it once aligned.
    /// </summary>
    private bool IsMoveCamera;
    /// <summary>
    /// Slot 0 carries the whoosh and then the hit sound, slot 1 the full-flight clip and slot 2 the
    /// speed-up clip.
    /// </summary>
    private AudioSource[] _audioSource = new AudioSource[5];
    private WeaponData PlayerMaterWeaponData;


    #endregion
    /// <summary>
    /// 飞行音效（全程播放）
    /// </summary>
    [Tooltip("全程播放")]
    public AudioClip Closeup_01;
    /// <summary>
    /// 风切（加速音效）
    /// </summary>
    [Tooltip("风切（刷刷声）")]
    public AudioClip Closeup_02;
    /// <summary>
    /// 加速播放 
    /// </summary>
    [Tooltip("加速播放 ")]
    public AudioClip Closeup_03;
    /// <summary>
    /// 命中敌人 
    /// </summary>
    [Tooltip("命中敌人 ")]
    public AudioClip Closeup_04;
    /// <summary>
    /// 命中敌人2 
    /// </summary>
    [Tooltip("命中敌人2 ")]
    public AudioClip Closeup_05;
    //暂停
    bool Out;
   


    /// <summary>
    /// Allows the second-phase speed ramp; cleared on arrival.
    /// </summary>
    bool IsCSpeed = true;

    void Awake()
    {
        for (int i = 0; i < _audioSource.Length; i++)
        {
            // One AudioSource per slot on this object, so several clips can overlap.
            _audioSource[i] = this.gameObject.AddComponent<AudioSource>();
        }

        // Hides every BotPanel under the UI manager for the duration of the flight.
        BotPanels = PVEUIManager.Instance.gameObject.GetComponentsInChildren<BotPanel>();
        if (BotPanels != null && BotPanels.Length > 0)
        {
            for (int i = 0; i < BotPanels.Length; i++)
            {
                BotPanels[i].gameObject.SetActive(false);
            }
        }

        Effect.gameObject.SetActive(false);
        ExplodeEffect.gameObject.SetActive(false);
       
        // In level 100001 normal time keeps running; elsewhere time freezes and the flight relies
        // only on real time.
        if (SectionManager.Instance.CurLevelId != 100001)
        {
            Time.timeScale = 0f;
        }
        _cacheTransform = transform;
        PlayAudioBGM();
        // Level music stops here; on arrival, the stage music is started again.
        PVELevelManager.Instance.StopBgMusic();

        // Read once; it decides which bullet model SetFlyTrace shows and Update spins, and a null
        // result falls back to the default model.
        PlayerMaterWeaponData = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        BulletGameObj.SetActive(false);
        BulletDuGameObj.SetActive(false);
        BulletLuGameObj.SetActive(false);
    }

    public override void SetFlyTrace(Vector3 start, Vector3 end, Action endFuction, Pawn _pawn)
    {

        base.SetFlyTrace(start, end);
        
     
        // The level manager's flag stays set until ReTime clears it after arrival.
        PVELevelManager.Instance.IsBulletFlyTime = true;
        // Hit effects are placed at the aimed end point, not where the bullet stops.
        EffectPostion = end;
        IsPlay = true;

        Vector3 offset = end - start;
      
        float factor = FirstChangeSpeedDistance / StandardDistance;
        // For example, 10 out of a standard 300 on a 90-unit shot gives a first stretch of 3
        // units.
        FirstChangeSpeedDistance = offset.magnitude * factor;
        // 教学关使用教学关第二阶段变速距离
        if (SectionManager.Instance.CurLevelId == 100001)
        {
            SecondChangeSpeedDistance = TutorialSecondChangeSpeedDistance;
        }


        Dir = offset.magnitude;

        // For example, a 90-unit shot with _BeMiTime 1 gives a top speed of 90 units per second.
        MostSpeed = offset.magnitude / _BeMiTime;



        // Drops the roll so the object keeps its pitch and yaw; movement runs along its forward
        // axis, which must face the end point.
        _cacheTransform.eulerAngles = new Vector3(_cacheTransform.eulerAngles.x, _cacheTransform.eulerAngles.y, 0);
        PVEUIManager.Instance.crosshairMng.gameObject.SetActive(false);
        PVEUIManager.Instance.indicator.gameObject.SetActive(false);
        PVEUIManager.Instance.HideAttackControl(true);
        PVEUIManager.Instance.ShootEffectImage.SetActive(true);
        ExcuteFunction = endFuction;
        isMove = true;
        if (_pawn != null)
        {
            _TargetyPawn = _pawn;
        }
        PlayAudioFly();

        // Update measures each real-time step from curtime.
        ForTime = startTime = curtime = Time.realtimeSinceStartup;
        // Rocket launchers pick one of two rocket models by bullet type, and other weapons show
        // the default bullet; Update repeats the same test to spin the model that is shown.
        if (PlayerMaterWeaponData != null && PlayerMaterWeaponData.weaponInfo.type == (int)WeaponSlotType.RocketGun)
        {
            if (PlayerMaterWeaponData._BulletType == BulletType.Warhead)
            {
                BulletDuGameObj.SetActive(true);
            }
            else
            {
                BulletLuGameObj.SetActive(true);
            }
        }
        else
        {
            BulletGameObj.SetActive(true);
        }
       
     
    }
    IEnumerator ExcuteAnimation(float time, System.Action endFuction)
    {
        yield return new WaitForSeconds(time);
        if (endFuction != null)
            endFuction();
        PVEUIManager.Instance.Show();
      

    }
    void Update()
    {

        // Out is set while the application is paused, which skips the whole update.
        if (Out == false)
        {
            // Steps of 0.0001 s or less leave curtime unchanged, so they add up into the next step
            // instead of being lost.
            float AddTime = Time.realtimeSinceStartup - curtime;
            if (AddTime>0.0001f)
            {
            
               curtime = Time.realtimeSinceStartup;
                if (isMove)
                {


                    Vector3 offset = _end - _cacheTransform.position;
                

                    // In phase one, speed is set so the stretch takes _BeTime seconds; for
                    // example, 3 units with _BeTime 1 moves at 3 units per second.
                    if ((_cacheTransform.position - _start).magnitude < FirstChangeSpeedDistance)
                    {
                        speed = FirstChangeSpeedDistance / _BeTime;
                         
                        _cacheTransform.position += _cacheTransform.forward * speed * AddTime;
                    }
                    else
                    {
                        if (IsCSpeed)
                        {
                            // In phase two, each processed frame adds a tenth of MostSpeed; for
                            // example, from 3 toward 90 it climbs 12, 21 and so on, then holds at
                            // 90 once reached, whatever the frame length.
                            if (speed < MostSpeed)
                            {
                                speed += MostSpeed / 10;

                            }
                            else
                            {
                                speed = MostSpeed;
                            }
                        }
                       
               

                         _cacheTransform.position += _cacheTransform.forward * speed * AddTime;
                    }
                    if (PlayerMaterWeaponData != null && PlayerMaterWeaponData.weaponInfo.type == (int)WeaponSlotType.RocketGun)
                    {
                        if (PlayerMaterWeaponData._BulletType == BulletType.Warhead)
                        {
                            // The spin uses unscaledDeltaTime, not the real-time step that drives
                            // the movement.
                            BulletDuGameObj.transform.eulerAngles = BulletDuGameObj.transform.eulerAngles + new Vector3(0, 0, AdddRotationFactor * Time.unscaledDeltaTime);

                        }
                        else
                        {
                            BulletLuGameObj.SetActive(true);
                        }
                    }
                    else
                    {
                        BulletGameObj.transform.eulerAngles = BulletGameObj.transform.eulerAngles + new Vector3(0, 0, AdddRotationFactor * Time.unscaledDeltaTime);
                    }
        

                    // offset was measured before this frame's move, and the bullet is not snapped
                    // to the end; for example, a top speed of 90 and a 0.02 s step ends the flight
                    // within 2.7 units.
                    if (offset.magnitude < MostSpeed * AddTime* 1.5f)
                    {
                        IsCSpeed = false;
                        IsMoveCamera = true;
                        // Disabling the animator lets the script rotate its object freely toward
                        // the target.
                        _Animator.enabled = false;
                        // Invoke counts scaled time, so at timeScale 0.3 the 0.5 s delay lasts
                        // about 1.7 real seconds of slow motion.
                        Invoke("ReTime", 0.5f);
                        isMove = false;
                        Time.timeScale = 0.3f;
                        if (ExcuteFunction != null)
                            ExcuteFunction();
                        PVELevelManager.Instance.PlayBackGround(SectionManager.Instance.stageLevel.music);
                        PVEUIManager.Instance.Show();
                        PVEUIManager.Instance.HideAttackControl(true);
                        PVEUIManager.Instance.ShootEffectImage.SetActive(false);

                        // Bomb pawns and UAVs get the explosion effect and the second hit sound
                        // instead of a death state.
                        if(_TargetyPawn is BombPawnCtrl || (_TargetyPawn != null && _TargetyPawn.Type == SPawnType.UAV))
                        {
                            PlayAudioHit02();
                            ExplodeEffect.gameObject.SetActive(true);
                            Effect.gameObject.SetActive(false);

                        }
                        else if (_TargetyPawn != null)
                        {
                            //机械兽没有头部和四肢的判断
                            if (_TargetyPawn.AIAgent._hasDeadAni)
                            {
                                if (_TargetyPawn.AIAgent is BotAgent)
                                {
                                  
                                    if ((_TargetyPawn.AIAgent as BotAgent).IsHeadshot)
                                    {
                                   
                                        (_TargetyPawn._aiAgent as BotAgent).StateMech.SetNextState(AI_STATE.HeadDead);
                                    }
                                    else if ((_TargetyPawn.AIAgent as BotAgent).IsLimbashot)
                                    {
                                  
                                        (_TargetyPawn._aiAgent as BotAgent).StateMech.SetNextState(AI_STATE.LLegDead);
                                    }
                                    else if ((_TargetyPawn.AIAgent as BotAgent).IsChestshot)
                                    {
                                   
                                        (_TargetyPawn._aiAgent as BotAgent).StateMech.SetNextState(AI_STATE.ChestDead);
                                    }
                                    else
                                    {
                          
                                        (_TargetyPawn._aiAgent as BotAgent).StateMech.SetNextState(AI_STATE.Dead);
                                    }

                                }
                                else if (_TargetyPawn.AIAgent is MeleeAgent)
                                {
                             
                                    if ((_TargetyPawn.AIAgent as MeleeAgent).IsHeadshot)
                                    {
                               
                                        (_TargetyPawn._aiAgent as MeleeAgent).StateMech.SetNextState(AI_STATE.HeadDead);
                                    }
                                    else if ((_TargetyPawn.AIAgent as MeleeAgent).IsLimbashot)
                                    {
                                 
                                        (_TargetyPawn._aiAgent as MeleeAgent).StateMech.SetNextState(AI_STATE.LLegDead);
                                    }
                                    else if ((_TargetyPawn.AIAgent as MeleeAgent).IsChestshot)
                                    {
                                 
                                        (_TargetyPawn._aiAgent as MeleeAgent).StateMech.SetNextState(AI_STATE.ChestDead);
                                    }
                                    else
                                    {
                  
                                        (_TargetyPawn._aiAgent as MeleeAgent).StateMech.SetNextState(AI_STATE.Dead);
                                    }
                        

                                }
                                else if(_TargetyPawn.AIAgent.AcOwner != null)
                                {

                                    _TargetyPawn.AIAgent.AcOwner._ragdollAgent.ShowDead(null, offset, 25, (this.transform).position);
                                }
                            }
                            else if(_TargetyPawn.AIAgent.AcOwner != null)
                            {
                                _TargetyPawn.AIAgent.AcOwner._ragdollAgent.ShowDead(null, offset, 25, (this.transform).position);
                            }

                            // The hit effect is moved to the aimed end point after being
                            // activated.
                            Effect.gameObject.SetActive(true);
                            Effect.transform.position = EffectPostion;

                            PlayAudioHit01();

                          


                        }
                        else
                        {
                            // With no target, only the effect and the sound play, at the end
                            // point.
                            Effect.transform.position = EffectPostion;
                            PlayAudioHit01();
                            Effect.gameObject.SetActive(true);


                        }

                        // All three models are hidden, whichever one was shown.
                        BulletGameObj.SetActive(false);
                        BulletDuGameObj.SetActive(false);
                        BulletLuGameObj.SetActive(false);

                    }



                }

                if (IsMoveCamera == true && _TargetyPawn!=null)
                {
                
                    // Runs on every processed frame after arrival, with 3 as the slerp rate, until
                    // LookAtTarget reports alignment.
                    LookAtTarget(GetLookAtTargetEuler(_Animator.gameObject.transform, _TargetyPawn.HitTransform.position), 3f);
                }
            }
        

        }
        
       



    }
    /// <summary>
    /// 摄像机视角计算方向
    /// </summary>
    /// <param name="self"></param>
    /// <param name="targetPoint"></param>
    /// <returns></returns>
    private Quaternion GetLookAtTargetEuler(Transform self, Vector3 targetPoint)
    {
        // The rotation faces from the given transform toward the point.
        Vector3 forward = targetPoint - self.position;
        Quaternion targetRot = Quaternion.LookRotation(forward);
        return targetRot;
    }
    /// <summary>
    /// 转动角度计算方向
    /// </summary>
    /// <param name="target"></param>
    /// <param name="speed"></param>
    /// <returns></returns>
    bool LookAtTarget(Quaternion target, float speed)
    {
        Vector3 NVector3 = target.eulerAngles;
        Vector3 CVector3 = _Animator.gameObject.transform.rotation.eulerAngles;
        if ((NVector3 - CVector3).magnitude > 0.0001f)
        {
            // Each call covers a fraction unscaledDeltaTime×speed of the remaining turn, about 5%
            // at 0.016 s and rate 3, so the turn eases in; it finishes once the Euler angles
            // differ by under 0.0001.
            _Animator.gameObject.transform.rotation = Quaternion.Slerp(_Animator.gameObject.transform.rotation, target, Time.unscaledDeltaTime * speed);
            return false;
        }
        else
        {
            IsMoveCamera = false;
            return true;
        }
    }

    void ReTime()
    {
        // Restores normal time and clears the level manager's bullet-flight flag set in
        // SetFlyTrace.
        Time.timeScale = 1f;
        PVELevelManager.Instance.IsBulletFlyTime = false;
    }

    #region 音效处理

    /// <summary>
    /// 播放飞行全程音效
    /// </summary>
    void PlayAudioBGM()
    {

        // Plays only when a clip is assigned and UI audio is enabled; it uses slot 1 so the hit
        // sounds can stop it.
        if (Closeup_01 != null && UIAudioManager.Instance.BeEnabled)
        {

            _audioSource[1].clip = Closeup_01;
            _audioSource[1].loop = false;
            _audioSource[1].Play();
        }
    }
    /// <summary>
    /// 投射飞行音效
    /// </summary>
    void PlayAudioFly()
    {
        // Slot 0 is taken over later by the hit sound.
        if (Closeup_02 != null && UIAudioManager.Instance.BeEnabled)
        {
            _audioSource[0].clip = Closeup_02;
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }
    }
    /// <summary>
    /// 播放加速音效
    /// </summary>
    void PlayAudioAddSpeed()
    {
        if (Closeup_03 != null && IsPlay && UIAudioManager.Instance.BeEnabled)
        {
            IsPlay = false;
            _audioSource[2].clip = Closeup_03;
            _audioSource[2].loop = false;
            _audioSource[2].Play();
        }
    }
    /// <summary>
    /// 播放命中音效01
    /// </summary>
    void PlayAudioHit01()
    {
        if (Closeup_04 != null && UIAudioManager.Instance.BeEnabled)
        {
            // Stops the full-flight and speed-up clips, then reuses slot 0 for the hit.
            _audioSource[1].Stop();
            _audioSource[2].Stop();
            _audioSource[0].clip = Closeup_04;
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }
    }
    /// <summary>
    /// 播放命中音效02
    /// </summary>
    void PlayAudioHit02()
    {
        if (Closeup_05 != null && UIAudioManager.Instance.BeEnabled)
        {
            _audioSource[1].Stop();
            _audioSource[2].Stop();
            _audioSource[0].clip = Closeup_05;
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }
    }
    #endregion
    //移动端插页暂停
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == false)
        {
            // Resetting curtime on resume keeps the paused span from being applied as one huge
            // movement step.
            Out = false;
            curtime = Time.realtimeSinceStartup;
            _Animator.StopPlayback();
        }
        else
        {
            Out = true;
         
            // Puts the animator into playback mode while paused; StopPlayback above returns it to
            // normal.
            _Animator.StartPlayback();
        }

    }
}
