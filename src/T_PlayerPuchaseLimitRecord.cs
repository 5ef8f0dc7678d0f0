/*
 * Holds one player_puchase_limit_record row: a player id, an item id, a count and a day, all ints.
 * InitWithAttributes fills them from a column-name map, and ToString writes them back '|'-joined
 * in the same order.
 */
using System;
using System.Collections.Generic;
using Outset;

/// <summary>
/// A row of the player table player_puchase_limit_record. ToString joins the columns with '|' in table order, the
/// form DataManager writes back.
/// </summary>
public class T_PlayerPuchaseLimitRecord : SqlDataBase
{
    private int player_id;
    private int item_id;
    private int count;
    private int day;

    /// <summary>
    /// Each key must be present or the indexer throws. A null value becomes 0, and an out-of-range
    /// value throws OverflowException.
    /// </summary>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        this.player_id = Convert.ToInt32(data["player_id"]);
        this.item_id = Convert.ToInt32(data["item_id"]);
        this.count = Convert.ToInt32(data["count"]);
        this.day = Convert.ToInt32(data["day"]);
        return this;
    }

    /// <summary>
    /// Player 6 with item 30, count 2 and day 150 gives "6|30|2|150".
    /// </summary>
    public override string ToString()
    {
        return this.player_id + "|" + this.item_id + "|" + this.count + "|" + this.day;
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

    public int Item_id
    {
        get
        {
            return this.item_id;
        }
        set
        {
            this.item_id = value;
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

    /// <summary>
    /// Day is stored as given; nothing in this class compares it with a current day or resets
    /// Count.
    /// </summary>
    public int Day
    {
        get
        {
            return this.day;
        }
        set
        {
            this.day = value;
        }
    }
}
