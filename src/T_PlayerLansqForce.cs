/*
 * Holds one player_lansq_force row: a player_lansq_id key, primary and secondary values, and five
 * lv_ columns, all ints. InitWithAttributes reads them from a column-name map, the properties wrap
 * each field unchanged, and ToString writes them back '|'-joined in the order they are read.
 * Unlike the other player rows here, it has no player_id column.
 */
using System;
using System.Collections.Generic;
using Outset;

/// <summary>
/// A row of the player table player_lansq_force. ToString joins the columns with '|' in table order, the
/// form DataManager writes back.
/// </summary>
public class T_PlayerLansqForce : SqlDataBase
{
    private int player_lansq_id;
    private int primary;
    private int secondary;
    private int lv_helmet;
    private int lv_vest;
    private int lv_uniform;
    private int lv_boot;
    private int lv_glove;

    /// <summary>
    /// All eight keys must be present or the indexer throws. A null value becomes 0, and a value
    /// beyond int range throws OverflowException.
    /// </summary>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        this.player_lansq_id = Convert.ToInt32(data["player_lansq_id"]);
        this.primary = Convert.ToInt32(data["primary"]);
        this.secondary = Convert.ToInt32(data["secondary"]);
        this.lv_helmet = Convert.ToInt32(data["lv_helmet"]);
        this.lv_vest = Convert.ToInt32(data["lv_vest"]);
        this.lv_uniform = Convert.ToInt32(data["lv_uniform"]);
        this.lv_boot = Convert.ToInt32(data["lv_boot"]);
        this.lv_glove = Convert.ToInt32(data["lv_glove"]);
        return this;
    }

    /// <summary>
    /// Eight values, with the five lv_ columns last in helmet, vest, uniform, boot, glove order.
    /// Key 6, primary 101, secondary 0 and levels 1, 2, 1, 0, 3 give "6|101|0|1|2|1|0|3".
    /// </summary>
    public override string ToString()
    {
        return this.player_lansq_id + "|" + this.primary + "|" + this.secondary + "|" + this.lv_helmet + "|" + this.lv_vest + "|" + this.lv_uniform + "|" + this.lv_boot + "|" + this.lv_glove;
    }

    public int Player_lansq_id
    {
        get
        {
            return this.player_lansq_id;
        }
        set
        {
            this.player_lansq_id = value;
        }
    }

    public int Primary
    {
        get
        {
            return this.primary;
        }
        set
        {
            this.primary = value;
        }
    }

    public int Secondary
    {
        get
        {
            return this.secondary;
        }
        set
        {
            this.secondary = value;
        }
    }

    /// <summary>
    /// Each of the five Lv_ properties wraps one lv_ field with no bound, so any int, negative
    /// included, is stored and written back.
    /// </summary>
    public int Lv_helmet
    {
        get
        {
            return this.lv_helmet;
        }
        set
        {
            this.lv_helmet = value;
        }
    }

    public int Lv_vest
    {
        get
        {
            return this.lv_vest;
        }
        set
        {
            this.lv_vest = value;
        }
    }

    public int Lv_uniform
    {
        get
        {
            return this.lv_uniform;
        }
        set
        {
            this.lv_uniform = value;
        }
    }

    public int Lv_boot
    {
        get
        {
            return this.lv_boot;
        }
        set
        {
            this.lv_boot = value;
        }
    }

    public int Lv_glove
    {
        get
        {
            return this.lv_glove;
        }
        set
        {
            this.lv_glove = value;
        }
    }
}
