/*
 * Melee attack point that registers itself on Awake with the Bunker on its bound object, if that
 * object and its Bunker component exist.
 */
using UnityEngine;

public class MeleeAttackPoint : AIAttackPosition
{
    public GameObject _bundlePlayerBunker;//隐藏点绑定的隐藏点

    protected override void Awake()
    {
        base.Awake();
        if (null == _bundlePlayerBunker)
        {
            return;
        }
        Bunker playerBunker = _bundlePlayerBunker.GetComponent<Bunker>();
        if (null != playerBunker)
        {
            playerBunker.AddMeleeAttackPoint(this);
        }
    }
}
