/*
 * Runs the in-battle heartbeat tutorial. Update watches for the moment the player first aims at an
 * enemy, then freezes time and shows the first mask, and a tap on the reload button resumes play.
 * Start hides the pause button, registers TutorialFunc and OnGameEnd, puts the overlay under
 * BattleUI and tags the reload button with TutorialEvent. Winning the game saves
 * TutorialUpgradeWeaponPart at step 0 and closes this phase.
 */
using Outset;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TutorialHeartbeat : TutorialPhaseBase
{
    private TutorialExcute tutorialExcute;

    private int MaxHeartValue;

    private float time;

    private AIPlayerBase player;

    private bool isReload;

    private float ReloadTime;

    private GameObject _uiRoot;

    private TutorialEvent te;

    private bool isFire = true;

    private bool isTime = true;

    private bool isFirstStep = true;

    private bool isheart = true;

    public override void Start(GameObject prefab, TutorialManager manager)
    {
        base.Start(prefab, manager);
        FrameWork.Singleton<PageManager>.Instance.tutorial = this;
        PVEUIManager.Instance.control.Pause.gameObject.SetActive(false);
        this.RegEvent();
        GameObject gameObject = UnityEngine.Object.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialHeartbeat", false)) as GameObject;
        this._uiRoot = GameObject.Find("BattleUI");
        gameObject.transform.SetParent(this._uiRoot.GetComponent<RectTransform>(), false);
        gameObject.transform.SetAsLastSibling();
        if (this._uiRoot == null)
        {
            return;
        }
        this.player = (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase);
        PVEUIManager.Instance.control.bottom.btn_Reload.gameObject.AddComponent<TutorialEvent>();
        this.tutorialExcute = gameObject.GetComponent<TutorialExcute>();
        // Starts at step 0 whatever step the manager resumed with.
        base.step = 0;
    }

    public override void OnDestroy()
    {
        this.UnRegEvent();
        base.OnDestroy();
    }

    public override void Close()
    {
        // Close is where the OnGameWin handler added in RegEvent is removed.
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin -= new PVEGameEvents.GameEventHandler(this.OnGameEnd);
        this.UnRegEvent();
        base.Close();
    }

    private void RegEvent()
    {
        EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(this.TutorialFunc));
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin += new PVEGameEvents.GameEventHandler(this.OnGameEnd);
    }

    private void UnRegEvent()
    {
        EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(this.TutorialFunc));
    }

    private object[] TutorialFunc(bool hasCallBack, params object[] options)
    {
        // Step is raised before the switch: a reload tap while paused at step 1 gives case 2,
        // which restores timeScale 1 and the touch layer, while a tap before the pause gives case
        // 1 and leaves step at 1, so Update never pauses.
        base.step++;
        switch (base.step)
        {
            case 1:
                PVEUIManager.Instance.control.bottom.btn_Reload.gameObject.GetComponent<TutorialEvent>().enabled = false;
                this.tutorialExcute.HideMask();
                PVEUIManager.Instance.control.ShowTouchlayer();
                this.isReload = false;
                this.ReloadTime = 0f;
                break;
            case 2:
                this.tutorialExcute.HideMask();
                PVEUIManager.Instance.control.bottom.btn_Reload.gameObject.GetComponent<TutorialEvent>().enabled = false;
                Time.timeScale = 1f;
                PVEUIManager.Instance.control.ShowTouchlayer();
                break;
        }
        return null;
    }

    public void OnGameEnd(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {
        TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialUpgradeWeaponPart, 0, false);
        this.Close();
    }

    public override void Update()
    {
        base.Update();
        // Marks the time when the level's event id first becomes 1, once only; the aim check below
        // waits 0.5 s of scaled time after this mark.
        if (TaskLevel.Instance.CurEventID == 1 && this.isTime && base.step == 0)
        {
            this.isTime = false;
            this.time = Time.time;
        }
        // All conditions must hold at once: a target in the enemy group, the master weapon aiming,
        // event id 1, step 0, more than 0.5 s since the mark and no routine animation playing.
        if (this.player.Target != null && this.player._weaponManager.MasterWeapon.IsAiming && TaskLevel.Instance.CurEventID == 1 && base.step == 0 && Time.time - this.time > 0.5f && !GameRoutineAnimation.Instance.ISPlayerAniamtor() && this.player.Target.AIAgent._groupId == GROUP_ID.Enemy)
        {
            base.step = 1;
            this.tutorialExcute.ShowMask(base.step);
            PVEUIManager.Instance.control.HideTouchlayer();
            // Freezes scaled time until case 2 of TutorialFunc sets timeScale back to 1.
            Time.timeScale = 0f;
        }
    }
}
