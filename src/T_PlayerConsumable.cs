/*
 * Holds one player_consumable row as five ints. InitWithAttributes fills the fields from a
 * column-name-to-value map, the properties read and overwrite them, and ToString turns them back
 * into one '|'-separated line. The fields are private and set only through those two paths, so an
 * instance made with new and no InitWithAttributes call holds zeros until its setters run.
 */
using System;
using System.Collections.Generic;
using Outset;

/// <summary>
/// A row of the player table player_consumable. ToString joins the columns with '|' in table order, the
/// form DataManager writes back.
/// </summary>
public class T_PlayerConsumable : SqlDataBase
{
    private int player_id;
    private int prop_id;
    private int count;
    private int equiped;
    private int equiped_count;

    /// <summary>
    /// Each key must be present, or the dictionary indexer throws KeyNotFoundException. A null
    /// value converts to 0, and a value outside int range throws OverflowException. It returns this
    /// so the call can be chained.
    /// </summary>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        this.player_id = Convert.ToInt32(data["player_id"]);
        this.prop_id = Convert.ToInt32(data["prop_id"]);
        this.count = Convert.ToInt32(data["count"]);
        this.equiped = Convert.ToInt32(data["equiped"]);
        this.equiped_count = Convert.ToInt32(data["equiped_count"]);
        return this;
    }

    /// <summary>
    /// player_id 7, prop_id 1001, count 3, equiped 1 and equiped_count 2 give "7|1001|3|1|2".
    /// </summary>
    public override string ToString()
    {
        return this.player_id + "|" + this.prop_id + "|" + this.count + "|" + this.equiped + "|" + this.equiped_count;
    }

    public int Player_id
    {
        get
        {
            return this.player_id;
        }
        set
        {
            this.player_id = value;
        }
    }

    public int Prop_id
    {
        get
        {
            return this.prop_id;
        }
        set
        {
            this.prop_id = value;
        }
    }

    public int Count
    {
        get
        {
            return this.count;
        }
        set
        {
            this.count = value;
        }
    }

    public int Equiped
    {
        get
        {
            return this.equiped;
        }
        set
        {
            this.equiped = value;
        }
    }

    public int EquipedCount
    {
        get
        {
            return this.equiped_count;
        }
        set
        {
            this.equiped_count = value;
        }
    }
}
