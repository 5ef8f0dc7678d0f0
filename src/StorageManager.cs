/*
 * Keeps the player's owned weapons, skill weapons and consumables in memory, keyed by id, and
 * rebuilds them from local DataStore tables and config DAO tables. Init must run first because it
 * creates every dictionary; InitWeaponData, InitSkillData, InitAlllWeaponData and
 * InitConsumableData then fill them, and InitPropsCache loads the Props config and registers the
 * table-change handlers that keep the dictionaries in step with later row changes. Lookup helpers
 * answer UI questions such as the strongest weapon, icons and part-upgrade red dots. The Req
 * methods build string dictionaries for server services and only forward the success callback. A
 * static queue feeds the popup pages for newly obtained weapons one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using FrameWork;
using Outset;
using UnityEngine;
using Object = UnityEngine.Object;

public class StorageManager : FrameWork.Singleton<StorageManager>
{
    public enum EquipmentErrorCode
    {
        noError,
        diamondNoEnough,
        goldNoEnough,
        materialNoEnough,
        levelError,
        configNoExist,
        UnUpgradable,
    }
    public enum UpgradeErrorCode
    {
        noError,
        diamondNoEnough,
        goldNoEnough,
        levelError,
        consumableNoEnough,
        starNoEnough,
        configNoExist,
        levelFull,
        UnUpgradable,
    }

    /// <summary>
    /// Props config rows keyed by their id; filled by InitPropsCache and read by GetProps and the
    /// icon helpers, which return null for unknown ids.
    /// </summary>
    Dictionary<int, Props> _propsCacheDict = new Dictionary<int, Props>();

    /// <summary>
    /// Owned weapons keyed by the id column of the player_weapon row, not by the config weapon id;
    /// skill weapons from player_skill are added here too.
    /// </summary>
    public Dictionary<int, WeaponData> weaponDict { get; private set; }
    public Dictionary<int, WeaponSkillData> weaponSkillDict { get; private set; }
    public Dictionary<int, PropInfo> consumableDict { get; private set; }
    public WeaponModleControler weaponModleController;
    /// <summary>
    /// Display copies keyed by config weapon id: owned data where the player has that id in
    /// weaponDict, otherwise data synthesized from config.
    /// </summary>
    public Dictionary<int,WeaponData> localAllWeaponDic { get; private set; }
    /// <summary>
    /// All WeaponPartInfo config rows, loaded once in Init and searched by composed id in
    /// WeaponShowRedNum and PartRed.
    /// </summary>
    private List<WeaponPartInfo> li_PartInfo = new List<WeaponPartInfo>();

    /// <summary>
    /// Undoes every registration made in InitPropsCache; InitPropsCache hooks this method to
    /// GameRoot's onDestroy.
    /// </summary>
    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_avatar), OnPropChange);
		EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_consumable), OnPropChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_material), OnPropChange);
		EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_fragment), OnPropChange);
		EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_weapon), OnWeaponChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_skill), OnWeaponChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_lansq), OnLansquenetChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_lansq_force), OnLansquenetChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_team), OnTeamChange);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SGWPP_ShowWeaponEnd, OnShowGotWeaponEnd);
    }

    /// <summary>
    /// Reads the slot columns of the first player_team row into locals and returns null; indexing
    /// [0] needs the query to return at least one row.
    /// </summary>
    private object[] OnTeamChange(bool hasCallback, object[] options)
    {
        var executeResult = FrameWork.Singleton<DBManager>.Instance.execute("select * from player_team");
        int slot1 = (int)executeResult[0]["slot1"];
        int slot2 = (int)executeResult[0]["slot2"];
        int slot3 = (int)executeResult[0]["slot3"];
        int slot4 = 0;
        return null;
    }
	
	
    #region DB更新监听
    /// <summary>
    /// Table-change handler: options[0] is the table name, options[1] the event type and options[2]
    /// the changed row. It is registered for four tables, but only player_consumable rows change
    /// state here; events from the others fall through.
    /// </summary>
    private object[] OnPropChange(bool hasCallback, object[] options)
    {
        string tableName = (string)options[0];
        DataStoreEventType type = (DataStoreEventType)options[1];
        Dictionary<string, object> updatedData = (Dictionary<string, object>)options[2];
        if (tableName == PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_consumable))
        {	
            UpdatePropData(PropType.Consumable, type, updatedData);
            // Rebuilds the dictionary from entries sorted by descending sub_type after every
            // update, because UpdatePropData adds new entries onto the old dictionary. The
            // property then points at a new object, so any caller still holding the old reference
            // no longer sees changes.
            consumableDict = consumableDict.OrderByDescending(o => o.Value.propCfg.sub_type).      ToDictionary(p => p.Key, o => o.Value);
        }


        return null;
    }

    /// <summary>
    /// Handles both player_weapon and player_skill rows, reading the key from the row's "id"
    /// column.
    /// </summary>
    private object[] OnWeaponChange(bool hasCallback, object[] options)
    {
        string tableName = (string)options[0];
        DataStoreEventType type = (DataStoreEventType)options[1];
        Dictionary<string, object> updatedData = (Dictionary<string, object>) options[2];
        int weaponId = (int) updatedData["id"];
        // For event value 0 the entry is rebuilt from the row. Removing it first lets the same
        // path handle a new row and a changed one, since Dictionary.Add throws on an existing key.
        if ((int)type == 0)
        {
            weaponDict.Remove(weaponId);
            // Compared against the literal table name. A skill row goes into both weaponSkillDict
            // and weaponDict as the same WeaponSkillData object, and only plain weapons get
            // InitWeaponDown.
            if(tableName =="player_skill")
            {
                weaponSkillDict.Remove(weaponId);
                WeaponSkillData skillData = new WeaponSkillData();
                SkillSrvData skillSrvData = new SkillSrvData();
                skillSrvData.InitWithDB(updatedData);
                skillData.Init(skillSrvData);
                weaponSkillDict.Add(weaponId, skillData);
                weaponDict.Add(weaponId, skillData);
            }
            else
            {
                WeaponData weaponData = new WeaponData();
                WeaponSrvData weaponSrvData = new WeaponSrvData();
                weaponSrvData.InitWithDB(updatedData);
                weaponData.Init(weaponSrvData);
                weaponData.InitWeaponDown();
                weaponDict.Add(weaponId, weaponData);
            }
        }
        else if(type == DataStoreEventType.Delete)
        {
            weaponDict.Remove(weaponId);
        }
        return null;
    }

    /// <summary>
    /// The lansquenet id comes from "id" in player_lansq rows and from "player_lansq_id" in
    /// player_lansq_force rows; for any other table it stays 0.
    /// </summary>
    private object[] OnLansquenetChange(bool hasCallback, object[] options)
    {
       string tableName = (string)options[0];
       DataStoreEventType type = (DataStoreEventType)options[1];
       Dictionary<string, object> updatedData = (Dictionary<string, object>)options[2];
       int lansqId = 0;
        
        if(tableName == PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_lansq))
            lansqId = (int)updatedData["id"];
       else if(tableName == PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_lansq_force))
            lansqId = (int)updatedData["player_lansq_id"];
        
       if((int)type==0)
       {
            // Joins both tables for that id and logs an error unless exactly one row matches. For
            // example, a player_lansq row that has no force row yet gives count=0.
            List<Dictionary<string, object>> res = DataStore.Instance.Query("select * from player_lansq pl, player_lansq_force plf where pl.id=plf.player_lansq_id and pl.id=?", lansqId);
            if (res.Count != 1)
            {
                Debug.LogError(string.Format("OnLansquenetChange count={0} error",res.Count));
                return null;
            }
            
       }
       return null;
    }

  

    #endregion

    #region 初始化数据
    /// <summary>
    /// Must be called before every other member, because it creates all the dictionaries and the
    /// model controller and loads the part config; calling it again drops all cached data.
    /// </summary>
    public bool Init()
    {
        weaponDict = new Dictionary<int, WeaponData>();
        weaponSkillDict = new Dictionary<int, WeaponSkillData>();
        consumableDict = new Dictionary<int, PropInfo>();
        localAllWeaponDic =new Dictionary<int, WeaponData>();
        _propsCacheDict = new Dictionary<int, Props>();
        li_PartInfo = DAO<WeaponPartInfo>.GetAllInfos("WeaponPartInfo");
        weaponModleController =new WeaponModleControler();
        return true;
    }

    /// <summary>
    /// Scans weaponDict for the highest power. Power starts at 0 and the test is &gt;=, so a weapon
    /// with power 0 can still be returned, and on a tie the last one enumerated wins. It returns
    /// null when weaponDict is empty.
    /// </summary>
    public WeaponData heightPowerofPlayersWeapon()   //获取玩家最强大的武器
    {
        int Power = 0;
        WeaponData TempWeaponData = null;
        foreach (KeyValuePair <int,WeaponData> i in weaponDict   )
        {
            
            if(i.Value.power.Value >= Power)
            {
                Power = i.Value.power.Value;
                TempWeaponData = i.Value;
            }
        }
        return TempWeaponData;
    }

    /// <summary>
    /// Same scan as above, limited to weapons whose config type is 5; it returns null when none has
    /// that type.
    /// </summary>
    public WeaponData heightPowerofPlayersWeaponForShotGun()   //获取玩家最强大的武器
    {
        int Power = 0;
        WeaponData TempWeaponData = null;
        foreach (var i in weaponDict)
        {
            if ( i.Value.weaponInfo.type == 5 && i.Value.power.Value >= Power)
            {
                Power = i.Value.power.Value;
                TempWeaponData = i.Value;
            }
        }
        return TempWeaponData;
    }

    /// <summary>
    /// Empties the weapon, consumable, props-cache and display dictionaries without replacing them,
    /// so Init need not run again before reloading.
    /// </summary>
    public void Clear()
    {
        weaponDict.Clear();
        consumableDict.Clear();
        _propsCacheDict.Clear();
        localAllWeaponDic.Clear();
    }

	/// <summary>
	/// Rebuilds weaponDict from every player_weapon row, keyed by the row id. InitSkillData also
	/// adds into weaponDict, so calling this after it would drop the skill entries.
	/// </summary>
	public void InitWeaponData()
	{
        weaponDict.Clear();
        List<Dictionary<string, object>> data = DataStore.Instance.Query("select * from player_weapon as pw");
        for (int i = 0; i < data.Count; i++)
        {
            WeaponSrvData props = new WeaponSrvData();
            props.InitWithDB(data[i]);
            WeaponData weaponData = new WeaponData();
            weaponData.Init(props);
            weaponDict.Add(props.id,weaponData);
        }
    }
	
	/// <summary>
	/// Builds localAllWeaponDic for every PurchaseItem with shop_type 1. Owned weapons are reused
	/// as they are; the rest get level 1, star 1, zero exp and all six widgets at the level.
	/// localAllWeaponDic.Add throws on an id already present, so this expects that dictionary to be
	/// empty and weaponDict to be loaded already.
	/// </summary>
	public void InitAlllWeaponData()
    {
        List<PurchaseItem> infos = DAO<PurchaseItem>.GetAllInfos("PurchaseItem");
        List<PurchaseItem> tempinfos = infos.FindAll(p=> p.shop_type == 1);
        for (int i = 0; i < tempinfos.Count; i++)
        {
            if(weaponDict.ContainsKey(tempinfos[i].id))
            {
                WeaponData waeponData=null;
                weaponDict.TryGetValue(tempinfos[i].id,out waeponData);
                waeponData.InitWeaponDown();
                localAllWeaponDic.Add(tempinfos[i].id, waeponData);
            }
            else
            {
                WeaponInfo weaponInfo = DAO<WeaponInfo>.GetInfoWithSqlPrepare("select * from WeaponInfo where id=?", tempinfos[i].id);
                // Asserts that the config row exists before a default weapon is built for an id
                // that is not owned.
                Assert.Be(weaponInfo != null, "GetLocalWeaponData error propid={0}", tempinfos[i].id);
                WeaponSrvData props = new WeaponSrvData();
                props.weapon_id = tempinfos[i].id;
                props.lv = 1;
                props.star = 1;
                props.exp = 0;
                props.widgets = new int[6];
                props.rev_id = 1101;
                for (int j = 0; j < 6; j++)
                {
                    // Each widget level mirrors the weapon level, so with lv 1 all six entries are
                    // 1.
                    props.widgets[j] = props.lv;
                }
                WeaponData weaponData = new WeaponData();
                weaponData.Init(props);
                weaponData.InitWeaponDown();
                localAllWeaponDic.Add(tempinfos[i].id, weaponData);
            }
        }
    }
	
	/// <summary>
	/// Adds every player_skill row to both weaponSkillDict and weaponDict. It must run after
	/// InitWeaponData, and a skill id equal to a weapon row id makes Add throw.
	/// </summary>
	public void InitSkillData()
    {
        weaponSkillDict.Clear();
        List<Dictionary<string, object>> data = DataStore.Instance.Query("select * from player_skill as ps");
        for (int i = 0; i < data.Count; i++)
        {
            SkillSrvData skillSrvData = new SkillSrvData();
            skillSrvData.InitWithDB(data[i]);
            WeaponSkillData skillData = new WeaponSkillData();
            skillData.Init(skillSrvData);
            weaponDict.Add(skillSrvData.id, skillData);
            weaponSkillDict.Add(skillSrvData.id, skillData);
        }
    }
    #endregion

    /// <summary>
    /// Applies one changed row to the dictionary for the prop type; only Consumable has one, so any
    /// other type returns without effect.
    /// </summary>
    public void UpdatePropData(PropType pt, DataStoreEventType et, Dictionary<string, object> data)
    {
        Dictionary<int, PropInfo> dict = null;
        switch (pt)
        {
            case PropType.Consumable:
                dict = consumableDict;
                break;
            default:
                break;
        }

        if(dict != null)
        {
            int propid = (int)data["prop_id"];
            // Event value 0: an existing entry is removed when the new count is 0 or less,
            // otherwise its count, equipped count and equipped state are updated in place. A
            // missing entry is added only when count > 0, so rows with count 0 never create
            // entries.
            if ((int)et == 0)
            {
                PropInfo info;
                int cCount = (int)data["count"];
                if (dict.TryGetValue(propid, out info))
                {
                    if(cCount <= 0)
                    {
                        dict.Remove(propid);
                    }
                    else
                    {
                        info.Update((int)data["count"]);
                        info.UpdateEquipCount((int)data["equiped_count"]);
                        info.UpdateEquipState((int)data["equiped"]);
                    }
                }
                else
                {
                    if (cCount > 0)
                    {
                        PropInfo sinfo = new PropInfo((int)data["prop_id"], (int)data["count"], (int)data["equiped"], (int)data["equiped_count"]);
                        dict.Add(sinfo.id, sinfo);
                    }
                }
            }
            else if (et == DataStoreEventType.Delete)
            {
                // On Delete an absent id is ignored, so repeated deletes are harmless.
                if (dict.ContainsKey(propid))
                {
                    dict.Remove(propid);
                }
            }
        }
    }

    /// <summary>
    /// Reloads consumables from the DB and then applies the same descending sub_type ordering that
    /// OnPropChange keeps.
    /// </summary>
    public void InitConsumableData()
    {
        consumableDict.Clear();
        InitPropWithDB(PropType.Consumable);
        consumableDict = consumableDict.OrderByDescending(o => o.Value.propCfg.sub_type).ToDictionary(p => p.Key, o => o.Value);
        Debug.Log(consumableDict);
    }

    /// <summary>
    /// Only Consumable maps to a query and dictionary; for other types srvData stays empty and
    /// nothing is added.
    /// </summary>
    private void InitPropWithDB(PropType type)
    {
        Dictionary<int, PropInfo> dict = null;
        List<Dictionary<string, object>> srvData = new List<Dictionary<string, object>>();
        switch (type)
        {
            case PropType.Consumable:
                dict = consumableDict;
                // Only rows with count > 0 are loaded, the same rule UpdatePropData keeps for live
                // changes.
                srvData = DataStore.Instance.Query("select * from player_consumable where count>0");
                break;
            default:
                break;
        }

        if(dict != null)
        {
            for (int i = 0; i < srvData.Count; i++)
            {
                PropInfo info = new PropInfo((int)srvData[i]["prop_id"], (int)srvData[i]["count"], (int)srvData[i]["equiped"], (int)srvData[i]["equiped_count"]);
                // If two rows share a prop_id, the first one read is kept.
                if (!dict.ContainsKey(info.id))
                {
                    dict.Add(info.id, info);
                }
            }
        }
    }

    /// <summary>
    /// Returns the held count of consumable id 3201, or 0 when the player has none.
    /// </summary>
    public int GetRevivalCount()
    {
        var info = GetPropInfoWithType(PropType.Consumable, 3201);
        if (info == null)
        {
            return 0;
        }
        return info.count;
    }
	
    /// <summary>
    /// Only PropType.Consumable is backed by a dictionary; every other type returns null.
    /// </summary>
    public PropInfo GetPropInfoWithType(PropType type, int id)
    {
        Dictionary<int, PropInfo> dict = null;
        if (type == PropType.Consumable)
        {
            dict = consumableDict;
        }
        if(dict != null && dict.ContainsKey(id))
        {
            return dict[id];
        }
        else
        {
            return null;
        }
    }

    #region public func
    /// <summary>
    /// 查找武器信息
    /// </summary>
    public WeaponData GetWeaponData(int id)
    {
        // Looks up by the weaponDict key, the DB row id, and returns null when it is absent.
        if (weaponDict.ContainsKey(id))
        {
            return weaponDict[id];
        }
        return null;
    }

    ///<summary>
    ///查找武器信息
    ///</summary>
    public List<WeaponData> GetWeaponDataWithWeaponId(int weaponId, int star = -1, bool containUse =false)
    {
        // Filters owned weapons by config weapon_id. A star of -1 means any star, and with
        // containUse false only weapons whose equipState is bag are kept. For example, (weaponId
        // 7, star 3) returns the unequipped 3-star copies of weapon 7.
        List<WeaponData> weaponDataList = new List<WeaponData>();
        foreach (var weaponData in weaponDict)
        {
            var dataTmp = weaponData.Value;
            if (!containUse && dataTmp.equipState != WeaponPosType.bag)
            {
                continue;
            }
            if (weaponId == dataTmp.props.weapon_id)
            {
                if (star != -1 && star != dataTmp.props.star)
                {
                    continue;
                }
                weaponDataList.Add(dataTmp);
            }
        }
        return weaponDataList;
    }

    /// <summary>
    /// Logs and returns null for an id missing from the Props cache, so callers must handle null.
    /// </summary>
    public Props GetProps(int id)
    {
        if (_propsCacheDict.ContainsKey(id))
            return _propsCacheDict[id];
        Debug.Log(string.Format("UserDataManager getProps err id={0}", id));
        return null;
    }


    /// <summary>
    /// 通过武器信息的id从服务器武器数据找，如果没找到。用配置表数据
    /// </summary>
    public WeaponData GetLocalWeaponData(int propid)
    {
        // Returns the cached entry first, so the synthesized or owned data for an id is fixed
        // after the first call until Clear.
        if (localAllWeaponDic.ContainsKey(propid))
            return localAllWeaponDic[propid];

        // The config id is also tried as a weaponDict key; on a match the owned WeaponData object
        // itself is cached.
        if (weaponDict.ContainsKey(propid))
        {
            WeaponData weaponData = null;
            weaponDict.TryGetValue(propid, out weaponData);
            localAllWeaponDic.Add(propid,weaponData);
            return localAllWeaponDic[propid];
        }

        WeaponInfo weaponInfo = DAO<WeaponInfo>.GetInfoWithSqlPrepare("select * from WeaponInfo where id=?",propid);
        Assert.Be(weaponInfo!=null, "GetLocalWeaponData error propid={0}", propid);
        // Otherwise builds a preview at maximum: star is star_max, and the level is weapon_lv_max
        // of the WeaponStar row whose id is that star_max. Unlike InitAlllWeaponData,
        // InitWeaponDown is not called on this data.
        WeaponStar weaponStar = DAO<WeaponStar>.GetInfoWithSqlPrepare("select * from WeaponStar where id=?",weaponInfo.star_max);
        WeaponSrvData props = new WeaponSrvData();
        props.weapon_id = propid;
        props.lv = weaponStar.weapon_lv_max;
        props.star = weaponInfo.star_max;
        props.exp = 0;
        props.widgets = new int[6];
        for(int i=0;i<6;i++)
        {
            props.widgets[i] = props.lv;
        }
        WeaponData weaponData1 = new WeaponData();
        weaponData1.Init(props);
        localAllWeaponDic.Add(propid, weaponData1);
        return weaponData1;
    }

    /// <summary>
    /// Returns null when the id is not cached. Props of type 1, 4 or 12 pass true as the second
    /// icon argument.
    /// </summary>
    public Sprite GetPropIconByPropId(int id)
    {
        if (!_propsCacheDict.ContainsKey(id))
            return null;
        Sprite icon = null;
        Props props = _propsCacheDict[id];
        if (props != null)
        {
            icon = ResUtil.GetPropIconByIconName(props.icon, props.type == 1 || props.type == 4 || props.type == 12, false);
        }
        return icon;
    }

    /// <summary>
    /// Types 1 and 4 use icon_special with true; every other type uses the normal icon with false.
    /// </summary>
    public Sprite GetSmallPropIconByPropId(int id)
    {
        if (!_propsCacheDict.ContainsKey(id))
            return null;
        Sprite icon = null;
        Props props = _propsCacheDict[id];
        if (props != null)
        {
            if (props.type == 1 || props.type == 4)
            {
                icon = ResUtil.GetPropIconByIconName(props.icon_special, true, false);
            }
            else
            {
                icon = ResUtil.GetPropIconByIconName(props.icon, false, false);
            }
        }
        return icon;
    }

    #endregion public func

    #region 初始化道具缓存

    /// <summary>
    /// Registers the change handlers for nine DB tables and the weapon-popup UI event, ties
    /// OnDestroy to GameRoot's destroy, then reloads all Props config rows into the cache. Add
    /// throws if two Props rows share an id.
    /// </summary>
    public void InitPropsCache()
    {
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_avatar), OnPropChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_consumable), OnPropChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_material), OnPropChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_fragment), OnPropChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_weapon), OnWeaponChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_skill), OnWeaponChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_lansq), OnLansquenetChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_lansq_force), OnLansquenetChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_team), OnTeamChange);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SGWPP_ShowWeaponEnd, OnShowGotWeaponEnd);
        _propsCacheDict.Clear();
        GameRoot.Instance.onDestroy += OnDestroy;
        List<Props> infos = new List<Props>();
        infos = DAO<Props>.GetAllInfos("Props");
        for (int i = 0; i < infos.Count; i++)
        {
            _propsCacheDict.Add(infos[i].id, infos[i]);
        }
    }
    #endregion

    #region 获得武器特效
    /// <summary>
    /// Pending popups as (item id, value) pairs; the value is used as a PropsRev id for the star
    /// check and is passed to the page as the item type.
    /// </summary>
    static List<KeyValuePair<int,int>> _needShowWeapons = new List<KeyValuePair<int, int>>();

    /// <summary>
    /// Shows the next queued weapon. It scans from the front for the first pair whose PropsRev has
    /// star &gt; 0, removes every entry up to and including it, and pops the page for it. For
    /// example, with three entries where only the second qualifies, removeCount is 1 and two
    /// entries are removed. When none qualifies, the whole queue is removed and no page opens; an
    /// empty queue leaves removeCount at -1 and removes nothing.
    /// </summary>
    private object[] OnShowGotWeaponEnd(bool hasCallback, object[] options)
    {
        int needShowItemId=0;
        int needShowItemType = 0;
        int removeCount = -1;
        for (int i = 0; i < _needShowWeapons.Count;++i )
        {
            removeCount = i;
            var item = _needShowWeapons[i];
            var propRev = DAO<PropsRev>.GetById(item.Value);
            if (propRev != null && propRev.star > 0)
            {
                needShowItemId = item.Key;
                needShowItemType = item.Value;
                break;
            }
        }

        for (int i = 0; i < removeCount+1; ++i )
        {
            _needShowWeapons.RemoveAt(0);
        }
        // An item id of 0 doubles as the "nothing found" marker, so an entry whose key is 0 is
        // never shown.
        if (needShowItemId != 0)
        {
            PageManager.Instance.PopPage("StoreGetWeaponPopPage", needShowItemId, needShowItemType);
        }
        return null;
    }

    /// <summary>
    /// Stores the caller's list itself, not a copy, so the handler's RemoveAt calls empty that
    /// list. The direct call shows the first popup; later ones follow each UI_SGWPP_ShowWeaponEnd
    /// event.
    /// </summary>
    public void ShowAllGotWeapons(List<KeyValuePair<int, int>> weapons)
    {
        _needShowWeapons = weapons;
        OnShowGotWeaponEnd(false, null);
    }
    #endregion

    #region 武器技能变更功能

    /// <summary>
    /// 变更技能
    /// </summary>
    public void ReqItemSkillChange(int id, int pid, int equiped, int equipedCount,System.Action succ,System.Action<int,string> err)
    {
        // All request values are sent as strings, with the player's own id as pid; the service is
        // told to change the skill and only succ is run on its reply.
        Dictionary<string, string> requesData = new Dictionary<string, string>();   
        requesData.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());  
        requesData.Add("id", "" + id);
        requesData.Add("equiped",""+equiped);
        requesData.Add("equipedCount", ""+equipedCount);
        ChangeItmeSkillService.Instance.ChangeSkill(requesData, (data) =>
        {
            succ();
        });
    }
    #endregion

    #region 武器换位
    public void ReqChangPrimaryAndSecondary(int id,System.Action succ, Action<int, string> err = null)
    {
        Dictionary<string, string> requesData = new Dictionary<string, string>();
        requesData.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        // The id argument is sent under the "ChangeType" key.
        requesData.Add("ChangeType", ""+id);
        ChangePrimaryToSecondary.Instance.ChangePrimaryAndSecondary(requesData, (data) =>
        {
            succ();
        });
    }
    #endregion
    public void ReqEquipWeaponChange (int who, WeaponPosType type, int selectedId,System.Action succ,System.Action<int,string> err)
    {
        Dictionary<string, string> requesData = new Dictionary<string, string>();
        // who 0 or less sends the player's own id; who >= 1 sends the team slot id slots[who - 1],
        // so who 1 reads slots[0].
        if (who >= 1)
        {
            requesData.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.slots[who - 1].ToString());
        }
        else
        {
            requesData.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        }
        requesData.Add("type", "" + (int)type);
        requesData.Add("who", "" + who);
        requesData.Add("id", "" + selectedId);
        ChangeWeaponService.Instance.changeWeapon(requesData, (data) =>
        {
            succ();
        }
        );
    }
    
    public void ReqWeaponSell(int weaponGid,System.Action succ, System.Action<int,string> err)
    {
        Dictionary<string, string> requesData = new Dictionary<string, string>();   
        requesData.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());  
        requesData.Add("dbid",""+weaponGid);
        requesData.Add("cnt",""+1);
        // The config weapon id sent as "id" is read from the owned weapon found under weaponGid in
        // weaponDict; the quantity is always 1.
        WeaponData weaponData=new WeaponData();
        weaponDict.TryGetValue(weaponGid,out weaponData);
        requesData.Add("id","" + weaponData.weaponInfo.id.ToString());      
        SellItemService.Instance.sellItem(requesData, (succData) => {
            succ();
        }
            );
    }
    public void ReqWeaponLock(int weaponGid,int type ,System.Action succ, System.Action<int, string> err)
    {
        Dictionary<string, string> requesData = new Dictionary<string, string>();
        requesData.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        requesData.Add("id", "" + weaponGid);
        requesData .Add("type", ""+ type);
        // Lock and unlock share one service and differ only in oper: 1 here, 0 in ReqWeaponUnlock.
        requesData.Add("oper","" + 1);
        LockWeaponService.Instance.lockWeapon(requesData,(data)=>{
            succ();
        }
            );
    }
    public void ReqWeaponUnlock(int weaponGid, int type, System.Action succ, System.Action<int, string> err)
    {
        Dictionary<string, string> requesData = new Dictionary<string, string>();
        requesData.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        requesData.Add("id", "" + weaponGid);
        requesData.Add("type", "" + type);
        requesData.Add("oper","" + 0);
        LockWeaponService.Instance.lockWeapon(requesData, (data) =>
        {
            succ();
        }
            );
    }
    /// <summary>
    /// Counts the parts 1 to 5 (widgets[0] is never read) whose next part level can be paid for.
    /// The part config id is weaponInfo.id*100 + part*10 + current widget level + 1; for weapon 12,
    /// part 3 at level 2 that gives 1233. Parts with no config row or with Level above 5 are
    /// skipped.
    /// </summary>
    public int WeaponShowRedNum(int weaponId)
    {
        WeaponData WD = GetWeaponData(weaponId);
        if(WD == null)
            return 0;
        int Number = 0;
        for (int i = 1; i < 6; i++)
        {
            WeaponPartInfo WPI = li_PartInfo.Find(p => p.id == WD.weaponInfo.id * 100 + i * 10 + WD.props.widgets[i] + 1);
            if (WPI == null)
                continue;
            if (WPI.Level > 5)
                continue;
            GetNumber(WPI, ref Number);
           
        }
        return Number;
    }

    /// <summary>
    /// Same check as WeaponShowRedNum for a single part index; it returns false when the weapon or
    /// the part row is missing, or when Level is above 5.
    /// </summary>
    public bool PartRed(int weaponId,int index)
    {
        WeaponData WD = GetWeaponData(weaponId);
        if (WD == null)
        {
            Debug.Log("Can't find this weapon");
            return false;
        }
        WeaponPartInfo WPI = li_PartInfo.Find(p => p.id == WD.weaponInfo.id * 100 + index * 10 + WD.props.widgets[index] + 1);
        if (WPI == null)
            return false;
        if (WPI.Level > 5)
            return false;
        int Number =0;
        GetNumber(WPI,ref Number);
        return Number > 0 ? true : false;
    }

    /// <summary>
    /// True when the current power equals the maximum power that WeaponData computes from the
    /// weapon's config.
    /// </summary>
    public bool WeaponIsMaxLevel(int weaponId)
    {
        WeaponData WD = GetWeaponData(weaponId);
        if (WD.GetWeaponMaxPower(WD.weaponInfo) == WD.power.Value)
            return true;
        return false;
    }

    /// <summary>
    /// True only when the primary weapon exists, is not at max power, has no payable part upgrade,
    /// and its power is below the fire of both the given stage and the last blacklist stage of the
    /// newest unlocked chapter.
    /// </summary>
    public bool FirstNoCoinReward(StageLevel _stageLevel)
    {
        StageLevel maxStage = StageManager.Instance.GetLastBlackListStage(StageManager.Instance.GetNewestChapterUnLocked());
        WeaponData b = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        if (b != null)
        {
            int Number = StorageManager.Instance.WeaponShowRedNum(b.weaponInfo.id);
            if (!WeaponIsMaxLevel(b.weaponInfo.id) && Number == 0 && _stageLevel.fire> b.power.Value 
                && maxStage.fire > b.power.Value)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when the primary weapon's power reaches the fire value of stage 200102; false when
    /// there is no primary weapon.
    /// </summary>
    public bool FirstEnter2LevelBlackList()
    {
        StageLevel stageLevel = DAO<StageLevel>.GetById(200102);
        WeaponData b = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        if (b != null && b.power.Value >= stageLevel.fire)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts owned weapons whose config type is 5, with skill entries in weaponDict included.
    /// </summary>
    public int GetPlayerShotGunNum()
    {
        int Number = 0;
        foreach (var i in weaponDict)
        {
            if (i.Value.weaponInfo.type == 5)
                Number++;
        }
        return Number;
    }

    /// <summary>
    /// Counts owned weapons whose config type is 2.
    /// </summary>
    public int GetPlayerSniperNum()
    {
        int Number = 0;
        foreach (var i in weaponDict)
        {
            if (i.Value.weaponInfo.type == 2)
                Number++;
        }
        return Number;
    }


    /// <summary>
    /// Adds 1 when the part can be paid for, using strict less-than comparisons, so a balance
    /// exactly equal to the cost does not count. For cost_type 1 the gold is checked first, then
    /// diamonds at ceil(gold / 100): a cost of 250 gold needs more than 3 diamonds. Other cost
    /// types compare cost_gem with diamonds.
    /// </summary>
    private void GetNumber(WeaponPartInfo WPI, ref int Number)
    {
        if (WPI.cost_type == 1)
        {
            if (WPI.cost_gold < UserRoleManager.Instance.userRoleInfo.srvData.gold)
            {
                Number += 1;
            }
            else
            {
                int tempCost = Mathf.CeilToInt(WPI.cost_gold / 100f);
                if (tempCost < UserRoleManager.Instance.userRoleInfo.srvData.diamond)
                {
                    Number += 1;
                }

            }
        }
        else
        {
            if (WPI.cost_gem < UserRoleManager.Instance.userRoleInfo.srvData.diamond)
                Number += 1;
        }
    }

}

/// <summary>
/// Plain data holder for an unlock type, a number and a lock flag.
/// </summary>
public class PurchaseLock
{
    public UnLockType UnlockType;
    public int num;
    public bool islock;
}
