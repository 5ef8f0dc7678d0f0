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
            _exploded = true;
            BombPawnCtrl.Explode(this, explodeEffect, _damageRadius, _damage);
        }
    }
}
