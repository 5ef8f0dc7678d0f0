using System;
using System.Collections.Generic;
using FrameWork;
using LitJson;
using Outset;
using SDK;
using UnityEngine;

/// <summary>
/// The ATM offer shown on the top menu and after a win.
/// </summary>
public class ATMData
{
    /// <summary>The Recharge row sold at this level.</summary>
    public Recharge re;
    public AtmType ATMType;
    /// <summary>Diamonds paid out when this level is bought.</summary>
    public int gem;
}

/// <summary>
/// The ATM ("bank"): a real-money offer in levels. Each level is a Recharge row of type
/// ATM_RECHARGE_TYPE naming no promotion (the store's gift rows of that type name one), in id
/// order, and pays its diamonds; buying one moves to the next. The number of levels bought is kept
/// in module status 305 (int1).
/// </summary>
public class ATMManager : Singleton<ATMManager>
{
    private const int ATM_RECHARGE_TYPE = 3;

    public ATMData ATM = new ATMData();
    public AtmType _AtmType = AtmType.First;

    private List<Recharge> _levels = new List<Recharge>();
    private int _bought;

    public AsyncLoadProcess Init()
    {
        AsyncLoadProcess process = new AsyncLoadProcess();
        List<Recharge> all = DAO<Recharge>.GetAllInfos("Recharge");
        _levels = all != null ? all.FindAll(r => r.type == ATM_RECHARGE_TYPE && r.promotion == 0) : new List<Recharge>();
        _levels.Sort((a, b) => a.id.CompareTo(b.id));
        Refresh();
        process.SetComplete();
        return process;
    }

    /// <summary>Reads the player's bought levels.</summary>
    public void InitAtmData()
    {
        PlayerModuleStatus status = Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(Constant.Atm);
        _bought = status != null ? status.int1 : 0;
        Refresh();
    }

    /// <summary>All levels are bought.</summary>
    public bool ATMisMax()
    {
        return _bought >= _levels.Count;
    }

    public Sprite GetATMLevelSprite(AtmType type)
    {
        return ResUtil.GetEquipIcon("icon_atm" + (int)type);
    }

    public void PopATM()
    {
        Singleton<PageManager>.Instance.PopPage("AtmPage");
    }

    /// <summary>The win page offers the ATM.</summary>
    public void AutoPopATM()
    {
        PopATM();
    }

    /// <summary>
    /// Buys the current level through billing; only the billing success callback pays the
    /// diamonds and moves to the next level, then callback runs.
    /// </summary>
    public void BuyATM(Action callback)
    {
        if (ATMisMax() || ATM.re == null)
        {
            Singleton<HudManager>.Instance.HideWaitViewFull();
            return;
        }
        Recharge re = ATM.re;
        int gem = ATM.gem;
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(re.google_play, () =>
        {
            Credit(gem, () =>
            {
                Singleton<HudManager>.Instance.HideWaitViewFull();
                if (callback != null)
                {
                    callback();
                }
            });
        });
    }

    private void Credit(int gem, Action done)
    {
        int pid = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id;
        T_PlayerMoney money = DAO<T_PlayerMoney>.GetInfoWithSqlPrepare("select * from player_money where player_id = ?", pid);
        T_PlayerMouduleStatus status = DAO<T_PlayerMouduleStatus>.GetInfoWithSqlPrepare("select * from player_module_status where player_id = ? and type = ?", pid, Constant.Atm);
        if (status == null)
        {
            status = new T_PlayerMouduleStatus();
            status.Player_id = pid;
            status.Type = Constant.Atm;
        }
        JsonData re = new JsonData();
        if (money == null)
        {
            re["ec"] = (int)Code.DB_ERROR;
            ServiceUtil.Instance.Finish(re, null, null);
            return;
        }
        money.Diamond += gem;
        status.Int1 = _bought + 1;
        re["ec"] = (int)Code.OK;
        JsonData sync = ServiceUtil.Instance.SyncMap(Constant.tbl_player_money, money);
        ServiceUtil.Instance.AddToSync(sync, Constant.tbl_player_module_status, status);
        re["sync"] = sync;
        ServiceUtil.Instance.Finish(re, data =>
        {
            _bought = status.Int1;
            Refresh();
            done();
        }, null);
    }

    private void Refresh()
    {
        int level = Math.Min(_bought, Math.Max(_levels.Count - 1, 0));
        _AtmType = (AtmType)(level + 1);
        ATM.ATMType = _AtmType;
        ATM.re = level < _levels.Count ? _levels[level] : null;
        ATM.gem = ATM.re != null ? ATM.re.diamond : 0;
    }
}
