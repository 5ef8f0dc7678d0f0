/*
 * Explodes a point in the scene. Bomb spawns the pooled explosion effect, which is despawned after
 * 2.5 seconds, together with a sound, and then TakeDamage hits each living Pawn whose collider
 * root lies within radius.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
///爆炸点，后续可扩展
/// </summary>
public class BombPawn : Pawn {

    public GameObject _ExplodeEffect;

    public float radius = 10.0f;
    public float damage = 5000.0f;
    public void Bomb()
    {
        if (_ExplodeEffect != null)
        {
            GameObject exp = PoolUtils.Spawn(_ExplodeEffect, transform.position, Quaternion.identity, EPoolType.Effect);
            PoolUtils.Despawn(exp, 2.5f, EPoolType.Effect);
            SceneSoundEffectManager.Instance.PlaySceneSEBySoundType(SceneSoundEffect.CarBoomSE);
        }

        TakeDamage();
    }

    protected void TakeDamage()
    {
        // _pawns removes duplicates. A Pawn with several colliders inside the sphere is reached
        // through each collider's root but is damaged only once, and the bomb itself is skipped.
        List<Pawn> _pawns = new List<Pawn>();
        Collider[] col = Physics.OverlapSphere(transform.position, radius);

        for (int i = 0; i < col.Length; i++)
        {
            Pawn item = col[i].transform.root.GetComponent<Pawn>();
            if (item == null)
                continue;
            if (!_pawns.Contains(item) && item.IsAlived && item != this)
            {
                _pawns.Add(item);
                item.AIAgent._hasDeadAni = false;
                // Clears the victim's dead-animation flag before the hit. The victim is passed as
                // its own attacker, with a chest body type and a direction pointing away from the
                // bomb.
                item.OnHit(item, damage, item.gameObject.transform.position, item.transform.position - transform.position, Outset.BodyType.Chest, col[i].gameObject, false);
            }
        }
        _pawns.Clear();
    }
}
