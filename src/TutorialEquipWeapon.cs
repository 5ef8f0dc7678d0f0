/*
 * Guides the player through equipping a weapon on the menu pages, resuming from the step stored by
 * TutorialManager. Start puts the overlay on the tutorial UI root, registers this phase as the
 * page manager's tutorial, tags the buttons on the active page with TutorialEvent and shows the
 * mask for the current step. Each tagged tap raises TutorialButtonEvent, and TutorialFunc then
 * raises step, picks the next mask, saves progress at steps 3 and 4, and closes at step 6. When a
 * page change is reported, OnChangePage re-tags the new page's buttons and redraws the mask above
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TutorialEquipWeapon : TutorialPhaseBase
{
    private TutorialExcute tutorialExcute;

    private GameObject _uiRoot;

    private TutorialEvent te;

    private PageBase pb;

    public override void Start(GameObject prefab, TutorialManager manager)
    {
        base.Start(prefab, manager);
        GameObject gameObject = UnityEngine.Object.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialEquipWeapon", false)) as GameObject;
        gameObject.transform.SetParent(FrameWork.Singleton<PageManager>.Instance.TuorialUIRoot, false);
        gameObject.transform.SetAsLastSibling();
        this._uiRoot = FrameWork.Singleton<PageManager>.Instance.mainUIRoot;
        // Returns before registering the handler, so without a main UI root the overlay is created
        // but no step can advance.
        if (this._uiRoot == null)
        {
            return;
        }
        FrameWork.Singleton<PageManager>.Instance.tutorial = this;
        this.RegEvent();
        this.pb = FrameWork.Singleton<PageManager>.Instance.CurActivePage;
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
        // Saves this phase with the step it resumed from; InitTutorial reads that step back only
        // while the global phase still matches.
        TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialEquipWeapon, manager.step, false);
        // Case 3 works on WeaponSystemPage's Unfitted object, so resuming at step 3 first opens
        // that page.
        if (base.step == 3)
        {
            FrameWork.Singleton<PageManager>.Instance.GoPage("WeaponSystemPage", new object[0]);
        }
        this.tutorialExcute.ShowMask(base.step);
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

    public override void OnChangePage(PageBase page)
    {
        this.pb = page;
        Button[] componentsInChildren = page.GetComponentsInChildren<Button>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            if (this.te == null)
            {
                componentsInChildren[i].gameObject.AddComponent<TutorialEvent>();
            }
        }
        if (page is WeaponSystemPage)
        {
            ((page as WeaponSystemPage).EnterModebtn).enabled = false;
        }
        // Redraws the current step's mask and moves the overlay to the last sibling so it renders
        // above the newly shown page.
        this.tutorialExcute.ShowMask(base.step);
        this.tutorialExcute.transform.SetAsLastSibling();
        base.OnChangePage(page);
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
        // Step is raised before the switch, so a tap at step 0 runs case 1, and after resuming at
        // step 3 the next tap runs case 4.
        base.step++;
        switch (base.step)
        {
            case 1:
                this.tutorialExcute.ShowMask(base.step);
                break;
            case 2:
                this.tutorialExcute.ShowMask(base.step);
                break;
            case 3:
                TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialEquipWeapon, 3, false);
                (this.pb as WeaponSystemPage).Unfitted.AddComponent<TutorialEvent>();
                this.tutorialExcute.ShowMask(base.step);
                break;
            case 4:
                TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialEquipWeapon, 4, false);
                // Every pooled weapon model is returned to the controller before Back leaves the
                // weapon page; case 4 shows no mask itself.
                foreach (KeyValuePair<int, GameObject> current in FrameWork.Singleton<StorageManager>.Instance.weaponModleController.CurentweaponPoolModel)
                {
                    FrameWork.Singleton<StorageManager>.Instance.weaponModleController.ReturnObj(current.Value);
                }
                FrameWork.Singleton<PageManager>.Instance.Back();
                break;
            case 5:
                this.tutorialExcute.ShowMask(base.step);
                break;
            case 6:
                // Closes first, which unregisters TutorialFunc, then hands the global phase to
                // TutorialHeartbeat without saving.
                this.Close();
                GlobalMiscData.TutorialPhase = TutorialPhase.TutorialHeartbeat;
                break;
        }
        return null;
    }

    private void AddEvent()
    {
        Button[] componentsInChildren = this.pb.GetComponentsInChildren<Button>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            if (this.te == null)
            {
                componentsInChildren[i].gameObject.AddComponent<TutorialEvent>();
            }
        }
        this.tutorialExcute.ShowMask(base.step);
        this.tutorialExcute.transform.SetAsLastSibling();
    }
}
