/*
 * Records the player's login day. Each entry point checks the pid request key and the player row,
 * makes sure daily task rows exist, and on the first login of a new day resets the daily tasks and
 * several module_state entries. It then stores the day number in the player row and sends it
 * through DataManager.handleData. LastLogin takes the day from ToolUtil.getTodayNumOfYearAtNet and
 * falls back to the local UTC day if that fails. LastLoginLocation uses the local UTC day directly
 * and also resets advertising and dial counters.
 */
using UnityEngine;
using System.Collections.Generic;
using Outset;
using LitJson;
using System;
using FrameWork;

public class LastloginServer{
    /// <summary>
    /// Created on first read of Instance and shared by every caller afterwards.
    /// </summary>
    private static LastloginServer _instance = null;
    public static LastloginServer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LastloginServer();
            }
            return _instance;
        }

    }

    /// <summary>
    /// Error replies (ec 10000 for a missing pid, 2 for an unknown player) go through succ. The
    /// success reply is sent from inside the network-day callbacks, so succ runs only once that
    /// request has finished either way.
    /// </summary>
    public void LastLogin(Dictionary<string,string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null){
        JsonData data = new JsonData();
        string pid = string.Empty;
        requestParam.TryGetValue("pid", out pid);
        if (string.IsNullOrEmpty(pid)){
            data["ec"] = 10000;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        // Convert.ToInt32 throws FormatException on non-numeric text.
        int playerID = System.Convert.ToInt32(pid);
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", playerID);
        if (player == null){
            data["ec"] = 2;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        // When the table read returns null, fresh task rows are written. The callback is empty, so
        // the login reply does not wait for it.
        List<T_PlayerDailyTask> all_daily = DAO<T_PlayerDailyTask>.GetInfosWithSqlPrepare("select * from player_daily_task");
        if (all_daily == null)
        {
            DailyTaskService.Instance.InitDailyTaskService(json => { });
        }
        int now = ToolUtil.getUTCDayNumOfYear();
        int oldLogin = player.Last_login;
        // Last_login holds a UTC day-of-year number; any other stored value marks the first login
        // of a new day (after new year the stored day is the larger one).
        if (oldLogin != now){
            // On a new day the daily tasks are rewritten, then module state types 201 and 202 get
            // all six Int fields set to 0.
            DailyTaskService.Instance.InitDailyTaskService(json=> { });
            Dictionary<string, string> requestParam_army1 = new Dictionary<string, string>();
            requestParam_army1.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            requestParam_army1.Add("type", "201");
            requestParam_army1.Add("Int_1", "0");
            requestParam_army1.Add("Int_2", "0");
            requestParam_army1.Add("Int_3", "0");
            requestParam_army1.Add("Int_4", "0");
            requestParam_army1.Add("Int_5", "0");
            requestParam_army1.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(requestParam_army1, date => {

            }, null, null);
            Dictionary<string, string> requestParam_army = new Dictionary<string, string>();
            requestParam_army.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            requestParam_army.Add("type", "202");
            requestParam_army.Add("Int_1", "0");
            requestParam_army.Add("Int_2", "0");
            requestParam_army.Add("Int_3", "0");
            requestParam_army.Add("Int_4", "0");
            requestParam_army.Add("Int_5", "0");
            requestParam_army.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(requestParam_army, date => {

            }, null, null);
           
            Dictionary<string, string> requestParam_wyj = new Dictionary<string, string>();
            // Type 2 is reset as well, but Int_2 keeps its current value when a module status
            // exists, so only the other fields go back to 0.
            PlayerModuleStatus playerModule = UserRoleManager.Instance.GetPlayerModuleStatus(2);
            requestParam_wyj.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            requestParam_wyj.Add("type", "2");
            requestParam_wyj.Add("Int_1", "0");
            if (playerModule == null)
            {
                requestParam_wyj.Add("Int_2", "0");
            }
            else
            {
                requestParam_wyj.Add("Int_2", playerModule.int2.ToString());
            }
            requestParam_wyj.Add("Int_3", "0");
            requestParam_wyj.Add("Int_4", "0");
            requestParam_wyj.Add("Int_5", "0");
            requestParam_wyj.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(requestParam_wyj, date =>
            {

            }, null, null);
            module_state.Instance.AddModule_State(Constant.Advertisement);
        }
        bool IScomplete = false;
        int netLogin = player.Last_login;
        // The player row is changed only inside these callbacks. On success it stores the day from
        // the network, and on failure the local UTC day; both paths then build the sync with
        // Updatelast and reply with ec 0.
        ToolUtil.getTodayNumOfYearAtNet(succedday =>
        {
            now = succedday;
            netLogin = now;

            player.Last_login = now;

            JsonData json = new JsonData();
           json = Updatelast(player);
            
            data["ec"] = 0;
            data["sync"] = json;
            Debug.Log("data:" + data.ToJson());
            IScomplete = true;

            DataManager.Instance.handleData(data, true, false, succ);
        }, failday=>
        {
            now = ToolUtil.getUTCDayNumOfYear();
            player.Last_login = now;

            JsonData json = new JsonData();
            json = Updatelast(player);


            data["ec"] = 0;
            data["sync"] = json;
            Debug.Log("data:" + data.ToJson());
            IScomplete = true;

            DataManager.Instance.handleData(data, true, false, succ);
        });
    }
    //存储地理位置时调用此方法
	public void LastLoginLocation(Dictionary<string,string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null){
        // Same checks and new-day resets as LastLogin, but it runs synchronously and the day
        // stored is always ToolUtil.getUTCDayNumOfYear.
        JsonData data = new JsonData();
        string pid = string.Empty;
        requestParam.TryGetValue("pid", out pid);
        if (string.IsNullOrEmpty(pid)){
            data["ec"] = 10000;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        int playerID = System.Convert.ToInt32(pid);
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", playerID);
        if (player == null){
            data["ec"] = 2;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        List<T_PlayerDailyTask> all_daily = DAO<T_PlayerDailyTask>.GetInfosWithSqlPrepare("select * from player_daily_task");
        if (all_daily == null)
        {
            DailyTaskService.Instance.InitDailyTaskService(json => { });
        }
        int now = ToolUtil.getUTCDayNumOfYear();
        int oldLogin = player.Last_login;
        // Any difference between the stored day number and today's counts as a new day, including
        // the drop from the last day of a year to day 1.
        if (oldLogin != now){
            DailyTaskService.Instance.InitDailyTaskService(json=> { });
            Dictionary<string, string> requestParam_army1 = new Dictionary<string, string>();
            requestParam_army1.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            requestParam_army1.Add("type", "201");
            requestParam_army1.Add("Int_1", "0");
            requestParam_army1.Add("Int_2", "0");
            requestParam_army1.Add("Int_3", "0");
            requestParam_army1.Add("Int_4", "0");
            requestParam_army1.Add("Int_5", "0");
            requestParam_army1.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(requestParam_army1, date => {

            }, null, null);
            Dictionary<string, string> requestParam_army = new Dictionary<string, string>();
            requestParam_army.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            requestParam_army.Add("type", "202");
            requestParam_army.Add("Int_1", "0");
            requestParam_army.Add("Int_2", "0");
            requestParam_army.Add("Int_3", "0");
            requestParam_army.Add("Int_4", "0");
            requestParam_army.Add("Int_5", "0");
            requestParam_army.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(requestParam_army, date => {

            }, null, null);
           
            Dictionary<string, string> requestParam_wyj = new Dictionary<string, string>();
            PlayerModuleStatus playerModule = UserRoleManager.Instance.GetPlayerModuleStatus(2);
            requestParam_wyj.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            requestParam_wyj.Add("type", "2");
            requestParam_wyj.Add("Int_1", "0");
            if (playerModule == null)
            {
                requestParam_wyj.Add("Int_2", "0");
            }
            else
            {
                requestParam_wyj.Add("Int_2", playerModule.int2.ToString());
            }
            requestParam_wyj.Add("Int_3", "0");
            requestParam_wyj.Add("Int_4", "0");
            requestParam_wyj.Add("Int_5", "0");
            requestParam_wyj.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(requestParam_wyj, date =>
            {

            }, null, null);
            module_state.Instance.AddModule_State(Constant.Advertisement);
            // Only this entry point resets the advertising day and the dial count.
            FrameWork.Singleton<AdvertisingManager>.Instance.ResetNewDay();
            module_state.Instance.ResetDialTimes(Constant.DialTimes);
        }
        bool IScomplete = false;
        int netLogin = player.Last_login;
        now = ToolUtil.getUTCDayNumOfYear();

        player.Last_login = now;

        JsonData json = new JsonData();
        json = Updatelast(player);


        data["ec"] = 0;
        data["sync"] = json;
        Debug.Log("data:" + data.ToJson());
        IScomplete = true;

        DataManager.Instance.handleData(data, true, false, succ);
    }

    /// <summary>
    /// Wraps the player row in a sync object whose "update" list has one entry for the player
    /// table.
    /// </summary>
    private JsonData Updatelast(T_Player pe)
    {
        JsonData sync = new JsonData();
        JsonData update = new JsonData();
        JsonData delete = new JsonData();
        JsonData table = new JsonData();
        table["tbl"] = Constant.tbl_player;
        table["data"] = pe.ToString();
        update.Add(table);
        sync["update"] = update;
        if (delete.IsArray && delete.Count > 0)
        {
            sync["delete"] = delete;
        }
        return sync;
    }
}
