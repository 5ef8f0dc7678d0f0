/*
 * Raises the star level of one player weapon (weapon_type 0) or skill (weapon_type 1) by consuming
 * other copies of the same item as experience, paid for in gold. weaponStarUpgrade validates the
 * request, and getWeaponList loads the rows to consume. computeWeaponProvideExp sums their
 * experience, and weaponPromoteUpgrade applies it to the target. getWeaponStarPromoteSyncMap
 * builds the reply, listing the upgraded row and the money row under update and the consumed rows
 * under delete. Every outcome reaches the caller through DataManager.handleData with an ec code.
 */
using LitJson;
using Outset;
using System.Collections.Generic;
using System;
using UnityEngine;



public class WeaponStarUpgradeService {
    /// <summary>
    /// Created lazily on first access, with no locking.
    /// </summary>
    public static WeaponStarUpgradeService Instance {
        get
        {
            if (_instance == null)
                _instance = new WeaponStarUpgradeService();
            return WeaponStarUpgradeService._instance;
        }
    }

    /// <summary>
    /// requestParam needs id (the target's row id), consume and weapon_type. ToolUtil.SplitByEquals
    /// turns consume into a map whose keys are the row ids to consume. int.Parse throws on a
    /// non-numeric id, weapon_type or consume key.
    /// </summary>
    public void weaponStarUpgrade(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        JsonData jsonData = new JsonData();
        string weaponId = string.Empty;
        requestParam.TryGetValue("id", out weaponId);
        string consume = string.Empty;
        requestParam.TryGetValue("consume", out consume);
        string weaponType = string.Empty;
        requestParam.TryGetValue("weapon_type", out weaponType);
        if (ToolUtil.isEmpty(weaponId) || ToolUtil.isEmpty(consume) || ToolUtil.isEmpty(weaponType))
        {
            jsonData["ec"] = (JsonData)10000;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
            return;
        }

        int wid = int.Parse(weaponId);
        int type = int.Parse(weaponType);
        Dictionary<string, string> paraMap = ToolUtil.SplitByEquals(consume);
        T_PlayerWeapon pwe = null;
        T_PlayerSkill pse = null;
        int playerId = 0;
        int appraiseId = 0;
        int starcur = 0;
        if (type == 0)
        {
            pwe = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", wid });
        }
        else if (type == 1)
        {
            pse = DAO<T_PlayerSkill>.GetInfoWithCondition("player_skill", new object[] { "id", wid });
        }
        // A weapon_type other than 0 or 1 loads no row and ends here with ec 401.
        if (pwe == null && pse == null)
        {
            jsonData["ec"] = (JsonData)401;//玩家未配置武器
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
            return;
        }

        if (type == 0)
        {
            playerId = pwe.playerId;
            appraiseId = pwe.weaponId;
            starcur = pwe.star;
        }else if(type == 1)
        {
            playerId = pse.playerId;
            appraiseId = pse.skillId;
            starcur = pse.star;
        }

        // WeaponInfo is looked up by the weapon id or the skill id for both types, so each skill
        // also needs a WeaponInfo row.
        WeaponInfo wi = DAO<WeaponInfo>.GetById(appraiseId);

        if (wi == null)
        {
            jsonData["ec"] = (JsonData)10000;//不合法的请求参数
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
            return;
        }

        // This check uses the same cap applied later: star_max less the appraise's
        // decrease_Maxstar.
        WeaponAppraise targetAppraise = DAO<WeaponAppraise>.GetInfoWithCondition("WeaponAppraise", new object[] { "id", type == 0 ? pwe.appraise : pse.appraise });
        int starCap = wi.star_max - (targetAppraise != null ? targetAppraise.decrease_Maxstar : 0);
        // For example, star_max 10 with decrease_Maxstar 2 gives a cap of 8, and a target already
        // at star 8 returns ec 407.
        if (wi != null && starcur >= starCap)
        {
            jsonData["ec"] = (JsonData)407;//武器已达到最大星级
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
            return;
        }

        // The target's own id may not be among the consumed ids; that case returns ec 410.
        foreach (string key in paraMap.Keys)
        {
            if (int.Parse(key) == wid)
            {
                jsonData["ec"] = (JsonData)410;//当前武器不能用来作为培养的经验武器
                DataManager.Instance.handleData(jsonData, true, false, succ, null);
                return;
            }
        }
        List<T_PlayerWeapon> weaponlist = new List<T_PlayerWeapon>();
        List<T_PlayerSkill> skilllist = new List<T_PlayerSkill>();
        getWeaponList(paraMap, weaponlist, skilllist, type);
        if (type == 0)
        {
            // getWeaponList skips ids that have no row, so fewer rows than keys means some id was
            // unknown (ec 408). The map keys are unique, so no id is counted twice.
            if (weaponlist.Count < paraMap.Count)
            {
                jsonData["ec"] = (JsonData)408;//请选择相同的武器进行培养
                DataManager.Instance.handleData(jsonData, true, false, succ, null);
                return;
            }
            foreach (T_PlayerWeapon p in weaponlist)
            {
                // Each consumed row must have the same weapon or skill id as the target and belong
                // to the same player; otherwise the request returns ec 410.
                if (p.weaponId != appraiseId || p.playerId != playerId)
                {
                    jsonData["ec"] = (JsonData)410;//当前武器不能用来作为培养的经验武器
                    DataManager.Instance.handleData(jsonData, true, false, succ, null);
                    return;
                }
            }
        }else if(type == 1)
        {
            if (skilllist.Count < paraMap.Count)
            {
                jsonData["ec"] = (JsonData)408;//请选择相同的武器进行培养
                DataManager.Instance.handleData(jsonData, true, false, succ, null);
                return;
            }
            foreach (T_PlayerSkill p in skilllist)
            {
                if (p.skillId != appraiseId || p.playerId != playerId)
                {
                    jsonData["ec"] = (JsonData)410;//当前武器不能用来作为培养的经验武器
                    DataManager.Instance.handleData(jsonData, true, false, succ, null);
                    return;
                }
            }
        }

        int starExp = computeWeaponProvideExp(weaponlist, skilllist, type);
        // The cost is 100 gold per two experience points, using integer division; for example, 30
        // exp costs 30*100/2 = 1500 gold. The player_money row for playerId must exist, because it
        // is dereferenced directly.
        int costGold = starExp * 100 / 2;
        T_PlayerMoney tpm = DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money, new object[] { "player_id", playerId });
        if (costGold > tpm.Gold)
        {
            jsonData["ec"] = (JsonData)104;//玩家金额不足
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
            return;
        }
        // The stars are applied to the target row before the gold is deducted. Both changes reach
        // the caller only through the sync block built below.
        weaponPromoteUpgrade(pwe, starExp, pse, type);
        int goldcurr = tpm.Gold - costGold;
        tpm.Gold = goldcurr;

