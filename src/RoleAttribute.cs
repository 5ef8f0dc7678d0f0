/// <summary>
/// A role's battle attributes: level and equipment bonuses added up.
/// </summary>
public class RoleAttribute
{
    public float battlePower;
    public int maxHp;
    public int defense;
    public float critRate;
    public float hitRate;
    public float hurtAvoid;
    public float atkInterval;
    public float moveSpeedFactor;
    public float reloadSpeedFactor;
    public float propCdFactor;
    public float propStrength;

    /// <summary>
    /// Back to all zero, before the bonuses are added again.
    /// </summary>
    public void ResetData()
    {
        battlePower = 0;
        maxHp = 0;
        defense = 0;
        critRate = 0;
        hitRate = 0;
        hurtAvoid = 0;
        atkInterval = 0;
        moveSpeedFactor = 0;
        reloadSpeedFactor = 0;
        propCdFactor = 0;
        propStrength = 0;
    }
}
