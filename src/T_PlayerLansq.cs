/*
 * Holds one player_lansq row, which starts with a column named id ahead of player_id, followed by
 * lansq_id, level, exp and star. InitWithAttributes reads the six ints by column name, and
 * ToString writes them back '|'-joined in the same order.
 */
using System;
using System.Collections.Generic;
using Outset;

/// <summary>
/// A row of the player table player_lansq. ToString joins the columns with '|' in table order, the
/// form DataManager writes back.
/// </summary>
public class T_PlayerLansq : SqlDataBase
{
    private int id;
    private int player_id;
    private int lansq_id;
    private int level;
    private int exp;
    private int star;

    /// <summary>
    /// Reads id first, matching ToString's order. A missing key throws, and a null value becomes 0.
    /// </summary>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        this.id = Convert.ToInt32(data["id"]);
        this.player_id = Convert.ToInt32(data["player_id"]);
        this.lansq_id = Convert.ToInt32(data["lansq_id"]);
        this.level = Convert.ToInt32(data["level"]);
        this.exp = Convert.ToInt32(data["exp"]);
        this.star = Convert.ToInt32(data["star"]);
        return this;
    }

    /// <summary>
    /// id 11, player 2, lansq 5, level 3, exp 40 and star 1 give "11|2|5|3|40|1".
    /// </summary>
    public override string ToString()
    {
        return this.id + "|" + this.player_id + "|" + this.lansq_id + "|" + this.level + "|" + this.exp + "|" + this.star;
    }

    public int Id
    {
        get
        {
            return this.id;
        }
        set
        {
            this.id = value;
        }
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

    public int Lansq_id
    {
        get
        {
            return this.lansq_id;
        }
        set
        {
            this.lansq_id = value;
        }
    }

    public int Level
    {
        get
        {
            return this.level;
        }
        set
        {
            this.level = value;
        }
    }

    public int Exp
    {
        get
        {
            return this.exp;
        }
        set
        {
            this.exp = value;
        }
    }

    public int Star
    {
        get
        {
            return this.star;
        }
        set
        {
            this.star = value;
        }
    }
}
