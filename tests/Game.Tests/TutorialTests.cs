namespace Game.Tests;

using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    private static UserRoleSrvData Player
    {
        get { return Singleton<UserRoleManager>.Instance.userRoleInfo.srvData; }
    }

    [Fact]
    public void ASpentEpComesBackAfterItsRecoveryTimeAtGameSpeed()
    {
        GameBoot.ToMainPage();
        UserRoleManager roles = Singleton<UserRoleManager>.Instance;
        AddAndSubEpService.Instance.AddAndSubEp(new Dictionary<string, string> { { "pid", Player.id.ToString() }, { "num", "-1" } }, d => { });
        int ep = Player.ep;
        roles.InitEp(null);
        Assert.True(GameBoot.RunUntil(() => roles.IsGetNetTime && roles.IsStartEpTime, 300));

        // each frame is 1/30 s: the countdown's seconds less two pass with the EP still spent
        int frames = (int)((roles.willtime - roles.currnettime) * 30);
        Engine.RunFrames(frames - 60);
        Assert.Equal(ep, Player.ep);
        Engine.RunFrames(120);
        Assert.Equal(ep + 1, Player.ep);
    }
}
