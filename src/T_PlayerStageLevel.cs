using System;
using System.Collections.Generic;
using Outset;

/// <summary>
/// A row of the player table player_stage_level. ToString joins the columns with '|' in table order, the
/// form DataManager writes back.
/// </summary>
public class T_PlayerStageLevel : SqlDataBase
{
    private int player_id;
    private int stage_level_id;
    private int status;
    private int times;
    private int score;
    private int day;
    private int reset;
    private string stars;
    private int sc;

    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        this.player_id = Convert.ToInt32(data["player_id"]);
        this.stage_level_id = Convert.ToInt32(data["stage_level_id"]);
        this.status = Convert.ToInt32(data["status"]);
        this.times = Convert.ToInt32(data["times"]);
        this.score = Convert.ToInt32(data["score"]);
        this.day = Convert.ToInt32(data["day"]);
        this.reset = Convert.ToInt32(data["reset"]);
        this.stars = Convert.ToString(data["stars"]);
        this.sc = Convert.ToInt32(data["sc"]);
        return this;
    }

    public override string ToString()
    {
        return this.player_id + "|" + this.stage_level_id + "|" + this.status + "|" + this.times + "|" + this.score + "|" + this.day + "|" + this.reset + "|" + this.stars + "|" + this.sc;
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

    public int Stage_level_id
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

    public int Status
    {
        get
        {
            return this.status;
        }
        set
        {
            this.status = value;
        }
    }

    public int Times
    {
        get
        {
            return this.times;
        }
        set
        {
            this.times = value;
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

    public int Reset
    {
        get
        {
            return this.reset;
        }
        set
        {
            this.reset = value;
        }
    }

    public string Stars
    {
        get
        {
            return this.stars;
        }
        set
        {
            this.stars = value;
        }
    }

    public int Sc
    {
        get
        {
            return this.sc;
        }
        set
        {
            this.sc = value;
        }
    }
}
