/*
 * Boots the game and checks that the first page is the main page, active, and that the player's
 * gold is positive and the same in the database table and in the in-memory user data.
 */
namespace Game.Tests;

using Outset;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void TheStartBootsToTheMainPageWithThePlayersMoney()
    {
        GameBoot.Boot();

        Assert.Equal("GameMainPage", GameBoot.PageAfterBoot);
        Assert.True(GameBoot.PageActiveAfterBoot);
        var rows = FrameWork.Singleton<DBManager>.Instance.execute("select gold from " + Constant.tbl_player_money);
        int gold = System.Convert.ToInt32(rows[0]["gold"]);
        Assert.True(gold > 0);
        Assert.Equal(gold, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold);
    }
}
