/*
 * Skill for a bomb-carrying actor. Init pushes the damage, and a radius scaled by the owner's
 * power factor, into the owner's BombActionController. The skill is usable whenever it is neither
 * on cooldown nor running, always counts as in range, and forbids crouch toggling.
 */
using Outset;
using UnityEngine;

public class ZombieSkill_bomb : HSkillRoutine
{
	private BombActionController _bombController;

	public override void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType)
	{
		base.InitWithData(owner, skillBase, skillPower, sType);
		_bombController = owner.AcOwner as BombActionController;
		_bombController._damage = _damage;
		// Example: a _damageRange of 3 with an fSkillPowerFactor of 0.5 gives a radius of 3 × 1.5
		// = 4.5.
		_bombController._damageRadius = _damageRange * (1f + owner.AcOwner.ConfigData.fSkillPowerFactor);
	}

	public override bool IsCanToggleCrouch()
	{
		return false;
	}

	public override bool CanUse()
	{
		return !_inCD && !IsRunning();
	}

	public override bool IsInSkillRange()
	{
		return true;
	}

	public override void Cast(Vector3 destPos)
	{
		if (CanUse())
		{
			// A positional cast becomes a target-less cast, and only when CanUse passes.
			Cast((GameObject)null);
		}
	}

	protected override void Update()
	{
		base.Update();
	}
}
