/*
 * Holds one player_money row: a player id and four balances, gold, diamond, pvp_gold and clg_gold,
 * all ints. InitWithAttributes loads them from a column-name map. The setters overwrite them with
 * no lower or upper bound, and ToString writes them back '|'-joined.
 */
using System;
using System.Collections.Generic;
using Outset;

/// <summary>
/// A row of the player table player_money. ToString joins the columns with '|' in table order, the
/// form DataManager writes back.
/// </summary>
public class T_PlayerMoney : SqlDataBase
{
    private int player_id;
    private int gold;
    private int diamond;
    private int pvp_gold;
    private int clg_gold;

    /// <summary>
    /// A missing key throws, and a null value becomes 0. A stored number above int.MaxValue throws
    /// OverflowException rather than being clipped.
    /// </summary>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        this.player_id = Convert.ToInt32(data["player_id"]);
        this.gold = Convert.ToInt32(data["gold"]);
        this.diamond = Convert.ToInt32(data["diamond"]);
        this.pvp_gold = Convert.ToInt32(data["pvp_gold"]);
        this.clg_gold = Convert.ToInt32(data["clg_gold"]);
        return this;
    }

    /// <summary>
    /// Player 1 with 500 gold, 20 diamond, 0 pvp_gold and 30 clg_gold gives "1|500|20|0|30".
    /// </summary>
    public override string ToString()
    {
        return this.player_id + "|" + this.gold + "|" + this.diamond + "|" + this.pvp_gold + "|" + this.clg_gold;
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

    public int Gold
    {
        get
        {
            return this.gold;
        }
        set
        {
            this.gold = value;
        }
    }

    public int Diamond
    {
        get
        {
            return this.diamond;
        }
        set
        {
            this.diamond = value;
        }
    }

    public int Pvp_gold
    {
        get
        {
            return this.pvp_gold;
        }
        set
        {
            this.pvp_gold = value;
        }
    }

    public int Clg_gold
    {
        get
        {
            return this.clg_gold;
        }
        set
        {
            this.clg_gold = value;
        }
    }
}
