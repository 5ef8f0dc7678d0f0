/*
 * Writes per-player module status rows, each keyed by player id and a type number and holding six
 * integer slots. UpdateModule_State takes string parameters, checks the player, merges the given
 * slots into the stored row or a new one, and passes an error code plus an update sync block to
 * DataManager.handleData. The public helpers build that parameter set for the current user for
 * specific uses, such as first-purchase tracking by SKU or resetting dial counts. GetPlayerModule
 * reads back whether a type's first slot is non-zero.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Outset;
using UnityEngine;
using FrameWork;

public class module_state
{
    public module_state()
    { }

    private static module_state _instance = null;

    /// <summary>
    /// Created lazily on first access and kept for the rest of the run.
    /// </summary>
    public static module_state Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new module_state();
            }
            return _instance;
        }
    }

    public void UpdateModule_State(Dictionary<string, string> requestParam, Action<JsonData> succ, System.Action<int> fail = null, System.Action<int> sysFail = null)
    {
        JsonData resultData = new JsonData();

        string pid;
        // A missing key leaves its value null; that is an error only for pid and type, while a
        // missing Int_n just leaves that slot unchanged.
        requestParam.TryGetValue("pid", out pid);

        string type;
        requestParam.TryGetValue("type", out type);

        string int1;
        requestParam.TryGetValue("Int_1", out int1);

        string int2;
        requestParam.TryGetValue("Int_2", out int2);

        string int3;
        requestParam.TryGetValue("Int_3", out int3);

        string int4;
        requestParam.TryGetValue("Int_4", out int4);

        string int5;
        requestParam.TryGetValue("Int_5", out int5);

        string int6;
        requestParam.TryGetValue("Int_6", out int6);


        // 判断参数是否为空
        if (string.IsNullOrEmpty(pid) || string.IsNullOrEmpty(type))
        {
            resultData["ec"] = 10000;
            DataManager.Instance.handleData(resultData, true, false, succ);
            return;
        }

        // 得到玩家
        int player_id = Convert.ToInt32(pid);
        int typeNew = Convert.ToInt32(type);

        // 得到玩家
        T_Player player =
            DAO<T_Player>.GetInfoWithCondition(
            "player", new object[] {
                "id",player_id });
        if (player == null)
        {
            resultData["ec"] = 2;
            DataManager.Instance.handleData(resultData, true, false, succ);
            return;
        }


        // 得到玩家模块 and  模块类型
        T_PlayerMouduleStatus playermodule =
            DAO<T_PlayerMouduleStatus>.GetInfoWithCondition(
            Constant.tbl_player_module_status,
            new object[] {
                "player_id", player_id,
                "type" ,typeNew
            });

        // With no stored row for this player and type, a new row is built and filled from the
        // request.
        if (playermodule == null)
        {
            playermodule = new T_PlayerMouduleStatus();
        }

        // 设置type
        playermodule.Type = typeNew;
        // 设置玩家ID
        playermodule.Player_id = player_id;

        // Only non-empty slots overwrite the row, so a caller that sends "0" sets the slot to zero
        // while an omitted key keeps the stored value.
        if (!string.IsNullOrEmpty(int1))
        {
            int int1New = Convert.ToInt32(int1);
            playermodule.Int1 = int1New;
        }
        if (!string.IsNullOrEmpty(int2))
        {
            int int2New = Convert.ToInt32(int2);
            playermodule.Int2 = int2New;
        }
        if (!string.IsNullOrEmpty(int3))
        {
            int int3New = Convert.ToInt32(int3);
            playermodule.Int3 = int3New;
        }
        if (!string.IsNullOrEmpty(int4))
        {
            int int4New = Convert.ToInt32(int4);
            playermodule.Int4 = int4New;
        }
        if (!string.IsNullOrEmpty(int5))
        {
            int int5New = Convert.ToInt32(int5);
            playermodule.Int5 = int5New;
        }
        if (!string.IsNullOrEmpty(int6))
        {
            int int6New = Convert.ToInt32(int6);
            playermodule.Int6 = int6New;
        }

        JsonData sync = new JsonData();
        // 更新数据库数据

        sync = UpdateMoudle(playermodule);

        resultData["ec"] = 0;
        resultData["sync"] = sync;
        DataManager.Instance.handleData(resultData, true, false, succ);

    }

    // 更新信息
    private JsonData UpdateMoudle(T_PlayerMouduleStatus tp)
    {

        // Builds {"update": [{"tbl": table, "data": row text}]}; a delete entry is added only when
        // deleteJson is a non-empty array.
        JsonData sync = new JsonData();
        JsonData update = new JsonData();
        JsonData deleteJson = new JsonData();
        JsonData obj = new JsonData();

        obj["tbl"] = Constant.tbl_player_module_status;
        obj["data"] = tp.ToString();

        update.Add(obj);
        sync["update"] = update;
        if (deleteJson.IsArray && deleteJson.Count > 0)
        {
            sync["delete"] = deleteJson;
        }
        return sync;
    }

    /// <summary>
    /// 添加模块
    /// </summary>
    /// <param name="type">服务器模块type类型  详情请见 CampaignRewardType.cs 文件</param>
    public void AddModule_State(int type)
    {
        // All six slots are sent as "0", so an existing row for this type is reset as well as a
        // new one being created.
        Dictionary<string, string> es = new Dictionary<string, string>();
        es.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
        es.Add("type", type.ToString());
        es.Add("Int_1", "0");
        es.Add("Int_2", "0");
        es.Add("Int_3", "0");
        es.Add("Int_4", "0");
        es.Add("Int_5", "0");
        es.Add("Int_6", "0");

        // The success callback is empty, so this helper does not read the result.
        UpdateModule_State(es, date =>
        {

        });
    }

    /// <summary>
    /// 记录SkuID
    /// </summary>
    /// <param name="SkuID"></param>
    public void RecordSku(string SkuID)
    {
        List<Recharge> recharge = DAO<Recharge>.GetAllInfos("Recharge");
        Recharge recharge1 = recharge.Find(p => p.google_play == SkuID);

        // Each recharge item gets its own status type by offset: recharge id 7 becomes type 10007,
        // with Int_1 set to 1 to mark it as bought.
        int id = 10000 + recharge1.id;

        Dictionary<string, string> es = new Dictionary<string, string>();
        es.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
        es.Add("type", id.ToString());
        es.Add("Int_1", "1");
        es.Add("Int_2", "0");
        es.Add("Int_3", "0");
        es.Add("Int_4", "0");
        es.Add("Int_5", "0");
        es.Add("Int_6", "0");

        Instance.UpdateModule_State(es, date =>
        {
        });
    }
    /// <summary>
    /// SkuID 是否首次购买
    /// </summary>
    /// <param name="SkuID"></param>
    /// <returns></returns>
    public bool GetFirstSku(string SkuID)
    {
        // First until RecordSku has written status 10000 + recharge id with Int_1 1.
        Recharge recharge1 = DAO<Recharge>.GetAllInfos("Recharge").Find(p => p.google_play == SkuID);
        // A SKU with no matching recharge row is reported as not a first purchase.
        if (recharge1 == null)
        {
            return false;
        }
        return !GetPlayerModule(10000 + recharge1.id);
    }

    /// <summary>
    /// 记录
    /// </summary>
    /// <param name="type"></param>
    /// <param name="value"></param>
    public void Record(int type, int value)
    {
        Debug.Log("Billing==== module_state Record " + type + "=" + value);
        Dictionary<string, string> es = new Dictionary<string, string>();
        es.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
        es.Add("type", type.ToString());
        // Only Int_1 carries the value; the other five slots are written as 0.
        es.Add("Int_1", value.ToString());
        es.Add("Int_2", "0");
        es.Add("Int_3", "0");
        es.Add("Int_4", "0");
        es.Add("Int_5", "0");
        es.Add("Int_6", "0");

        Instance.UpdateModule_State(es, date =>
        {
        });
    }

    /// <summary>
    /// 获取 类型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool GetPlayerModule(int id)
    {
        // Reads the status held by UserRoleManager; the result is true only when a row exists and
        // its first slot is non-zero.
        PlayerModuleStatus tp = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(id);
        if (tp == null)
        {
            return false;
        }
        else
        {
            if (tp.int1 == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// 添加模块 
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="a">值</param>
    public void AddModule(int type, params int[] a)
    {
        Dictionary<string, string> es = new Dictionary<string, string>();
        es.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
        es.Add("type", type.ToString());
        // Arguments fill Int_1 to Int_6 in order, missing ones become "0" and any past the sixth
        // are ignored, so AddModule(5, 3, 9) sends 3, 9, 0, 0, 0, 0.
        for (int i = 0; i < 6; i++)
        {
            if (a.Length > i)
            {
                es.Add("Int_" + (i + 1), a[i].ToString());
            }
            else
            {
                es.Add("Int_" + (i + 1), "0");
            }
        }

        UpdateModule_State(es, date =>
        {

        });
    }

    /// <summary>
    /// 重制转盘次数
    /// </summary>
    /// <param name="type"></param>
    public void ResetDialTimes(int type)
    {
        Dictionary<string, string> es = new Dictionary<string, string>();
        es.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
        es.Add("type", type.ToString());
        // Sets the first slot to 20 and clears the other five.
        es.Add("Int_1", "20");
        es.Add("Int_2", "0");
        es.Add("Int_3", "0");
        es.Add("Int_4", "0");
        es.Add("Int_5", "0");
        es.Add("Int_6", "0");

        UpdateModule_State(es, date =>
        {

        });
    }
}
