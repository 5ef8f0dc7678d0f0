/*
 * Holds the local player's role: the server data record, the base stats for the current level and
 * the derived attributes. It also answers queries about weapons, the ep limit, skill counts and
 * level progress. Init stores the server record and rebuilds attributes from the ActorLevel row
 * for the current level. AddExp later swaps that level's hp and defense through
 * UpdateRoleBaseInfo. Weapon lookups use StorageManager's weaponDict keyed by srvData.primary,
 * except in the tutorial shooting phase and target-range mode. Those use a tutorial weapon, or a
 * temporary weapon cached in TempWeaponData until ClearTempWeapon.
 */
using Outset;
using System;
using System.Collections.Generic;
using UnityEngine;
public class TempWeaponData
{
    public WeaponData TempWeapondata;
    public int Headshot;
}
public class UserRoleInfo : RoleBase
{
    /// <summary>
    /// Scaled by GetMoveSpeedWithSpeedFactor, e.g. factor 0.2 gives 5 * 1.2 = 6.
    /// </summary>
    public static readonly float moveSpeedBaseValue = 5f;

    public T_Player playerTable { get; private set; }

    public UserRoleSrvData srvData { get; private set; }

    /// <summary>
    /// ActorLevel row whose hp and def are currently added into roleAttr; UpdateRoleBaseInfo
    /// subtracts these values before adding the new row's.
    /// </summary>
    private ActorLevel userRoleBaseInfo;

    private TempWeaponData _tempWeapondata;

    public TempWeaponData TargetRangeTempWapon
    {
        get
        {
            return _tempWeapondata;
        }
    }

    public string pName { get; set; }

    /// <summary>
    /// Invoked by SetHeadShoot with the headshot count, and only while a target-range temporary
    /// weapon exists.
    /// </summary>
    public Action<int> DaliyTaskModelHitEnemy; 
    /// <summary>
    /// Used as a set of medal ids: key and value are the same id, and AddNewMedall ignores ids
    /// already present.
    /// </summary>
    private Dictionary<int, int> newMedallArray = new Dictionary<int, int>();

    public Dictionary<int,int> NewMedallArray
    {
        get
        {
            return newMedallArray;
        }
    }
    public void Init(UserRoleSrvData srvData)
    {
        this.srvData = srvData;
        roleType = RoleType.Player;
        roleAttr = new RoleAttribute();
        // Cleared so ReCalcRoleInfo loads the level row afresh after ResetData instead of
        // subtracting an old row's values.
        userRoleBaseInfo = null;
        ReCalcRoleInfo();
    }

    public void AddNewMedall(int id)
    {
        if(!newMedallArray.ContainsKey(id))
        {
            newMedallArray.Add(id, id);
        }
    }

    public void setPlayerTable(T_Player _player)
    {
        playerTable = _player;
    }

    public float GetMoveSpeedWithSpeedFactor(float sf)
    {
        return moveSpeedBaseValue * (1 + sf);
    }

    /// <summary>
    /// Each level row whose exp requirement is no more than the accumulated srvData.exp adds a
    /// level, and that requirement is taken from srvData.exp.
    /// </summary>
    public void AddExp(int exp)
    {
        this.srvData.exp += exp;
        var lv = 0;
        while (true)
        {
            // The row id is the level being left: with lv 3 and exp 250 after the add, row 3
            // needing 100 and row 4 needing 200, exp drops to 150 and lv advances to 4, then 150 <
            // 200 stops the loop.
            ActorUpgrade info = DAO<ActorUpgrade>.GetInfoWithCondition("ActorUpgrade", new object[] { "id", this.srvData.lv + lv });
            // A missing row, past the last level in the table, stops levelling and keeps the
            // leftover exp.
            if (info == null)
                break;
            if (this.srvData.exp < info.exp){
                break;
            }
            this.srvData.exp -= info.exp;
            lv++;
        }
        this.srvData.lv += lv;
        // Also called when no level was gained, which just reloads the same level row.
        UpdateRoleBaseInfo();
    }

    /// <summary>
    /// The exp needed to reach lv is stored in the ActorUpgrade row of lv - 1; level 1 and a
    /// missing row give 0.
    /// </summary>
    public static int GetNeedExpByLv(int lv)
    {
        if (lv == 1)
        {
            return 0;
        }
        ActorUpgrade upInfo = DAO<ActorUpgrade>.GetInfoWithCondition("ActorUpgrade", new object[] { "id", lv - 1 });
        if (upInfo == null)
        {
            return 0;
        }
        return upInfo.exp;
    }
    
    public static float GetLvProgress(int lv, int exp)
    {
        var load = GetNeedExpByLv(lv + 1);
        // A load of 0 makes this float division give Infinity, or NaN when exp is also 0, rather
        // than throwing.
        return (1f * exp) / load;
    }

