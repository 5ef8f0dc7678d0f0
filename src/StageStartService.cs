/*
 * Handles a stage-start request locally and answers it as a server would. It reads id, pid and
 * mode from the request dictionary and loads the player through DAO. stageStart may then deduct
 * ep; stageStartAD skips that step. Both fetch or build the player's stage-level record and return
 * both rows in a JsonData response through DataManager.handleData and the succ callback. Error
 * results go through the same call, with only an ec code set.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Outset;
using FrameWork;
using SDK;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Service interface for basic contents behavior
/// </summary>
public class StageStartService
{
    /// <summary>
    /// Created on the first read of Instance and reused after that.
    /// </summary>
    private static StageStartService _instance = null;
    public static StageStartService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new StageStartService();
            }
            return _instance;
        }
    }

    public void stageStart(Dictionary<String, String> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        // Runs before any validation, so every path, error paths included, makes this call.
        HudManager.Instance.PopWaitView(null);
        JsonData re = new JsonData();

        String stageLevelId;
        requestParam.TryGetValue("id", out stageLevelId);
        String playerId;
        requestParam.TryGetValue("pid", out playerId);
        String mode;
        requestParam.TryGetValue("mode", out mode);

        // Both the stage id and the player id are required, but mode may be absent.
        if (string.IsNullOrEmpty(stageLevelId) || string.IsNullOrEmpty(playerId))
        {//关卡id不能为空
            // A missing id or pid is reported as ec 10000 through succ, not through the fail
            // callback.
            re["ec"] = 10000;
            DataManager.Instance.handleData(re, true, false, succ, null);
            return;
        }
        // Convert.ToInt32 throws FormatException on non-numeric text, so a malformed pid fails
        // here instead of returning an ec code.
        int playerIdInt = Convert.ToInt32(playerId);
        //1 玩家
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", playerIdInt);
        if (player == null)
        {//玩家不存在
            // Code 2 means no player row matched the id.
            re["ec"] = 2;
            DataManager.Instance.handleData(re, true, false, succ, null);
            return;
        }

        // 关卡模式
        int mode_ = Convert.ToInt32(mode);
        // 已通关关卡
        int stageLevelId_ = Convert.ToInt32(stageLevelId);

        //修改体力
        if (stageLevelId_ != 100001 && !PushgitManager.Instance.IsMaxEp)
        {
            // Skipped entirely for stage 100001 or while IsMaxEp is true. Modes 0 and 1 cost 1 ep
            // and any other mode costs 2. An absent mode converts to 0 and costs 1. If ep is below
            // the cost, nothing is deducted and the start still succeeds; for example, ep 1 with
            // mode 2 stays at 1.
            if (mode_ == 0)
            {
                if (player.ep >= 1)
                {
                    player.ep--;//经典一关一关
                }
            }
            else if (mode_ == 1)
            {
                if (player.ep >= 1)
                {
                    player.ep--;//npc对战
                }
            }
            else
            {
                if (player.ep >= 2)
                {
                    player.ep -= 2;
                }
            }
        }
        // Checked after deduction, so it fires both when the deduction brings ep to 0 and when the
        // player already had 0.
        if (player.ep == 0)
        {   //统计  玩家没体力战斗
            SniperSDKMgr.GetInstance().UmengManager.EPisZero(stageLevelId_);
        }
        //2 玩家关卡表
        T_PlayerStageLevel t_player_stage_level = getPlayerStageLevel(playerIdInt, stageLevelId_);

        re["ec"] = 0;
        re["em"] = System.String.Empty;
        JsonData sync = new JsonData();
        JsonData update = new JsonData();

        // Each update entry pairs a table name with the row's ToString text. The stage-level entry
        // is added before the player entry.
        JsonData t_player_stage_levelJson = new JsonData();
        t_player_stage_levelJson["tbl"] = Constant.tbl_stage_level;
        t_player_stage_levelJson["data"] = t_player_stage_level.ToString();
        update.Add(t_player_stage_levelJson);


        JsonData playerJson = new JsonData();
        playerJson["tbl"] = Constant.tbl_player;
        playerJson["data"] = player.ToString();
        update.Add(playerJson);

        sync["update"] = update;

        //2 合成返回数据
        re["sync"] = sync;
        // The changed ep exists only on the loaded object and in this response; no storage write
        // happens in this class.
        DataManager.Instance.handleData(re, true, false, succ, null);
    }

    /// <summary>
    /// Same validation, error codes and response shape as stageStart, but ep is never changed and
    /// the zero-ep statistic is not sent.
    /// </summary>
    public void stageStartAD(Dictionary<String, String> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        HudManager.Instance.PopWaitView(null);
        JsonData re = new JsonData();

        String stageLevelId;
        requestParam.TryGetValue("id", out stageLevelId);
        String playerId;
        requestParam.TryGetValue("pid", out playerId);
        String mode;
        requestParam.TryGetValue("mode", out mode);

        if (string.IsNullOrEmpty(stageLevelId) || string.IsNullOrEmpty(playerId))
        {//关卡id不能为空
            re["ec"] = 10000;
            DataManager.Instance.handleData(re, true, false, succ, null);
            return;
        }
        int playerIdInt = Convert.ToInt32(playerId);
        //1 玩家
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", playerIdInt);
        if (player == null)
        {//玩家不存在
            re["ec"] = 2;
            DataManager.Instance.handleData(re, true, false, succ, null);
            return;
        }
        // 关卡模式
        int mode_ = Convert.ToInt32(mode);
        // 已通关关卡
        int stageLevelId_ = Convert.ToInt32(stageLevelId);

        //2 玩家关卡表
        T_PlayerStageLevel t_player_stage_level = getPlayerStageLevel(playerIdInt, stageLevelId_);

        re["ec"] = 0;
        re["em"] = System.String.Empty;
        JsonData sync = new JsonData();
        JsonData update = new JsonData();

        JsonData t_player_stage_levelJson = new JsonData();
        t_player_stage_levelJson["tbl"] = Constant.tbl_stage_level;
        t_player_stage_levelJson["data"] = t_player_stage_level.ToString();
        update.Add(t_player_stage_levelJson);


        JsonData playerJson = new JsonData();
        playerJson["tbl"] = Constant.tbl_player;
        playerJson["data"] = player.ToString();
        update.Add(playerJson);

        sync["update"] = update;

        //2 合成返回数据
        re["sync"] = sync;
        DataManager.Instance.handleData(re, true, false, succ, null);
    }

    /// <summary>
    /// 获取有效的playerStageLevel，如果没有记录，就在内存中构造一条并返回，没有入库
    /// </summary>
    /// <param name="playerId"></param>
    /// <param name="levelId"></param>
    /// <returns></returns>
    public T_PlayerStageLevel getPlayerStageLevel(int playerId, int levelId)
    {
        // Matches on both player_id and stage_level_id.
        T_PlayerStageLevel t_player_stage_level = DAO<T_PlayerStageLevel>.GetInfoWithCondition(Constant.tbl_stage_level, "player_id", playerId, "stage_level_id", levelId);
        if (t_player_stage_level == null)
        {//玩家关卡没有记录，默认创建一条内存记录
            // The default record is returned without being stored, yet callers still serialize it
            // into the response as an update.
            t_player_stage_level = new T_PlayerStageLevel();
            t_player_stage_level.Player_id = playerId;
            t_player_stage_level.Stage_level_id = levelId;
            t_player_stage_level.Status = 0;
            t_player_stage_level.Stars = string.Empty;
            t_player_stage_level.Times = 0;
            t_player_stage_level.Score = 0;//魅力值
            // Stamps the record with the current day of year from TimeUtil.
            t_player_stage_level.Day = TimeUtil.GetDayOfYear();
            t_player_stage_level.Reset = t_player_stage_level.Reset;
            t_player_stage_level.Sc = 0;//战斗得分
        }
        return t_player_stage_level;
    }
}
