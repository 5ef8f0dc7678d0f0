/*
 * Routes refreshTask events to handlers stored per task mode and type. Builds task lists by
 * pairing config rows with player_daily_task or player_main_task rows. Daily lists include only
 * tasks the player has a row for, while main lists include every config and give unstarted ones
 * default progress. Each call to the list methods queries the store afresh.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using Outset;

/// <summary>
/// Builds the daily and main task lists from the config tables and the player's progress rows, and
/// passes in-game task events ("refreshTask") to the tasks registered for their type.
/// </summary>
public class SystemTaskManager : Singleton<SystemTaskManager>
{
    private Dictionary<string, Action<SystemTaskEvent>> _handlers = new Dictionary<string, Action<SystemTaskEvent>>();

    public SysShowInGameTask CurrentChallengeTask { get; set; }

    public SysShowInGameTask CurrentPVPTask { get; set; }

    public void Init()
    {
        // Init must run before any refreshTask event is raised; without it, the registered
        // handlers are never invoked.
        EventDispatcher.RegEvent("refreshTask", OnRefreshTask);
    }

    private object[] OnRefreshTask(bool hasCallback, object[] options)
    {
        // Only the first option is read. A null array, an empty one or an object of another type
        // leaves e null, and the event is ignored.
        SystemTaskEvent e = options != null && options.Length > 0 ? options[0] as SystemTaskEvent : null;
        Action<SystemTaskEvent> handler;
        if (e != null && _handlers.TryGetValue(Key(e.mode, e.taskTypeID), out handler) && handler != null)
        {
            handler(e);
        }
        return null;
    }

    private static string Key(TaskMode mode, int type)
    {
        // Joins the mode's integer value and the type with an underscore, so mode 1 with type 12
        // gives "1_12". The separator keeps that apart from mode 11 with type 2, which gives
        // "11_2".
        return (int)mode + "_" + type;
    }

    public void RegisterEventHandler(TaskMode mode, int type, Action<SystemTaskEvent> handler)
    {
        string key = Key(mode, type);
        Action<SystemTaskEvent> old;
        _handlers.TryGetValue(key, out old);
        // TryGetValue leaves old null for a new key, and null plus a delegate is that delegate, so
        // the first and later handlers combine the same way. Adding one handler twice makes it run
        // twice.
        _handlers[key] = old + handler;
    }

    public void UnRegisterEventHandler(TaskMode mode, int type, Action<SystemTaskEvent> handler)
    {
        string key = Key(mode, type);
        Action<SystemTaskEvent> old;
        if (_handlers.TryGetValue(key, out old))
        {
            // Delegate removal drops the last matching occurrence. When the last handler goes, the
            // value becomes null but the key stays, and OnRefreshTask's null check skips it.
            _handlers[key] = old - handler;
        }
    }

    /// <summary>
    /// One task per player_daily_task row whose DailyTask config exists.
    /// </summary>
    public List<SysDailyTask> GetDailyTask()
    {
        List<SysDailyTask> tasks = new List<SysDailyTask>();
        List<Dictionary<string, object>> rows = DataStore.Instance.Query("select * from player_daily_task");
        for (int i = 0; i < rows.Count; i++)
        {
            TaskServerData srv = ReadServerData(rows[i]);
            DailyTask config = DAO<DailyTask>.GetById(srv.id);
            if (config == null)
            {
                continue;
            }
            SysDailyTask task = new SysDailyTask();
            task.OnCreate(config, srv);
            tasks.Add(task);
        }
        return tasks;
    }

    /// <summary>
    /// One task per MainTask config row, with the player's progress from player_main_task.
    /// </summary>
    public List<SysMainTask> GetMainTask()
    {
        List<SysMainTask> tasks = new List<SysMainTask>();
        List<MainTask> configs = DAO<MainTask>.GetAllInfos("MainTask");
        if (configs == null)
        {
            return tasks;
        }
        Dictionary<int, TaskServerData> progress = new Dictionary<int, TaskServerData>();
        List<Dictionary<string, object>> rows = DataStore.Instance.Query("select * from player_main_task");
        for (int i = 0; i < rows.Count; i++)
        {
            TaskServerData srv = ReadServerData(rows[i]);
            progress[srv.id] = srv;
        }
        for (int i = 0; i < configs.Count; i++)
        {
            TaskServerData srv;
            if (!progress.TryGetValue(configs[i].id, out srv))
            {
                // A config with no progress row gets params 0, 0, 0 and status 1.
                srv = new TaskServerData(configs[i].id, 0, 0, 0, 1);
            }
            SysMainTask task = new SysMainTask();
            task.OnCreate(configs[i], srv);
            tasks.Add(task);
        }
        return tasks;
    }

    private static TaskServerData ReadServerData(Dictionary<string, object> row)
    {
        return new TaskServerData(Convert.ToInt32(row["task_id"]), Convert.ToInt32(row["param1"]), Convert.ToInt32(row["param2"]), Convert.ToInt32(row["param3"]), Convert.ToInt32(row["status"]));
    }

    /// <summary>
    /// True when a task of the list can be claimed (status 2).
    /// </summary>
    public bool CheckHasCompleteTask(TaskMode mode)
    {
        if (mode == TaskMode.Daily)
        {
            return GetDailyTask().Exists(t => t.serverData.status == 2);
        }
        return GetMainTask().Exists(t => t.serverData.status == 2);
    }
}
