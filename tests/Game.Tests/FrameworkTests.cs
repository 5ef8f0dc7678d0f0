[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests;

using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
    [Fact]
    public void EventsReachTheirListenersUntilUnregistered()
    {
        List<object> got = new List<object>();
        EventDispatcher.OnEvent handler = (hasCallback, options) =>
        {
            got.Add(options[0]);
            return new object[] { "answer" };
        };
        EventDispatcher.RegEvent("Test_Event", handler);
        object[] answer = EventDispatcher.SendEvent("Test_Event", 7);
        EventDispatcher.UnRegEvent("Test_Event", handler);
        EventDispatcher.SendEvent("Test_Event", 8);

        Assert.Equal(new List<object> { 7 }, got);
        Assert.Equal("answer", answer[0]);
    }

    [Fact]
    public void BackReturnsToThePreviousPageAndAClosedPopPageLeavesThePopStack()
    {
        GameBoot.ToMainPage();
        PageManager pages = PageManager.Instance;
        pages.GoPage("MissionPage");
        Engine.RunFrames(30);
        Assert.Equal("MissionPage", pages.GetCurPageName());

        pages.Back();
        Engine.RunFrames(30);
        Assert.Equal("GameMainPage", pages.GetCurPageName());

        PopPageBase pop = pages.PopPage("EvaluatePopPage");
        Assert.Same(pop, pages.GetTopStackPopPage());
        pop.Close();
        Assert.NotSame(pop, pages.GetTopStackPopPage());
    }
}
