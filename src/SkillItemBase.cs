/*
 * Base for spawned skill items. Callers first Init with a loosely typed options array, then call
 * Fire. Fire marks the item fired, applies damage through TakeDamage, and calls
 * PlaySkillItemEffect only when the target is in the local player's group. Subclasses override
 * those hooks.
 */
using Outset;
using UnityEngine;

public class SkillItemBase : MonoBehaviour
{
	protected bool _isFired;

	protected Pawn _skillCaster;

	protected Pawn _skillTarget;

	public bool _isPlayEffectNotLocalPlayer = true;

	public virtual void Init(params object[] options)
	{
	}

	public virtual void Fire()
	{
		_isFired = true;
		TakeDamage();
		if (IsSkillTargetLocalPlayer())
		{
			PlaySkillItemEffect();
		}
	}

	public virtual void Stop()
	{
	}

	protected virtual void Update()
	{
	}

	protected virtual void PlaySkillItemEffect()
	{
	}

	protected virtual void TakeDamage()
	{
	}

	protected virtual bool IsPlaySkillItemEffect()
	{
		// With the default _isPlayEffectNotLocalPlayer of true, this returns true for any target.
		if (IsSkillTargetLocalPlayer() || _isPlayEffectNotLocalPlayer)
		{
			return true;
		}
		return false;
	}

	protected bool IsSkillTargetLocalPlayer()
	{
		// A null target counts as not the local player.
		return _skillTarget != null && _skillTarget.AIAgent._groupId == GROUP_ID.LocalPlayer;
	}
}
