/*
 * Holds one player_multiple_stage row as a player id, a stage_level_id and a count.
 * InitWithAttributes reads the three ints by column name, and ToString writes them back '|'-joined
 * in that order.
 */
using System;
using System.Collections.Generic;
using Outset;

/// <summary>
/// A row of the player table player_multiple_stage. ToString joins the columns with '|' in table order, the
/// form DataManager writes back.
/// </summary>
public class T_PlayerMultipleStage : SqlDataBase
{
    private int player_id;
    private int stage_level_id;
    private int count;

    /// <summary>
    /// A missing key throws KeyNotFoundException, and a null value becomes 0.
    /// </summary>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        this.player_id = Convert.ToInt32(data["player_id"]);
        this.stage_level_id = Convert.ToInt32(data["stage_level_id"]);
        this.count = Convert.ToInt32(data["count"]);
        return this;
    }

    /// <summary>
    /// Player 3 with stage level 205 and count 4 gives "3|205|4".
    /// </summary>
    public override string ToString()
    {
        return this.player_id + "|" + this.stage_level_id + "|" + this.count;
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
    /// Stage_Level_ID wraps the stage_level_id field, the second value ToString writes.
    /// </summary>
    public int Stage_Level_ID
    {
        get
        {
            return this.stage_level_id;
        }
        set
        {
            this.stage_level_id = value;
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
}
