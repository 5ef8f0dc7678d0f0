[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests;

using System.Collections.Generic;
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
}
