using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A suicide bomber: when it dies, however it dies, it blows up and hurts every other living unit
/// within _damageRadius.
/// </summary>
public class BombActionController : ActionController
{
    public GameObject explodeEffect;

    [HideInInspector]
    public float _damage;

    [HideInInspector]
    public float _damageRadius = 3f;

    private bool _exploded;

    void LateUpdate()
    {
        if (!_exploded && ConfigData != null && !IsAlived)
        {
            Explode();
        }
    }

    private void Explode()
    {
        _exploded = true;
        Vector3 center = transform.position;
        if (explodeEffect != null)
        {
            GameObject fx = PoolUtils.Spawn(explodeEffect, center, Quaternion.identity, EPoolType.Effect);
            PoolUtils.Despawn(fx, 3f, EPoolType.Effect);
        }
        List<Pawn> hurt = new List<Pawn>();
        Collider[] cols = Physics.OverlapSphere(center, _damageRadius);
        for (int i = 0; i < cols.Length; i++)
        {
            HitTriggerAgent agent = cols[i].gameObject.GetComponent<HitTriggerAgent>();
            Pawn pawn = agent != null ? agent.GetOwnerPawn() : cols[i].transform.root.GetComponent<Pawn>();
            if (pawn == null || pawn == this || !pawn.IsAlived || hurt.Contains(pawn))
            {
                continue;
            }
            hurt.Add(pawn);
            pawn.OnHit(this, _damage, pawn.transform.position, pawn.transform.position - center, BodyType.Chest, cols[i].gameObject, false);
        }
    }
}
