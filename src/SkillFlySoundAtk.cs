/*
 * Ranged sound blast for a flying bot. Preparing, unless on cooldown, records the target's
 * position, shows a pooled charge effect at the skill point and places a ground range indicator at
 * that position, timed to vanish after 4 seconds. Casting plays the cast animation and hit sound.
 * After castAniSecs it instantiates the skill prefab at the skill point and fires its
 * SkillItemLineToTarget at the recorded position, where it explodes at once. OnPost removes the
 * indicator right away if it still exists.
 */
using Outset;
using UnityEngine;

public class SkillFlySoundAtk : HSkillRoutine
{
	public GameObject skillPrepareEffect;

	public GameObject skillPrefab;

	public float castAniSecs = 0.8f;

	private GameObject _rangeDrawer;

	private Vector3 _targetPosition;

	public override void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType)
	{
		base.InitWithData(owner, skillBase, skillPower, sType);
	}

	protected override void PrepareCast()
	{
		base.PrepareCast();
		if (_inCD)
		{
			SetNextState(State.NONE);
			return;
		}
		PlayPrepareEffect();
		// DrawRang must come first, because DestoryRang only schedules removal of an indicator
		// that already exists.
		DrawRang();
		DestoryRang(4f);
	}

	protected override void DoCast()
	{
		base.DoCast();
		if (_skillTarget == null)
		{
			return;
		}
		_owner.AniAgent.CrossFade("Base.UseSkill.Cast", 0.1f);
		(_owner as BotAgent_Fly).BSndEffect.PlayHit();
		// Invoke is resolved by name, so this string must match RealSkillCast exactly.
		Invoke("RealSkillCast", castAniSecs);
	}

	private Transform GetSkillStartPoint()
	{
		Transform transform = _owner.AcOwner.skillPoint;
		if (transform == null)
		{
			transform = _owner.transform;
		}
		return transform;
	}

	private void PlayPrepareEffect()
	{
		// The position is captured at prepare, so the blast lands where the target stood then.
		// It is refreshed whether or not a prepare effect is assigned.
		if (_skillTarget != null)
		{
			_targetPosition = _skillTarget.transform.position;
		}
		if (skillPrepareEffect != null)
		{
			GameObject gameObject = PoolUtils.Spawn(skillPrepareEffect, GetSkillStartPoint().position, Quaternion.identity, EPoolType.Effect);
			PoolUtils.Despawn(gameObject, _prepareDuration, EPoolType.Effect);
		}
	}

	protected override void OnPost()
	{
		base.OnPost();
		if (_rangeDrawer != null)
		{
			UnityEngine.Object.Destroy(_rangeDrawer);
		}
	}

	private void RealSkillCast()
	{
		Vector3 position = _targetPosition;
		GameObject gameObject = UnityEngine.Object.Instantiate(skillPrefab, GetSkillStartPoint().position, Quaternion.identity);
		SkillItemLineToTarget skillItemLineToTarget = gameObject.GetComponent<SkillItemLineToTarget>();
		if (skillItemLineToTarget == null)
		{
			PoolUtils.Despawn(gameObject, EPoolType.Effect);
			return;
		}
		skillItemLineToTarget.Init(_id);
		skillItemLineToTarget._acOwner = _owner.AcOwner;
		skillItemLineToTarget._damage = _damage;
		// The blast radius is fixed at 2 units here, independent of _damageRange, which only sizes
		// the indicator.
		skillItemLineToTarget._damageRadius = 2f;
		skillItemLineToTarget.Fire(position);
	}

	private void DrawRang()
	{
		if (_owner.IsLocalPlayer || _owner.IsOfflinePlayer || _owner.IsClientPlayer)
		{
			_rangeDrawer = UnityEngine.Object.Instantiate(ResManager.GetInstance()?.Load("Prefabs/ranger")) as GameObject;
		}
		else
		{
			_rangeDrawer = UnityEngine.Object.Instantiate(ResManager.GetInstance()?.Load("Prefabs/ranger_enemy")) as GameObject;
		}
		// A projector's orthographic size is half its extent, so a _damageRange of 3 draws a
		// circle 6 units wide.
		_rangeDrawer.GetComponent<Projector>().orthographicSize = _damageRange;
		// Adds the target position to the prefab's own position, so a prefab authored at (0,0.5,0)
		// sits 0.5 units above the target.
		_rangeDrawer.transform.position += _targetPosition;
	}

	private void DestoryRang(float delaytime)
	{
		if (_rangeDrawer != null)
		{
			UnityEngine.Object.Destroy(_rangeDrawer, delaytime);
		}
	}
}
