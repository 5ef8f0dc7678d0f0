/*
 * A skill routine that adds two things to the base cast step: a zero-length cross-fade into the
 * pre-cast animation state, and a hit sound from the owner's behaviour agent.
 */
using Outset;
using UnityEngine;

public class ShieldDefense : HSkillRoutine
{
	public override void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType)
	{
		base.InitWithData(owner, skillBase, skillPower, sType);
	}

	protected override void DoCast()
	{
		base.DoCast();
		_owner.AniAgent.CrossFade("Base.PreCastSkill", 0f);
		(_owner as AIBehaviorAgent).BSndEffect.PlayHit();
	}

	protected override void OnFinish()
	{
		base.OnFinish();
	}
}
