/*
 * Holds one player_gve_stage row: player, stage, count, day and score, all as ints.
 * InitWithAttributes reads them from a column-name map, and the properties read and write them
 * without range checks. ToString writes them back '|'-joined in the same order.
 */
using System;
using System.Collections.Generic;
using Outset;

/// <summary>
/// A row of the player table player_gve_stage. ToString joins the columns with '|' in table order, the
/// form DataManager writes back.
/// </summary>
public class T_PlayerGveStage : SqlDataBase
{
    private int player_id;
    private int stage_id;
    private int count;
    private int day;
    private int score;

    /// <summary>
    /// Every key must exist. A null value converts to 0, and an out-of-range number throws
    /// OverflowException.
    /// </summary>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        this.player_id = Convert.ToInt32(data["player_id"]);
        this.stage_id = Convert.ToInt32(data["stage_id"]);
        this.count = Convert.ToInt32(data["count"]);
        this.day = Convert.ToInt32(data["day"]);
        this.score = Convert.ToInt32(data["score"]);
        return this;
    }

    /// <summary>
    /// Player 4 on stage 8 with count 2, day 100 and score 950 gives "4|8|2|100|950".
    /// </summary>
    public override string ToString()
    {
        return this.player_id + "|" + this.stage_id + "|" + this.count + "|" + this.day + "|" + this.score;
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

    public int Stage_id
    {
        get
        {
            return this.stage_id;
        }
        set
        {
            this.stage_id = value;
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

    public int Score
    {
        get
        {
            return this.score;
        }
        set
        {
            this.score = value;
        }
    }
}
