using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bomb a bomber left in the level: shot, it blows up and hurts the units around it; what it
/// kills is credited to the bomber.
/// </summary>
public class BombPawnCtrl : Pawn
{
    public GameObject explodeEffect;
    public float radius = 5f;
    public float damage = 1000f;

    // The unit that planted the bomb.
    [HideInInspector]
    public Pawn Bomber;

    public override void OnHit(Pawn targ, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false)
    {
        if (!IsAlived)
        {
            return;
        }
        HPChange(-damage);
        if (!IsAlived)
        {
            Explode(this, explodeEffect, radius, this.damage);
            OnDead();
        }
    }

    /// <summary>
    /// Hurts every other living unit within radius of source once; the bomber blows up the same way.
    /// </summary>
    public static void Explode(Pawn source, GameObject explodeEffect, float radius, float damage)
    {
        Vector3 center = source.transform.position;
        if (explodeEffect != null)
        {
            GameObject fx = PoolUtils.Spawn(explodeEffect, center, Quaternion.identity, EPoolType.Effect);
            PoolUtils.Despawn(fx, 3f, EPoolType.Effect);
        }
        List<Pawn> hurt = new List<Pawn>();
        Collider[] cols = Physics.OverlapSphere(center, radius);
        for (int i = 0; i < cols.Length; i++)
        {
            HitTriggerAgent agent = cols[i].gameObject.GetComponent<HitTriggerAgent>();
            Pawn pawn = agent != null ? agent.GetOwnerPawn() : cols[i].transform.root.GetComponent<Pawn>();
            if (pawn == null || pawn == source || !pawn.IsAlived || hurt.Contains(pawn))
            {
                continue;
            }
            hurt.Add(pawn);
            pawn.OnHit(source, damage, pawn.transform.position, pawn.transform.position - center, BodyType.Chest, cols[i].gameObject, false);
        }
    }
}
