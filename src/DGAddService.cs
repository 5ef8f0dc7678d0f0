using System;
using FrameWork;
using LitJson;
using Outset;

/// <summary>
/// Credits a reward of gold and diamonds (ad rewards, CDK, evaluation, dial) to the current
/// player's money row.
/// </summary>
public class DGAddService
{
    private static DGAddService _instance = null;
    public static DGAddService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DGAddService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Adds gold and gem as given and, once the row is written (the player_money table event refreshes the balance), reports the amounts credited. A
    /// missing money row reports ec 1 and no callback.
    /// </summary>
    public void AddReward(int gold, int gem, Action<AddMoney> callback)
    {
        JsonData re = new JsonData();
        int playerId = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id;
        T_PlayerMoney pm = DAO<T_PlayerMoney>.GetInfoWithSqlPrepare("select * from player_money where player_id = ?", playerId);
        if (pm == null)
        {
            re["ec"] = (int)Code.DB_ERROR;
            DataManager.Instance.handleData(re, true, false);
            return;
        }
        pm.Gold += gold;
        pm.Diamond += gem;

        re["ec"] = (int)Code.OK;
        re["sync"] = ServiceUtil.Instance.SyncMap(Constant.tbl_player_money, pm);
        DataManager.Instance.handleData(re, true, false, data =>
        {
            if (callback != null)
            {
                callback(new AddMoney(gold, gem));
            }
        });
    }
}
