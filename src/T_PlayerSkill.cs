using System;
using System.Collections.Generic;
using Outset;

/// <summary>
/// A row of the player table player_skill. ToString joins the columns with '|' in table order, the
/// form DataManager writes back.
/// </summary>
public class T_PlayerSkill : SqlDataBase
{
    public int id;
    private int player_id;
    private int skill_id;
    public int level;
    public int star;
    private int star_exp;
    public int appraise;
    public int equiped;

    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        this.id = Convert.ToInt32(data["id"]);
        this.player_id = Convert.ToInt32(data["player_id"]);
        this.skill_id = Convert.ToInt32(data["skill_id"]);
        this.level = Convert.ToInt32(data["level"]);
        this.star = Convert.ToInt32(data["star"]);
        this.star_exp = Convert.ToInt32(data["star_exp"]);
        this.appraise = Convert.ToInt32(data["appraise"]);
        this.equiped = Convert.ToInt32(data["equiped"]);
        return this;
    }

    public override string ToString()
    {
        return this.id + "|" + this.player_id + "|" + this.skill_id + "|" + this.level + "|" + this.star + "|" + this.star_exp + "|" + this.appraise + "|" + this.equiped;
    }

    public int playerId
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

    public int skillId
    {
        get
        {
            return this.skill_id;
        }
        set
        {
            this.skill_id = value;
        }
    }

    public int starExp
    {
        get
        {
            return this.star_exp;
        }
        set
        {
            this.star_exp = value;
        }
    }
}
