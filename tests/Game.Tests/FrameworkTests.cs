/*
 * Turns off xUnit's parallel run of test collections for the whole assembly, so all test classes
 * here take turns on the one shared game. The test checks that Back returns to the previous page
 * and that a closed pop page leaves the pop stack.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests;

using UnityEngine;
using Xunit;

public class FrameworkTests
{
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
