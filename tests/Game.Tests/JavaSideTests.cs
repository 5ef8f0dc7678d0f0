namespace Game.Tests;

using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;
using FrameWork;
using FrameWork.HotUpdate;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs behind the Java side's answers: the pay switch (on) opens the gold pig's ATM page and the
/// not-enough-money page, the free disk space lets a weapon's download run.
/// </summary>
public class JavaSideTests : IDisposable
{
    public JavaSideTests()
    {
        GameBoot.ToMainPage();
    }

    public void Dispose()
    {
        foreach (PopPageBase pop in UnityEngine.Object.FindObjectsOfType<PopPageBase>())
        {
            UnityEngine.Object.Destroy(pop.gameObject);
        }
        Engine.Frame();
    }

    // Adds to the player's diamonds through the game's own sync, as a cloud restore does.
    private static void AddDiamonds(int diamonds)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("playerId", GameBoot.Player.id.ToString());
        data.Add("Money", diamonds.ToString());
        data.Add("MoneyType", "diamond");
        CustomAddG.Instance.CustomAdd(data, d => { }, null, null);
    }

    [Fact]
    public void AWeaponsDownloadLandsWithItsListedMd5()
    {
        WeaponData weapon = Singleton<StorageManager>.Instance.GetLocalWeaponData(102322);

        MultiDownloader downloader = weapon.StartWeaponDown();

        // the file arrives off the frame loop (from the test files, GameBoot's GAME_DOWNLOAD_URL)
        Assert.True(GameBoot.RunUntil(() =>
        {
            Thread.Sleep(2);
            return downloader.isAllDownloadComplete;
        }, 3000));
        byte[] file = System.IO.File.ReadAllBytes(HUtils.DataPath + "weapon/weapon_102322");
        Assert.Equal("8ea9cae38cb9aa8a17d8e9118552d896", Convert.ToHexStringLower(MD5.HashData(file)));
        Assert.True(weapon.IsWeaponDownloaded());
    }

    [Fact]
    public void TheTopMenusGoldPigOpensTheAtmPage()
    {
        UnityEngine.Object.FindObjectOfType<TopMenu>().goldPig.onClick.Invoke();
        Engine.RunFrames(5);

        Assert.NotNull(GameObject.Find("MainUIRoot/PopUI/AtmPage"));
    }

    [Fact]
    public void BuyingEpWithoutTheDiamondsOpensTheNotEnoughMoneyPageAndSpendsNothing()
    {
        int diamond = GameBoot.Player.diamond;
        AddDiamonds(-diamond);
        AddAndSubEpService.Instance.AddAndSubEp(new Dictionary<string, string> { { "pid", GameBoot.Player.id.ToString() }, { "num", "-10" } }, d => { });
        int ep = GameBoot.Player.ep;
        try
        {
            PopTiliPage page = (PopTiliPage)Singleton<PageManager>.Instance.PopPage("PopTiliPage");
            page.BuyTiLi();
            Engine.RunFrames(5);

            Assert.NotNull(GameObject.Find("MainUIRoot/PopUI/StorePopupLackMoney"));
            Assert.Equal(0, GameBoot.Player.diamond);
            Assert.Equal(ep, GameBoot.Player.ep);
        }
        finally
        {
            AddDiamonds(diamond);
        }
    }
}
