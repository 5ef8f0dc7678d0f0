/// <summary>
/// Battle event keys sent through EventDispatcher.
/// </summary>
public static class BattleEventDef
{
    public const string Battle_Win_Event = "Battle_Win_Event";
}
