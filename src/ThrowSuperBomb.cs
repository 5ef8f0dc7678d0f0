/*
 * Boss lob attack built on the skill routine's prepare, cast and cancel steps. Preparing, unless
 * on cooldown, starts the charge sound and pre-throw animation, builds a ball on the owner's head
 * or back if none is held, and fixes the target at the local player's bunker or else the player.
 * Casting plays the throw animation; 0.3 s later ThrowJet releases the ball on a ballistic
 * velocity, shows a short-lived range indicator and fires the ball's controller. _ball and
 * _canHurt are shared with the enemy-death handler, which destroys a still-held ball when its
 * owner dies.
 */
using System;
using Outset;
using UnityEngine;

public class ThrowSuperBomb : HSkillRoutine
{
	private GameObject _ball;

	private GameObject _rangeDrawer;

	protected BossAgent_Ball _ballball;

	protected bool _canHurt;

	private Vector3 _targetPosition;

	private bool _drawLine;

	public float lob = 1.4f;

	public override void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType)
	{
		base.InitWithData(owner, skillBase, skillPower, sType);
		_ballball = owner as BossAgent_Ball;
	}

	protected override void OnPrepare()
	{
		// Marks the ball as not yet thrown. ThrowJet clears this flag, and OnOwnerDie only acts
		// while it is set.
		_canHurt = true;
		base.OnPrepare();
	}

	public override void Awake()
	{
		base.Awake();
		// The handler is registered per instance and removed again in OnDestroy, so each routine
		// listens only while it exists.
		EventDispatcher.RegEvent("SomeEnemyDead", OnOwnerDie);
	}

	public override void OnDestroy()
	{
		EventDispatcher.UnRegEvent("SomeEnemyDead", OnOwnerDie);
		base.OnDestroy();
	}

	protected override void OnCancel()
	{
		base.OnCancel();
		CancelInvoke("ThrowJet");
		(_owner as AIBehaviorAgent).BSndEffect.StopPlayCharge();
		// Cancelling counts as a cast for cooldown purposes: the time is stamped and _inCD is set.
		_lastCastTime = Time.time;
		_inCD = true;
		if (_ball != null)
		{
			_ball.SetActive(value: false);
			UnityEngine.Object.Destroy(_ball);
			_ball = null;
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
		(_owner as AIBehaviorAgent).BSndEffect.PlayCharge();
		// _skillType 3 uses the super-grenade animation; every other type uses the plain grenade
		// one.
		if (_skillType != 3)
		{
			(_owner as AIBehaviorAgent).AniAgent.animator.Play("Base.Grenade.Pre");
		}
		else
		{
			(_owner as AIBehaviorAgent).AniAgent.animator.Play("Base.SuperGrenade.Pre");
		}
		// A ball is built only when none is held, so repeated prepares reuse the same ball.
		if (null == _ball)
		{
			_ball = GetGrenadePrefabByType();
			if (_skillType != 3)
			{
				// Type 3 rides on the back bone and the others on the head. Zeroing localPosition
				// below snaps the ball onto that bone.
				_ball.transform.parent = _owner.AcOwner._head;
			}
			else
			{
				_ball.transform.parent = _owner.AcOwner._back;
			}
			_ball.transform.localPosition = Vector3.zero;
			BallController controller = _ball.GetComponent<BallController>();
			controller.Init(_id);
			controller._damage = _damage;
			controller._damageRadius = _damageRange;
			controller._acOwner = _owner.AcOwner;
		}
		// The target is fixed here, so a player who moves during the throw delay is not tracked.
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

	public object[] OnOwnerDie(bool callBack, params object[] options)
	{
		AIAgent agent = options[0] as AIAgent;
		// The ball is killed and the skill cancelled only when this routine's own owner dies while
		// the ball is still held and unthrown.
		if (agent != null && agent == _owner && _ball != null && _canHurt)
		{
			_ball.GetComponent<BallController>().KillSelf();
			Cancel();
		}
		// The indicator is removed on every enemy death event, whoever died.
		DestoryRang(0f);
		return null;
	}

	protected override void OnFinish()
	{
		(_owner as AIBehaviorAgent).BSndEffect.StopPlayCharge();
		base.OnFinish();
	}

	protected override void OnPost()
	{
		base.OnPost();
		if (_rangeDrawer != null)
		{
			// The indicator stays for 3 more seconds after the post step.
			UnityEngine.Object.Destroy(_rangeDrawer, 3f);
		}
	}

	protected override void DoCast()
	{
		base.DoCast();
		if (_skillType != 3)
		{
			(_owner as AIBehaviorAgent).AniAgent.animator.Play("Base.Grenade.Throw");
		}
		else
		{
			(_owner as AIBehaviorAgent).AniAgent.animator.Play("Base.SuperGrenade.Throw");
		}
		_drawLine = false;
		if (_owner is AIBoss_Worm)
		{
			AIBoss_Worm worm = _owner as AIBoss_Worm;
			// When the worm is broken and this skill's id is 6037, the throw is cancelled and no
			// ball is launched.
			if (worm.HasBroken && _id == 6037)
			{
				OnCancel();
				return;
			}
		}
		// ThrowJet is invoked by name after 0.3 s, leaving time for the throw animation. OnCancel
		// cancels it using the same name.
		Invoke("ThrowJet", 0.3f);
	}

	/// <summary>
	/// Solves for a launch velocity that lands on posTo after n = lob × ceil(1/fixedDeltaTime)
	/// steps. Each step adds g·dt to velocity before moving, so displacement is n·v·dt +
	/// g·dt²·n(n+1)/2. Example: dt 0.02 and lob 1.4 give n = 70, about 1.4 s. From (0,0,0) to
	/// (0,0,14) with g (0,-9.81,0), the result is about (0, 6.97, 10).
	/// </summary>
	private Vector3 CalcVelocity(Vector3 posFrom, Vector3 posTo)
	{
		float fixedDeltaTime = Time.fixedDeltaTime;
		float stepsPerSecond = Mathf.Ceil(1f / fixedDeltaTime);
		float flightSteps = lob * stepsPerSecond;
		Vector3 gravityStep = fixedDeltaTime * fixedDeltaTime * Physics.gravity;
		Vector3 target = posTo;
		return (posFrom + (flightSteps * flightSteps + flightSteps) * gravityStep / 2f - target) * -1f / flightSteps / fixedDeltaTime;
	}

	private void ThrowJet()
	{
		if (_ball == null)
		{
			PrepareCast();
		}
		if ((_owner as AIBehaviorAgent).BSndEffect != null)
		{
			(_owner as AIBehaviorAgent).BSndEffect.PlayAttack();
		}
		_ball.transform.SetParent(null);
		// The aim point is lifted 1 unit (subtracting down adds up) and pulled 2.5 units back
		// toward the ball. Example: a ball at (0,3,0) and a target at (0,0,10) give about
		// (0,1.72,7.61).
		Vector3 velocity = CalcVelocity(_ball.transform.position, _targetPosition - Vector3.down - (_targetPosition - _ball.transform.position).normalized * 2.5f);
		Rigidbody body = _ball.GetComponent<Rigidbody>();
		body.isKinematic = false;
		body.useGravity = true;
		body.velocity = velocity;
		DrawRang();
		DestoryRang(2f);
		BallController controller = _ball.GetComponent<BallController>();
		controller.Init(_id);
		controller._damageRadius = _damageRange;
		controller.Fire(_targetPosition);
		// Clearing _ball and _canHurt lets the next prepare build a new ball and keeps a later
		// owner death from killing this one.
		_ball = null;
		_canHurt = false;
	}

	private GameObject GetGrenadePrefabByType()
	{
		GameObject result = null;
		// _skillType 2 loads Boss_Worm_attack02, 3 loads Boss_Worm_zadi, and any other value loads
		// the SuperBall item.
		result = ((_skillType != 2) ? ((_skillType != 3) ? (UnityEngine.Object.Instantiate(ResManager.GetInstance()?.Load("Item/SuperBall")) as GameObject) : (UnityEngine.Object.Instantiate(ResManager.GetInstance()?.Load("Item/Boss_Worm_zadi")) as GameObject)) : (UnityEngine.Object.Instantiate(ResManager.GetInstance()?.Load("Item/Boss_Worm_attack02")) as GameObject));
		return result;
	}

	private void DrawRang()
	{

		if (_owner.IsLocalPlayer || _owner.IsOfflinePlayer || _owner.IsClientPlayer)
		{
			_rangeDrawer = (UnityEngine.Object.Instantiate(ResManager.GetInstance()?.Load("Prefabs/ranger")) as GameObject);
		}
		else
		{
			_rangeDrawer = (UnityEngine.Object.Instantiate(ResManager.GetInstance()?.Load("Prefabs/ranger_enemy")) as GameObject);
		}
		_rangeDrawer.GetComponent<Projector>().orthographicSize = _damageRange;
		// Offsets the prefab's authored position by the locked target, so the indicator is centred
		// there.
		_rangeDrawer.transform.position += _targetPosition;
	}

	private void DestoryRang(float delaytime)
	{
		if (_rangeDrawer != null)
		{
			UnityEngine.Object.Destroy(_rangeDrawer, delaytime);
		}
	}

	public enum bombType
	{
		NONE,
		ZombieEyeGrenade,
		WormGrenade,
		WormSuperGrenade
	}
}
