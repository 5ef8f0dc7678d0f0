/*
 * Runs the tutorial phase that guides the player through upgrading a weapon part. Start spawns a
 * mask overlay under the tutorial UI root, registers for button events and tags the active page's
 * buttons with TutorialEvent. Each dispatched button event advances the step counter: steps 1 to 3
 * move the mask, step 4 saves progress and returns to the survival mode page, and step 5 closes
 * the phase and selects the skill tutorial.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class TutorialUpgradeWeaponPart : TutorialPhaseBase
{
    TutorialExcute tutorialExcute;
    /// <summary> UI节点 </summary>
    GameObject _uiRoot;
    TutorialEvent te;
    public override void Start(UnityEngine.GameObject prefab, TutorialManager manager)
    {
        base.Start(prefab, manager);
        GameObject go = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialUpgradeWeaponPart")) as GameObject;
        _uiRoot = FrameWork.Singleton<PageManager>.Instance.mainUIRoot;
        go.transform.SetParent(FrameWork.Singleton<PageManager>.Instance.TuorialUIRoot, false);
        go.transform.SetAsLastSibling();
        // When the main UI root is missing, this returns after the overlay is already created,
        // leaving the handler unregistered and tutorialExcute unassigned.
        if (_uiRoot == null)
        {
            return;
        }
        FrameWork.Singleton<PageManager>.Instance.tutorial = this;
        RegEvent();
        PageBase currentPage = FrameWork.Singleton<PageManager>.Instance.CurActivePage;
        Button[] btns = currentPage.GetComponentsInChildren<Button>();
        // Adds TutorialEvent only to buttons that lack one, so no button gets a second component.
        for (int i = 0; i < btns.Length; i++)
        {
            TutorialEvent t = btns[i].gameObject.GetComponent<TutorialEvent>();
            if (t == null)
            {
                btns[i].gameObject.AddComponent<TutorialEvent>();
            }
        }
        tutorialExcute = go.GetComponent<TutorialExcute>();
        // Resumes from the manager's step and saves this phase as unfinished at that step before
        // showing its mask.
        step = manager.step;
        TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialUpgradeWeaponPart, step, false);
        tutorialExcute.ShowMask(step);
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
    public override void OnChangePage(PageBase page)
    {
        Button[] btns = page.GetComponentsInChildren<Button>();
        for (int i = 0; i < btns.Length; i++)
        {
            TutorialEvent t = btns[i].gameObject.GetComponent<TutorialEvent>();
            if (t == null)
            {
                btns[i].gameObject.AddComponent<TutorialEvent>();
            }
        }
        // On the weapon system page, the enter-mode button is disabled while this phase runs.
        if (page is WeaponSystemPage)
        {
            ((page as WeaponSystemPage).EnterModebtn).enabled=false;
        }
        tutorialExcute.ShowMask(step);
        // Moving the overlay to the last sibling keeps it drawn above the newly opened page.
        tutorialExcute.transform.SetAsLastSibling();
        base.OnChangePage(page);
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
        // The step is incremented before the switch; from step 0, the first event gives step 1 and
        // shows mask 1. Values above 5 match no case and do nothing.
        step++;
        switch (step)
        {
            case 1:
                tutorialExcute.ShowMask(step);
                break;
            case 2:
                tutorialExcute.ShowMask(step);
                break;
            case 3:
                tutorialExcute.ShowMask(step);
                break;
            case 4:
                TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialUpgradeWeaponPart, 4, false);
                FrameWork.Singleton<PageManager>.Instance.BackToPage(PageName.SurvivalModePage);
                break;
            case 5:
                // Close unregisters this handler, so later button events no longer advance the
                // step.
                Close();
                GlobalMiscData.TutorialPhase = TutorialPhase.TutorialSkill;
                break;
        }
        return null;
    }
}
