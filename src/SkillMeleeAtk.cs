/*
 * Melee skill routine. Preparing plays the owner's attack sound unless the skill is on cooldown.
 * Casting, when a target exists, spawns the pooled skillPrefab, initialises its SkillItemBase and
 * fires it at once.
 */
using System;
using Outset;
using UnityEngine;

public class SkillMeleeAtk : HSkillRoutine
{
	public GameObject skillPrefab;

	public enum MeleeAtkDirect
	{
		None,
		Left,
		Right
	}

	protected override void DoCast()
	{
		base.DoCast();
		if (_skillTarget == null)
		{
			return;
		}
		PlaySkillEffect();
	}

	protected override void PrepareCast()
	{
		base.PrepareCast();
		if (!_inCD)
		{
			(_owner as AIBehaviorAgent).BSndEffect.PlayAttack();
		}
	}

	private void PlaySkillEffect()
	{
		GameObject gameObject = PoolUtils.Spawn(skillPrefab, EPoolType.Effect);
		SkillItemBase skillItemBase = gameObject.GetComponent<SkillItemBase>();
		if (skillItemBase == null)
		{
			// A prefab without a SkillItemBase is returned to the pool after 2 seconds.
			PoolUtils.Despawn(gameObject, 2f, EPoolType.Effect);
			return;
		}
		MeleeAtkDirect direct = CalcAtkDirect();
		// The argument order (caster, target pawn, direction, float damage) is the order in which
		// the melee items' Init casts by index.
		skillItemBase.Init(_owner.AcOwner, _skillTarget.GetComponent<Pawn>(), direct, (float)_damage);
		skillItemBase.Fire();
	}

	private MeleeAtkDirect CalcAtkDirect()
	{
		MeleeAtkDirect result = MeleeAtkDirect.Left;
		// The integer Range excludes its maximum, so roll is 0 or 1 with even odds, and None is
		// never chosen.
		int roll = UnityEngine.Random.Range(0, 2);
		if (roll == 1)
		{
			result = MeleeAtkDirect.Right;
		}
		return result;
	}
}
