using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine;

/// <summary>
/// Keeps times that must survive a restart, in UTC seconds, in PlayerPrefs. Its clock starts from
/// the device's UTC time and then runs with the game's unscaled frame time; ResetTime sets it to
/// the device's time again.
/// - SetTime/GetTime: a finish time by id (weapon part upgrades), 0 when none;
/// - SetTimeUpdate: a countdown by id. While it runs, UI_Time_Show is sent once a second with
///   (id, seconds left, UpdateTime); when it runs out UI_Time_Complete_Remove is sent with the
///   same values and the countdown stays as Complete.
/// </summary>
public class TimeManager : Singleton<TimeManager>
{
    private const string TimeKey = "TimeManager_Time_";
    private const string UpdateKey = "TimeManager_Update_";
    private const string UpdateIdsKey = "TimeManager_UpdateIds";

    private Dictionary<int, UpdateTime> _updateTimes = new Dictionary<int, UpdateTime>();
    private float _secondTimer;
    private double _now;

    /// <summary>
    /// The manager's clock, in UTC seconds.
    /// </summary>
    internal int NowSeconds
    {
        get
        {
            if (_now == 0)
            {
                _now = ToolUtil.getNowUtcSeconds();
            }
            return (int)_now;
        }
    }

    public void Init()
    {
        GameRoot.Instance.onUpdate += Update;
    }

    /// <summary>
    /// Brings back the countdowns saved before the last exit.
    /// </summary>
    public void InitTime()
    {
        _updateTimes.Clear();
        foreach (string id in PlayerPrefs.GetString(UpdateIdsKey, string.Empty).Split(','))
        {
            int timeId;
            if (int.TryParse(id, out timeId))
            {
                _updateTimes[timeId] = new UpdateTime(timeId, PlayerPrefs.GetInt(UpdateKey + timeId, 0));
            }
        }
        ResetTime();
    }

    public int GetTime(int id)
    {
        return PlayerPrefs.GetInt(TimeKey + id, 0);
    }

    public void SetTime(int id, int time)
    {
        if (time == 0)
        {
            PlayerPrefs.DeleteKey(TimeKey + id);
        }
        else
        {
            PlayerPrefs.SetInt(TimeKey + id, time);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Starts (or restarts) the countdown id for the given seconds.
    /// </summary>
    public void SetTimeUpdate(int id, int seconds)
    {
        UpdateTime updateTime = new UpdateTime(id, NowSeconds + seconds);
        _updateTimes[id] = updateTime;
        PlayerPrefs.SetInt(UpdateKey + id, updateTime.endTime);
        PlayerPrefs.SetString(UpdateIdsKey, string.Join(",", _updateTimes.Keys));
        PlayerPrefs.Save();
    }

    public UpdateTime GetUpdateTime(int id)
    {
        UpdateTime updateTime;
        _updateTimes.TryGetValue(id, out updateTime);
        return updateTime;
    }

    /// <summary>
    /// Checks every countdown against the clock again (after the app comes back), so one that ran
    /// out meanwhile completes now.
    /// </summary>
    public void ResetTime()
    {
        _now = ToolUtil.getNowUtcSeconds();
        _secondTimer = 0;
        Tick();
    }

    private void Update()
    {
        // Unscaled, so countdowns keep running while the game is paused.
        if (_now == 0)
        {
            _now = ToolUtil.getNowUtcSeconds();
        }
        _now += Time.unscaledDeltaTime;
        _secondTimer += Time.unscaledDeltaTime;
        if (_secondTimer >= 1f)
        {
            _secondTimer = 0;
            Tick();
        }
    }

    private void Tick()
    {
        foreach (UpdateTime updateTime in new List<UpdateTime>(_updateTimes.Values))
        {
            if (updateTime.timeState != TimeState.Update)
            {
                continue;
            }
            int left = updateTime.GetOverTime();
            EventDispatcher.SendEvent(UIEventKeyDef.UI_Time_Show, updateTime.TimeID, left, updateTime);
            if (left == 0)
            {
                updateTime.timeState = TimeState.Complete;
                EventDispatcher.SendEvent(UIEventKeyDef.UI_Time_Complete_Remove, updateTime.TimeID, left, updateTime);
            }
        }
    }
}
