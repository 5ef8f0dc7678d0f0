using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Outset;

/// <summary>
/// Shared steps of the local services: crediting award items to the player's rows, collecting
/// the changed rows into a sync map, and advancing achievements.
/// </summary>
public class ServiceUtil
{
    public const int GOLD_ID = 900001;
    public const int DIAMOND_ID = 900002;

    private static ServiceUtil _instance = null;
    public static ServiceUtil Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ServiceUtil();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Credits one award {item id, amount, rev id}: gold and diamonds to money, a weapon the player
    /// does not own yet as a new player_weapon row, a consumable (Props) to its stack. The changed
    /// rows are kept in the dictionaries, keyed by id, for getItemInfoSyncMap. Other kinds are not
    /// given by this game's awards and are skipped.
    /// </summary>
    public void addItem(T_Player player, T_PlayerMoney money, Dictionary<string, T_PlayerConsumable> cons, Dictionary<string, T_PlayerMaterial> mats,
        Dictionary<string, T_PlayerFragment> weaponFragments, Dictionary<string, T_PlayerWeapon> weapons, int[] award, int pid,
        Dictionary<string, bool> isCultivatesMap, Dictionary<string, T_PlayerSkill> usSkillLiSt, Dictionary<string, T_PlayerDecoration> userDecorationList,
        Dictionary<string, T_PlayerLansq> userLanSqMap, Dictionary<string, T_PlayerLansqForce> userLanSqForceMap)
    {
        int itemId = award[0];
        int count = award.Length > 1 ? award[1] : 1;
        int revId = award.Length > 2 ? award[2] : 0;
        string key = itemId.ToString();

        if (itemId == GOLD_ID)
        {
            if (money != null)
            {
                money.Gold += count;
            }
        }
        else if (itemId == DIAMOND_ID)
        {
            if (money != null)
            {
                money.Diamond += count;
            }
        }
        else if (DAO<WeaponInfo>.GetById(itemId) != null)
        {
            if (!weapons.ContainsKey(key) && GetPlayerWeapon(pid, itemId) == null)
            {
                weapons[key] = NewWeapon(pid, itemId, revId);
            }
        }
        else if (DAO<Props>.GetById(itemId) != null)
        {
            T_PlayerConsumable c;
            if (!cons.TryGetValue(key, out c))
            {
                c = DAO<T_PlayerConsumable>.GetInfoWithSqlPrepare("select * from player_consumable where player_id = ? and prop_id = ?", pid, itemId);
                if (c == null)
                {
                    c = new T_PlayerConsumable();
                    c.Player_id = pid;
                    c.Prop_id = itemId;
                }
                cons[key] = c;
            }
            c.Count += count;
        }
        else
        {
            Debug.LogWarning("ServiceUtil.addItem: item " + itemId + " is not a known award");
        }
    }

    /// <summary>
    /// The sync map {"update":[{"tbl","data"}..]} of every row that addItem touched.
    /// </summary>
    public JsonData getItemInfoSyncMap(T_Player player, T_PlayerMoney money, Dictionary<string, T_PlayerConsumable> cons, Dictionary<string, T_PlayerMaterial> mats,
        Dictionary<string, T_PlayerFragment> weaponFragments, Dictionary<string, T_PlayerWeapon> weapons, Dictionary<string, T_PlayerSkill> usSkillLiSt,
        Dictionary<string, T_PlayerDecoration> userDecorationList, Dictionary<string, T_PlayerLansq> userLanSqMap, Dictionary<string, T_PlayerLansqForce> userLanSqForceMap,
        Dictionary<string, bool> isCultivatesMap)
    {
        JsonData update = new JsonData();
        update.SetJsonType(JsonType.Array);
        if (player != null)
        {
            AddRow(update, Constant.tbl_player, player);
        }
        if (money != null)
        {
            AddRow(update, Constant.tbl_player_money, money);
        }
        AddRows(update, Constant.tbl_player_consumable, cons);
        AddRows(update, Constant.tbl_player_material, mats);
        AddRows(update, Constant.tbl_player_fragment, weaponFragments);
        AddRows(update, Constant.tbl_player_weapon, weapons);
        AddRows(update, Constant.tbl_player_skill, usSkillLiSt);
        AddRows(update, Constant.tbl_player_decoration, userDecorationList);
        AddRows(update, Constant.tbl_player_lansq, userLanSqMap);
        AddRows(update, Constant.tbl_player_lansq_force, userLanSqForceMap);
        JsonData sync = new JsonData();
        sync["update"] = update;
        return sync;
    }

    public void addPlayerDailyTaskToSync(T_PlayerDailyTask task, JsonData sync)
    {
        AddToSync(sync, Constant.tbl_player_daily_task, task);
    }

