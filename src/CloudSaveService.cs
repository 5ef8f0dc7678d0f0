/*
 * Moves a player's progress between the local database and a cloud save through the SDK's Save,
 * Download and Login calls. An upload reads twelve player tables for one fixed player id, turns
 * every row into a {"tbl","data"} entry of updateArray, and sends {"update": [...]} as text. Save
 * text passed to GetData is handled according to loadtype, which Login, LoadDate or AutoLogin set.
 * It either wipes and rewrites all twelve tables, keeps the local data, or only fires the stored
 * login callback. The auto-save flag lives in PlayerPrefs, so it survives restarts, and it gates
 * only the automatic upload.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using SDK;
using Outset;
using FrameWork;

public class CloudSaveService
{
    private LoginType loginType;
    private LoadType loadtype;
    private T_PlayerMoney tplayerMoney;
    private T_PlayerForce tplayerForce;
    private T_PlayerStageLevel tplayerStageLevel;
    private T_PlayerGveStage tplayerGveStage;
    private T_PlayerMouduleStatus tplayerMouduleStatus;
    private T_PlayerPuchaseLimitRecord tplayerPurchaseLimitRecord;
    private T_PlayerConsumable tplayerConsumable;
    private T_Player tplayer;
    private T_PlayerWeapon tplayerWeapon;
    private T_PlayerSkill tplayerSkill;

    /// <summary>
    /// Filled anew by every save call: SaveJsonObject appends rows here, and the save sends the
    /// array as SaveJson["update"].
    /// </summary>
    private JsonData updateArray = new JsonData();
    /// <summary>
    /// Reused across uploads. The saves set only its "update" key, replacing the previous array
    /// each time.
    /// </summary>
    private JsonData SaveJson = new JsonData();
    /// <summary>
    /// Cache of the PlayerPrefs flag. The _IsAutoSave getter overwrites it on every read, so
    /// assigning this field directly has no lasting effect.
    /// </summary>
    private bool IsAutoSave;
    
    //data数据存储完成之后回调
    private System.Action loginCallBack;
    /// <summary>
    /// Reading this property is what runs the stored callback: it fires once, is cleared, and the
    /// cleared field is returned, so every read yields null. The "Instance.LoginCallBack != null"
    /// tests in GetData and AutoDeletePlayerData fire the callback through this getter and then
    /// skip their own call.
    /// </summary>
    public System.Action LoginCallBack
    {
        get
        {
            if (loginCallBack != null)
            {
                loginCallBack();
                loginCallBack = null; 
            }
            return loginCallBack;
        }

    }
    //Init _instance
    private static CloudSaveService _instance = null;
    //Create _instance
    public static CloudSaveService Instance
    {
        get {
            // Created on first read; nothing locks this check. The public constructor lets other
            // code build separate instances that do not share this one's state.
            if (_instance == null)
            {
                _instance = new CloudSaveService();
            }
            return _instance;
        }
    }

    public CloudSaveService()
    {
    }

    /// <summary>
    /// Backed by the PlayerPrefs key "IsAutoSave". Any stored value other than 0 reads as true, and
    /// a missing key reads as false through the default 0. The setter writes 1 or 0, so the choice
    /// persists across sessions.
    /// </summary>
    public bool _IsAutoSave
    {
        get
        {
            if (PlayerPrefs.GetInt("IsAutoSave", 0) == 0)
            {
                IsAutoSave = false;
            }
            else
            {
                IsAutoSave = true;
            }
            return IsAutoSave;
        }
        set {
            IsAutoSave = value;
            int num = 0;
            if (IsAutoSave)
            {
                num = 1;
            }
            else
            {
                num = 0;
            }
            PlayerPrefs.SetInt("IsAutoSave", num);
        }
    }

    /// <summary>
    /// 保存云存档数据
    /// </summary>
    public void GetSaveDate() {

        // Only this upload path checks the flag. ManualSaveDate and RestManualSaveDate build and
        // send the same payload without it.
        if (!_IsAutoSave)
        {
            return;
        }
        //存储BodyJson
        var _player = DAO<T_Player>.GetInfosWithCondition(Constant.tbl_player, "id", "39");
        // Unlike the player row above, which is matched on its id column, these tables are matched
        // on player_id with the same literal.
        var _playerWeapon = DAO<T_PlayerWeapon>.GetInfosWithCondition(Constant.tbl_player_weapon, "player_id", "39");
        var _playerSkill = DAO<T_PlayerSkill>.GetInfosWithCondition(Constant.tbl_player_skill, "player_id", "39");
        var _playerStageLevel = DAO<T_PlayerStageLevel>.GetInfosWithCondition(Constant.tbl_stage_level, "player_id", "39");
        var _playerMoney = DAO<T_PlayerMoney>.GetInfosWithCondition(Constant.tbl_player_money, "player_id", "39");
        var _playerForce = DAO<T_PlayerForce>.GetInfosWithCondition(Constant.tbl_player_force, "player_id", "39");
        var _playerGveStage = DAO<T_PlayerGveStage>.GetInfosWithCondition(Constant.tbl_gve_level, "player_id", "39");
        var _playerMouduleStatus = DAO<T_PlayerMouduleStatus>.GetInfosWithCondition(Constant.tbl_player_module_status, "player_id", "39");
        var _playerPurchaseLimitRecord = DAO<T_PlayerPuchaseLimitRecord>.GetInfosWithCondition(Constant.tbl_player_purchaseLimit_record, "player_id", "39");
        var _playerConsumable = DAO<T_PlayerConsumable>.GetInfosWithCondition(Constant.tbl_player_consumable, "player_id", "39");
        var _playerAchivement = DAO<T_PlayerAchivement>.GetInfosWithCondition(Constant.tbl_player_achivement, "player_id", "39");
        var _playerDailyTask = DAO<T_PlayerDailyTask>.GetInfosWithCondition(Constant.tbl_player_daily_task, "player_id", "39");

        // each upload carries the rows as they are now, not those of earlier uploads
        updateArray = new JsonData();
        // Call order sets entry order in updateArray, and a table with no rows adds nothing.
        // Example: 1 player row, 3 weapon rows and 0 skill rows give four entries, with the player
        // row at index 0 and the weapon rows next.
        SaveJsonObject<T_Player>(_player, Constant.tbl_player);
        SaveJsonObject<T_PlayerWeapon>(_playerWeapon, Constant.tbl_player_weapon);
        SaveJsonObject<T_PlayerSkill>(_playerSkill, Constant.tbl_player_skill);
        SaveJsonObject<T_PlayerStageLevel>(_playerStageLevel, Constant.tbl_stage_level);
        SaveJsonObject<T_PlayerMoney>(_playerMoney, Constant.tbl_player_money);
        SaveJsonObject<T_PlayerForce>(_playerForce, Constant.tbl_player_force);
        SaveJsonObject<T_PlayerGveStage>(_playerGveStage, Constant.tbl_gve_level);
        SaveJsonObject<T_PlayerMouduleStatus>(_playerMouduleStatus, Constant.tbl_player_module_status);
        SaveJsonObject<T_PlayerPuchaseLimitRecord>(_playerPurchaseLimitRecord, Constant.tbl_player_purchaseLimit_record);
        SaveJsonObject<T_PlayerConsumable>(_playerConsumable, Constant.tbl_player_consumable);
        SaveJsonObject<T_PlayerAchivement>(_playerAchivement, Constant.tbl_player_achivement);
        SaveJsonObject<T_PlayerDailyTask>(_playerDailyTask, Constant.tbl_player_daily_task);
        // Replaces the previous array under the same key, so SaveJson carries only this call's
        // rows.
        SaveJson["update"] = updateArray;
        // The whole payload, every row of every table, goes to the Unity log before upload.
        Debug.Log("Start Save!!!" + SaveJson.ToJson());
        // Serialized again here; the SDK receives the text, not the JsonData.
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Save(SaveJson.ToJson());
    }

    /// <summary>
    /// 手动保存
    /// </summary>
    public void ManualSaveDate()
    {
        //存储BodyJson
        var _player = DAO<T_Player>.GetInfosWithCondition(Constant.tbl_player, "id", "39");
        // Same queries and packing as GetSaveDate but with no auto-save check, so this uploads
        // even when the flag is off.
        var _playerWeapon = DAO<T_PlayerWeapon>.GetInfosWithCondition(Constant.tbl_player_weapon, "player_id", "39");
        var _playerSkill = DAO<T_PlayerSkill>.GetInfosWithCondition(Constant.tbl_player_skill, "player_id", "39");
        var _playerStageLevel = DAO<T_PlayerStageLevel>.GetInfosWithCondition(Constant.tbl_stage_level, "player_id", "39");
        var _playerMoney = DAO<T_PlayerMoney>.GetInfosWithCondition(Constant.tbl_player_money, "player_id", "39");
        var _playerForce = DAO<T_PlayerForce>.GetInfosWithCondition(Constant.tbl_player_force, "player_id", "39");
        var _playerGveStage = DAO<T_PlayerGveStage>.GetInfosWithCondition(Constant.tbl_gve_level, "player_id", "39");
        var _playerMouduleStatus = DAO<T_PlayerMouduleStatus>.GetInfosWithCondition(Constant.tbl_player_module_status, "player_id", "39");
        var _playerPurchaseLimitRecord = DAO<T_PlayerPuchaseLimitRecord>.GetInfosWithCondition(Constant.tbl_player_purchaseLimit_record, "player_id", "39");
        var _playerConsumable = DAO<T_PlayerConsumable>.GetInfosWithCondition(Constant.tbl_player_consumable, "player_id", "39");
        var _playerAchivement = DAO<T_PlayerAchivement>.GetInfosWithCondition(Constant.tbl_player_achivement, "player_id", "39");
        var _playerDailyTask = DAO<T_PlayerDailyTask>.GetInfosWithCondition(Constant.tbl_player_daily_task, "player_id", "39");

        // each upload carries the rows as they are now, not those of earlier uploads
        updateArray = new JsonData();
        SaveJsonObject<T_Player>(_player, Constant.tbl_player);
        SaveJsonObject<T_PlayerWeapon>(_playerWeapon, Constant.tbl_player_weapon);
        SaveJsonObject<T_PlayerSkill>(_playerSkill, Constant.tbl_player_skill);
        SaveJsonObject<T_PlayerStageLevel>(_playerStageLevel, Constant.tbl_stage_level);
        SaveJsonObject<T_PlayerMoney>(_playerMoney, Constant.tbl_player_money);
        SaveJsonObject<T_PlayerForce>(_playerForce, Constant.tbl_player_force);
        SaveJsonObject<T_PlayerGveStage>(_playerGveStage, Constant.tbl_gve_level);
        SaveJsonObject<T_PlayerMouduleStatus>(_playerMouduleStatus, Constant.tbl_player_module_status);
        SaveJsonObject<T_PlayerPuchaseLimitRecord>(_playerPurchaseLimitRecord, Constant.tbl_player_purchaseLimit_record);
        SaveJsonObject<T_PlayerConsumable>(_playerConsumable, Constant.tbl_player_consumable);
        SaveJsonObject<T_PlayerAchivement>(_playerAchivement, Constant.tbl_player_achivement);
        SaveJsonObject<T_PlayerDailyTask>(_playerDailyTask, Constant.tbl_player_daily_task);
        SaveJson["update"] = updateArray;
        Debug.Log("Start Save!!!" + SaveJson.ToJson());
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Save(SaveJson.ToJson());
    }

    /// <summary>
    /// 重置按钮
    /// </summary>
    public void RestManualSaveDate()
    {
        //存储BodyJson
        var _player = DAO<T_Player>.GetInfosWithCondition(Constant.tbl_player, "id", "39");
        // The body matches ManualSaveDate step for step: it reads and uploads the current local
        // rows and changes nothing locally.
        var _playerWeapon = DAO<T_PlayerWeapon>.GetInfosWithCondition(Constant.tbl_player_weapon, "player_id", "39");
        var _playerSkill = DAO<T_PlayerSkill>.GetInfosWithCondition(Constant.tbl_player_skill, "player_id", "39");
        var _playerStageLevel = DAO<T_PlayerStageLevel>.GetInfosWithCondition(Constant.tbl_stage_level, "player_id", "39");
        var _playerMoney = DAO<T_PlayerMoney>.GetInfosWithCondition(Constant.tbl_player_money, "player_id", "39");
        var _playerForce = DAO<T_PlayerForce>.GetInfosWithCondition(Constant.tbl_player_force, "player_id", "39");
        var _playerGveStage = DAO<T_PlayerGveStage>.GetInfosWithCondition(Constant.tbl_gve_level, "player_id", "39");
        var _playerMouduleStatus = DAO<T_PlayerMouduleStatus>.GetInfosWithCondition(Constant.tbl_player_module_status, "player_id", "39");
        var _playerPurchaseLimitRecord = DAO<T_PlayerPuchaseLimitRecord>.GetInfosWithCondition(Constant.tbl_player_purchaseLimit_record, "player_id", "39");
        var _playerConsumable = DAO<T_PlayerConsumable>.GetInfosWithCondition(Constant.tbl_player_consumable, "player_id", "39");
        var _playerAchivement = DAO<T_PlayerAchivement>.GetInfosWithCondition(Constant.tbl_player_achivement, "player_id", "39");
        var _playerDailyTask = DAO<T_PlayerDailyTask>.GetInfosWithCondition(Constant.tbl_player_daily_task, "player_id", "39");

        // each upload carries the rows as they are now, not those of earlier uploads
        updateArray = new JsonData();
        SaveJsonObject<T_Player>(_player, Constant.tbl_player);
        SaveJsonObject<T_PlayerWeapon>(_playerWeapon, Constant.tbl_player_weapon);
        SaveJsonObject<T_PlayerSkill>(_playerSkill, Constant.tbl_player_skill);
        SaveJsonObject<T_PlayerStageLevel>(_playerStageLevel, Constant.tbl_stage_level);
        SaveJsonObject<T_PlayerMoney>(_playerMoney, Constant.tbl_player_money);
        SaveJsonObject<T_PlayerForce>(_playerForce, Constant.tbl_player_force);
        SaveJsonObject<T_PlayerGveStage>(_playerGveStage, Constant.tbl_gve_level);
        SaveJsonObject<T_PlayerMouduleStatus>(_playerMouduleStatus, Constant.tbl_player_module_status);
        SaveJsonObject<T_PlayerPuchaseLimitRecord>(_playerPurchaseLimitRecord, Constant.tbl_player_purchaseLimit_record);
        SaveJsonObject<T_PlayerConsumable>(_playerConsumable, Constant.tbl_player_consumable);
        SaveJsonObject<T_PlayerAchivement>(_playerAchivement, Constant.tbl_player_achivement);
        SaveJsonObject<T_PlayerDailyTask>(_playerDailyTask, Constant.tbl_player_daily_task);
        SaveJson["update"] = updateArray;
        Debug.Log("Start Save!!!" + SaveJson.ToJson());
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Save(SaveJson.ToJson());
    }

    /// <summary>
    /// 打包数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="sqllist"></param>
    /// <param name="tableName"></param>
    JsonData SaveJsonObject<T>(List<T> sqllist, string tableName)
    {
        JsonData sqljsondata = new JsonData();
        // A null or empty list returns null and appends nothing, so a table with no rows has no
        // entries in the upload.
        if (sqllist == null || sqllist.Count == 0)
        {
            return null;
        }
        for (int i = 0; i < sqllist.Count; i++)
        {
            var JsonDate = new JsonData();
            // Each entry has the same {"tbl","data"} shape as the sync maps built in CustomAddG
            // and DBuyService.
            JsonDate["tbl"] = tableName;
            // The row is stored as its ToString() text, so the row type's ToString decides what
            // ends up in the cloud.
            JsonDate["data"] = sqllist[i].ToString();
            // Appends to the shared field, so rows from all twelve calls build up in one array
            // until the next reset.
            updateArray.Add(JsonDate);
        }
        // Callers ignore this value; the result lives in updateArray.
        return updateArray;
    }

    /// <summary>
    /// 获取云存档数据
    /// 进入游戏服务器自动下载云存档回调
    /// </summary>
    /// <param name="SaveData"></param>
    public void GetData(string SaveData)
    {
        // An empty save leaves nothing to restore: auto-save is switched on and the login callback
        // fires through the property getter.
        if (SaveData == null || string.IsNullOrEmpty(SaveData))
        {
            // With the flag on, later GetSaveDate calls upload the local data.
            _IsAutoSave = true;
            if (Instance.LoginCallBack != null)
                Instance.LoginCallBack();
        }
        else
        {

            // Login and LoadDate set ManualLoad. AutoLogin sets LoginLoad, which takes the else
            // branch.
            if (loadtype == LoadType.ManualLoad)
            {
                _IsAutoSave = true;
                // Wipes all twelve tables and rewrites them from the save. On completion a popup
                // appears whose button quits the application.
                DeletePlayerData(SaveData);
                Debug.Log("Write data!!!!!!!!!!!!!!!!!!!!" + loadtype);
            }
            else
            {
                // Local progress is judged by whether the stage-level table holds any row for the
                // fixed player id. None means the cloud save replaces the tables; any row means
                // local data is kept.
                var data = DAO<T_PlayerStageLevel>.GetInfosWithCondition(Constant.tbl_stage_level, "player_id", 39);
                if (data == null || data.Count <= 0)
                {
                    // Rewrites through the DB-only path; its completion callback fires the login
                    // callback.
                    AutoDeletePlayerData(SaveData);
                    _IsAutoSave = true;
                    Debug.Log("0stage wirte data!!!!!!!!!!!!!!!!!!!!" + loadtype);
                }
                else
                {
                    // Local rows win: only the login callback runs, and the received save text is
                    // not written.
                    if (Instance.LoginCallBack != null)
                        Instance.LoginCallBack();
                    //不能退出游戏
                    Debug.Log("Note data!!!!!!!!!!!!!!!!!!!!" + loadtype);
                }
            }
        }

        // Runs right after whichever branch was taken. DeletePlayerData's completion callback also
        // hides the view.
        HudManager.Instance.HideWaitViewFull();
    }

    /// <summary>
    /// 手动下载云存档
    /// </summary>
    public void LoadDate()
    {
        // Set before Download so that GetData takes the wipe-and-rewrite branch for the save text
        // it receives next.
        loadtype = LoadType.ManualLoad;
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Download();
    }

    /// <summary>
    /// 手动登陆存档时判断：
    /// 云存档信息全部删除，重新写入云存档数据
    /// </summary>
    /// <param name="SaveData"></param>
    void DeletePlayerData(string SaveData)
    {
        // None of these deletes has a WHERE clause, so every row of each table goes, for all
        // player ids and not only the fixed one used for uploads.
        DBManager.Instance.execute("delete from " + Constant.tbl_player);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_weapon);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_skill);
        DBManager.Instance.execute("delete from " + Constant.tbl_stage_level);

        DBManager.Instance.execute("delete from " + Constant.tbl_player_money);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_force);
        DBManager.Instance.execute("delete from " + Constant.tbl_gve_level);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_module_status);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_purchaseLimit_record);

        DBManager.Instance.execute("delete from " + Constant.tbl_player_consumable);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_achivement);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_daily_task);
        // The json argument handed to this callback is not read.
        WriteData(SaveData, (json) =>
        {
            HudManager.Instance.HideWaitViewFull();
            // The button's action calls Application.Quit.
            HudManager.Instance.PopOneBtnCuStom(() =>

            {
                Application.Quit();
            }, "warn001", "set034", "Equip014", false);
        });
    }

    /// <summary>
    /// Runs the same twelve unfiltered deletes as DeletePlayerData, but rewrites through
    /// AutoWriteData. Its completion continues the login instead of quitting.
    /// </summary>
    void AutoDeletePlayerData(string SaveData)
    {
        DBManager.Instance.execute("delete from " + Constant.tbl_player);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_weapon);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_skill);
        DBManager.Instance.execute("delete from " + Constant.tbl_stage_level);

        DBManager.Instance.execute("delete from " + Constant.tbl_player_money);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_force);
        DBManager.Instance.execute("delete from " + Constant.tbl_gve_level);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_module_status);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_purchaseLimit_record);

        DBManager.Instance.execute("delete from " + Constant.tbl_player_consumable);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_achivement);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_daily_task);
        AutoWriteData(SaveData, (json) =>
        {
            // Fires the stored login callback through the property getter, then hides the wait
            // view.
            if (Instance.LoginCallBack != null)
                Instance.LoginCallBack();
            HudManager.Instance.HideWaitViewFull();
        });
    }
 

    /// <summary>
    /// 云存档写入数据
    /// 手动点击云存档按钮写入数据
    /// </summary>
    /// <param name="SaveData"></param>
    /// <param name="Succeed"></param>
    void WriteData(string SaveData, System.Action<JsonData> Succeed)
    {
        // Wraps the parsed save as the sync member of a response-shaped object with ec 0. The save
        // then goes through the same handleData path as the results of CustomAdd and dBuy.
        var sync = new JsonData();
        // JsonMapper.ToObject throws on text that is not valid JSON.
        var returnjdata = JsonMapper.ToObject(SaveData);
        sync["sync"] = returnjdata;
        sync["ec"] = 0;
        DataManager.Instance.handleData(sync, true, false, Succeed);
    }

    /// <summary>
    /// Builds the same object as WriteData but hands it to handleDataOnlyForDB instead of
    /// handleData.
    /// </summary>
    void AutoWriteData(string SaveData, System.Action<JsonData> Succeed)
    {
        var sync = new JsonData();
        var returnjdata = JsonMapper.ToObject(SaveData);
        sync["sync"] = returnjdata;
        sync["ec"] = 0;
        DataManager.Instance.handleDataOnlyForDB(sync, true, false, Succeed);
    }

    public void Login()
    {
        // Both types are set before the SDK call, so a save received after this login takes
        // GetData's manual wipe-and-rewrite branch.
        loadtype = LoadType.ManualLoad;
        loginType = LoginType.ManualLogin;
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Login();
    }

    /// <summary>
    /// 自动登录
    /// </summary>
    /// <param name="CallBack">数据存储完成之后</param>
    /// <returns></returns>
    public AsyncLoadProcess AutoLogin(System.Action CallBack)
    {
        // The returned process is marked complete before this method returns, so it does not wait
        // for login or data. The stored CallBack, fired later through LoginCallBack, marks that
        // point.
        AsyncLoadProcess pro = new AsyncLoadProcess();
        // The SDK login is requested before loadtype, loginType and the callback are stored.
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Login();
        loadtype = LoadType.LoginLoad;
        loginType = LoginType.AutoLogin;
        loginCallBack = CallBack;
        pro.SetComplete();
        return pro;
    }

    public void ResetLogin()
    {
        // Leaves loadtype and loginType unchanged, so GetData keeps the branch chosen by the last
        // Login, LoadDate or AutoLogin.
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Login();
    }

    public LoginType GetLoginType()
    {
        // ManualLogin after Login and AutoLogin after AutoLogin; before either call it is the
        // enum's default value.
        return loginType;
    }
}
