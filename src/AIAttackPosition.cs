/*
 * Attack point that can also hold a bunker and a hide pose; hasBunker records at Awake whether a
 * bunker was assigned.
 */
using UnityEngine;

public class AIAttackPosition : AttackPoint
{
	[HideInInspector]
	public bool hasBunker;
	[Tooltip("掩体")]
	public Bunker bunker;
	[Tooltip("AI在该位置上的隐藏姿势")]
	public EHiddenPoseType hidePoseType;
	[Tooltip("是否为特殊点")]
	public bool IsSpecialPos;

	protected virtual void Awake()
	{
		hasBunker = (null != bunker);
	}

    public override void Clear()
    {
        base.Clear();
    }
}
