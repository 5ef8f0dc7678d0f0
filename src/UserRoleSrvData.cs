/*
 * Builds the local player's profile from the DataStore. CreateWithPlayerDB joins the player,
 * force, team, user, pvp rank and money tables, then copies the first row into the fields and a
 * UserRankData. It also saves the time zone through LocalDataManager as a side effect.
 * SelectPlayerTableData reads the first player row into a T_Player. Both methods index row 0
 * without checking, so an empty result throws, and each column is unboxed directly, so a missing
 * column or a value that is not int fails.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;
using LitJson;
using FrameWork;

/// <summary>
/// 用户服务器数据
/// </summary>
public class UserRoleSrvData
{
    public int id;					// 角色id
    public int skin;				// 皮肤	
	public int hat;				// 帽子
	public int mask;             // 面具
    public string name;				// 玩家名字
    public string icon;				// icon url
    public int lv;					// 等级
    public int exp;					// 升级经验		
    public int ep;					// ep值
    public int gold;				// 金币
	public int ep_update;			// ep更新时间
	public int diamond;			// 钻石
	public int pvpgold;			// pvp 金币
	public int clggold;			// 守护金币
	public int vip;				// vip 等级
	public int primary;			// 主武器 ID
	public int secondary;			// 副武器 ID
	public int tertiary;           //第三武器
	public int primarySkill;       //主技能
	public int secondarySkill;     //副技能
	public int tertiaryskill;      //第三技能
	public int diamond_acc;		// 钻石累计
	public int[] equips;			// 装备等级
	public int[] slots;			// 背包武器位置
	public int pvp_xp;
	public int tz;					// 时区
	public int create_time;		// 创建时间戳
    public int gid;					// 阵营(guild)id
    

    // 测试数据开始
    public UserRankData rankData;
    public PlayerDailyStats dailyStats;
    // 测试数据结束

    public UserRoleSrvData()
    {

    }

	public static UserRoleSrvData CreateWithPlayerDB()
	{
		UserRoleSrvData data = new UserRoleSrvData();

		// The join keeps only rows where every table has an entry for the player; with no filter
		// on one player, the first row is taken as the profile.
		List<Dictionary<string, object>> result = DataStore.Instance.Query("select p.*, u.icon, u.tz, pf.*, pt.*, pm.*, ppr.* from player as p, player_force as pf, player_team as pt, user as u, player_pvp_rank as ppr, player_money as pm where p.id=pf.player_id and p.id=pt.player_id and p.uid = u.id and pm.player_id=p.id and p.id=ppr.player_id");
		data.id = (int)result[0]["id"];
		data.skin = (int)result[0]["skin"];
        if (data.skin == 0)
        {
            // 如果为0， 则使用默认皮肤
            data.skin = 205001;
        }
        // Hat and mask are not read from the database and always start at 0.
        data.hat = 0;
        data.mask = 0;

		data.name = (string)result[0]["name"];
		data.icon = (string)result[0]["icon"];
		data.lv = (int)result[0]["level"];
        data.exp = (int)result[0]["exp"];
		data.ep = (int)result[0]["ep"];
		data.ep_update = (int)result[0]["ep_update"];
		data.gold = (int)result[0]["gold"];
		data.diamond = (int)result[0]["diamond"];
		data.pvpgold = (int)result[0]["pvp_gold"];
		data.clggold = (int)result[0]["clg_gold"];
		data.vip = (int)result [0]["vip"];
		data.primary = (int)result [0]["primary"];
		data.secondary = (int)result [0]["secondary"];
        data.tertiary = (int)result [0]["tertiary"];
		data.primarySkill = (int)result[0]["primaryskill"];
		data.secondarySkill = (int)result[0]["secondaryskill"];
        data.tertiaryskill = (int)result[0]["tertiaryskill"];
        data.diamond_acc = (int)result[0]["diamond_acc"];
		data.create_time = (int)result[0]["create_time"];
		// Equips order is helmet, vest, uniform, boot, glove; slots holds six entries, slot1
		// through slot6.
		data.equips = new int[] { (int)result[0]["lv_helmet"], (int)result[0]["lv_vest"], (int)result[0]["lv_uniform"], (int)result[0]["lv_boot"], (int)result[0]["lv_glove"] };
        data.slots = new int[] { (int)result[0]["slot1"], (int)result[0]["slot2"], (int)result[0]["slot3"], (int)result[0]["slot4"], (int)result[0]["slot5"], (int)result[0]["slot6"] };
        data.pvp_xp = (int)result[0]["pvp_xp"];
		data.tz = (int)result[0]["tz"];

        // Persists the time zone as soon as it is read, before the rest of the profile is built.
        LocalDataManager.Instance.SaveUserTimeZone(data.tz);
        data.gid = (int)result[0]["gid"];
        data.rankData=new UserRankData();
        // pvp_xp is copied into both this object's pvp_xp and the rank data.
        data.rankData.pvpXp= (int)result[0]["pvp_xp"];
        data.rankData.pvpRank = (int)result[0]["pvp_rank"];
        
        data.rankData.rankXp = (int)result[0]["rank_xp"];
        data.rankData.rankLevel = (int)result[0]["rank_level"];
        data.rankData.todayRankXp = (int)result[0]["today_rank_xp"];
        data.rankData.todayPvpRankXp = (int)result[0]["today_pvp_xp"];
        data.rankData.todayWinTime = (int)result[0]["today_gold_match_count"];
        data.rankData.totalWinTime = (int)result[0]["won_count"];
        data.rankData.killCount = (int)result[0]["kills"];
        data.rankData.deadCount = (int)result[0]["death"];
        data.rankData.last20 = (string)result[0]["last20"];
        // Init is called once every rank field, including last20, has been assigned.
        data.rankData.Init();
        // A second query by player id re-reads pvp_gold and overwrites the value taken from the
        // join; the ? placeholder is bound to data.id.
        result = DataStore.Instance.Query("select pvp_gold from player_money where player_id=?", data.id);
        data.pvpgold = (int)result[0]["pvp_gold"];
		return data;
	}

	public static T_Player SelectPlayerTableData()
	{
		// There is no filter or ordering, so which row comes first is up to the store. T_Player
		// also gets token, status, blocked and last_login, which the profile does not carry.
		List<Dictionary<string, object>> result = DataStore.Instance.Query("select p.* from player as p ");
		T_Player data = new T_Player();
		data.Id = (int)result[0]["id"];
		data.Uid = (int)result[0]["uid"];
		data.Gid = (int)result[0]["gid"];
        data.Ot = (int)result[0]["ot"];
        data.Name = (string)result[0]["name"];
		data.Skin = (int)result[0]["skin"];
		data.Level = (int)result[0]["level"];
		data.Exp = (int)result[0]["exp"];
		data.ep = (int)result[0]["ep"];
        data.Ep_update = (int)result[0]["ep_update"];
        data.Vip = (int)result[0]["vip"];
        data.Diamond_acc = (int)result[0]["diamond_acc"];
        data.Create_time = (int)result[0]["create_time"];
        data.Status = (int)result[0]["status"];
        data.Token = (string)result[0]["token"];
        data.Blocked = (int)result[0]["blocked"];
		data.Last_login = (int)result[0]["last_login"];

		return data;
	}
}
