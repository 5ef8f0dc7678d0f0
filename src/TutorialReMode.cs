/*
 * Tutorial phase that runs when a reward-mode stage is won but the next stage is unplayed. It
 * disables the survival-mode page, overlays the TutorialReward prefab and waits for one tutorial
 * button press. That first TutorialButtonEvent hides the mask, re-enables the page and closes the
 * phase. Close unregisters the handler before base Close reports the step.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class TutorialReMode : TutorialPhaseBase
{
    private TutorialExcute tutorialExcute;
    private Transform _uiRoot;
    private TutorialEvent te;

    private PageBase pb;

    public TutorialReMode() : base()
    {

    }

    public override void Start(GameObject prefab, TutorialManager manager)
    {
        // With chapter 2 unlocked, progress is saved as the black-list phase and GlobalMiscData
        // switches to it, yet execution still goes on to the stage check below.
        if (FrameWork.Singleton<StageManager>.Instance.IsChapterUnLocked(2))
        {
            TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialBlackListMode, 0, false);
            GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBlackListMode;
        }

        // The static RewardMode value is used as a stage index: with a value of 5, the mask shows
        // only if stage 5 is won and stage 6 has never been played.
        if (!FrameWork.Singleton<StageManager>.Instance.IsStageLevelPlayed((int)FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.RewardMode) + 1)
            && FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin((int)FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.RewardMode)))
        {
            TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialBlackListMode, 0, false);
            EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_OpenOrCloseEnable,false);
            
            base.Start(prefab, manager);
            FrameWork.Singleton<PageManager>.Instance.tutorial = this;
            RegEvent();
            GameObject go = Object.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialReward", false)) as GameObject;
            _uiRoot = FrameWork.Singleton<PageManager>.Instance.TuorialUIRoot;
            go.transform.SetParent(_uiRoot, false);
            go.transform.SetAsLastSibling();
            if (_uiRoot == null)
            {
                return;
            }

            pb = FrameWork.Singleton<PageManager>.Instance.mainUIRoot.GetComponentInChildren<PageBase>();
     
            // Each button under the first PageBase of the main UI that has no TutorialEvent gets
            // one; buttons that already carry one are left as they are.
            Button[] btns = pb.GetComponentsInChildren<Button>();
            for (int i = 0; i < btns.Length; i++)
            {
                TutorialEvent tutorialEvent = btns[i].gameObject.GetComponent<TutorialEvent>();

                if (tutorialEvent == null)
                {
                    btns[i].gameObject.AddComponent<TutorialEvent>();
                }
            }



            tutorialExcute = go.GetComponent<TutorialExcute>();
            // step resumes from the manager. TutorialFunc increments before switching, so a start
            // of 0 makes the next press run case 1.
            step = manager.step;
            tutorialExcute.ShowMask(step);
        }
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
        EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
    }

    private void UnRegEvent()
    {
        EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
    }


    private object[] TutorialFunc(bool hasCallBack, params object[] options)
    {
        step++;
        switch (step)
        {

            case 1:
                tutorialExcute.HideMask();
                GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBlackListMode;
                EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_OpenOrCloseEnable, true);
                Close();
                break;
            case 2:
           
                break;

        }
        return null;
    }
}
