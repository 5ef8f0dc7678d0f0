using System;
using System.Collections.Generic;
using Outset;

/// <summary>
/// A row of the player table player_decoration. ToString joins the columns with '|' in table order, the
/// form DataManager writes back.
/// </summary>
public class T_PlayerDecoration : SqlDataBase
{
    private int player_id;
    private int prop_id;

    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        this.player_id = Convert.ToInt32(data["player_id"]);
        this.prop_id = Convert.ToInt32(data["prop_id"]);
        return this;
    }

    public override string ToString()
    {
        return this.player_id + "|" + this.prop_id;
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
}
