namespace Game.Tests;

using System;
using System.Collections.Generic;
using FrameWork;
using Outset;
using Xunit;

public class DataTests
{
    private static List<Dictionary<string, object>> Sql(string sql)
    {
        return Singleton<DBManager>.Instance.execute(sql);
    }

    [Fact]
    public void DBListManagerLoadsEveryTableWhole()
    {
        GameBoot.Boot();

        List<Dictionary<string, object>> tables = Sql("SELECT name FROM sqlite_master WHERE type='table'");
        Assert.True(tables.Count > 10);
        foreach (Dictionary<string, object> table in tables)
        {
            string name = table["name"].ToString();
            Assert.True(DBListManager.GameDataObjct.ContainsKey(name), name);
        }
        // the config tables are read whole (the player's tables change after the load)
        foreach (string name in new[] { "StageLevel", "WeaponInfo", "PurchaseItem" })
        {
            int count = Convert.ToInt32(Sql("select count(*) as n from " + name)[0]["n"]);
            Assert.True(count > 0, name);
            Assert.Equal(count, DBListManager.GameDataObjct[name].Count);
        }
    }

    [Fact]
    public void DAOFindsARecordByIdAndByCondition()
    {
        GameBoot.Boot();

        Dictionary<string, object> row = Sql("select * from StageLevel order by id limit 1")[0];
        StageLevel stage = DAO<StageLevel>.GetById(Convert.ToInt32(row["id"]));
        Assert.Equal(row["scene_name"].ToString(), stage.scene_name);
        Assert.Equal(Convert.ToInt32(row["ep"]), stage.ep);
        Assert.Null(DAO<StageLevel>.GetById(-1));

        int gold = Convert.ToInt32(Sql("select gold from player_money where player_id=39")[0]["gold"]);
        T_PlayerMoney money = DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money, "player_id", "39");
        Assert.Equal(gold, money.Gold);
        Assert.Null(DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money, "player_id", "-1"));
    }

    [Fact]
    public void AServiceReplyAppliedByDataManagerChangesTheMoneyInTheDatabase()
    {
        GameBoot.Boot();
        int before = Convert.ToInt32(Sql("select gold from player_money where player_id=39")[0]["gold"]);
        object announced = null;
        EventDispatcher.OnEvent onMoney = (hasCallback, options) =>
        {
            announced = options[1];
            return null;
        };
        EventDispatcher.RegEvent(UIEventKeyDef.Change_Money, onMoney);

        Singleton<ChangeMoneyService>.Instance.ChangeGold(250);
        EventDispatcher.UnRegEvent(UIEventKeyDef.Change_Money, onMoney);
        int after = Convert.ToInt32(Sql("select gold from player_money where player_id=39")[0]["gold"]);
        Singleton<ChangeMoneyService>.Instance.ChangeGold(-250);

        Assert.Equal(before + 250, after);
        Assert.Equal(before + 250, announced);
    }
}