    /// <summary>
    /// Advances the player's in-progress achievements of one type: value becomes the progress
    /// (row param1, mode 0) or is added to it (any other mode); reaching the goal (Achivement
    /// param1, as AchievementsItem shows it) makes the row claimable (status 2). Changed rows are
    /// appended to updateAchiveList.
    /// </summary>
    public void updateAchivement(int type, int value, int mode, int playerId, List<T_PlayerAchivement> updateAchiveList)
    {
        List<Achivement> configs = DAO<Achivement>.GetAllInfos("Achivement");
        if (configs == null)
        {
            return;
        }
        for (int i = 0; i < configs.Count; i++)
        {
            if (configs[i].type != type)
            {
                continue;
            }
            T_PlayerAchivement row = DAO<T_PlayerAchivement>.GetInfoWithSqlPrepare("select * from player_achivement where player_id = ? and achive_id = ?", playerId, configs[i].id);
            if (row == null || row.Status != 1)
            {
                continue;
            }
            row.Param1 = mode == 0 ? value : row.Param1 + value;
            int goal = configs[i].param1;
            if (goal > 0 && row.Param1 >= goal)
            {
                row.Param1 = goal;
                row.Status = 2;
            }
            if (updateAchiveList != null)
            {
                updateAchiveList.Add(row);
            }
        }
    }

    /// <summary>
    /// Hands a reply to DataManager: with ec 0 the sync is written and succ gets the reply;
    /// otherwise nothing is written and fail gets the ec, so success handlers never see an error.
    /// </summary>
    public void Finish(JsonData re, Action<JsonData> succ, Action<int> fail)
    {
        int ec = (int)re["ec"];
        if (ec == (int)Code.OK)
        {
            DataManager.Instance.handleData(re, true, false, succ);
        }
        else
        {
            DataManager.Instance.handleData(re, false, false);
            if (fail != null)
            {
                fail(ec);
            }
        }
    }

    /// <summary>Reads an int parameter; missing or malformed text gives the default.</summary>
    public int IntParam(Dictionary<string, string> param, string key, int def = 0)
    {
        string text;
        int value;
        if (param != null && param.TryGetValue(key, out text) && int.TryParse(text, out value))
        {
            return value;
        }
        return def;
    }

    /// <summary>A sync map holding one updated row.</summary>
    public JsonData SyncMap(string tbl, object row)
    {
        JsonData sync = new JsonData();
        AddToSync(sync, tbl, row);
        return sync;
    }

    /// <summary>Appends one updated row to a sync map, creating its update list when needed.</summary>
    public void AddToSync(JsonData sync, string tbl, object row)
    {
        if (!sync.IsObject || !sync.Keys.Contains("update"))
        {
            JsonData list = new JsonData();
            list.SetJsonType(JsonType.Array);
            sync["update"] = list;
        }
        AddRow(sync["update"], tbl, row);
    }

    public T_PlayerWeapon GetPlayerWeapon(int pid, int weaponId)
    {
        return DAO<T_PlayerWeapon>.GetInfoWithSqlPrepare("select * from player_weapon where player_id = ? and weapon_id = ?", pid, weaponId);
    }

    /// <summary>
    /// A new weapon row keyed by the weapon id, as the other services look it up. Its level, star,
    /// appraise and part levels come from the PropsRev row of revId (rev 0 means the default
    /// 1011, as WeaponSrvData reads it), like WeaponData.GetWeaponDataWithId.
    /// </summary>
    public T_PlayerWeapon NewWeapon(int pid, int weaponId, int revId)
    {
        int rev = revId != 0 ? revId : 1011;
        PropsRev propRev = DAO<PropsRev>.GetById(rev);
        int partLevel = propRev != null ? propRev.widget_level : 1;
        T_PlayerWeapon w = new T_PlayerWeapon();
        w.id = weaponId;
        w.playerId = pid;
        w.weaponId = weaponId;
        w.level = propRev != null ? propRev.level : 1;
        w.star = propRev != null ? propRev.star : 1;
        w.appraise = propRev != null ? propRev.appraise : 1;
        w.revId = rev;
        w.createTime = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        w.lvCrit = partLevel;
        w.lvRof = partLevel;
        w.lvAmmo = partLevel;
        w.lvPrecise = partLevel;
        w.lvPenetrate = partLevel;
        w.lvRecoil = partLevel;
        return w;
    }

    private void AddRows(JsonData update, string tbl, IDictionary rows)
    {
        if (rows == null)
        {
            return;
        }
        foreach (object row in rows.Values)
        {
            AddRow(update, tbl, row);
        }
    }

    private void AddRow(JsonData update, string tbl, object row)
    {
        JsonData jd = new JsonData();
        jd["tbl"] = tbl;
        jd["data"] = row.ToString();
        update.Add(jd);
    }
}
