/*
 * Melee bite item. When fired it hits its target once with the configured damage, plays its
 * particle effect if the target is the local player, and plays the caster's hit sound.
 */
using Outset;
using UnityEngine;

public class SkillItemMeleeAtkDogBite : SkillItemBase
{
	public ParticleSystem particleEffect;

	private SkillMeleeAtk.MeleeAtkDirect _direct;

	private float _skillDamage;

	public override void Init(params object[] options)
	{
		base.Init(options);
		// Options are read by position: caster Pawn, target Pawn, MeleeAtkDirect, float damage.
		// Fewer than four entries, or other types, throw.
		_skillCaster = (Pawn)options[0];
		_skillTarget = (Pawn)options[1];
		_direct = (SkillMeleeAtk.MeleeAtkDirect)options[2];
		_skillDamage = (float)options[3];
		Transform transform = null;
		// Parenting to a null transform moves the item to the scene root.
		base.transform.SetParent(transform, worldPositionStays: false);
	}

	public override void Fire()
	{
		base.Fire();
		(_skillCaster.AIAgent as AIBehaviorAgent).BSndEffect.PlayHit();
	}

	protected override void TakeDamage()
	{
		// No hit is applied for a missing target or for damage at or below float.Epsilon.
		if (_skillTarget == null || _skillDamage <= float.Epsilon)
		{
			return;
		}
		// The hit direction points from this item toward the target.
		_skillTarget.OnHit(_skillCaster, _skillDamage, _skillTarget.transform.position, _skillTarget.transform.position - base.transform.position, BodyType.Chest);
	}

	protected override void PlaySkillItemEffect()
	{
		if (particleEffect != null)
		{
			particleEffect.Play();
		}
	}
}
