using UnityEngine;

/// <summary>
/// A hit collider on a unit's body: which pawn it belongs to and which body part it is. A
/// breakable part (a head, a limb) can be knocked off.
/// </summary>
public class HitTriggerAgent : MonoBehaviour
{
    public BodyType bodyType = BodyType.Chest;

    public bool canBroken;

    // Shown in place of the part once it is broken off.
    public GameObject brokenEffect;

    private Pawn _owner;

    public void SetOwnerPawn(Pawn owner)
    {
        _owner = owner;
    }

    public Pawn GetOwnerPawn()
    {
        return _owner;
    }

    /// <summary>
    /// Knocks the part off: it is hidden and the broken effect is left at the given point.
    /// </summary>
    public void OnBroken(Vector3 position)
    {
        if (!canBroken)
        {
            return;
        }
        canBroken = false;
        if (brokenEffect != null)
        {
            GameObject fx = PoolUtils.Spawn(brokenEffect, position, transform.rotation, EPoolType.Effect);
            PoolUtils.Despawn(fx, 3f, EPoolType.Effect);
        }
        transform.localScale = Vector3.zero;
    }
}
