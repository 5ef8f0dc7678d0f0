/*
 * Runs a skill tutorial inside level 100104. Start hooks kill, win and tutorial-button events,
 * loads the overlay under BattleUI, replaces the player's skills with two tutorial skills and
 * hides the P1 and P2 buttons. Each button event advances step in TutorialFunc. Update holds time
 * scale at 0 while FTime is true, and killing an enemy pauses again and shows the mask. Winning
 * the level saves the next phase and closes.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class TutorialSkillThird : TutorialPhaseBase
{
    TutorialExcute tutorialExcute;
    /// <summary> UI节点 </summary>
    GameObject _uiRoot;
    TutorialEvent te;
    AIPlayerBase player;
    Transform p1Parent;
    Transform p2Parent;
    /// <summary>
    /// Set once the player dies and never cleared; after that, Update hides the mask every frame.
    /// </summary>
    bool isDead = false;
    /// <summary>
    /// While true, Update forces time scale to 0 on every frame.
    /// </summary>
    bool FTime = true;
    /// <summary>
    /// 杀敌数改变响应函数
    /// </summary>
    Task.EventHandler OnKillEvent;

    private PVEGameEvents.GameEventHandler GameEventFuction;
    public override void Start(UnityEngine.GameObject prefab, TutorialManager manager)
    {
        if (FrameWork.Singleton<SectionManager>.Instance.CurLevelId!=100104)//方便调试，在教学外也能开启
            return;
        base.Start(prefab, manager);
        FrameWork.Singleton<PageManager>.Instance.tutorial = this;
        OnKillEvent = OnKill;
        GameEventFuction = OnGameEnd;
        RegEvent();
        GameObject go = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialSkillThird")) as GameObject;
        _uiRoot = GameObject.Find("BattleUI");
        go.transform.SetParent(_uiRoot.GetComponent<RectTransform>(), false);
        go.transform.SetAsLastSibling();
        if (_uiRoot == null)
        {
            return;
        }
        tutorialExcute = go.GetComponent<TutorialExcute>();
        PVEUIManager.Instance.control.Pause.gameObject.SetActive(false);
        player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
        // Both the skill map and the config list are cleared, so only the two tutorial skills
        // remain when the item UI is rebuilt.
        player.AcOwner.SkillMap.Clear();
        player.AcOwner.ConfigData.skills.Clear();
        player.AcOwner.TutorialUpSkill(4,1);
        player.AcOwner.TutorialUpSkill(1, 1);
        PVEUIManager.Instance.InitItems(player.AcOwner.ConfigData.skills);
        //初始化蝴蝶刀按钮监听
        PVEUIManager.Instance.control.P1.GetComponentInChildren<Button>().gameObject.AddComponent<TutorialEvent>();
        //初始化光剑按钮监听
        PVEUIManager.Instance.control.P2.GetComponentInChildren<Button>().gameObject.AddComponent<TutorialEvent>();
        // Original parents, so P1 can be returned after being lifted into a tutorial step.
        p1Parent= PVEUIManager.Instance.control.P1.transform.parent;
        p2Parent= PVEUIManager.Instance.control.P2.transform.parent;
        PVEUIManager.Instance.control.P2.SetActive(false);
        PVEUIManager.Instance.control.P1.SetActive(false);
        // The layout is turned off so that moving P1 out and back does not rearrange the other
        // skill buttons.
        PVEUIManager.Instance.control.Skills.GetComponent<LayoutGroup>().enabled = false;
        PVEUIManager.Instance.control.btn_bt.gameObject.AddComponent<TutorialEventBt>();
    }
    private void RegEvent()
    {
        FrameWork.Singleton<TaskManager>.Instance.onKill += OnKillEvent;
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin += GameEventFuction;
        EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
    }
    private void UnRegEvent()
    {
        FrameWork.Singleton<TaskManager>.Instance.onKill -= OnKillEvent;
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin -= GameEventFuction;
        EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
    }
    public override void OnDestroy()
    {
        UnRegEvent();
        base.OnDestroy();
    }
    /// <summary>
    /// 监测是否结束
    /// </summary>
    public void OnGameEnd(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {
        // Unsubscribes before saving. Close then removes the handler again, and removing a handler
        // that is no longer attached does nothing.
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin -= OnGameEnd;
        TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialBlackListMode, 0, false);
        GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBlackListMode;
        SDK.SniperSDKMgr.GetInstance().UmengManager.Tutorials();
        Close();
    }

    public override void Close()
    {
        UnRegEvent();
        base.Close();
    }
    private object[] TutorialFunc(bool hasCallBack, params object[] options)
    {
        // Each button event adds 1 before the switch, so the cases run in the order 1, 2, 3, and
        // later events match none.
        step++;
        switch (step)
        {
            case 1:
                PVEUIManager.Instance.control.P1.gameObject.SetActive(true);
                // Reparenting with true keeps P1's on-screen position while it sits inside the
                // step's node.
                PVEUIManager.Instance.control.P1.transform.SetParent(tutorialExcute.TutorialStep[step].transform,true);
                tutorialExcute.ShowMask(step);
                // P1's localPosition is now relative to the step node, and the arrow is placed 35
                // units left of it and 280 above.
                tutorialExcute.jiantou[0].GetComponent<RectTransform>().localPosition = PVEUIManager.Instance.control.P1.transform.localPosition + new Vector3(-35, 280, 0);
                break;
            case 2:
                // P1 goes back under its stored parent, again keeping its world position.
                PVEUIManager.Instance.control.P1.transform.SetParent(p1Parent,true);
                PVEUIManager.Instance.control.ShowTouchlayer();
                tutorialExcute.ShowMask(step);
                break;
            case 3:
                // Clearing FTime stops Update from pausing, and time scale is set back to 1 here.
                FTime = false;
                Time.timeScale = 1;
                tutorialExcute.HideMask();
                player.AcOwner.ConfigData.skills.Clear();
                break;
        }
        return null;
    }
    public override void Update()
    {
        if (FTime)
        {
            Time.timeScale = 0;
        }
        if (player != null)
        {
            if (!player.AcOwner.IsAlived)
            {
                isDead = true;
            }
        }
        if (isDead)
        {
            tutorialExcute.HideMask();
        }
        base.Update();
    }
    public void OnKill(TaskEventData eventData)
    {
        // An enemy kill shows the mask for the current step, removes this handler so later kills
        // are ignored, and pauses time again through FTime.
        if(eventData.victim is ActionController)
        {
            Pawn temp = eventData.victim as Pawn;
            if(temp.AIAgent._groupId==GROUP_ID.Enemy)
            {
                tutorialExcute.ShowMask(step);
                PVEUIManager.Instance.control.HideTouchlayer();
                FrameWork.Singleton<TaskManager>.Instance.onKill -= OnKill;
                FTime = true;
                Time.timeScale = 0;
            }
        }
    }

}
