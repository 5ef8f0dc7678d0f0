/*
 * Flies a projectile in a straight line from a start point to an end point while game time is
 * frozen. It moves by unscaled time, so it keeps travelling with Time.timeScale at zero. Awake
 * freezes time and hides the explosion. SetFlyTrace places the object, sets a base speed, hides
 * the aiming UI and arms the move flag. Update moves the object each frame. The flight ends when
 * the object reaches the end point or when its trigger touches a Weakness-layer collider. Either
 * way, time is restored, the stored callback runs, the UI returns, the target's ragdoll death
 * plays and the bullet visual is swapped for the explosion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FrameWork;


public class BulletFlyEffect_CameraMove : BulletFlyEffect
{
    float speed = 0;
    public float forwardOffset = 0;
    private Transform _cacheTransform;
    private Action ExcuteFunction;
    bool isMove;
    Pawn _TargetyPawn;
    /// <summary>
    /// 爆炸特效
    /// </summary>
    public GameObject Effect;
    /// <summary>
    /// 子弹特效
    /// </summary>
    public GameObject BulletGameObj;

    private float Dir;
    private float MostSpeed;



    #region 加减速

    [Header("增减速数A")]
    public float AdddSpeedFactorA = 2.0f;
    [Header("增减速数B")]
    public float AdddSpeedFactorB = 20;

    private float AddSpeed;
    [Header("旋转速度")]
    public float AdddRotationFactor = 1;
    private float _deltaTime = 0.0f;
    private float _remainTime = 0.0f;

    #endregion
   


    void Awake()
    {

        Effect.gameObject.SetActive(false);
        // Freezes game time as soon as the object exists. Movement in Update uses unscaled time,
        // so it still runs, and timeScale goes back to 1 only when the flight ends.
        Time.timeScale = 0f;
        _cacheTransform = transform;
    }

    public override void SetFlyTrace(Vector3 start, Vector3 end,Action endFuction,Pawn _pawn)
    {
        base.SetFlyTrace(start, end);


        Vector3 offset = end - start;
        Dir = offset.magnitude;
        // Base speed covers the distance in 0.3 seconds before the AddSpeed factor scales it down;
        // for example, 60 units gives 200 units per second.
        speed = Dir / 0.3f;
        MostSpeed = speed;

     

        // Update moves along this same forward axis, so the object must already face the end point
        // when this is called.
        _cacheTransform.position = start + _cacheTransform.forward * forwardOffset;
        PVEUIManager.Instance.crosshairMng.gameObject.SetActive(false);
        PVEUIManager.Instance.indicator.gameObject.SetActive(false);

        PVEUIManager.Instance.Hide();
      

        ExcuteFunction = endFuction;
        isMove = true;


        // A null pawn leaves any earlier target in place; with no target at all, no ragdoll death
        // is triggered when the flight ends.
        if (_pawn != null)
        {
            _TargetyPawn = _pawn;
        }
       
    }
    /// <summary>
    /// WaitForSeconds counts scaled time, so with timeScale at 0 this wait would not finish.
    /// </summary>
    IEnumerator ExcuteAnimation(float time, System.Action endFuction)
    {
        yield return new WaitForSeconds(time);
        if (endFuction != null)
            endFuction();
        PVEUIManager.Instance.Show();
      
    }

    void OnTriggerEnter(Collider other)
    {
      
        // Only the first Weakness contact during flight counts; isMove is cleared at once, so
        // later triggers and the arrival check in Update do nothing.
        if (other.gameObject.layer == GameLayer.Weakness && isMove)
        {
            Debug.Log("!!!!!!!!!!!!!!!!!!!T");
            isMove = false;
            // Restores the time frozen in Awake before the callback runs.
            Time.timeScale = 1f;
            if (ExcuteFunction != null)
                ExcuteFunction();
            PVEUIManager.Instance.Show();
            PVEUIManager.Instance.HideAttackControl(true);
            // Direction from the current position to the aimed end point, passed to ShowDead
            // together with this object's position.
            Vector3 offset = _end - _cacheTransform.position;
            if (_TargetyPawn != null)
            {
                 _TargetyPawn.AIAgent.AcOwner._ragdollAgent.ShowDead(null, offset, 25, (this.transform).position);
            }
         
            Effect.gameObject.SetActive(true);
            BulletGameObj.SetActive(false);


          }
        }
       


    // Update is called once per frame
    void Update()
    {



        if (isMove)
        {
            Vector3 offset = _end - _cacheTransform.position;
            _deltaTime += Time.unscaledDeltaTime;

            //控制速度模拟加速器
            AddSpeed = (float)(Mathf.Atan((_deltaTime - AdddSpeedFactorA) * AdddSpeedFactorB) / 3.16 + 0.5);
            // AddSpeed follows an arctangent curve from about 0.011 to just under 1; with A=2 and
            // B=20, it is 0.011 at 0 s, 0.5 at 2 s and 0.85 at 2.1 s, so the bullet creeps for
            // about two seconds, then surges.
            _cacheTransform.position += _cacheTransform.forward * speed * AddSpeed * Time.unscaledDeltaTime;
            // The bullet model spins around its local z axis at a rate that grows with the same
            // AddSpeed factor.
            BulletGameObj.transform.eulerAngles = BulletGameObj.transform.eulerAngles + new Vector3(0, 0, AdddRotationFactor * Time.unscaledDeltaTime * AddSpeed);

            // The arrival threshold is 1.5 frames of travel at base speed, with a floor of 1 unit;
            // for example, 200 units/s at 0.016 s gives 4.8 units, so a fast bullet cannot skip
            // past the end between frames.
            float SpeedTime = speed*Time.unscaledDeltaTime *1.5f;
            if (SpeedTime < 1)
            {
                SpeedTime = 1;
            }
                
          
            if (offset.magnitude < SpeedTime)
            {
                // Snaps exactly onto the end point before the hit handling.
                _cacheTransform.position = _end;

                
                if (isMove == true)
                {
                    isMove = false;
                    Time.timeScale = 1f;
                    if (ExcuteFunction != null)
                        ExcuteFunction();
                    PVEUIManager.Instance.Show();
                    PVEUIManager.Instance.HideAttackControl(true);
                    if (_TargetyPawn != null)
                    {
                        _TargetyPawn.AIAgent.AcOwner._ragdollAgent.ShowDead(null, offset, 25, (this.transform).position);
                    }
                   

                    Effect.gameObject.SetActive(true);
                    BulletGameObj.SetActive(false);
                }



            }
        }
    }
}
