/// <summary>
/// Event keys (by name) that tutorial steps listen to through EventDispatcher.
/// </summary>
public enum TutorialEventType
{
    TutorialButtonEvent,
    SubTutorialButtonEvent,
    Player_MoveEnd
}
