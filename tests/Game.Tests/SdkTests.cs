namespace Game.Tests;

using System;
using System.Collections.Generic;
using SDK;
using UnityEngine;
using Xunit;

public class SdkTests
{
    [Fact]
    public void Explore()
    {
        GameBoot.Boot();
        var main = (GameMainPage)PageManager.Instance.CurActivePage;
        main.ShopJewelPage();
        Engine.RunFrames(30);
        Console.WriteLine("PAGE " + PageManager.Instance.GetCurPageName());
        var store = UnityEngine.Object.FindObjectOfType<StorePageLS>();
        Console.WriteLine("STORE " + (store != null));
        Engine.RunCommands(new System.IO.StringReader("show"), Console.Out);
    }
}
