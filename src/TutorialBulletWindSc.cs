/*
 * Drives the second wind-bullet tutorial inside battle, only on level 100402. Start puts the
 * overlay prefab under the BattleUI object, hides the pause button and replaces the local player's
 * skills with one granted by TutorialUpSkill. It also hides the skill panels, tags the sniper
 * slider, fire button and skill items with TutorialEvent, and tags btn_bt with TutorialEventBt.
 * Each tagged input raises TutorialButtonEvent, which TutorialFunc handles, while a game win or
 * loss calls OnGameEnd, which saves TutorialBulletWind3rd as the next phase and closes. Update
 * hides the mask after a 30-second timeout.
 */
using Outset;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TutorialBulletWindSc : TutorialPhaseBase
{
    private TutorialExcute tutorialExcute;

    private GameObject _uiRoot;

    private TutorialEvent te;

    private AIPlayerBase player;

    private PVEGameEvents.GameEventHandler GameEventFuction;

    private float StartTime;

    private bool istime;

    public override void Start(GameObject prefab, TutorialManager manager)
    {
        // On any other level Start returns before base.Start, so no handlers are registered and no
        // UI is changed.
        if (FrameWork.Singleton<SectionManager>.Instance.CurLevelId != 100402)
        {
            return;
        }
        base.Start(prefab, manager);
        FrameWork.Singleton<PageManager>.Instance.tutorial = this;
        GameObject gameObject = UnityEngine.Object.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialWindSc", false)) as GameObject;
        this._uiRoot = GameObject.Find("BattleUI");
        gameObject.transform.SetParent(this._uiRoot.GetComponent<RectTransform>(), false);
        gameObject.transform.SetAsLastSibling();
        if (this._uiRoot == null)
        {
            return;
        }
        this.tutorialExcute = gameObject.GetComponent<TutorialExcute>();
        PVEUIManager.Instance.control.Pause.gameObject.SetActive(false);
        this.player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
        SkillUIItem[] componentsInChildren = PVEUIManager.Instance.control.P1.GetComponentsInChildren<SkillUIItem>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            componentsInChildren[i].gameObject.AddComponent<TutorialEvent>();
            componentsInChildren[i].gameObject.SetActive(false);
        }
        // The skill map, the config skill list and the UI skill map are all cleared before
        // TutorialUpSkill(1, 1) adds a skill, and InitItems then rebuilds the skill items from
        // that list.
        this.player.AcOwner.SkillMap.Clear();
        this.player.AcOwner.ConfigData.skills.Clear();
        PVEUIManager.Instance.control.ClearSkillMap();
        this.player.AcOwner.TutorialUpSkill(1, 1);
        PVEUIManager.Instance.InitItems(this.player.AcOwner.ConfigData.skills);
        PVEUIManager.Instance.control.SniperSlider.gameObject.AddComponent<TutorialEvent>();
        PVEUIManager.Instance.control.P2.gameObject.SetActive(false);
        PVEUIManager.Instance.control.P1.SetActive(false);
        PVEUIManager.Instance.control.Skills.GetComponent<LayoutGroup>().enabled = false;
        PVEUIManager.Instance.control.btn_bt.gameObject.AddComponent<TutorialEventBt>();
        PVEUIManager.Instance.control.Fire.gameObject.AddComponent<TutorialEvent>();
        // The handler is kept in a field so the same delegate is added to both OnGameWin and
        // OnGameLose and removed again in OnGameEnd.
        this.GameEventFuction = new PVEGameEvents.GameEventHandler(this.OnGameEnd);
        this.RegEvent();
    }

    private void RegEvent()
    {
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin += this.GameEventFuction;
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameLose += this.GameEventFuction;
        EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(this.TutorialFunc));
    }

    public void OnGameEnd(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {
        // Unsubscribes from both events first, so a second end event does not save or close again.
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin -= this.GameEventFuction;
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameLose -= this.GameEventFuction;
        TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialBulletWind3rd, 0, false);
        GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBulletWind3rd;
        // Reports the tutorial to the analytics manager after the next phase has been saved and
        // set globally.
        SDK.SniperSDKMgr.GetInstance().UmengManager.Tutorials();
        this.Close();
    }

    private void UnRegEvent()
    {
        EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(this.TutorialFunc));
    }

    public override void OnDestroy()
    {
        this.UnRegEvent();
        base.OnDestroy();
    }

    private object[] TutorialFunc(bool hasCallBack, params object[] options)
    {
        // The switch reads step before it is incremented: the first TutorialButtonEvent runs case
        // 0 and leaves step 1, and the second runs case 1 and leaves step 2.
        int num = base.step;
        switch (num)
        {
            case 0:
                PVEUIManager.Instance.control.P1.SetActive(true);
                PVEUIManager.Instance.control.P1.GetComponentInChildren<Button>().gameObject.AddComponent<TutorialEvent>();
                this.tutorialExcute.ShowMask(base.step);
                PVEUIManager.Instance.control.SniperSlider.enabled = true;
                // With the global phase set to End, TutorialEvent's slider branches no longer
                // match, so later slider moves raise no tutorial event.
                GlobalMiscData.TutorialPhase = TutorialPhase.End;
                // Unscaled time keeps the 30-second timeout counting even while Time.timeScale is
                // 0.
                this.StartTime = Time.unscaledTime;
                this.istime = true;
                this.player.AcOwner.ConfigData.skills.Clear();
                break;
            case 1:
                this.tutorialExcute.HideMask();
                break;
        }
        base.step++;
        return null;
    }

    public override void Update()
    {
        base.Update();
        // Fires once, because istime is set only by case 0 and is cleared here; for example, an
        // event at 12.0 s hides the mask just after 42.0 s of unscaled time.
        if ((Time.unscaledTime - this.StartTime) > 30f && this.istime && base.step > 0)
        {
            this.tutorialExcute.HideMask();
            this.istime = false;
        }
    }
}
