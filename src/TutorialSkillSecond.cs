/*
 * Tutorial phase for the second pair of skills. Start installs skills 3 and 4 at level 1, makes
 * the player invulnerable through god, and tags the btn_bt, P2 and move buttons. A Player_MoveEnd
 * event arms a timer. Two seconds later, if the player is standing and not reloading, Update
 * forces step 3, shows P2 with its arrow and freezes time. Button presses advance step through
 * TutorialFunc, and winning saves progress as the ReMode phase and closes.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;
using SDK;

public class TutorialSkillSecond : TutorialPhaseBase
{
    private TutorialExcute tutorialExcute;
    private GameObject _uiRoot;
    private TutorialEvent te;

    private float time;
    private float BeHitTime;

    AIPlayerBase player;

    private Transform p1Parent;
    private Transform p2Parent;
    private Transform moveBtnParent;


    private bool isFirstBeHit;
    private bool isSecondBeHit;
    private bool isDead;
    private bool isBt;

    private bool isShowMove = true;
    public TutorialSkillSecond() : base()
    {

    }

    public override void Start(GameObject prefab, TutorialManager manager)
    {
        base.Start(prefab, manager);
        FrameWork.Singleton<PageManager>.Instance.tutorial = this;
        RegEvent();
        GameObject go = Object.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialSkillSecond", false)) as GameObject;
        _uiRoot = GameObject.Find("BattleUI");
        go.transform.SetParent(_uiRoot.GetComponent<RectTransform>(), false);
        go.transform.SetAsLastSibling();
        if (_uiRoot == null)
        {
            return;
        }
        PVEUIManager.Instance.control.Pause.gameObject.SetActive(false);

        player = Outset.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
        player.AcOwner.SkillMap.Clear();
        player.AcOwner.ConfigData.skills.Clear();
        player.AcOwner.TutorialUpSkill(3, 1);
        player.AcOwner.TutorialUpSkill(4, 1);
        // god stays true until the second button press, which clears it in case 2.
        player.god = true;
        PVEUIManager.Instance.InitItems(player.AcOwner.ConfigData.skills);

        PVEUIManager.Instance.control.btn_bt.gameObject.AddComponent<TutorialEvent>();
        PVEUIManager.Instance.control.P2.GetComponentInChildren<Button>().gameObject.AddComponent<TutorialEvent>();
        PVEUIManager.Instance.control.moveBtn.AddComponent<TutorialEvent>();
        p2Parent = PVEUIManager.Instance.control.P2.transform.parent;
        moveBtnParent = PVEUIManager.Instance.control.moveBtn.transform.parent;
        PVEUIManager.Instance.control.P1.SetActive(false);
        PVEUIManager.Instance.control.P2.SetActive(false);

        tutorialExcute = go.GetComponent<TutorialExcute>();
        PVEGameManager.Instance.BtHeartShootValue = 0;
        PVEUIManager.Instance.control.Skills.GetComponent<LayoutGroup>().enabled = false;
        step = 0;

    }

    public override void OnDestroy()
    {
        UnRegEvent();
        base.OnDestroy();
    }
    public override void Close()
    {
        UnRegEvent();
        base.Close();
    }

    private void RegEvent()
    {
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin += new PVEGameEvents.GameEventHandler(OnGameEnd);
        EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
        EventDispatcher.RegEvent(TutorialEventType.Player_MoveEnd.ToString(), TutorialSkillFunc);
    }

    private void UnRegEvent()
    {
        EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
        EventDispatcher.UnRegEvent(TutorialEventType.Player_MoveEnd.ToString(), TutorialSkillFunc);
    }


    public void OnGameEnd(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {
        // Unsubscribes here because this class's Close removes only the dispatcher events.
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin -= new PVEGameEvents.GameEventHandler(OnGameEnd);
        TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialReMode, 0, false);
        // The phase is set before Close, so base Close reports the ReMode phase with the current
        // step.
        GlobalMiscData.TutorialPhase = TutorialPhase.TutorialReMode;
        SniperSDKMgr.GetInstance().UmengManager.Tutorials();
        Close();
    }

    private object[] TutorialFunc(bool hasCallBack, params object[] options)
    {
        step++;
        // There is no case 3 because Update sets step 3 itself, so the press after it becomes 4.
        // Case 5 unregisters the dispatcher events, so later presses no longer reach this method.
        switch (step)
        {
            case 1:
                tutorialExcute.HideMask();
                break;
            case 2:
                UnityEngine.Time.timeScale = 1;
                tutorialExcute.HideMask();
                PVEUIManager.Instance.control.ShowTouchlayer();
                player.StateMech._state = AI_STATE.Std;
                player.god = false;  break;
            case 4:
                UnityEngine.Time.timeScale = 1;
                tutorialExcute.ShowMask(step);
                PVEUIManager.Instance.control.ShowTouchlayer();
                player.AcOwner.ConfigData.skills.Clear();
                break;
            case 5:
                UnityEngine.Time.timeScale = 1;
                tutorialExcute.HideMask();
                PVEUIManager.Instance.control.ShowTouchlayer();
                player.AcOwner.ConfigData.skills.Clear();
                UnRegEvent();
                break;
        }
        return null;
    }
    private object[] TutorialSkillFunc(bool hasCallBack, params object[] options)
    {

        isFirstBeHit = true;
        BeHitTime = Time.time;
        // Each move end restarts the timer: one ending at Time.time 12.0 lets Update fire once
        // Time.time passes 14.0, since a nonzero time arms the check.
        time = Time.time;
        return null;
    }
    public override void Update()
    {
    
        if (PVEUIManager.Instance.control.moveBtn.activeSelf && isShowMove)
        {
            PVEUIManager.Instance.control.moveBtn.transform.SetParent(tutorialExcute.TutorialStep[step].transform, true);
            tutorialExcute.ShowMask(step);
            isShowMove = false;
        }

        // Setting time back to 0 disarms the check, so this block runs once for each
        // Player_MoveEnd. Breath-holding is ended first if it is active.
        if (Time.time - time > 2f && time != 0 && !player._weaponManager.MasterWeapon.IsReloading && player.IsStand())
        {
            if (HeartCD.Instance.IsHoldingBreath)
            {
                PVEUIManager.Instance.control.EndBreathIcon();
            }
            time = 0;
            step = 3;
            PVEUIManager.Instance.control.P2.SetActive(true);
            PVEUIManager.Instance.control.P2.transform.SetParent(tutorialExcute.TutorialStep[step].transform, true);
            PVEGameManager.Instance.BtHeartShootValue = 1;
            tutorialExcute.ShowMask(step);
            ((RectTransform)tutorialExcute.jiantou[1].GetComponent<RectTransform>()).localPosition = PVEUIManager.Instance.control.P2.transform.localPosition + new Vector3(-35, 280, 0);
            PVEUIManager.Instance.control.HideTouchlayer();
            UnityEngine.Time.timeScale = 0;
            isBt = true;
        }
        else if(!isBt)
        {
            PVEUIManager.Instance.indicator.HideShowBTshow(false);
        }

        if (player != null)
        {
            if (!player.AcOwner.IsAlived)
            {
                isDead = true;
            }
        }
        // isDead is never cleared, so after a death the mask is hidden every frame for the rest of
        // the phase.
        if (isDead)
        {
            tutorialExcute.HideMask();
        }
        // Any HP under 20 becomes exactly 10, e.g. 15 drops to 10 and 3 rises to 10.
        if (player.AcOwner.HP < 20)
        {
            player.AcOwner.HP = 10;
        }
        base.Update();

    }
}
