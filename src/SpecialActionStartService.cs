/*
 * Handles stage-start requests locally. Each request method reads "id", "pid" and "mode" from the
 * request, checks them, and loads the player. It then fetches or builds the player's record for
 * that stage. The result is a JSON object with an "ec" code and, on success, a "sync.update" array
 * of table rows, passed to DataManager.handleData through the succ callback. stageStart may also
 * spend the player's ep, while stageStartAD does the same work without touching ep.
 */
using System;
using System.Collections.Generic;
using LitJson;
using FrameWork;
using Outset;
using SDK;

public class SpecialActionStartService
{
    /// <summary>
    /// Created on the first read of Instance and reused for every later call.
    /// </summary>
    private static SpecialActionStartService _instance = null;
    public static SpecialActionStartService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SpecialActionStartService();
            }
            return _instance;
        }
    }
    /// <summary>
    /// On success, the sync array carries the stage row first, then the player row with ep as
    /// changed below.
    /// </summary>
    public void stageStart(Dictionary<string, string> requestParam, Action<LitJson.JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData result = new JsonData();


        string stageId = null;
        requestParam.TryGetValue("id", out stageId);         //关卡id
        string pid;
        requestParam.TryGetValue("pid", out pid);       //玩家
        string mode;
        requestParam.TryGetValue("mode", out mode);     //模式


        //参数是否正确
        if ((string.IsNullOrEmpty(stageId)) || (string.IsNullOrEmpty(pid)))
        {
            // Missing or empty id or pid is reported as ec 10000 through succ; mode is not checked
            // here.
            result["ec"] = 10000;
            DataManager.Instance.handleData(result, true, false, succ);
            return;
        }

        // Convert.ToInt32 throws FormatException if pid is not numeric, so no ec is produced in
        // that case.
        int playerId = Convert.ToInt32(pid);

        //玩家是否存在
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", playerId });
        if (player == null)
        {
            // ec 2 means no player row matched the id.
            result["ec"] = 2;
            DataManager.Instance.handleData(result, true, false, succ);
            return;
        }

        // A null mode converts to 0 rather than throwing.
        int mode_code = Convert.ToInt32(mode);

        //用户该关卡Ep值检测
        int levelInt = Convert.ToInt32(stageId);
        // The braceless outer if governs only the inner ep check. Two ep are deducted only when
        // the stage is not 100001, the max-ep flag is off and ep is at least 2. For example, ep 3
        // becomes 1, while ep 1 stays 1.
        if (levelInt != 100001 && !FrameWork.Singleton<PushgitManager>.Instance.IsMaxEp)
        if (player.ep >= 2)
        {
            player.ep -= 2;
        }
        // Runs for every stage, including 100001, so a player who already had 0 ep is also
        // reported.
        if (player.ep == 0)
        {
            SniperSDKMgr.GetInstance().UmengManager.EPisZero(levelInt);
        }



        //获取玩家当前关卡实体
        T_PlayerGveStage stageProcess = getPlayerStageLevel(playerId, levelInt);
        // ec 0 with an empty em marks success.
        result["ec"] = 0;
        result["em"] = String.Empty;

        // Add turns this into a JSON array; each entry pairs a table name with the row serialized
        // by ToString.
        JsonData syncDatas = new JsonData();

        JsonData levelData = new JsonData();
        levelData["tbl"] = Constant.tbl_gve_level;
        levelData["data"] = stageProcess.ToString();
        syncDatas.Add(levelData);

        JsonData playerData = new JsonData();
        playerData["tbl"] = Constant.tbl_player;
        playerData["data"] = player.ToString();

        syncDatas.Add(playerData);
        JsonData sync = new JsonData();
        sync["update"] = syncDatas;


        result["sync"] = sync;

        DataManager.Instance.handleData(result, true, false, succ);

    }

    /// <summary>
    /// Same flow as stageStart but with no ep deduction or zero-ep report, so the player row is
    /// sent unchanged.
    /// </summary>
    public void stageStartAD(Dictionary<string, string> requestParam, Action<LitJson.JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData result = new JsonData();


        string stageId = null;
        requestParam.TryGetValue("id", out stageId);         //关卡id
        string pid;
        requestParam.TryGetValue("pid", out pid);       //玩家
        string mode;
        requestParam.TryGetValue("mode", out mode);     //模式


        //参数是否正确
        if ((string.IsNullOrEmpty(stageId)) || (string.IsNullOrEmpty(pid)))
        {
            result["ec"] = 10000;
            DataManager.Instance.handleData(result, true, false, succ);
            return;
        }

        int playerId = Convert.ToInt32(pid);

        //玩家是否存在
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", playerId });
        if (player == null)
        {
            result["ec"] = 2;
            DataManager.Instance.handleData(result, true, false, succ);
            return;
        }

        int mode_code = Convert.ToInt32(mode);

        int levelInt = Convert.ToInt32(stageId);


        //获取玩家当前关卡实体
        T_PlayerGveStage stageProcess = getPlayerStageLevel(playerId, levelInt);
        result["ec"] = 0;
        result["em"] = String.Empty;

        JsonData syncDatas = new JsonData();

        JsonData levelData = new JsonData();

        levelData["tbl"] = Constant.tbl_gve_level;
        levelData["data"] = stageProcess.ToString();

        syncDatas.Add(levelData);

        JsonData playerData = new JsonData();

        playerData["tbl"] = Constant.tbl_player;
        playerData["data"] = player.ToString();

        syncDatas.Add(playerData);
        JsonData sync = new JsonData();
        sync["update"] = syncDatas;


        result["sync"] = sync;

        DataManager.Instance.handleData(result, true, false, succ);

    }
    #region 下方为本地计算判定

    /// <summary>
    /// Looks up the row by player_id and stage_id. When none exists, it builds a fresh record with
    /// count 0, score 0 and today's day of year, without saving it here.
    /// </summary>
    public T_PlayerGveStage getPlayerStageLevel(int playerId, int levelId)
    {
        T_PlayerGveStage bean = DAO<T_PlayerGveStage>.GetInfoWithCondition(Constant.tbl_gve_level, new object[] { "player_id", playerId, "stage_id", levelId });
        if (bean == null)
        {
            bean = new T_PlayerGveStage();
            bean.Player_id = playerId;
            bean.Stage_id = levelId;
            bean.Count = 0;//尝试次数
            bean.Score = 0;//通关记录
            bean.Day = TimeUtil.GetDayOfYear();
        }
        return bean;
    }

    #endregion

}
