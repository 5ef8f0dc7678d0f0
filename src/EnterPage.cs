using FrameWork;

/// <summary>
/// The first page of the UI scene: once GameRoot has started every manager it sends
/// UI_EnterPage_EnterGame; the page then loads the player's data and goes to the main page.
/// </summary>
public class EnterPage : PageBase
{
    public override void OnAwake()
    {
        base.OnAwake();
        EventDispatcher.RegEvent(UIEventKeyDef.UI_EnterPage_EnterGame, OnEnterGame);
    }

    protected override void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_EnterPage_EnterGame, OnEnterGame);
        base.OnDestroy();
    }

    private object[] OnEnterGame(bool hasCallback, params object[] options)
    {
        Singleton<UserDataManager>.Instance.InitAllUserData(null, () =>
        {
            Singleton<PageManager>.Instance.GoPage("GameMainPage");
        });
        return null;
    }
}
