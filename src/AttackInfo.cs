using Outset;

/// <summary>
/// A weapon's damage for one bullet, as the weapon's data hands it in; the unit hit scales it by
/// the body part (AIBehaviorAgent.OnHit).
/// </summary>
public class AttackInfo
{
    public float damage;
    public float critPercent;

    public void Init(WeaponInfo info, float weaponDamage)
    {
        damage = weaponDamage;
        critPercent = info.crit;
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
        return damage;
    }
}
