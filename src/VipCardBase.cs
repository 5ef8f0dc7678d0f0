/*
 * Abstract base for VIP cards. It holds the product ID, type and perk values, which subclasses set
 * in their constructors, and each card provides its own Subscribe.
 */
using System;

public abstract class VipCardBase
{
    public string skuID { get; protected set; }
    public VipType type { get; protected set; }
    /// <summary>
    /// 金币增加倍数,
    /// </summary>
    public float goldPromote { get; protected set; }
    /// <summary>
    /// 体力加速倍数,
    /// </summary>
    public float energyPromote { get; protected set; }
    /// <summary>
    /// 体力最大值
    /// </summary>
    public float energyMax { get; protected set; }
    /// <summary>
    /// 最后截至时间
    /// </summary>
    public DateTime deadLine { get; protected set; }

    public VipCardBase(VipType type)
    {
        // Only the type is set here; the other properties keep their defaults until a subclass
        // assigns them.
        this.type = type;
    }

    public abstract void Subscribe();
}
