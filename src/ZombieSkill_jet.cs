/*
 * A zombie ranged skill that lobs a grenade-like jet at a target. PrepareCast spawns the model on
 * the owner's head, unless the skill is in cooldown, and fixes the target position. DoCast plays
 * the throw animation and schedules ThrowJet after 0.3 seconds. ThrowJet detaches the model,
 * computes a launch velocity that reaches the target after lob seconds under gravity, and hands it
 * to GrenadeController. Cancelling stops a pending throw, starts cooldown and destroys an unthrown
 * model.
 */
using Outset;
using UnityEngine;

public class ZombieSkill_jet : HSkillRoutine {

    /// <summary>
    /// If true, throws small jets instead of jets.
    /// </summary>
    public bool _beSmallJet;

    /// <summary>
    /// The model held on the owner's head from PrepareCast until ThrowJet releases it; null
    /// otherwise.
    /// </summary>
    private GameObject _jet;

    private Vector3 _targetPosition;

    private bool _drawLine;

    public override SkillType SType
    {
        get
        {
            return SkillType.Jet;
        }
    }

    /// <summary>
    /// The distance to lob in seconds ahead of where the target will be when it was requested.
    /// </summary>
    public float lob = 1.4f;

    public override void InitWithData(Outset.AIAgent owner, Outset.SkillBase skillBase, float skillPower, int sType)
    {
        base.InitWithData(owner, skillBase, skillPower, sType);
    }

    protected override void OnPrepare()
    {
        base.OnPrepare();
    }

    protected override void OnCancel()
    {
        base.OnCancel();
        // A throw still waiting on its delay is dropped along with the skill.
        CancelInvoke("ThrowJet");
        // A cancel counts as a cast for cooldown: the time is recorded and _inCD is set, so a
        // following PrepareCast returns to State.NONE while _inCD stays true.
        _lastCastTime = Time.time;
        _inCD = true;

        if (_jet != null)
        {
            // The model is deactivated first because Unity's Destroy takes effect only at the end
            // of the frame.
            _jet.SetActive(false);
            Destroy(_jet);
            _jet = null;
        }
    }

    /// <summary>
    /// Trace jet.
    /// </summary>
    protected override void PrepareCast()
    {
        base.PrepareCast();

        if (_inCD)
        {
            SetNextState(State.NONE);
            return;
        }

        if (null == _jet)
        {
            // 实例化手榴弹模型
            if (_beSmallJet)
            {
                _jet = Instantiate(ResManager.GetInstance().Load("Item/smallJet", false)) as GameObject;
            }
            else
            {
                _jet = Instantiate(ResManager.GetInstance().Load("Item/jet", false)) as GameObject;
            }
            
            _jet.transform.SetParent(_owner.AcOwner._head);
            _jet.transform.localPosition = Vector3.zero;
        }

        // Without a target, the jet aims at the local player's current bunker, or at the player
        // when the player is in no bunker.
        if (_owner.Target != null)
        {
            _targetPosition = _owner.Target.transform.position;
        }
        else
        {
            AIPlayer aiplayer = Outset.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer;
            Bunker bunker = aiplayer.CurrentBunker;
            if (bunker == null)
            {
                _targetPosition = Outset.ActorManager.Instance.LocalPlayer.transform.position;
            }
            else
            {
                _targetPosition = bunker.gameObject.transform.position;
            }
        }
    }

    protected override void OnFinish()
    {
        base.OnFinish();
    }

    protected override void DoCast()
    {
        base.DoCast();

        (_owner as AIBehaviorAgent).AniAgent.animator.Play("Base.Grenade_Throw");

        _drawLine = false;

        Invoke("ThrowJet", 0.3f);
    }

    private void ThrowJet()
    {
        // If no model is held, such as after a cancel, PrepareCast is run again to create the
        // model and pick a target.
        if (null == _jet)
        {
            PrepareCast();
        }

        GrenadeController gc = _jet.GetComponent<GrenadeController>();

        gc.Init(_id);
        gc._damage = _damage;
        gc._damageRadius = _damageRange;

        _jet.transform.SetParent(null);

        if ((_owner as AIBehaviorAgent).BSndEffect != null)
        {
            (_owner as AIBehaviorAgent).BSndEffect.PlayAttack();
        }

        // A skill target set on the routine takes priority over the position captured during
        // preparation.
        _targetPosition = _skillTarget == null ? _targetPosition : _skillTarget.transform.position;

        var p = _targetPosition;

        // The launch math works in physics steps: t is the fixed step, and gravity becomes a
        // per-step displacement g·t².
        float t = Time.fixedDeltaTime;

        var predictiveTime = lob; // Time into the future to predict the target's position.
        var gravity = t * t * Physics.gravity;
        var frames = Mathf.Ceil(1f/t);
        var _position = _jet.transform.position;
        // frames is steps per second times lob; with a 0.02 s step, that is 50 × 1.4 = 70 steps of
        // flight.
        frames *= predictiveTime;
        // Rearranged, this is (target − start − (n²+n)/2·g·t²) / (n·t): the offset to the target
        // minus the accumulated gravity drop, divided by flight time. Because g points down, the
        // result gains upward speed.
        var velocity = (_position + (frames*frames + frames)  * gravity / 2 - p) * -1f / frames / t;

        var rigidBody = _jet.GetComponent<Rigidbody>();
        // The rigidbody is switched to non-kinematic with gravity so that the physics engine
        // carries the assigned velocity.
        rigidBody.isKinematic = false;
        rigidBody.useGravity = true;

        rigidBody.velocity = velocity;
        _drawLine = true;

        gc._rangDrawer = null;
        gc._acOwner = _owner.AcOwner;
        gc.Fire(_targetPosition);

        // Released so that a later cancel won't destroy the thrown object and the next cast
        // creates a new model.
        _jet = null;
    }
}
