/*
 * A zombie melee slap. It is usable when not in cooldown, not running, and with the target within
 * _range, where the range check applies only when _checkSkillRange is set. PrepareCast enters
 * PREPARE and plays the attack sound. Cast picks one of two attack animations and records the
 * start time. Update then, while running with a target, spawns the slap effect at two-thirds of
 * _prepareDuration and deals damage at the full duration. _hurted and _hurtEffect make each of
 * those happen once per cast.
 */
using System;
using Outset;
using UnityEngine;

public class ZombieSkill_slap : HSkillRoutine
{
    /// <summary>
    /// The int value travels to the effect inside its Init array; CalcAtkDirect never picks None.
    /// </summary>
    public enum MeleeAtkDirect:int
    {
        None = 0,
        Left = 1,
        Right = 2
    };

    public AudioClip skillSound;

    public GameObject skillPrefab;

    private float actionStartTime;

    private bool _hurted;

    private bool _hurtEffect;

    public float hurtOnDelay = 0.7f;

    public float skillSoundVolume = 1.0f;

    protected void OnDestroy()
    {
        skillSound = null;
    }

    public override void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType)
    {
        _hurted = false;
        _hurtEffect = false;
        base.InitWithData(owner, skillBase, skillPower, sType);
    }

    public override bool IsCanToggleCrouch()
    {
        return false;
    }

    public override bool CanUse()
    {
        return !_inCD && !IsRunning() && IsInSkillRange();
    }

    public override bool IsInSkillRange()
    {
        if (_checkSkillRange && _owner.Target != null)
        {
            // Squared distances are compared to avoid a square root: a range of 3 accepts a
            // squared distance of up to 9.
            return Vector3.SqrMagnitude(_owner.transform.position - _owner.Target.transform.position) <= _range * _range;
        }
        else
            return true;
    }

    protected override void PrepareCast()
    {
        // Cooldown stops only owners that are not the client player; the client player proceeds to
        // PREPARE even in cooldown.
        if (_inCD && !_owner.IsClientPlayer)
        {
            SetNextState(State.NONE);
            return;
        }
        _owner._onSkill = true;
        _startPrepareTime = Time.time;
        SetNextState(State.PREPARE);
       
        if ((_owner as AIBehaviorAgent).BSndEffect != null)
        {
            (_owner as AIBehaviorAgent).BSndEffect.PlayAttack();
        }
    }

    public override void Cast(Vector3 destPos)
    {
        base.DestPosition = destPos;
        _hurted = false;

        // Random.Range with ints excludes the upper bound, so the state name ends in 0 or 1. The
        // animation plays even when CanUse fails below.
        _owner.AniAgent.CrossFade("Base.Attack." + UnityEngine.Random.Range(0, 2),0.1f);

        if (!CanUse())
        {
            return;
        }

        // Update measures both the effect time and the hit time from this moment, so a Cast that
        // fails CanUse leaves the previous start time in place.
        actionStartTime = Time.time;

        Cast(null);
    }

    protected override void OnFinish()
    {
        base.OnFinish();
        _hurtEffect = false;
    }

    protected override void OnCancel()
    {
        base.OnCancel();
        _hurtEffect = false;

    }

    private void PlaySkillEffect()
    {
        // The object comes from the effect pool. If the prefab lacks SkillItemBase, it is returned
        // to the pool after 2 seconds and no effect fires.
        GameObject obj = PoolUtils.Spawn(skillPrefab, EPoolType.Effect);
        SkillItemBase skillItem = obj.GetComponent<SkillItemBase>();
        if (skillItem == null)
        {
            PoolUtils.Despawn(obj, 2.0f, EPoolType.Effect);
            return;
        }

        MeleeAtkDirect atkdirect = CalcAtkDirect();
       
        skillItem.Init(new object[] { _owner.AcOwner, _owner.Target, atkdirect, 0f });
        skillItem.Fire();
    }

    private MeleeAtkDirect CalcAtkDirect()
    {
        MeleeAtkDirect direct = MeleeAtkDirect.Left;
        // A roll of 0 gives Left and 1 gives Right, with equal odds.
        int directint = UnityEngine.Random.Range(0, 2);
        if (directint == 1)
        {
            direct = MeleeAtkDirect.Right;
        }

        return direct;
    }

    protected override void Update()
    {
        base.Update();

        if (!IsRunning())
        {
            return;
        }

        if(!_hurtEffect && _owner.Target != null)
        {
            // With a _prepareDuration of 0.9 s, the effect spawns 0.6 s after Cast and damage
            // lands at 0.9 s.
            if(Time.time - actionStartTime >= _prepareDuration * (2.0f/3.0f) )
            {
                _hurtEffect = true;
                PlaySkillEffect();
            }
        }

        if (!_hurted && _owner.Target != null)
        {
            if (Time.time - actionStartTime >= _prepareDuration)
            {
                // A dead target takes no damage, but the closing Cast(null) and the _hurted flag
                // still run, so the hit is not retried.
                if (_owner.Target.IsAlived)
                {
                    if ((_owner as AIBehaviorAgent).BSndEffect != null)
                    {
                        (_owner as AIBehaviorAgent).BSndEffect.PlayHit();
                    }
                    _owner.Target.OnHit(_owner.AcOwner, _damage, _owner.Target.transform.position, _owner.Target.transform.forward, BodyType.None, null, false);
                }

                Cast(null);
                _hurted = true;
            }
        }
    }
}
