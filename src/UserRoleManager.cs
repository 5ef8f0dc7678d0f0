/*
 * Owns the current UserRoleInfo, keeps it in step with local database tables and runs the timed ep
 * recovery. InitUserRoleData builds the role from the player DB and rebuilds it when the
 * last-login call returns. InitPlayerModuleStatus registers the table-change handlers and loads
 * module status records keyed by type. InitEp gets network time and counts the recovery intervals
 * passed since the time kept in the type-301 record. It saves the new base time and ep grant and
 * starts a countdown, which Update advances each frame, granting more ep whenever an interval
 * ends. Init must be called to hook Update and OnDestroy into GameRoot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserRoleManager : FrameWork.Singleton<UserRoleManager>
{
    /// <summary>
    /// 当前的时间
    /// </summary>
    public double currnettime;
    /// <summary>
    /// 下次恢复时间
    /// </summary>
    public double willtime;
    /// <summary>
    /// 体力恢复倒计时开始
    /// </summary>
    public bool IsStartEpTime = false;

    /// <summary>
    /// 多少秒增加一体力
    /// </summary>
    private int duringtime;

    /// <summary>
    /// Accumulates unscaled frame time so the remaining-time UI event is sent about once per
    /// second.
    /// </summary>
    private float delatime;

    public bool IsGetNetTime
    {
        get
        {
            return GetNetTime;
        }
    }
    /// <summary>
    /// Set only when the ep grant sent by InitEp succeeds; the recovery branches in Update do
    /// nothing before that.
    /// </summary>
    private bool GetNetTime = false;

    private static Action<LitJson.JsonData> action;

    public UserRoleInfo userRoleInfo { get; private set; }
    public event Action<UserRoleSrvData> OnPlayerDataChanged;
    public event Action<int, int> onMoneyChanged;

    /// <summary>
    /// Keyed by status type; filled from player_module_status at start and kept current by
    /// OnPlayerModuleStatusChange.
    /// </summary>
    private Dictionary<int, PlayerModuleStatus> _playerModuleStatus = new Dictionary<int, PlayerModuleStatus>();

    /// <summary>
    /// 玩家身上的功能开关
    /// </summary>
    public Dictionary<int, PlayerModuleStatus> PlayerMoudleStatus
    {
        get
        {
            return _playerModuleStatus;
        }
    }

    public event Action<PlayerModuleStatus> OnPlayerModuleStatus;

    public void InitEp(Action callback)
    {
        NetTimeService.Instance.GetNetTime(time =>
        {
            // Seconds per ep: the static recovery time scaled by the current VIP card's
            // energyPromote, e.g. 360 * 0.5 = 180.
            duringtime = (int)(FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.EnergyRecoveryTime) * FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.currentCard.energyPromote);
            int lastRecoveryTime = 0;
            PlayerModuleStatus module = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(301);
            
            if (module != null)
            {
                // int1 of the type-301 record holds the last recovery base in seconds since the
                // Unix epoch; with no record it stays 0.
                lastRecoveryTime = (int)module.int1;

            }
            DateTime loginTime = new DateTime(1970, 1, 1, 0, 0, 0);

            double currentTime = (int)(DateTime.Parse(time) - loginTime).TotalSeconds;

            // With duringtime 300, last 1000 and now 1950, this gives 950 / 300 = 3 ep, and the
            // next base becomes 1000 + 900 = 1900.
            int recoveryNumber = (int)(currentTime - lastRecoveryTime) / duringtime;

            int nextRecoveryTime = lastRecoveryTime + recoveryNumber * duringtime;

            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            data.Add("type", "301");
            // Int_1 stores the new base; Int_2 to Int_5 are written as 0 and Int_6 keeps the
            // record's previous value, or 0 without one.
            data.Add("Int_1", nextRecoveryTime.ToString());
            data.Add("Int_2", "0");
            data.Add("Int_3", "0");
            data.Add("Int_4", "0");
            data.Add("Int_5", "0");
            int module6 = 0;
            if (module != null)
            {
                module6 = module.int6;
            }
            data.Add("Int_6", module6.ToString());
            module_state.Instance.UpdateModule_State(data, date =>
            {
            });

            Dictionary<string, string> dataEp = new Dictionary<string, string>();
            dataEp.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            // Still below max after the grant, so the countdown starts; in the example the
            // remaining time is 300 - 950 % 300 = 250 seconds, so willtime is now + 250.
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep + recoveryNumber < userRoleInfo.GetMaxEp())
            {
                int remainingTime = duringtime - ((int)(currentTime - lastRecoveryTime) % duringtime);

                FrameWork.Singleton<UserRoleManager>.Instance.currnettime = currentTime;
                FrameWork.Singleton<UserRoleManager>.Instance.willtime = remainingTime + currentTime;
                FrameWork.Singleton<UserRoleManager>.Instance.IsStartEpTime = true;
                dataEp.Add("num", recoveryNumber.ToString());
            }
            else
            {
                // Otherwise grant only what fills ep to the max, never a negative amount, and
                // leave the countdown flag unchanged.
                int num = Math.Max(0, userRoleInfo.GetMaxEp() - FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep);
                dataEp.Add("num", num.ToString());
            }
            AddAndSubEpService.Instance.AddAndSubEp(dataEp, succ =>
            {
                // Update's countdown can run only once this grant has succeeded.
                GetNetTime = true;
            });
            // The callback runs right after the requests are sent, not after their replies.
            if (callback != null)
            {
                callback();
            }
        }, code =>
        {
            // When network time fails nothing is recalculated or sent, but the callback still
            // runs.
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// Removes the same handlers InitPlayerModuleStatus registers.
    /// </summary>
    private void OnDestroy()
    {
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player), OnPlayerChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_daily_stats), OnPlayerChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_force), OnPlayerChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_team), OnPlayerChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.user), OnPlayerChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_pvp_rank), OnPlayerChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_money), OnMoneyChange);
        EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_module_status), OnPlayerModuleStatusChange);
    }

    private object[] OnPlayerModuleStatusChange(bool hasCallback, object[] options)
    {
        // options hold the unique id, the event type and the row; only the row is used, and its
        // type picks the record to update in place or add.
        string uniqueID = (string)options[0];
        DataStoreEventType eventType = (DataStoreEventType)options[1];
        Dictionary<string, object> data = (Dictionary<string, object>)options[2];
        int type = (int)data["type"];
        PlayerModuleStatus result;
        if (_playerModuleStatus.TryGetValue(type, out result))
        {
            result.int1 = (int)data["int1"];
            result.int2 = (int)data["int2"];
            result.int3 = (int)data["int3"];
            result.int4 = (int)data["int4"];
            result.int5 = (int)data["int5"];
            result.int6 = (int)data["int6"];


        }
        else
        {
            result = new PlayerModuleStatus();
            result.type = (int)data["type"];
            result.int1 = (int)data["int1"];
            result.int2 = (int)data["int2"];
            result.int3 = (int)data["int3"];
            result.int4 = (int)data["int4"];
            result.int5 = (int)data["int5"];
            result.int6 = (int)data["int6"];
            _playerModuleStatus.Add(type, result);
        }
        // Listeners get the type id through EventDispatcher and the whole record through
        // OnPlayerModuleStatus.
        EventDispatcher.SendEvent(DataEventDef.Data_PlayerModuleStatus_Change, result.type);
        if (OnPlayerModuleStatus != null)
        {
            OnPlayerModuleStatus(result);
        }
        return null;
    }

    private object[] OnPlayerChange(bool hasCallback, object[] options)
    {
        // A change in any of the listed player tables rebuilds srvData from the DB and re-inits
        // the existing role, which also recalculates its attributes.
        UserRoleSrvData srvdata = UserRoleSrvData.CreateWithPlayerDB();
        userRoleInfo.Init(srvdata);
        if (OnPlayerDataChanged != null)
        {
            OnPlayerDataChanged(srvdata);
        }
        return null;
    }

    void Update()
    {
        if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo == null)
        {
            return;
        }
        // The countdown runs only after InitEp's grant succeeded, while ep is below max and both
        // timestamps are non-zero.
        if (GetNetTime && FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep < userRoleInfo.GetMaxEp() && IsStartEpTime && currnettime != 0 && willtime != 0)
        {
            if (currnettime < willtime)
            {
                // Time is advanced locally by unscaled frame time rather than by asking for
                // network time again.
                currnettime += Time.unscaledDeltaTime;
                delatime += Time.unscaledDeltaTime;
                if (delatime >= 1)
                {
                    delatime = 0;

                    double remainingTime = willtime - currnettime;

                    EventDispatcher.SendEvent(UIEventKeyDef.UI_EP_ChangeTime, remainingTime);

                }
            }
            else
            {
                int addEpNum = 0;
                // With duringtime 300, an overshoot of 650 seconds gives 650 / 300 + 1 = 3 ep and
                // moves willtime 900 ahead; an overshoot under 300 gives 1.
                if (currnettime - willtime >= duringtime)
                {
                    addEpNum = (int)(currnettime - willtime) / duringtime + 1;
                }
                else
                {
                    addEpNum = 1;
                }
                willtime = willtime + addEpNum * duringtime;
                // Ep before this grant, sent with the new value to the animation event.
                int currentEp = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep;//当前体力

                PlayerModuleStatus moduleStatus = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(301);
                int lastRecoveryTime = moduleStatus.int1;
                // The stored base moves forward by whole intervals so that a later InitEp
                // continues the same schedule.
                int nextRecoveryTime = lastRecoveryTime + addEpNum * duringtime;
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                data.Add("type", "301");
                data.Add("Int_1", nextRecoveryTime.ToString());
                data.Add("Int_2", "0");
                data.Add("Int_3", "0");
                data.Add("Int_4", "0");
                data.Add("Int_5", "0");
                int module6 = 0;
                if (moduleStatus != null)
                {
                    module6 = moduleStatus.int6;
                }
                data.Add("Int_6", module6.ToString());
                module_state.Instance.UpdateModule_State(data, date =>
                {
                });
                Dictionary<string, string> dataEp = new Dictionary<string, string>();
                // Unlike OnApplicationPause, num here is the number of ep gained in this step.
                dataEp.Add("num", addEpNum.ToString());
                dataEp.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                AddAndSubEpService.Instance.AddAndSubEp(dataEp, succ =>
                {
                    int ep = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep;
                    EventDispatcher.SendEvent("UserInforWidget_ShowEPAni", ep, currentEp);
                });

            }
        }
        else if (GetNetTime && FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep >= userRoleInfo.GetMaxEp())
        {
            IsStartEpTime = false;
        }
        else if (GetNetTime)
        {
            IsStartEpTime = false;
        }
    }

    private object[] OnMoneyChange(bool hasCallback, object[] options)
    {
        // Copies the four currency values from the changed player_money row; onMoneyChanged
        // carries only gold and diamond.
        Dictionary<string, object> data = (Dictionary<string, object>)options[2];
        userRoleInfo.srvData.gold = (int)data["gold"];
        userRoleInfo.srvData.diamond = (int)data["diamond"];
        userRoleInfo.srvData.pvpgold = (int)data["pvp_gold"];
        userRoleInfo.srvData.clggold = (int)data["clg_gold"];
        if (onMoneyChanged != null)
        {
            onMoneyChanged(userRoleInfo.srvData.gold, userRoleInfo.srvData.diamond);
        }
        return null;
    }

    public bool Init()
    {
        // Update and OnDestroy run only through these GameRoot hooks, so ep recovery does not tick
        // until Init is called.
        GameRoot.Instance.onUpdate += Update;
        GameRoot.Instance.onDestroy += OnDestroy;
        return true;
    }

    /// <summary>
    /// Drops the role and module statuses, while the table event handlers stay registered.
    /// </summary>
    public void Clear()
    {
        userRoleInfo = null;
        _playerModuleStatus.Clear();
    }

    public void InitPlayerModuleStatus()
    {
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player), OnPlayerChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_daily_stats), OnPlayerChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_force), OnPlayerChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_team), OnPlayerChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.user), OnPlayerChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_pvp_rank), OnPlayerChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_money), OnMoneyChange);
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_module_status), OnPlayerModuleStatusChange);
        // Handlers are registered before this load; every row is read without a player filter, and
        // for a duplicate type the first row wins.
        List<Dictionary<string, object>> list = DataStore.Instance.Query("select * from player_module_status");
        for (int i = 0; i < list.Count; i++)
        {
            PlayerModuleStatus status = new PlayerModuleStatus();
            status.type = (int)list[i]["type"];
            status.int1 = (int)list[i]["int1"];
            status.int2 = (int)list[i]["int2"];
            status.int3 = (int)list[i]["int3"];
            status.int4 = (int)list[i]["int4"];
            status.int5 = (int)list[i]["int5"];
            status.int6 = (int)list[i]["int6"];
            if (!_playerModuleStatus.ContainsKey(status.type))
            {
                _playerModuleStatus.Add(status.type, status);
            }
        }
    }

    public void InitUserRoleData(Action Callback = null)
    {
        // Built from the local DB first, so userRoleInfo is usable while the last-login request is
        // pending, then rebuilt from the DB when it returns.
        userRoleInfo = new UserRoleInfo();
        UserRoleSrvData srvdata = UserRoleSrvData.CreateWithPlayerDB();
        userRoleInfo.Init(srvdata);
        T_Player player = UserRoleSrvData.SelectPlayerTableData();
        userRoleInfo.setPlayerTable(player);

        int lastlogin = player.last_login;

        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("pid", srvdata.id.ToString());
        LastloginServer.Instance.LastLoginLocation(data, date =>
        {
            srvdata = UserRoleSrvData.CreateWithPlayerDB();
            player = UserRoleSrvData.SelectPlayerTableData();

            userRoleInfo.Init(srvdata);
            userRoleInfo.setPlayerTable(player);

            // Login3DaysEvent fires when Last_login minus the day of year of the creation time
            // equals 2.
            if (userRoleInfo.playerTable.Last_login - TimeUtil.GetServerTS(userRoleInfo.playerTable.Create_time).DayOfYear == 2)
            {
                SDK.SniperSDKMgr.GetInstance().UmengManager.Login3DaysEvent();
            }
            if (Callback != null)
            {
                // Runs only after the server reply and the rebuild, which is what InitAllUserData
                // waits on.
                Callback();
            }
        });
    }

    /// <summary>
    /// 获取玩家身上的状态
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public PlayerModuleStatus GetPlayerModuleStatus(int type)
    {
        // An unknown type gives null, which InitEp checks before reading the record.
        if (_playerModuleStatus.ContainsKey(type))
        {
            return _playerModuleStatus[type];
        }
        return null;
    }

    public WeaponData GetUserRoleWeapon(WeaponPosType type)
    {
        if (userRoleInfo == null)
        {
            return null;
        }
        // Only the primary slot is supported; other slot types and a missing role give null.
        if (type == WeaponPosType.Primary)
        {
            return userRoleInfo.GetPrimaryWeapon();
        }
        else
        {
            return null;
        }
    }

    public int GetMoneyWithType(PriceType type)
    {
        // Price types not listed below give 0.
        int result = 0;
        switch (type)
        {
            case PriceType.Gold:
                result = userRoleInfo.srvData.gold;
                break;
            case PriceType.Diamond:
                result = userRoleInfo.srvData.diamond;
                break;
            case PriceType.PKCoin:
                result = userRoleInfo.srvData.pvpgold;
                break;
            case PriceType.ChlgCoin:
                result = userRoleInfo.srvData.clggold;
                break;
            default:
                break;
        }

        return result;
    }

    public bool IsPlayerId(int id)
    {
        return userRoleInfo.srvData.id == id ? true : false;
    }


}
