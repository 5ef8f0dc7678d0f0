/*
 * Runs the weapon part upgrade against local DAO tables and reports every outcome through
 * DataManager.handleData as JSON with an ec code and, on success, a sync block of changed rows.
 * WeaponComponentUpgrade validates the request, finds the next-level WeaponPartInfo row and
 * charges gold or diamonds according to CostType. It then either completes the upgrade at once
 * through WeaponComponentUpgradeCompletet or starts a timed upgrade in WeaponPartUpgradeManager.
 * WeaponComponentUpgradeCompletet raises the chosen part's level on the player_weapon row and
 * marks that component complete. Early failures in both methods hide the HUD wait view that the
 * first method shows on entry.
 */
using LitJson;
using Outset;
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponComponentUpgradeService
{
    /// <summary>
    /// Created lazily on first access, with no locking.
    /// </summary>
    public static WeaponComponentUpgradeService Instance
    {
        get
        {
            if (_instance == null)
                _instance = new WeaponComponentUpgradeService();
            return WeaponComponentUpgradeService._instance;
        }
    }

    /// <summary>
    /// requestParam must contain pid, id (the player_weapon row id), part and CostType; a missing
    /// or empty value returns ec 10000. CostType 0 charges cost_gold and 1 charges cost_gem. Types
    /// 2 and 3 mark the upgrade complete and charge the NeedJewel amount in diamonds.
    /// </summary>
    public void WeaponComponentUpgrade(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        FrameWork.Singleton<HudManager>.Instance.WaitViewIsShow();
        JsonData jsonData = new JsonData();
        string pidStr = string.Empty;
        requestParam.TryGetValue("pid", out pidStr);
        string weaponId = string.Empty;
        requestParam.TryGetValue("id", out weaponId);
        string partStr = string.Empty;
        requestParam.TryGetValue("part", out partStr);
        string costType = string.Empty;
        requestParam.TryGetValue("CostType", out costType);
        if (string.IsNullOrEmpty(pidStr) || string.IsNullOrEmpty(weaponId) || string.IsNullOrEmpty(partStr) || string.IsNullOrEmpty(costType))
        {
            jsonData["ec"] = (JsonData)10000;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
            FrameWork.Singleton<HudManager>.Instance.HideWaitView();
        }
        else
        {
            Debug.Log("1111111111111111111111111111111111111111111111111111");
            // Convert.ToInt32 throws FormatException on non-numeric text; the parameters are
            // checked only for being non-empty.
            int pid = Convert.ToInt32(pidStr);
            int weaponIdInt = Convert.ToInt32(weaponId);
            int part = Convert.ToInt32(partStr);
            int ct = Convert.ToInt32(costType);

            T_PlayerWeapon tpw = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", weaponIdInt });
            // partId stays 0 when the weapon row is missing or part is outside 0–5, and the
            // WeaponPartInfo lookup below then asks for id 0.
            int partId = 0;
            Debug.Log("222222222222222222222222222222222222222222222222222222");
            if (tpw != null)
            {
                Debug.Log("3333333333333333333333333333333333333333333333----------------" + part);
                Debug.Log("Tpw.weaponId----------------" + tpw.weaponId);
                switch (part)
                {
                    case 0:
                        Debug.Log("Tpw.lvCrit----------------" + tpw.lvCrit);
                        // The next-level component id is weaponId*100 + part*10 + current level +
                        // 1. For example, weapon 12, part 2 at level 3 gives 1200 + 20 + 4 = 1224.
                        // WeaponComponentUpgradeCompletet uses the same formula without the +1
                        // after it increments the level, so both name the same row. The tens digit
                        // only stays the part number while level + 1 is below 10.
                        partId = tpw.weaponId * 100 + part * 10 + tpw.lvCrit + 1;
                        break;
                    case 1:
                        Debug.Log("Tpw.lvRof----------------" + tpw.lvRof);
                        partId = tpw.weaponId * 100 + part * 10 + tpw.lvRof + 1;
                        break;
                    case 2:
                        Debug.Log("Tpw.lvAmmo----------------" + tpw.lvAmmo);
                        partId = tpw.weaponId * 100 + part * 10 + tpw.lvAmmo + 1;
                        break;
                    case 3:
                        Debug.Log("Tpw.lvPrecise----------------" + tpw.lvPrecise);
                        partId = tpw.weaponId * 100 + part * 10 + tpw.lvPrecise + 1;
                        break;
                    case 4:
                        Debug.Log("Tpw.lvPenetrate----------------" + tpw.lvPenetrate);
                        partId = tpw.weaponId * 100 + part * 10 + tpw.lvPenetrate + 1;
                        break;
                    case 5:
                        Debug.Log("Tpw.lvRecoil----------------" + tpw.lvRecoil);
                        partId = tpw.weaponId * 100 + part * 10 + tpw.lvRecoil + 1;
                        break;
                }
            }
            WeaponPartInfo weaponPartInfo = new WeaponPartInfo();
            try
            {

                // Any exception from this lookup is logged and then rethrown to the caller.
                weaponPartInfo = DAO<WeaponPartInfo>.GetInfoWithCondition("WeaponPartInfo", new object[] { "id", partId });
            }
            catch (Exception e)
            {
                Debug.Log(e);
                throw;
            }

            if (weaponPartInfo == null)
            {
                jsonData["ec"] = (JsonData)401;//不合法的请求参数，用户角色不存在
                DataManager.Instance.handleData(jsonData, true, false, succ, null);
                FrameWork.Singleton<HudManager>.Instance.HideWaitView();
                return;
            }
            Debug.Log("------------------------------------:" +weaponPartInfo.ToString());
            // A target level of 6 or more is rejected with ec 405 before any money is touched.
            if (weaponPartInfo.Level >= 6)
            {
                jsonData["ec"] = (JsonData)405;  //当前部位已升级到满级
                DataManager.Instance.handleData(jsonData, true, false, succ, null);
                FrameWork.Singleton<HudManager>.Instance.HideWaitView();
                return;
            }

            T_PlayerMoney tpm = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", new object[] { "player_id", pid });
            // tpw is first checked here, after the part lookup; a missing weapon row has already
            // produced partId 0 above.
            if (tpm == null || tpw == null)
            {
                jsonData["ec"] = (JsonData)401;//不合法的请求参数，用户角色不存在
                DataManager.Instance.handleData(jsonData, true, false, succ, null);
                FrameWork.Singleton<HudManager>.Instance.HideWaitView();
                return;
            }

            // wd is the StorageManager's WeaponData for this weapon id. CostType 0 and 1 return ec
            // 401 when it is absent; types 2 and 3 never look at it.
            var dict = FrameWork.Singleton<StorageManager>.Instance.weaponDict;
            WeaponData wd;
            dict.TryGetValue(weaponIdInt, out wd);
            
            if (ct == 0)//小额的花费
            {
                tpm.Gold -= weaponPartInfo.cost_gold;
                // The balance is checked after the subtraction, so a cost equal to the gold held
                // is allowed and leaves 0, while anything more returns ec 104.
                if (tpm.Gold < 0)//money不足
                {
                    jsonData["ec"] = (JsonData)104;//玩家金额不足
                    DataManager.Instance.handleData(jsonData, true, false, succ, null);
                    FrameWork.Singleton<HudManager>.Instance.HideWaitView();
                    return;
                }
                if (wd != null)
                {
                    // A time of zero or less means there is no countdown and the upgrade completes
                    // immediately. Otherwise WeaponPartUpgradeManager.Upgrade starts a timed
                    // upgrade for this weapon and part.
                    if (weaponPartInfo.time <= 0)
                    {
                        Dictionary<string, string> dict1 = new Dictionary<string, string>();
                        dict1.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                        dict1.Add("id", weaponId);
                        dict1.Add("part", part.ToString());
                        Instance.WeaponComponentUpgradeCompletet(requestParam, re =>
                        {
                        });
                    }
                    else//c#倒计时
                    {
                        FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.Upgrade(weaponIdInt, part, 0, () => { });
                    }
                }
                else
                {
                    jsonData["ec"] = (JsonData)401;//不合法的请求参数，用户角色不存在
                    DataManager.Instance.handleData(jsonData, true, false, succ, null);
                    FrameWork.Singleton<HudManager>.Instance.HideWaitView();
                    return;
                }
            }
            else if (ct == 1)//大额的花费
            {
                // Same flow as CostType 0, but cost_gem is taken from Diamond instead of cost_gold
                // from Gold.
                tpm.Diamond -= weaponPartInfo.cost_gem;
                if (tpm.Diamond < 0)
                {
                    jsonData["ec"] = (JsonData)104;//玩家金额不足
                    DataManager.Instance.handleData(jsonData, true, false, succ, null);
                    FrameWork.Singleton<HudManager>.Instance.HideWaitView();
                    return;
                }
                if (wd != null)
                {
                    if (weaponPartInfo.time <= 0)
                    {
                        Dictionary<string, string> dict1 = new Dictionary<string, string>();
                        dict1.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());

                        dict1.Add("id", weaponId);

                        dict1.Add("part", part.ToString());

                        Instance.WeaponComponentUpgradeCompletet(dict1, re =>
                        {
                        });
                    }
                    else
                    {
                        FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.Upgrade(weaponIdInt, part, 0, () => { });
                    }
                }
                else
                {
                    jsonData["ec"] = (JsonData)401;//不合法的请求参数，用户角色不存在
                    DataManager.Instance.handleData(jsonData, true, false, succ, null);
                    FrameWork.Singleton<HudManager>.Instance.HideWaitView();
                    return;
                }
            }
            else if (ct == 2)//钻石时间加速
            {
                // CostType 2 marks the component complete in the manager before checking the
                // diamond balance. NeedJewel comes from requestParam, and a missing key converts
                // to 0 because Convert.ToInt32 of a null string returns 0.
                FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.SetCompleteUpgrade(weaponPartInfo.id);
                string needJewel = string.Empty;
                requestParam.TryGetValue("NeedJewel", out needJewel);
                int needJewelInt = Convert.ToInt32(needJewel);
                tpm.Diamond -= needJewelInt;
                if (tpm.Diamond < 0)
                {
                    jsonData["ec"] = (JsonData)104;//玩家金额不足
                    DataManager.Instance.handleData(jsonData, true, false, succ, null);
                    FrameWork.Singleton<HudManager>.Instance.HideWaitView();
                    return;
                }
                Dictionary<string, string> dict1 = new Dictionary<string, string>();
                dict1.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                dict1.Add("id", weaponId);
                dict1.Add("part", part.ToString());
                if (weaponPartInfo.time <= 0)
                {
                    Instance.WeaponComponentUpgradeCompletet(requestParam, re =>
                    {
                    });
                }
                else
                {
                    FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.Upgrade(weaponIdInt, part, 0, () => { });
                }
            }
            else if(ct == 3)//Vip倒计时加速
            {
                // CostType 3 follows the same steps as type 2, but it has no balance check and
                // always completes through WeaponComponentUpgradeCompletet whatever the part's
                // time.
                FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.SetCompleteUpgrade(weaponPartInfo.id);
                string needJewel = string.Empty;
                requestParam.TryGetValue("NeedJewel", out needJewel);
                int needJewelInt = Convert.ToInt32(needJewel);
                tpm.Diamond -= needJewelInt;
                Dictionary<string, string> dict1 = new Dictionary<string, string>();
                dict1.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                dict1.Add("id", weaponId);
                dict1.Add("part", part.ToString());
                Instance.WeaponComponentUpgradeCompletet(requestParam, re =>
                {
                });
            }
            // Success reply: the player_money row, serialised with ToString, goes into sync.update
            // and ec is set to 0. A CostType outside 0–3 also reaches this point without any
            // charge.
            JsonData jsonData1 = new JsonData();
            JsonData updateArr = new JsonData();
            JsonData money = new JsonData();
            money["tbl"] = Constant.tbl_player_money;
            money["data"] = tpm.ToString();
            updateArr.Add(money);

            //由升级服务调用任务逻辑，避免客户端直接调用
            //调用任务服务
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.WeaponUpgrade, 1, jsonData2 => {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
            });

            // The daily-task update above counts one WeaponUpgrade; its callback only raises the
            // daily-task red-dot UI event.
            jsonData1["update"] = updateArr;
            jsonData["sync"] = jsonData1;

            jsonData["ec"] = 0;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
        }
    }

    /// <summary>
    /// Completes one part upgrade. It needs pid, id and part; any of them missing returns ec 10000,
    /// and a missing weapon row returns ec 401. It increments the chosen level on the player_weapon
    /// row and marks the matching component id complete in WeaponPartUpgradeManager.
    /// </summary>
    public void WeaponComponentUpgradeCompletet(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        JsonData jsonData = new JsonData();
        string pidStr = string.Empty;
        requestParam.TryGetValue("pid", out pidStr);
        string weaponId = string.Empty;
        requestParam.TryGetValue("id", out weaponId);
        string partStr = string.Empty;
        requestParam.TryGetValue("part", out partStr);
        if (string.IsNullOrEmpty(pidStr) || string.IsNullOrEmpty(weaponId) || string.IsNullOrEmpty(partStr))
        {
            jsonData["ec"] = (JsonData)10000;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
            FrameWork.Singleton<HudManager>.Instance.HideWaitView();
        }
        else
        {
            int pid = Convert.ToInt32(pidStr);
            int weaponIdInt = Convert.ToInt32(weaponId);
            int partInt = Convert.ToInt32(partStr);

            T_PlayerWeapon tpw = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", weaponIdInt });
            if (tpw == null)
            {
                jsonData["ec"] = (JsonData)401;
                DataManager.Instance.handleData(jsonData, true, false, succ, null);
                FrameWork.Singleton<HudManager>.Instance.HideWaitView();
                return;
            }
            // For a part outside 0–5 no level changes and componentId stays 0. The reply is then
            // still ec 0, with the unchanged row.
            int addLevel = 0;
            int componentId= 0;
            if (tpw != null) {
                switch (partInt)
                {
                    case 0:
                        tpw.lvCrit++;
                        addLevel = tpw.lvCrit;
                        // For example, weapon 12 with lvCrit going from 2 to 3 gives 1200 + 0 + 3
                        // = 1203, the same id WeaponComponentUpgrade computed before the
                        // increment.
                        componentId = tpw.weaponId * 100+partInt* 10 + tpw.lvCrit;
                        break;
                    case 1:
                        tpw.lvRof++;
                        addLevel = tpw.lvRof;
                        componentId = tpw.weaponId * 100 + partInt * 10 + tpw.lvRof;
                        break;
                    case 2:
                        tpw.lvAmmo++;
                        addLevel = tpw.lvAmmo;
                        componentId = tpw.weaponId * 100 + partInt * 10 + tpw.lvAmmo;
                        break;
                    case 3:
                        tpw.lvPrecise++;
                        addLevel = tpw.lvPrecise;
                        componentId = tpw.weaponId * 100 + partInt * 10 + tpw.lvPrecise;
                        break;
                    case 4:
                        tpw.lvPenetrate++;
                        addLevel = tpw.lvPenetrate;
                        componentId = tpw.weaponId * 100 + partInt * 10 + tpw.lvPenetrate;
                        break;
                    case 5:
                        tpw.lvRecoil++;
                        addLevel = tpw.lvRecoil;
                        componentId = tpw.weaponId * 100 + partInt * 10 + tpw.lvRecoil;
                        break;
                }
            }
            
            // This runs before the level check below, so the component is marked complete even
            // when the reply turns out to be ec 405.
            FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.SetCompleteUpgrade(componentId);

            // A level of 7 or more after the increment returns ec 405, and the incremented row is
            // not put into a sync block.
            if (addLevel >= 7)
            {
                jsonData["ec"] = (JsonData)405;
                DataManager.Instance.handleData(jsonData, true, false, succ, null);
                FrameWork.Singleton<HudManager>.Instance.HideWaitView();
                return;
            }
            JsonData jsonData1 = new JsonData();
            JsonData updateArr = new JsonData();
            JsonData tpwJsonData = new JsonData();
            // The reply carries the modified player_weapon row in sync.update, with ec 0.
            tpwJsonData["tbl"] = Constant.tbl_player_weapon;
            tpwJsonData["data"] = tpw.ToString();
            updateArr.Add(tpwJsonData);

            jsonData1["update"] = updateArr;
            jsonData["sync"] = jsonData1;

            jsonData["ec"] = 0;
            DataManager.Instance.handleData(jsonData, true, false, succ, null);
        }
    }
    private static WeaponComponentUpgradeService _instance = null;

}
