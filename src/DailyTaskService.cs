/*
 * Keeps the player's daily task rows (table player_daily_task) in step with the DailyTask config.
 * Each change is built as a JsonData packet with ec 0 and a sync holding an "update" or "delete"
 * list of table rows, then passed to DataManager.handleData, which answers through succ. Rows move
 * through status 1 (unfinished), 2 (claimable) and 3 (claimed), with progress in Param2 measured
 * against the config's param2. InitDailyTaskService writes fresh rows, UpdateDailyTaskService and
 * CompleteDailyTaskForHandle advance them, and GetDailyAward turns a status-2 row into rewards and
 * status 3. Kill-target rows (Param1 above zero) are cached by GetTaskInfo, counted in memory by
 * CheckDailyTask, and written by UpdateTargetDailyTaskService.
 */
using UnityEngine;
using System.Collections.Generic;
using Outset;
using LitJson;
using System;
using FrameWork;

public class DailyTaskService {
    /// <summary>
    /// Created on first read of Instance; from then on every caller shares this object and its
    /// cached kill-target list.
    /// </summary>
    private static DailyTaskService _instance = null;

    public static DailyTaskService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DailyTaskService();
            }
            return _instance;
        }

    }
    //每日任务
    private List<T_PlayerDailyTask> KillTargetPlayer_DailyTask = new List<T_PlayerDailyTask>();

    /// <summary>
    /// Reads every player task row and the config tasks of TaskType, then for each pair with the
    /// same id folds TaskParam into Param2. With progress_type 0 the highest single value is kept,
    /// and with 1 the values are added; any other progress_type leaves Param2 as it was but still
    /// re-checks the status. If either list is null, nothing is sent and succ is not called.
    /// </summary>
    public void UpdateDailyTaskService( DailyTaskType TaskType,int TaskParam,Action<JsonData> succ)
    {
        JsonData data = new JsonData();
        List<T_PlayerDailyTask> all_Player_DailyTask = DAO<T_PlayerDailyTask>.GetInfosWithSqlPrepare("select * from player_daily_task");
        int type = (int)TaskType;
        List<Outset.DailyTask> all_DailyTask = DAO<Outset.DailyTask>.GetAllInfos("DailyTask").FindAll(p=>p.type==type);
        if (all_Player_DailyTask != null && all_DailyTask != null)
        {
            for (int i = 0; i < all_Player_DailyTask.Count; i++)
            {
                for (int j = 0; j < all_DailyTask.Count; j++)
                {
                    if (all_DailyTask[j].id == all_Player_DailyTask[i].TaskId)
                    {
                        if (all_DailyTask[j].progress_type == 0)
                        {
                            //单次评选取最高
                            if (TaskParam > all_Player_DailyTask[i].Param2)
                            {
                                all_Player_DailyTask[i].Param2 = TaskParam;
                            }
                        }
                        else if (all_DailyTask[j].progress_type == 1)
                        {
                            //累计
                            all_Player_DailyTask[i].Param2 += TaskParam;
                        }
                        // Example: config param2 10, progress_type 1, Param2 7, TaskParam 4 gives
                        // Param2 11, which reaches the target, so the status becomes 2 unless the
                        // row is already 3. With TaskParam 2 the total is 9 and the status is set
                        // to 1.
                        if (all_DailyTask[j].param2 <= all_Player_DailyTask[i].Param2)
                        {
                            if (all_Player_DailyTask[i].Status != 3)
                            {
                                all_Player_DailyTask[i].Status = 2;
                            }
                            //可领取
                        }
                        else
                        {
                            all_Player_DailyTask[i].Status = 1;
                            //未完成
                        }
                    }
                }
            }
            // Every row that was read is sent back, including rows of other task types that this
            // call did not touch.
            JsonData sync = new JsonData();
            JsonData update = new JsonData();
            for (int i = 0; i < all_Player_DailyTask.Count; i++)
            {
                JsonData table = new JsonData();
                table["tbl"] = Constant.tbl_player_daily_task;
                table["data"] = all_Player_DailyTask[i].ToString();
                update.Add(table);
            }
            sync["update"] = update;
            data["ec"] = 0;
            data["sync"] = sync;
            DataManager.Instance.handleData(data, true, false, succ);
        }
    }

    /// <summary>
    /// If any player task rows exist, all of them are sent in a "delete" list. Otherwise fresh rows
    /// are written through InitDailyTaskService, and succ receives this method's data object
    /// instead of that call's result.
    /// </summary>
    public void DeleteDailyTaskService(Action<JsonData> succ)
    {
        List<Outset.DailyTask> all_DailyTask = DAO<Outset.DailyTask>.GetAllInfos("DailyTask");
        JsonData data = new JsonData();
        JsonData sync = new JsonData();
        List<T_PlayerDailyTask> all_Player_DailyTask = DAO<T_PlayerDailyTask>.GetInfosWithSqlPrepare("select * from player_daily_task");
        JsonData update = new JsonData();
        if (all_Player_DailyTask != null && all_Player_DailyTask.Count > 0)
        {
            Debug.Log("RefreshTask!!!!!!!!ING");
            for (int i = 0; i < all_Player_DailyTask.Count; i++)
            {
                JsonData table = new JsonData();
                table["tbl"] = Constant.tbl_player_daily_task;
                table["data"] = all_Player_DailyTask[i].ToString();
                update.Add(table);
            }
            sync["delete"] = update;
            data["ec"] = 0;
            data["sync"] = sync;
            DataManager.Instance.handleData(data, true, false, succ);
        }
        else
        {
            // The JsonData from InitDailyTaskService is ignored here; succ gets the local data
            // object, to which nothing has been added on this path.
            InitDailyTaskService(json => {
                if (succ != null)
                {
                    succ.Invoke(data);
                }
            });
        }
    }

    /// <summary>
    /// Builds one new row per DailyTask config entry, with Param2 0 and status 1, and sends them
    /// all as updates. Param3 marks a doubled reward: getAwardList multiplies amounts by 2 when it
    /// is non-zero.
    /// </summary>
    public void InitDailyTaskService(Action<JsonData> succ)
    {
        List<Outset.DailyTask> all_DailyTask = DAO<Outset.DailyTask>.GetAllInfos("DailyTask");
        JsonData data = new JsonData();
        JsonData sync = new JsonData();
        JsonData update = new JsonData();
        // Random.Range with int bounds excludes the upper one, so both picks lie in 0 to 9, and
        // the loop redraws rand2 until it differs from rand1. On a new day only the config entries
        // at those two positions get Param3 1, so at most two tasks are doubled.
        int rand1 = UnityEngine.Random.Range(0, 10);
        int rand2 = 0;
        while (true)
        {
            rand2 = UnityEngine.Random.Range(0, 10);
            if (rand1 != rand2)
            {
                break;
            }
        }
        bool isChangeMon = false;
        int index = 0;
        // The day of year is kept in PlayerPrefs under TaskcellDay, so the doubled tasks are drawn
        // again only once per day. Example: stored 40 and today 41 means redraw and store 41; a
        // second call on day 41 keeps the old marks.
        int lastMon = PlayerPrefs.GetInt("TaskcellDay", 0);
        int nowMon = System.DateTime.Now.DayOfYear;
        if (nowMon != lastMon)
        {
            PlayerPrefs.SetInt("TaskcellDay", nowMon);
            isChangeMon = true;
        }
        foreach (Outset.DailyTask item in all_DailyTask) {
            JsonData table = new JsonData();
            table["tbl"] = Constant.tbl_player_daily_task;
            T_PlayerDailyTask t_pdt = new T_PlayerDailyTask();
            // The owner is the logged-in role from UserRoleManager, not a parameter.
            t_pdt.PlayerId = UserRoleManager.Instance.userRoleInfo.srvData.id;
            t_pdt.TaskId = item.id;
            t_pdt.Series = 1;
            t_pdt.Degree = 1;
            t_pdt.Day = 1;
            t_pdt.Param1 = item.param1;
            t_pdt.Param2 = 0;
            if (isChangeMon)
            {
                if (index == rand1|| index == rand2)
                {
                    t_pdt.Param3 = 1;
                }
                else
                {
                    t_pdt.Param3 = 0;
                }
            }
            else
            {
                // On the same day, Param3 is copied from the stored row with task_id index + 1, so
                // the first config entry reads task 1, the second task 2, and so on. If no such
                // row exists, Param3 is 0.
                T_PlayerDailyTask pdt = DAO<T_PlayerDailyTask>.GetInfoWithCondition("player_daily_task", "task_id", index + 1);
                if (pdt != null)
                {
                    t_pdt.Param3 = pdt.Param3;
                }
                else
                {
                    t_pdt.Param3 = 0;
                }
            }
            t_pdt.Status = 1;
            table["data"] = t_pdt.ToString();
            update.Add(table);
            index++;
        }
        data["ec"] = 0;
        sync["update"] = update;
        data["sync"] = sync;
        Debug.Log("DailyTaskServiceDATA!!!!!!!!"+data.ToJson());
        DataManager.Instance.handleData(data, true, false, succ);
    }


    //领取每日任务奖励
    public void GetDailyAward(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        // Claims a task's rewards for the request keys TaskId and pid. Replies carry ec 10000 when
        // either key is missing or empty, 2 when the player row is absent, 1001 when the task row
        // is absent or yields no rewards, 1002 for status 0, 1004 for status 1 and 1003 for status
        // 3.
        JsonData data = new JsonData();
        string task_id = string.Empty;
        requestParam.TryGetValue("TaskId", out task_id);

        string playerid = string.Empty;
        requestParam.TryGetValue("pid", out playerid);

        if (string.IsNullOrEmpty(task_id) || string.IsNullOrEmpty(playerid))
        {
            data["ec"] = 10000;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        // int.Parse throws FormatException on non-numeric text; only null or empty values are
        // screened above.
        int tid = int.Parse(task_id);
        int pid = int.Parse(playerid);

        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", pid);
        if (player == null)
        {
            data["ec"] = 2;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        // The row is matched on both player and task id, unlike the task_id-only lookup in
        // getAwardList.
        T_PlayerDailyTask playerDailyTask = DAO<T_PlayerDailyTask>.GetInfoWithCondition("player_daily_task", "player_id", pid, "task_id", tid);
        if (playerDailyTask == null)
        {
            data["ec"] = 1001;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        if (playerDailyTask.Status == 0)
        {
            data["ec"] = 1002;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        if (playerDailyTask.Status == 1)
        {
            data["ec"] = 1004;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        if (playerDailyTask.Status == 3)
        {
            data["ec"] = 1003;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        JsonData itemInfoSyncMap = new JsonData();
        if (playerDailyTask.Status == 2)
        {
            List<int[]> awards = getAwardList(task_id);
            if (awards.Count == 0)
            {
                data["ec"] = 1001;
                DataManager.Instance.handleData(data, true, false, succ);
                return;
            }
            T_PlayerMoney money = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", pid);
            // These collections are shared by all awards of the task, so addItem can add into the
            // same rows and getItemInfoSyncMap emits each changed row once.
            Dictionary<string, T_PlayerConsumable> cons = new Dictionary<string, T_PlayerConsumable>();
            Dictionary<string, T_PlayerMaterial> mats = new Dictionary<string, T_PlayerMaterial>();
            Dictionary<string, T_PlayerFragment> weaponFragments = new Dictionary<string, T_PlayerFragment>();
            Dictionary<string, T_PlayerWeapon> weapons = new Dictionary<string, T_PlayerWeapon>();
            Dictionary<string, bool> isCultivatesMap = new Dictionary<string, bool>();
            Dictionary<string, T_PlayerSkill> usSkillLiSt = new Dictionary<string, T_PlayerSkill>();
            Dictionary<string, T_PlayerDecoration> userDecorationList = new Dictionary<string, T_PlayerDecoration>();
            Dictionary<string, T_PlayerLansq> userLanSqMap = new Dictionary<string, T_PlayerLansq>();
            Dictionary<string, T_PlayerLansqForce> userLanSqForceMap = new Dictionary<string, T_PlayerLansqForce>();
            foreach (int[] award in awards)
            {
                ServiceUtil.Instance.addItem(player, money, cons, mats, weaponFragments, weapons, award, pid, isCultivatesMap, usSkillLiSt, userDecorationList, userLanSqMap, userLanSqForceMap);
            }
            itemInfoSyncMap = ServiceUtil.Instance.getItemInfoSyncMap(player, money, cons, mats, weaponFragments, weapons, usSkillLiSt, userDecorationList, userLanSqMap, userLanSqForceMap, isCultivatesMap);
            // The row becomes claimed only after the rewards are gathered.
            // addPlayerDailyTaskToSync adds it to the same sync map, so the items and the new
            // status are saved in one handleData call.
            playerDailyTask.Status = 3;//已领取
            ServiceUtil.Instance.addPlayerDailyTaskToSync(playerDailyTask, itemInfoSyncMap);
        }

        data["ec"] = 0;
        data["sync"] = itemInfoSyncMap;
        DataManager.Instance.handleData(data, true, false, succ);
    }
    /// <summary>
    /// Turns the config row's up to three reward slots into [item id, amount, rev id] arrays,
    /// skipping any slot whose id is 0. Amounts double when the player's row has a non-zero Param3,
    /// so an item1_num of 50 becomes 100.
    /// </summary>
    public List<int[]> getAwardList(string id)
    {
        List<int[]> awards = new List<int[]>();
        Outset.DailyTask t_file = DAO<Outset.DailyTask>.GetInfoWithCondition("DailyTask", "id", id);
        // The player row for this task must exist, because its Param3 is read without a null check
        // before the config row is tested.
        T_PlayerDailyTask t_pdailyTask = DAO<T_PlayerDailyTask>.GetInfoWithCondition("player_daily_task", "task_id", id);
        int multiple = 1;
        if (t_pdailyTask.Param3 != 0)
        {
            multiple = 2;
        }
        // An empty list here makes GetDailyAward reply with ec 1001.
        if (t_file == null)
        {
            Debug.Log("=======archivement not found in data db=======");
            return awards;
        }

        if (t_file.item1_id != 0)
        {
            int[] awardItem1 = new int[3];
            awardItem1[0] = t_file.item1_id;
            awardItem1[1] = t_file.item1_num * multiple;
            awardItem1[2] = t_file.item1_rev_id;
            awards.Add(awardItem1);
        }
        if (t_file.item2_id != 0)
        {
            int[] awardItem2 = new int[3];
            awardItem2[0] = t_file.item2_id;
            awardItem2[1] = t_file.item2_num * multiple;
            awardItem2[2] = t_file.item2_rev_id;
            awards.Add(awardItem2);
        }
        if (t_file.item3_id != 0)
        {
            int[] awardItem3 = new int[3];
            awardItem3[0] = t_file.item3_id;
            awardItem3[1] = t_file.item3_num * multiple;
            awardItem3[2] = t_file.item3_rev_id;
            awards.Add(awardItem3);
        }
        return awards;
    }
    
    /// <summary>
    /// Writes the in-memory kill-target rows as updates. When the cache is empty, nothing is sent
    /// and succ is not called.
    /// </summary>
    public void UpdateTargetDailyTaskService(Action<JsonData> succ)
    {
        if (KillTargetPlayer_DailyTask.Count >0)
        {
            JsonData data = new JsonData();
            JsonData sync = new JsonData();
            JsonData update = new JsonData();

            for (int i = 0; i < KillTargetPlayer_DailyTask.Count; i++)
            {
                JsonData table = new JsonData();
                table["tbl"] = Constant.tbl_player_daily_task;
                table["data"] = KillTargetPlayer_DailyTask[i].ToString();
                update.Add(table);
            }
            sync["update"] = update;
            data["ec"] = 0;
            data["sync"] = sync;
            DataManager.Instance.handleData(data, true, false, succ);
        }

    }

    /// <summary>
    /// For each cached task of this type, counts one kill when Param1 equals the victim's tag and
    /// marks the task claimable once it reaches the target, unless it is claimed. Changes stay in memory
    /// until the stage's end saves them.
    /// eventData.victim must be a Pawn: the as-cast gives null otherwise and the tag access throws.
    /// </summary>
    public void CheckDailyTask(TaskEventData eventData,DailyTaskType TaskType)
    {
        // Config rows of the type are read again on every event, and each cached row is checked
        // against all of them. A cached row whose id is not of this type is left unchanged.
        List<Outset.DailyTask> all_DailyTask = DAO<Outset.DailyTask>.GetInfosWithCondition("DailyTask", "type", (int)TaskType);
        for (int i = 0; i < KillTargetPlayer_DailyTask.Count; i++)
        {
            for (int j = 0; j < all_DailyTask.Count; j++)
            {
                if (KillTargetPlayer_DailyTask[i].TaskId == all_DailyTask[j].id)
                {
                    if ((eventData.victim as Pawn).ConfigData.tag == KillTargetPlayer_DailyTask[i].Param1)
                    {
                        KillTargetPlayer_DailyTask[i].Param2++;
                    }

                    if (KillTargetPlayer_DailyTask[i].Param2 >= all_DailyTask[j].param2 && KillTargetPlayer_DailyTask[i].Status != 3)
                    {
                        KillTargetPlayer_DailyTask[i].Status = 2;
                    }

                }
            }


        }
    }

    /// <summary>
    /// Rebuilds the kill-target cache from the table, keeping rows with Param1 above zero. Any
    /// counts made since the last save are dropped by the Clear.
    /// </summary>
    public void GetTaskInfo()
    {
        KillTargetPlayer_DailyTask.Clear();
        List<T_PlayerDailyTask> all_Player_DailyTask = DAO<T_PlayerDailyTask>.GetInfosWithSqlPrepare("select * from player_daily_task");

        if (all_Player_DailyTask != null)
        {
            for (int i = 0; i < all_Player_DailyTask.Count; i++)
            {
                if (all_Player_DailyTask[i].Param1 > 0)
                {
                    KillTargetPlayer_DailyTask.Add(all_Player_DailyTask[i]);
                }

            }
        }
    }
    /// <summary>
    /// Unsaved counts are lost here, so UpdateTargetDailyTaskService has to run first if they
    /// should be kept.
    /// </summary>
    public void ClearTargetKillTaskList()
    {
        KillTargetPlayer_DailyTask.Clear();
    }

    //完成每日任务 用于手动触发 升级地图 设置Param2直接满足
    public void CompleteDailyTaskForHandle(int TaskID,Action<JsonData> succ)
    {
        // Marks one task as met. Only a row at status 1 gets status 2 and Param2 set to the config
        // target, so claimable or claimed rows keep their state. All rows are then sent as
        // updates; a null row list or an unknown TaskID sends nothing and skips succ.
        JsonData data = new JsonData();
        List<T_PlayerDailyTask> all_Player_DailyTask = DAO<T_PlayerDailyTask>.GetInfosWithSqlPrepare("select * from player_daily_task");
        Outset.DailyTask t_pdailyTask = DAO<Outset.DailyTask>.GetById(TaskID);
        if (all_Player_DailyTask != null && t_pdailyTask != null)
        {
            for (int i = 0; i < all_Player_DailyTask.Count; i++)
            {
                if (t_pdailyTask.id == all_Player_DailyTask[i].TaskId)
                {
                    if (all_Player_DailyTask[i].Status == 1)
                    {
                        all_Player_DailyTask[i].Status = 2;
                        all_Player_DailyTask[i].Param2 = t_pdailyTask.param2;
                    }
                }
            }
            JsonData sync = new JsonData();
            JsonData update = new JsonData();
            for (int i = 0; i < all_Player_DailyTask.Count; i++)
            {
                JsonData table = new JsonData();
                table["tbl"] = Constant.tbl_player_daily_task;
                table["data"] = all_Player_DailyTask[i].ToString();
                update.Add(table);
            }
            sync["update"] = update;
            data["ec"] = 0;
            data["sync"] = sync;
            DataManager.Instance.handleData(data, true, false, succ);
        }

    }
}
