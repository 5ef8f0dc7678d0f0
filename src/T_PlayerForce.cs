/*
 * Holds one player_force row: a player id, three slot values and three skill values, all ints.
 * InitWithAttributes loads them from a column-name map. The properties expose them under names
 * that differ from the columns; for example, PrimaryWeapon reads column primary. ToString writes
 * them back '|'-joined in the same order they are read.
 */
using System;
using System.Collections.Generic;
using Outset;

/// <summary>
/// A row of the player table player_force. ToString joins the columns with '|' in table order, the
/// form DataManager writes back.
/// </summary>
public class T_PlayerForce : SqlDataBase
{
    private int player_id;
    private int primary;
    private int secondary;
    private int tertiary;
    private int primaryskill;
    private int secondaryskill;
    private int tertiaryskill;

    /// <summary>
    /// The column keys are the short names primary, secondary and tertiary, followed by their skill
    /// forms. A missing key throws KeyNotFoundException, and a null value becomes 0.
    /// </summary>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        this.player_id = Convert.ToInt32(data["player_id"]);
        this.primary = Convert.ToInt32(data["primary"]);
        this.secondary = Convert.ToInt32(data["secondary"]);
        this.tertiary = Convert.ToInt32(data["tertiary"]);
        this.primaryskill = Convert.ToInt32(data["primaryskill"]);
        this.secondaryskill = Convert.ToInt32(data["secondaryskill"]);
        this.tertiaryskill = Convert.ToInt32(data["tertiaryskill"]);
        return this;
    }

    /// <summary>
    /// Seven values, slots before skills: player 3 with slots 10, 20, 0 and skills 1, 2, 0 gives
    /// "3|10|20|0|1|2|0".
    /// </summary>
    public override string ToString()
    {
        return this.player_id + "|" + this.primary + "|" + this.secondary + "|" + this.tertiary + "|" + this.primaryskill + "|" + this.secondaryskill + "|" + this.tertiaryskill;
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
    /// PrimaryWeapon, SecondaryWeapon and TertiaryWeapon wrap the fields primary, secondary and
    /// tertiary, which ToString writes as its second to fourth values.
    /// </summary>
    public int PrimaryWeapon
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

    public int SecondaryWeapon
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

    public int TertiaryWeapon
    {
        get
        {
            return this.tertiary;
        }
        set
        {
            this.tertiary = value;
        }
    }

    public int Primaryskill
    {
        get
        {
            return this.primaryskill;
        }
        set
        {
            this.primaryskill = value;
        }
    }

    public int Secondaryskill
    {
        get
        {
            return this.secondaryskill;
        }
        set
        {
            this.secondaryskill = value;
        }
    }

    public int TertiarySkill
    {
        get
        {
            return this.tertiaryskill;
        }
        set
        {
            this.tertiaryskill = value;
        }
    }
}
