using UnityEngine;
using Outset;

/// <summary>
/// A weapon's damage for one bullet: the base damage, scaled by the body part, doubled on a
/// critical hit and falling off beyond the effective range.
/// </summary>
public class AttackInfo
{
    public float damage;
    public float critPercent;
    public float effectiveRange = 100f;
    public float maxRange = 200f;

    // Damage scale per body part.
    public float headFactor = 2f;
    public float limbFactor = 0.75f;
    public float critFactor = 2f;

    public void Init(WeaponInfo info, float weaponDamage)
    {
        damage = weaponDamage;
        critPercent = info.crit;
        effectiveRange = info.effective_range > 0 ? info.effective_range : effectiveRange;
        maxRange = info.fire_range > effectiveRange ? info.fire_range : effectiveRange * 2f;
    }

    /// <summary>
    /// The bullet table's crosshair data carries no damage terms; the row only confirms that the
    /// weapon uses configured bullets.
    /// </summary>
    public void InitWithWeaponBulletInfo(WeaponBulletInfo info)
    {
    }

    public float GetHurtInfo(float distance, BodyType bodyType, bool isCrit)
    {
        float hurt = damage;
        switch (bodyType)
        {
            case BodyType.Head:
                hurt *= headFactor;
                break;
            case BodyType.Limb:
                hurt *= limbFactor;
                break;
        }
        if (isCrit)
        {
            hurt *= critFactor;
        }
        // Linear falloff to half damage between the effective and the maximum range.
        if (distance > effectiveRange && maxRange > effectiveRange)
        {
            float t = Mathf.Clamp01((distance - effectiveRange) / (maxRange - effectiveRange));
            hurt *= Mathf.Lerp(1f, 0.5f, t);
        }
        return hurt;
    }
}
