/*
 * A destructible ball pawn loses one hit point per hit. On death it kills its BallController and
 * fires a one-shot callback.
 */
using UnityEngine;

public class BallPawn : Pawn
{
    public DieEvent _onDie = null;

    public override void InitWithData(ActorData data)
    {
        this.ConfigData = new ActorData();
        ConfigData.hp = 10;
        // Health is _defaultHitPoint truncated to int when it is nonzero, otherwise 10; for
        // example, 7.9 gives 7.
        if (_defaultHitPoint != 0)
            ConfigData.hp = (int)_defaultHitPoint;    // 初始血量

        this.LoadData();
    }

    public override void OnHit(
        Pawn targ,
        float damage,
        Vector3 hitPoint,
        Vector3 hitDir,
        BodyType type = BodyType.None,
        GameObject hitPart = null,
        bool isCrit = false
    )
    {
        if (ConfigData != null)
        {
            // Every hit removes exactly 1 HP whatever damage says, so a 10-HP ball dies on the
            // tenth hit.
            this.HPChange(-1.0f);

            if (!this.IsAlived)
            {
                OnDead();

                if (_onDie != null)
                {
                    this.gameObject.GetComponent<BallController>().KillSelf();
                    _onDie();
                    // The callback is cleared after it runs, so it and KillSelf run at most once.
                    _onDie = null;
                }
            }
        }
    }


    public delegate void DieEvent();
}
