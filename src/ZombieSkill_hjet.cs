/*
 * Grenade throw skill that builds a jet item in the owner's left hand. Preparing, unless on
 * cooldown, creates the item if none is held and records a target: the owner's current Target,
 * else the local player's bunker, else the player. Casting plays the throw animation. After 0.3 s,
 * ThrowJet configures the GrenadeController, detaches the item, gives it a ballistic velocity and
 * fires it. Cancelling stops the pending throw, starts the cooldown and destroys a held item.
 */
using Outset;
using UnityEngine;

public class ZombieSkill_hjet : HSkillRoutine
{
	private GameObject _jet;

	private Vector3 _targetPosition;

	private bool _drawLine;

	public float lob = 1.4f;

	public override SkillType SType => SkillType.Jet;

	public override void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType)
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
		CancelInvoke("ThrowJet");
		_lastCastTime = Time.time;
		_inCD = true;
		if (_jet != null)
		{
			_jet.SetActive(value: false);
			Object.Destroy(_jet);
			_jet = null;
		}
	}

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
			_jet = (Object.Instantiate(ResManager.GetInstance()?.Load("Item/jet")) as GameObject);
			_jet.transform.SetParent(_owner.AcOwner._leftHand);
			_jet.transform.localPosition = Vector3.zero;
		}
		// The owner's own Target takes priority, and the early return skips the bunker lookup.
		if (_owner.Target != null)
		{
			_targetPosition = _owner.Target.transform.position;
			return;
		}
		Bunker currentBunker = (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer).CurrentBunker;
		if (currentBunker == null)
		{
			_targetPosition = ActorManager.Instance.LocalPlayer.transform.position;
		}
		else
		{
			_targetPosition = currentBunker.gameObject.transform.position;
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
		if (_jet == null)
		{
			PrepareCast();
		}
		GrenadeController grenade = _jet.GetComponent<GrenadeController>();
		if ((_owner as AIBehaviorAgent).BSndEffect != null)
		{
			(_owner as AIBehaviorAgent).BSndEffect.PlayHit();
		}
		grenade.Init(_id);
		grenade._damage = _damage;
		grenade._damageRadius = _damageRange;
		_jet.transform.SetParent(null);
		// A current skill target overrides the prepared position, so the throw aims where that
		// target stands at release.
		_targetPosition = ((_skillTarget == null) ? _targetPosition : _skillTarget.transform.position);
		float fixedDeltaTime = Time.fixedDeltaTime;
		float stepsPerSecond = Mathf.Ceil(1f / fixedDeltaTime);
		float flightSteps = lob * stepsPerSecond;
		Vector3 gravityStep = fixedDeltaTime * fixedDeltaTime * Physics.gravity;
		Vector3 target = _targetPosition;
		// Lob formula: n = lob × ceil(1/dt) steps, v = (target − p − g·dt²·n(n+1)/2)/(n·dt). With
		// dt 0.02 and lob 1.4 the item lands after 70 steps, about 1.4 s, aimed straight at the
		// target with no offset.
		Vector3 velocity = (_jet.transform.position + (flightSteps * flightSteps + flightSteps) * gravityStep / 2f - target) * -1f / flightSteps / fixedDeltaTime;
		Rigidbody body = _jet.GetComponent<Rigidbody>();
		body.isKinematic = false;
		body.useGravity = true;
		body.velocity = velocity;
		_drawLine = true;
		grenade._rangDrawer = null;
		grenade._acOwner = _owner.AcOwner;
		grenade.Fire(_targetPosition);
		// Releasing the reference makes the next PrepareCast build a fresh item.
		_jet = null;
	}
}
