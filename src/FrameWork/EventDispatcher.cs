using System.Collections.Generic;

/// <summary>
/// The game's event bus: listeners register a handler under a string key, and SendEvent calls
/// every handler of that key. Global, so that files with and without `using FrameWork` share the
/// one set of listeners.
/// </summary>
public static class EventDispatcher
{
    /// <summary>
    /// hasCallback tells the handler that the sender reads the result; options are the sent values.
    /// </summary>
    public delegate object[] OnEvent(bool hasCallback, params object[] options);

    private static Dictionary<string, List<OnEvent>> _listeners = new Dictionary<string, List<OnEvent>>();

    public static void RegEvent(string key, OnEvent handler)
    {
        List<OnEvent> list;
        if (!_listeners.TryGetValue(key, out list))
        {
            list = new List<OnEvent>();
            _listeners.Add(key, list);
        }
        // A handler registered twice is still called once.
        if (!list.Contains(handler))
        {
            list.Add(handler);
        }
    }

    public static void UnRegEvent(string key, OnEvent handler)
    {
        List<OnEvent> list;
        if (_listeners.TryGetValue(key, out list))
        {
            list.Remove(handler);
        }
    }

    /// <summary>
    /// Calls the handlers in the order they registered and returns the last non-null result, or
    /// null when no handler answered.
    /// </summary>
    public static object[] SendEvent(string key, params object[] options)
    {
        List<OnEvent> list;
        if (!_listeners.TryGetValue(key, out list) || list.Count == 0)
        {
            return null;
        }
        object[] result = null;
        // A copy, since handlers may register or unregister while the event is sent.
        foreach (OnEvent handler in list.ToArray())
        {
            object[] answer = handler(true, options);
            if (answer != null)
            {
                result = answer;
            }
        }
        return result;
    }
}
