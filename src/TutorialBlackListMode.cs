/*
 * Runs a one-step tutorial on the menu side once the stage level given by the BlackList static
 * value has been won and the level after it has not been played. Start locks the survival-mode
 * page and registers this phase as the page manager's tutorial. It then puts the overlay prefab on
 * the tutorial UI root, tags the buttons of the main page with TutorialEvent and shows the mask
 * for the saved step. A tap on a tagged button raises TutorialButtonEvent, which TutorialFunc
 * handles, and Close and OnDestroy both unregister that handler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TutorialBlackListMode : TutorialPhaseBase
{
    private TutorialExcute tutorialExcute;

    private Transform _uiRoot;

    private TutorialEvent te;

    private PageBase pb;

    public override void Start(GameObject prefab, TutorialManager manager)
    {
        // With the static value N, the tutorial runs only if level N is won and level N+1 is
        // unplayed; otherwise Start returns before base.Start, so nothing is registered and no
        // overlay appears.
        if (!FrameWork.Singleton<StageManager>.Instance.IsStageLevelPlayed((int)FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.BlackList) + 1) && FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin((int)FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.BlackList)))
        {
            // Locks the survival-mode page while the tutorial is up; case 1 of TutorialFunc sends
            // true to unlock it.
            EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_OpenOrCloseEnable, new object[] { false });
            base.Start(prefab, manager);
            FrameWork.Singleton<PageManager>.Instance.tutorial = this;
            this.RegEvent();
            GameObject gameObject = UnityEngine.Object.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialBlackListMode", false)) as GameObject;
            this._uiRoot = FrameWork.Singleton<PageManager>.Instance.TuorialUIRoot;
            gameObject.transform.SetParent(this._uiRoot, false);
            gameObject.transform.SetAsLastSibling();
            if (this._uiRoot == null)
            {
                return;
            }
            // Only the first PageBase found under the main UI root has its buttons tagged, and
            // each tagged button raises the tutorial event at most once.
            this.pb = FrameWork.Singleton<PageManager>.Instance.mainUIRoot.GetComponentInChildren<PageBase>();
            Button[] componentsInChildren = this.pb.GetComponentsInChildren<Button>();
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                if (this.te == null)
                {
                    componentsInChildren[i].gameObject.AddComponent<TutorialEvent>();
                }
            }
            this.tutorialExcute = gameObject.GetComponent<TutorialExcute>();
            base.step = manager.step;
            this.tutorialExcute.ShowMask(base.step);
            // Records TutorialBodyArmor at step 0 as the saved progress as soon as this phase
            // starts, and sets it as the global phase too.
            TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialBodyArmor, 0, false);
            GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBodyArmor;
        }
    }

    public override void OnDestroy()
    {
        this.UnRegEvent();
        base.OnDestroy();
    }

    public override void Close()
    {
        this.UnRegEvent();
        base.Close();
    }

    private void RegEvent()
    {
        EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(this.TutorialFunc));
    }

    private void UnRegEvent()
    {
        EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(this.TutorialFunc));
    }

    private object[] TutorialFunc(bool hasCallBack, params object[] options)
    {
        // Step is raised before the switch: from a saved step of 0, the first tagged tap makes it
        // 1, which hides the mask, unlocks the survival-mode page and closes this phase.
        base.step++;
        switch (base.step)
        {
            case 1:
                this.tutorialExcute.HideMask();
                EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_OpenOrCloseEnable, new object[] { true });
                this.Close();
                break;
            case 3:
                break;
        }
        return null;
    }

    private void AddEvent(PageBase page)
    {
        Button[] componentsInChildren = page.GetComponentsInChildren<Button>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            if (this.te == null)
            {
                componentsInChildren[i].gameObject.AddComponent<TutorialEvent>();
            }
        }
    }
}
