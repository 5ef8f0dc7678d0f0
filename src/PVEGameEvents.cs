using FrameWork;

/// <summary>
/// The end of a battle: listeners hear OnGameWin or OnGameLose with the result, and OnGameEnd in
/// both cases.
/// </summary>
public class PVEGameEvents : Singleton<PVEGameEvents>
{
    // Whatever raises the end (the task manager, a show point).
    public interface GameEventSender
    {
    }

    // What the end carries, e.g. the tasks that were won or failed.
    public class GameEventArgs
    {
    }

    public delegate void GameEventHandler(GameEventSender sender, GameEventArgs args);

    public event GameEventHandler OnGameWin;
    public event GameEventHandler OnGameLose;
    public event GameEventHandler OnGameEnd;

    /// <summary>
    /// Drops the listeners of an earlier battle.
    /// </summary>
    public void Init()
    {
        OnGameWin = null;
        OnGameLose = null;
        OnGameEnd = null;
    }

    public static void NotifyGameEndWithResult(bool isWin, GameEventSender sender, GameEventArgs args)
    {
        PVEGameEvents events = Instance;
        GameEventHandler handler = isWin ? events.OnGameWin : events.OnGameLose;
        if (handler != null)
        {
            handler(sender, args);
        }
        NotifyGameEnd(sender, args);
    }

    public static void NotifyGameEnd(GameEventSender sender, GameEventArgs args)
    {
        GameEventHandler handler = Instance.OnGameEnd;
        if (handler != null)
        {
            handler(sender, args);
        }
    }
}
