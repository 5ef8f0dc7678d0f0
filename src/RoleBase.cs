using Outset;

/// <summary>
/// A role with attributes and equipment slots; the player's role derives from it.
/// </summary>
public abstract class RoleBase
{
    public RoleType roleType;
    public RoleAttribute roleAttr;

    /// <summary>
    /// The EquipmentLevel row of a slot at a level; a level with no row gives an all-zero bonus.
    /// </summary>
    public EquipmentLevel GetEquipmentLevelInfo(EquipmentType t, int lv)
    {
        EquipmentLevel level = DAO<EquipmentLevel>.GetInfoWithSqlPrepare("select * from EquipmentLevel where type=? and lv=?", (int)t, lv);
        if (level == null)
        {
            level = new EquipmentLevel();
            level.type = (int)t;
            level.lv = lv;
        }
        return level;
    }

    protected virtual float CalcBattlePower()
    {
        return 0f;
    }

    public virtual void UpgradeEquipment(EquipmentType t, int toLv)
    {
    }
}
