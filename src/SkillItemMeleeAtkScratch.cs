/*
 * Melee scratch item that works like the bite. Its Init also tilts the item about its forward axis
 * by rotateAngle, mirrored for right-hand attacks.
 */
using Outset;
using UnityEngine;

public class SkillItemMeleeAtkScratch : SkillItemBase
{
	public ParticleSystem particleEffect;

	private SkillMeleeAtk.MeleeAtkDirect _direct;

	private float _skillDamage;

	public float rotateAngle = 75f;

	public override void Init(params object[] options)
	{
		base.Init(options);
		_skillCaster = (Pawn)options[0];
		_skillTarget = (Pawn)options[1];
		_direct = (SkillMeleeAtk.MeleeAtkDirect)options[2];
		_skillDamage = (float)options[3];
		Transform transform = null;
		float angle = rotateAngle;
		// Left and None (through the default branch) keep +rotateAngle, while Right negates it.
		// With the default 75 the tilt is 75° or -75°.
		switch (_direct)
		{
		case SkillMeleeAtk.MeleeAtkDirect.Left:
			angle = rotateAngle;
			break;
		case SkillMeleeAtk.MeleeAtkDirect.Right:
			angle = 0f - rotateAngle;
			break;
		default:
			angle = rotateAngle;
			break;
		}
		base.transform.SetParent(transform, worldPositionStays: false);
		// This is set after unparenting, so the local rotation is also the world rotation.
		base.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
	}

	public override void Fire()
	{
		base.Fire();
		(_skillCaster.AIAgent as AIBehaviorAgent).BSndEffect.PlayHit();
	}

	protected override void TakeDamage()
	{
		// Hits without a target, or with damage at or below float.Epsilon, are skipped. The hit
		// direction runs from the item to the target.
		if (_skillTarget == null || _skillDamage <= float.Epsilon)
		{
			return;
		}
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