        jsonData["ec"] = 0;
        JsonData json = getWeaponStarPromoteSyncMap(pwe, pse, weaponlist, skilllist, type);
        JsonData money = new JsonData();
        money["tbl"] = Constant.tbl_player_money;
        money["data"] = tpm.ToString();
        // The money row is appended to the same update array that already holds the upgraded
        // weapon or skill row.
        JsonData updateArr = json["update"];
        updateArr.Add(money);

        jsonData["sync"] = json;

        DataManager.Instance.handleData(jsonData, true, false, succ, null);

    }
    /// <summary>
    /// Builds {update: [target row], delete: [consumed rows]}, with each row serialised by ToString
    /// under its table name.
    /// </summary>
    private JsonData getWeaponStarPromoteSyncMap(T_PlayerWeapon pwe, T_PlayerSkill pse, List<T_PlayerWeapon> weaponlist, List<T_PlayerSkill> skilllist, int type)
    {
        JsonData rjdata = new JsonData();
        JsonData addarr = new JsonData();
        JsonData delarr = new JsonData();
        if (type == 0)
        {
            JsonData json = new JsonData();
            json["tbl"] = Constant.tbl_player_weapon;
            json["data"] = pwe.ToString();
            addarr.Add(json);
            if (weaponlist.Count > 0)
            {
                foreach (T_PlayerWeapon weapon in weaponlist)
                {
                    JsonData dele = new JsonData();
                    dele["tbl"] = Constant.tbl_player_weapon;
                    dele["data"] = weapon.ToString();
                    delarr.Add(dele);
                }
            }
        }
        else if (type == 1)
        {
            JsonData json = new JsonData();
            json["tbl"] = Constant.tbl_player_skill;
            json["data"] = pse.ToString();
            addarr.Add(json);
            if (skilllist.Count > 0)
            {
                foreach (T_PlayerSkill skill in skilllist)
                {
                    JsonData dele = new JsonData();
                    dele["tbl"] = Constant.tbl_player_skill;
                    dele["data"] = skill.ToString();
                    delarr.Add(dele);
                }
            }
        }
        rjdata["update"] = addarr;
        // Counts delarr's entries by converting it to a list. When no rows were added, the delete
        // key is left out.
        List<JsonData> checkList = JsonMapper.ToObject<List<JsonData>>(delarr.ToJson());
        if (checkList != null && checkList.Count > 0)
        {
            rjdata["delete"] = delarr;
        }
        return rjdata;
    }
    /// <summary>
    /// Fills weaponlist or skilllist, chosen by weaponType, with the rows whose ids are the map
    /// keys. The map values are ignored, and ids with no row are skipped.
    /// </summary>
    private void getWeaponList(Dictionary<string, string> paraMap, List<T_PlayerWeapon> weaponlist, List<T_PlayerSkill> skilllist, int weaponType)
    {
        foreach (KeyValuePair<string, string> entry in paraMap)
        {
            int k = int.Parse(entry.Key);
            if (weaponType == 0)
            {
                T_PlayerWeapon tempweapon = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", k });
                if (tempweapon != null)
                {
                    weaponlist.Add(tempweapon);
                }
            }
            else if (weaponType == 1)
            {
                T_PlayerSkill tempskill = DAO<T_PlayerSkill>.GetInfoWithCondition("player_skill", new object[] { "id", k });
                if (tempskill != null)
                {
                    skilllist.Add(tempskill);
                }
            }
        }
    }
    /// <summary>
    /// Each consumed item gives the star_exp of the WeaponStar row for its star, scaled by its
    /// appraise's appraise_ratio and truncated. For example, star_exp 20 at ratio 1.5 adds 30, so
    /// two such items add 60. Both lookups are dereferenced directly, so every star id and appraise
    /// id must have a row.
    /// </summary>
    private int computeWeaponProvideExp(List<T_PlayerWeapon> weaponlist, List<T_PlayerSkill> skilllist, int weaponType)
    {
        int offeredExp = 0;
        if (weaponType == 0)
        {
            if (weaponlist == null || weaponlist.Count == 0)
            {
                return offeredExp;
            }
            foreach (T_PlayerWeapon weapon in weaponlist)
            {
                int starexp = DAO<WeaponStar>.GetInfoWithCondition("WeaponStar", new object[] { "id", weapon.star }).star_exp;
                float aepe = DAO<WeaponAppraise>.GetInfoWithCondition("WeaponAppraise", new object[] { "id", weapon.appraise }).appraise_ratio;
                offeredExp += (int)(starexp * aepe);
            }
        }
        else if (weaponType == 1)
        {
            if (skilllist == null || skilllist.Count == 0)
            {
                return offeredExp;
            }
            foreach (T_PlayerSkill skill in skilllist)
            {
                int starexp = DAO<WeaponStar>.GetInfoWithCondition("WeaponStar", new object[] { "id", skill.star }).star_exp;
                float aepe = DAO<WeaponAppraise>.GetInfoWithCondition("WeaponAppraise", new object[] { "id", skill.appraise }).appraise_ratio;
                offeredExp += (int)(starexp * aepe);
            }
        }
        return offeredExp;
    }
    /// <summary>
    /// Adds addExp to the target's starExp and promotes it one star at a time; each step costs the
    /// current star's promote_exp multiplied by the target's appraise_ratio. Reaching the cap,
    /// star_max minus decrease_Maxstar, ends the loop and zeroes the leftover experience. The
    /// return value is always 0.
    /// </summary>
    private int weaponPromoteUpgrade(T_PlayerWeapon pw_entity, int addExp, T_PlayerSkill pse, int type)
    {
        int pw_entity_starexp = 0;
        int pw_entity_star = 0;
        int playWeaponOrSkillId = 0;
        float appraise_ratio = 0;
        int decrease_Maxstar = 0;
        WeaponAppraise appraiseEntity = null;
        if (type == 0)
        {
            appraiseEntity = DAO<WeaponAppraise>.GetInfoWithCondition("WeaponAppraise", new object[] { "id", pw_entity.appraise });
            pw_entity_starexp = pw_entity.starExp;
            pw_entity_star = pw_entity.star;
            playWeaponOrSkillId = pw_entity.weaponId;
        }
        else if (type == 1)
        {
            appraiseEntity = DAO<WeaponAppraise>.GetInfoWithCondition("WeaponAppraise", new object[] { "id", pse.appraise });
            pw_entity_starexp = pse.starExp;
            pw_entity_star = pse.star;
            playWeaponOrSkillId = pse.skillId;
        }
        // When the target has no appraise row, appraise_ratio and decrease_Maxstar stay 0.
        if (appraiseEntity != null)
        {
            appraise_ratio = appraiseEntity.appraise_ratio;
            decrease_Maxstar = appraiseEntity.decrease_Maxstar;
        }
        int weaponStarMax = DAO<WeaponInfo>.GetById(playWeaponOrSkillId).star_max - decrease_Maxstar;
        WeaponStar ws = DAO<WeaponStar>.GetById(pw_entity_star);
        int promoteExp = (int)(ws.promote_exp * appraise_ratio);
        int upgradeStar = 0;
        int curStarExp = pw_entity_starexp;
        curStarExp += addExp;
        // For example, star 2 with 10 exp, addExp 60, promote_exp 40 and ratio 1 gives 70 - 40 =
        // 30 at star 3. If star 3 also needs 40, the 30 remains and the result is star 3 with 30
        // exp. With a cap of 3, the loop would stop at star 3 and set the exp to 0.
        while (curStarExp >= promoteExp)
        {
            curStarExp -= promoteExp;
            upgradeStar += 1;
            // The cap is checked after each promotion, so a target that starts below weaponStarMax
            // never goes past it.
            if (pw_entity_star + upgradeStar >= weaponStarMax)
            {
                curStarExp = 0;
                break;
            }
            ws = DAO<WeaponStar>.GetById(pw_entity_star + upgradeStar);
            promoteExp = (int)(ws.promote_exp * appraise_ratio);
        }
        if (type == 0)
        {
            pw_entity.star = (pw_entity_star + upgradeStar);
            pw_entity.starExp = curStarExp;
        }
        else if (type == 1)
        {
            pse.star = (pw_entity_star + upgradeStar);
            pse.starExp = curStarExp;
        }
        return 0;
    }
    private static WeaponStarUpgradeService _instance = null;
}
