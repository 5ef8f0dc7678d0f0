using System.Collections.Generic;
using Outset;

/// <summary>
/// A sub weapon (skill item) as a weapon: its configs are looked up by the skill's item id, and
/// its SkillBase row by iItemResId.
/// </summary>
public class WeaponSkillData : WeaponData
{
    public SkillSrvData skillSrvData;
    public SkillBase skillbase;
    public int Level;
    public int appraise;

    public void Init(SkillSrvData data)
    {
        skillSrvData = data;
        Level = data.level;
        appraise = data.appraise;
        skillbase = DAO<SkillBase>.GetInfoWithSqlPrepare("select * from SkillBase where iItemResId = ?", data.skill_id);
        // The weapon part reads the same columns as a player_weapon row.
        Dictionary<string, object> row = new Dictionary<string, object>();
        row["id"] = data.id;
        row["weapon_id"] = data.skill_id;
        row["level"] = data.level;
        row["star"] = data.star;
        row["exp"] = 0;
        row["star_exp"] = data.star_exp;
        row["appraise"] = data.appraise;
        row["expire"] = 0;
        row["locked"] = 0;
        row["rev_id"] = data.skill_id;
        row["create_time"] = 0;
        row["lv_crit"] = 0;
        row["lv_rof"] = 0;
        row["lv_ammo"] = 0;
        row["lv_precise"] = 0;
        row["lv_penetrate"] = 0;
        row["lv_recoil"] = 0;
        row["equiped"] = data.equiped;
        WeaponSrvData srv = new WeaponSrvData();
        srv.InitWithDB(row);
        Init(srv);
    }
}
