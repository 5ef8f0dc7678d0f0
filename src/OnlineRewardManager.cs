using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine;

/// <summary>
/// Online-time rewards (table OnlineReward): each row becomes claimable (OnlineState.Comeplete)
/// once the player has been online its onlinetime seconds today. Module status 801 keeps the day
/// (int1) and how many rewards were claimed (int2). No page in the game claims them.
/// </summary>
public class OnlineRewardManager : Singleton<OnlineRewardManager>
{
    private List<OnlineRewardData> _rewards = new List<OnlineRewardData>();
    private float _onlineSeconds;

    /// <summary>Loads the reward table.</summary>
    public AsyncLoadProcess Init()
    {
        AsyncLoadProcess process = new AsyncLoadProcess();
        GameRoot.Instance.onUpdate += Update;
        _rewards.Clear();
        List<OnlineReward> rows = DAO<OnlineReward>.GetAllInfos("OnlineReward");
        if (rows != null)
        {
            rows.Sort((a, b) => a.onlinetime.CompareTo(b.onlinetime));
            for (int i = 0; i < rows.Count; i++)
            {
                _rewards.Add(new OnlineRewardData(rows[i], OnlineState.Update));
            }
        }
        process.SetComplete();
        return process;
    }

    /// <summary>
    /// Starts the day's count: rewards claimed today are Fin, the rest count again from zero.
    /// </summary>
    public void InitOnlineReward()
    {
        _onlineSeconds = 0f;
        PlayerModuleStatus status = Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(Constant.OnlineReward);
        int claimed = status != null && status.int1 == TimeUtil.GetDayOfYear() ? status.int2 : 0;
        for (int i = 0; i < _rewards.Count; i++)
        {
            _rewards[i].OnlineState = i < claimed ? OnlineState.Fin : OnlineState.Update;
        }
    }

    void Update()
    {
        _onlineSeconds += Time.unscaledDeltaTime;
        for (int i = 0; i < _rewards.Count; i++)
        {
            if (_rewards[i].OnlineState == OnlineState.Update && _onlineSeconds >= _rewards[i].OnlineR.onlinetime)
            {
                _rewards[i].OnlineState = OnlineState.Comeplete;
            }
        }
    }
}
