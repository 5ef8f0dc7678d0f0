using UnityEngine;
using Outset;

/// <summary>
/// A skill a unit casts: PREPARE for _prepareDuration, CAST for _castDuration, POST for
/// _postDuration, then back to NONE; after a cast it cools down for _cdTime. Subclasses hook the
/// phases (OnPrepare, DoCast, OnPost, OnFinish, OnCancel).
/// </summary>
public class HSkillRoutine : MonoBehaviour
{
    public enum State
    {
        NONE,
        PREPARE,
        CAST,
        POST
    }

    // Phase lengths and cooldown, in seconds.
    public float _prepareDuration = 1f;
    public float _castDuration = 0f;
    public float _postDuration = 0f;
    public float _cdTime = 5f;

    // Reach of the skill and radius of its damage.
    public float _range = 10f;
    public float _damageRange = 3f;
    public bool _checkSkillRange;

    // Damage ratio some skills hand on (e.g. to armor-bursting bullets).
    public float _damageratio = 1f;

    protected AIAgent _owner;
    [HideInInspector]
    public int _id;
    [HideInInspector]
    public int _skillType;
    protected float _damage;
    protected GameObject _skillTarget;
    protected bool _inCD;
    protected float _lastCastTime;
    protected float _startPrepareTime;

    private State _state = State.NONE;
    private float _stateTime;

    // Point a ground skill is aimed at.
    public Vector3 DestPosition { get; set; }

    public virtual SkillType SType
    {
        get { return (SkillType)_skillType; }
    }

    public virtual void Awake()
    {
    }

    public virtual void OnDestroy()
    {
    }

    /// <summary>
    /// Ties the skill to its caster; skillPower is the damage, sType the skill kind.
    /// </summary>
    public virtual void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType)
    {
        _owner = owner;
        _id = skillBase != null ? skillBase.id : 0;
        _damage = skillPower;
        _skillType = sType;
        _skillTarget = null;
        _inCD = false;
        _state = State.NONE;
    }

    public bool IsRunning()
    {
        return _state != State.NONE;
    }

    public virtual bool CanUse()
    {
        return !_inCD && !IsRunning() && IsInSkillRange();
    }

    public virtual bool IsInSkillRange()
    {
        if (_checkSkillRange && _owner != null && _owner.Target != null)
        {
            return Vector3.Distance(_owner.transform.position, _owner.Target.transform.position) <= _range;
        }
        return true;
    }

    // Whether the caster may crouch or stand up while the skill runs.
    public virtual bool IsCanToggleCrouch()
    {
        return true;
    }

    /// <summary>
    /// Starts the skill at a target; while it is being prepared, casts it at once.
    /// </summary>
    public virtual void Cast(GameObject target)
    {
        if (IsRunning())
        {
            if (_state == State.PREPARE)
            {
                SetNextState(State.CAST);
            }
            return;
        }
        if (!CanUse())
        {
            return;
        }
        _skillTarget = target;
        PrepareCast();
    }

    public virtual void Cast(Vector3 destPos)
    {
        DestPosition = destPos;
        Cast((GameObject)null);
    }

    /// <summary>
    /// Stops a running skill without finishing it.
    /// </summary>
    public void Cancel()
    {
        if (!IsRunning())
        {
            return;
        }
        _state = State.NONE;
        OnCancel();
    }

    protected virtual void PrepareCast()
    {
        _startPrepareTime = Time.time;
        SetNextState(State.PREPARE);
    }

    protected void SetNextState(State state)
    {
        State old = _state;
        _state = state;
        _stateTime = Time.time;
        switch (state)
        {
            case State.PREPARE:
                OnPrepare();
                break;
            case State.CAST:
                DoCast();
                break;
            case State.POST:
                OnPost();
                break;
            case State.NONE:
                if (old != State.NONE)
                {
                    OnFinish();
                }
                break;
        }
    }

    protected virtual void OnPrepare()
    {
    }

    // The skill takes effect; the cooldown starts here.
    protected virtual void DoCast()
    {
        _lastCastTime = Time.time;
        _inCD = true;
    }

    protected virtual void OnPost()
    {
    }

    protected virtual void OnFinish()
    {
        if (_owner != null)
        {
            _owner._onSkill = false;
        }
    }

    protected virtual void OnCancel()
    {
        if (_owner != null)
        {
            _owner._onSkill = false;
        }
    }

    protected virtual void Update()
    {
        if (_inCD && Time.time - _lastCastTime >= _cdTime)
        {
            _inCD = false;
        }
        switch (_state)
        {
            case State.PREPARE:
                if (Time.time - _stateTime >= _prepareDuration)
                {
                    SetNextState(State.CAST);
                }
                break;
            case State.CAST:
                if (Time.time - _stateTime >= _castDuration)
                {
                    SetNextState(State.POST);
                }
                break;
            case State.POST:
                if (Time.time - _stateTime >= _postDuration)
                {
                    SetNextState(State.NONE);
                }
                break;
        }
    }
}