    public int GetRoleFire()
    {
        // Primary id 0 means no primary weapon and gives 0; any other id is read directly from
        // weaponDict, so it must be present.
        return this.srvData.primary == 0 ? 0 : FrameWork.Singleton<StorageManager>.Instance.weaponDict[this.srvData.primary].power.Value;
    }

    public int GetRolePrimaryFire()
    {
        if(this.srvData.primary == 0)
        {
            return 0;
        }
            return FrameWork.Singleton<StorageManager>.Instance.weaponDict[this.srvData.primary].power.Value;     // 这个地方可能会出现找不到武器信息的情况

    }
    public float GetRolePrimaryChapterid()
    {
        // Requires srvData.primary to be a key in weaponDict.
        return FrameWork.Singleton<StorageManager>.Instance.weaponDict[this.srvData.primary].weaponInfo.chapter_id;
    }
    public bool GetRolePrimaryPartFull()
    {
        int unUpgradeNum = 0;
        // Index 0 of widgets is skipped; the weapon counts as full when every later widget level
        // is at least 5, so an array of length 0 or 1 is full.
        for (int i = 1; i < FrameWork.Singleton<StorageManager>.Instance.weaponDict[this.srvData.primary].props.widgets.Length; i++)
        {
            if (FrameWork.Singleton<StorageManager>.Instance.weaponDict[this.srvData.primary].props.widgets[i] < 5)
            {
                unUpgradeNum++;
            }
        }
        if (unUpgradeNum == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public int GetMaxEp()
    {
        // A VIP with a current card uses the card's energyMax; everyone else gets the static
        // EnergyMax value.
        if(FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.currentCard != null && FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.isVip)
        {
            return (int)FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.currentCard.energyMax;
        }
        return (int)FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.EnergyMax);
    }
    /// <summary>
    /// 获取玩家主武器
    /// </summary>
    /// <returns></returns>
    public WeaponData GetPrimaryWeapon()
    {
        WeaponData weaponData;
        // The tutorial weapon is added to weaponDict once so that other lookups by id find it.
        if(GlobalMiscData.TutorialPhase == TutorialPhase.TutorialShoot)
        {
            weaponData = WeaponData.GetTutorialWeaponData(102022);
            if (!FrameWork.Singleton<StorageManager>.Instance.weaponDict.ContainsKey(102022))
            {
                FrameWork.Singleton<StorageManager>.Instance.weaponDict.Add(weaponData.weaponInfo.id, weaponData);
            }
        }
        else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
        {
            // The target-range weapon is created once and reused until ClearTempWeapon clears it.
            if(_tempWeapondata == null)
            {
                weaponData = WeaponData.GetTargetRangeWeaponData();
                _tempWeapondata = new TempWeaponData();
                _tempWeapondata.TempWeapondata = weaponData;
            }
            else
            {
                weaponData = _tempWeapondata.TempWeapondata;
            }
        }
        else
        {
            // TryGetValue leaves weaponData null when the primary id is absent, so callers must
            // handle null.
            FrameWork.Singleton<StorageManager>.Instance.weaponDict.TryGetValue(this.srvData.primary, out weaponData);
        }
        return weaponData;
    }
    /// <summary>
    /// 获取玩家当前武器
    /// </summary>
    /// <returns></returns>
    public WeaponData GetPlayerCurrentWeapon()
    {  
        // Unlike GetPrimaryWeapon, this ignores the tutorial and target-range modes and always
        // looks up srvData.primary.
        WeaponData weaponData = null;
        FrameWork.Singleton<StorageManager>.Instance.weaponDict.TryGetValue(this.srvData.primary, out weaponData);

        return weaponData;
    }
    /// <summary>
    /// 设置目标范围爆头触发成就
    /// </summary>
    /// <param name="headshoot"></param>
    public void SetHeadShoot(int headshoot)
    {
        if(_tempWeapondata != null)
        {
            _tempWeapondata.Headshot = headshoot;
            if(DaliyTaskModelHitEnemy != null)
            {
                DaliyTaskModelHitEnemy(headshoot);
            }
        }
    }
    /// <summary>
    /// 清除目标范围的临时武器
    /// </summary>
    public void ClearTempWeapon()
    {
        if(_tempWeapondata != null)
        {
            _tempWeapondata = null;
        }
    }

    public int GetPrimarySkillCount()
    {
        // A skill id with no entry in consumableDict counts as 0.
        PropInfo prop;
        FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(this.srvData.primarySkill, out prop);
        if (prop != null)
            return prop.count;
        return 0;
    }

    public int GetSecondarySkillCount()
    {
        PropInfo prop;
        FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(this.srvData.secondarySkill, out prop);
        if (prop != null)
            return prop.count;
        return 0;
    }

    public bool IsAchievementsFinish()
    {
        // True when at least one player_achivement row with status 2 exists for the id of
        // UserRoleManager's current role.
        List<Dictionary<string, object>> list = DataStore.Instance.Query("select * from player_achivement where player_id=? and status=2 order by status desc", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id);
        if (list != null && list.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 玩家等级进度条
    /// </summary>
    public float GetLvProgress()
    {
        // Below level 1 progress is 0; otherwise the manager's role exp is divided by the exp
        // needed for the next level, e.g. 150 of 200 gives 0.75.
        int intExp = srvData.lv >= 1 ? FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.exp : 0;
        var load = GetNeedExpByLv(srvData.lv + 1);
        return (1f * intExp) / load;
    }

    public override void UpgradeEquipment(EquipmentType t, int toLv)
    {
        EquipmentLevel tmpLevel = GetEquipmentLevelInfo(t, srvData.equips[(int)t - 1]);
        EquipmentLevel toLevel = GetEquipmentLevelInfo(t, toLv);
        // equips is indexed by equipment type minus 1, so EquipmentType values start at 1. Only
        // the stored level and battle power change here.
        this.srvData.equips[(int)t - 1] = toLv;
        roleAttr.battlePower = CalcBattlePower();
    }

    public RoleAttribute CompareWithEquipment(EquipmentType t, int fromLv, int toLv)
    {
        RoleAttribute attr = new RoleAttribute();
        EquipmentLevel tmpLevel = GetEquipmentLevelInfo(t, fromLv);
        EquipmentLevel toLevel = GetEquipmentLevelInfo(t, toLv);
        attr.maxHp = toLevel.hp - tmpLevel.hp;
        attr.defense = toLevel.def - tmpLevel.def;
        attr.critRate = toLevel.crit - tmpLevel.crit;
        attr.reloadSpeedFactor = toLevel.reload_speed - tmpLevel.reload_speed;
        attr.propCdFactor = toLevel.prop_cold - tmpLevel.prop_cold;
        attr.propStrength = toLevel.prop_strength - tmpLevel.prop_strength;
        attr.moveSpeedFactor = toLevel.move_speed - tmpLevel.move_speed;
        attr.hitRate = toLevel.hit_ratio - tmpLevel.hit_ratio;
        attr.hurtAvoid = toLevel.hurt_avoid - tmpLevel.hurt_avoid;
        attr.atkInterval = toLevel.atk_interval - tmpLevel.atk_interval;
        // Each difference is target minus source, so a downgrade gives negative values; battle
        // power counts 50 per level, as CalcBattlePower does.
        attr.battlePower = (toLv - fromLv) * 50;
        return attr;
    }

    protected override float CalcBattlePower()
    {
        //大概计算用户战斗力
        float power = 0;
        // Requires userRoleBaseInfo to be loaded, e.g. atk 100 with equipment levels 2 and 3 gives
        // 100 + 250 = 350.
        power = userRoleBaseInfo.atk;

        for (int i = 0; i < this.srvData.equips.Length; i++)
        {
            power += srvData.equips[i] * 50;
        }

        return power;
    }

    private void UpdateRoleBaseInfo()
    {
        if (userRoleBaseInfo != null)
        {
            // The previous level's hp and defense are removed first so totals do not pile up
            // across level-ups.
            roleAttr.maxHp -= userRoleBaseInfo.hp;
            roleAttr.defense -= userRoleBaseInfo.def;
        }
        userRoleBaseInfo = DAO<ActorLevel>.GetInfoWithCondition("ActorLevel", new object[] { "lv", this.srvData.lv });
        roleAttr.maxHp += userRoleBaseInfo.hp;
        roleAttr.defense += userRoleBaseInfo.def;
    }

    private void ReCalcRoleInfo()
    {
        // Starts from reset attributes, so only the current level row's hp and defense are added.
        roleAttr.ResetData();
        userRoleBaseInfo = DAO<ActorLevel>.GetInfoWithCondition("ActorLevel", new object[] { "lv", this.srvData.lv });
        roleAttr.maxHp += userRoleBaseInfo.hp;
        roleAttr.defense += userRoleBaseInfo.def;
        for (int i = 0; i < this.srvData.equips.Length; i++)
        {
            EquipmentLevel l = GetEquipmentLevelInfo((EquipmentType)(i + 1), this.srvData.equips[i]);
        }
        // Computed after userRoleBaseInfo is set, since CalcBattlePower reads its atk.
        roleAttr.battlePower = CalcBattlePower();
    }
}
