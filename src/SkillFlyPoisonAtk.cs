/*
 * Ranged poison attack for a flying bot, run through the skill routine's prepare and cast steps.
 * Preparing, unless on cooldown, fixes a launch point just off the skill point toward the target
 * and shows a pooled charge effect there. Casting plays the cast animation and attack sound. After
 * castAniSecs it spawns the pooled skill prefab at that same launch point and fires its line-move
 * controller at the target. The launch point is shared state, so PrepareCast must run before the
 * delayed RealSkillCast.
 */
using Outset;
using UnityEngine;

public class SkillFlyPoisonAtk : HSkillRoutine
{
	public GameObject skillPrepareEffect;

	public GameObject skillPrefab;

	public float castAniSecs = 0.8f;

	private GameObject _rangeDrawer;

	private Vector3 _startPoint = Vector3.zero;

	private Vector3 _targetPosition;

	public override void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType)
	{
		base.InitWithData(owner, skillBase, skillPower, sType);
	}

	protected override void PrepareCast()
	{
		base.PrepareCast();
		// On cooldown the routine is sent back to NONE, and no launch point or effect is produced.
		if (_inCD)
		{
			SetNextState(State.NONE);
		}
		else
		{
			PlayPrepareEffect();
		}
	}

	protected override void DoCast()
	{
		base.DoCast();
		if (_skillTarget == null)
		{
			return;
		}
		_owner.AniAgent.CrossFade("Base.UseSkill.Cast", 0.1f);
		(_owner as BotAgent_Fly).BSndEffect.PlayAttack();
		// Unity's Invoke finds the method by its name string, so renaming RealSkillCast would
		// silently stop the projectile from firing.
		Invoke("RealSkillCast", castAniSecs);
	}

	private Transform GetSkillStartPoint()
	{
		// Falls back to the owner's own transform when the actor has no dedicated skill point.
		Transform transform = _owner.AcOwner.skillPoint;
		if (transform == null)
		{
			transform = _owner.transform;
		}
		return transform;
	}

	private void PlayPrepareEffect()
	{
		Vector3 position = GetSkillStartPoint().position;
		if (_skillTarget != null)
		{
			_targetPosition = _skillTarget.transform.position;
		}
		else
		{
			_targetPosition = ActorManager.Instance.LocalPlayer.transform.position;
		}
		// Example: a skill point at (0,2,0) and a target at (0,2,10) give a launch point of
		// (0,2,0.1), 0.1 units toward the target.
		position += (_targetPosition - position).normalized * 0.1f;
		// _startPoint is set whether or not a prepare effect is assigned.
		_startPoint = position;
		if (skillPrepareEffect != null)
		{
			GameObject gameObject = PoolUtils.Spawn(skillPrepareEffect, _startPoint, Quaternion.identity, EPoolType.Effect);
			PoolUtils.Despawn(gameObject, _prepareDuration, EPoolType.Effect);
		}
	}

	protected override void OnFinish()
	{
		base.OnFinish();
		if (_rangeDrawer != null)
		{
			UnityEngine.Object.Destroy(_rangeDrawer);
		}
	}

	private void DrawRanger()
	{
		if (_owner.IsLocalPlayer || _owner.IsOfflinePlayer || _owner.IsClientPlayer)
		{
			_rangeDrawer = UnityEngine.Object.Instantiate(ResManager.GetInstance()?.Load("Prefabs/ranger")) as GameObject;
		}
		else
		{
			_rangeDrawer = UnityEngine.Object.Instantiate(ResManager.GetInstance()?.Load("Prefabs/ranger_enemy")) as GameObject;
		}
		_rangeDrawer.GetComponent<Projector>().orthographicSize = _damageRange;
		_rangeDrawer.transform.position += _targetPosition;
	}

	private void RealSkillCast()
	{
		GameObject gameObject = PoolUtils.Spawn(skillPrefab, _startPoint, Quaternion.identity, EPoolType.Effect);
		LineMoveToAtkController component = gameObject.GetComponent<LineMoveToAtkController>();
		if (component == null)
		{
			PoolUtils.Despawn(gameObject, EPoolType.Effect);
			return;
		}
		component.Init(_owner.AcOwner, _skillTarget.GetComponent<Pawn>(), _startPoint, _damageRange, (float)_damage);
		component.Fire();
	}
}
