using System.Collections.Generic;
using FrameWork;

/// <summary>
/// The first page of the UI scene: once GameRoot has started every manager it sends
/// UI_EnterPage_EnterGame; the page then loads the player's data and goes to the main page, or
/// sends a new player into the tutorial.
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
            // Module 300 keeps the tutorial's phase; a player without it is new and starts with
            // the shooting lesson, level 100001 in the tutorial's own scene.
            PlayerModuleStatus tutorial = Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(300);
            if (tutorial != null)
            {
                GlobalMiscData.TutorialPhase = (TutorialPhase)tutorial.int1;
                Singleton<PageManager>.Instance.GoPage("GameMainPage");
                return;
            }
            GlobalMiscData.TutorialPhase = TutorialPhase.TutorialShoot;
            GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.Tutorial;
            Singleton<SectionManager>.Instance.SetSubLevelId(TutorialLevelId);
            Dictionary<string, string> param = new Dictionary<string, string>
            {
                { "id", TutorialLevelId.ToString() },
                { "pid", Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString() }
            };
            StageStartService.Instance.stageStart(param, data =>
            {
                Singleton<PageManager>.Instance.GoScene(GameRoot.TUTORIAL_01);
            });
        });
        return null;
    }

    private const int TutorialLevelId = 100001;
}
