/*
 * Holds one player_module_status row: a player id, a type and six generic int slots, int1 to int6.
 * The class gives the slots no meaning. InitWithAttributes loads all eight ints from a column-name
 * map, and ToString writes them back '|'-joined in the same order, so whatever a caller stores in
 * a slot is written back unchanged.
 */
using System;
using System.Collections.Generic;
using Outset;

/// <summary>
/// A row of the player table player_module_status. ToString joins the columns with '|' in table order, the
/// form DataManager writes back.
/// </summary>
public class T_PlayerMouduleStatus : SqlDataBase
{
    private int player_id;
    private int type;
    private int int1;
    private int int2;
    private int int3;
    private int int4;
    private int int5;
    private int int6;

    /// <summary>
    /// All eight keys must exist. A null value becomes 0, and a value outside int range throws
    /// OverflowException.
    /// </summary>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        this.player_id = Convert.ToInt32(data["player_id"]);
        this.type = Convert.ToInt32(data["type"]);
        this.int1 = Convert.ToInt32(data["int1"]);
        this.int2 = Convert.ToInt32(data["int2"]);
        this.int3 = Convert.ToInt32(data["int3"]);
        this.int4 = Convert.ToInt32(data["int4"]);
        this.int5 = Convert.ToInt32(data["int5"]);
        this.int6 = Convert.ToInt32(data["int6"]);
        return this;
    }

    /// <summary>
    /// Type is the second value: player 9, type 3 and slots 1, 0, 0, 0, 0, 0 give
    /// "9|3|1|0|0|0|0|0".
    /// </summary>
    public override string ToString()
    {
        return this.player_id + "|" + this.type + "|" + this.int1 + "|" + this.int2 + "|" + this.int3 + "|" + this.int4 + "|" + this.int5 + "|" + this.int6;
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

    /// <summary>
    /// Type is stored as a plain int, and nothing here checks it against any enum.
    /// </summary>
    public int Type
    {
        get
        {
            return this.type;
        }
        set
        {
            this.type = value;
        }
    }

    /// <summary>
    /// Int1 to Int6 wrap int1 to int6 one to one; they are the third to eighth values in ToString.
    /// </summary>
    public int Int1
    {
        get
        {
            return this.int1;
        }
        set
        {
            this.int1 = value;
        }
    }

    public int Int2
    {
        get
        {
            return this.int2;
        }
        set
        {
            this.int2 = value;
        }
    }

    public int Int3
    {
        get
        {
            return this.int3;
        }
        set
        {
            this.int3 = value;
        }
    }

    public int Int4
    {
        get
        {
            return this.int4;
        }
        set
        {
            this.int4 = value;
        }
    }

    public int Int5
    {
        get
        {
            return this.int5;
        }
        set
        {
            this.int5 = value;
        }
    }

    public int Int6
    {
        get
        {
            return this.int6;
        }
        set
        {
            this.int6 = value;
        }
    }
}
