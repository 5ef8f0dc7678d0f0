/*
 * Holds one player_skill row as eight integers. InitWithDB copies each column by name and throws
 * KeyNotFoundException if one is missing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A player_skill row: a sub weapon (skill item) the player owns.
/// </summary>
public class SkillSrvData
{
    public int id;
    public int player_id;
    public int skill_id;
    public int level;
    public int star;
    public int star_exp;
    public int appraise;
    public int equiped;

    public void InitWithDB(Dictionary<string, object> data)
    {
        id = Convert.ToInt32(data["id"]);
        player_id = Convert.ToInt32(data["player_id"]);
        skill_id = Convert.ToInt32(data["skill_id"]);
        level = Convert.ToInt32(data["level"]);
        star = Convert.ToInt32(data["star"]);
        star_exp = Convert.ToInt32(data["star_exp"]);
        appraise = Convert.ToInt32(data["appraise"]);
        // equiped is stored as the raw integer from the row, with no conversion to bool, so any
        // nonzero value is kept as is.
        equiped = Convert.ToInt32(data["equiped"]);
    }
}
