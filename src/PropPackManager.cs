/*
 * Defines an empty backpack manager singleton and PropInfo, the per-item record of owned count and
 * equip state together with its Props configuration. PropInfo loads that configuration by id in
 * its full constructor or passes it through Props.Copy in Clone, and its update methods only
 * replace or adjust the numeric fields.
 */
using FrameWork;
using Outset;
using UnityEngine;

/// <summary>
/// 背包管理
/// </summary>
public class PropPackManager : Singleton<PropPackManager>
{
    public bool Init()
    {

        return true;
    }
}

public class PropInfo
{
    public int id;
    public int count;
    public int equiped;
    public int equipedCount;

    public Props propCfg;

    public PropInfo()
    {

    }

    public PropInfo(int id, int count, int equiped,int equipedcount)
    {
        this.id = id;
        this.count = count;
        this.equipedCount = equipedcount;
        this.equiped = equiped;
        this.propCfg = DAO<Props>.GetById(id);
    }

    /// <summary>
    /// Fields are copied by hand, so a new field on PropInfo must also be added here.
    /// </summary>
    public PropInfo Clone()
    {
        return new PropInfo()
        {
            id = this.id,
            count = this.count,
            equipedCount = this.equipedCount,
            equiped = this.equiped,
            propCfg = Props.Copy(this.propCfg)
        };
    }

    public void Update(int count)
    {
        this.count = count;
    }
    public void UpdateEquipState(int count)
    {
        this.equiped = count;
    }
    public void UpdateEquipCount(int count)
    {
        this.equipedCount = count;
    }
    /// <summary>
    /// This changes count, not equiped.
    /// </summary>
    public void Add(int added)
    {
        this.count += added;
    }

    public void Reduce(int reduced)
    {
        // Subtracts directly with no lower bound; callers decide whether count may go below zero.
        this.count -= reduced;
    }
}
