/*
 * Shows progress toward a free VIP weapon and handles its claim button. The bar counts cleared
 * normal stages of chapter 1, capped at 10. Buy either starts a test VIP subscription or tells the
 * player it is already taken.
 */
using System;
using FrameWork;
using FrameWork.Commercialization;
using LitJson;
using Outset;
using SDK;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class VipTaskObj : PopPageBase
{

    public Image _WeaponIcon;

    public Slider ProValue;

    /// <summary>
    /// Weapon record id used both for the fire value and for the PurchaseItem that supplies the
    /// shown price.
    /// </summary>
    int weapondata = 101023;

    public Button OverBtn;
    public Text SliderValueText;

    public Material borw;

    public GameObject Viptaskbtn;

    public Text PowerValue;

    public Text Yuanjia;

    private void OnEnable()
    {
        ReafashUI();
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void ReafashUI()
    {

        var m_WeaponInfo = DAO<WeaponInfo>.GetById(weapondata);

        // stage_no of the last unlocked stage, minus 1, clamped to 0–10. Stage_no 7 gives 6 / 10
        // with the button greyed out; 12 gives 10 / 10 with it enabled.
        var curStageLevel = StageManager.Instance.GetLastUnLockedStageLevelOfChapter( 1, ChapterType.Normal ).stage_no;
        
        var cur_stage_no = curStageLevel - 1;
        cur_stage_no = cur_stage_no < 0 ? 0 : cur_stage_no;
        cur_stage_no = cur_stage_no > 10 ? 10 : cur_stage_no;
        var max=10;
        ProValue.maxValue = max;
        ProValue.value = cur_stage_no;
        if (cur_stage_no < max)
        {
            OverBtn.GetComponent<Image>().material = borw;
            OverBtn.interactable = false;
        }
        else
        {
            OverBtn.GetComponent<Image>().material = null;
            OverBtn.interactable = true;
        }
        SliderValueText.text = cur_stage_no + " / " + max;

        PowerValue.text = m_WeaponInfo.fire.ToString();
        Yuanjia.text = Outset.DAO<Outset.PurchaseItem>.GetById(m_WeaponInfo.id).price.ToString();
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void CloseClick()
    {
        Close();
    }

    /// <summary>
    /// Hides the popup and sends WeaponDisplayPage_CloseFreeVipWeapon before any check. VIP users
    /// only get a notice; players without a test subscription start one, which is logged to
    /// analytics. Players who already have one get a notice, the task button is hidden and
    /// "IsBuyStageLevel10" is stored as 10.
    /// </summary>
    public void Buy()
    {
        gameObject.SetActive(false);
        EventDispatcher.SendEvent("WeaponDisplayPage_CloseFreeVipWeapon");
        if (VipController.Instance.isVip)
        {
            var options = new SimplePopPage.Options()
            {
                style = SimplePopPage.Style.OneBtn,
                title = string.Empty,
                content = Localization.Instance.GetText("promname24"),
                tipMBtn = Localization.Instance.GetText("Equip014"),
                actionMBtn = () =>
                {
                },
            };
            Singleton<HudManager>.Instance.PopSimplePopView(options);
            return;
        }

        if (!VipController.Instance.hasSubTestVip)
        {

            VipController.Instance.Subscribe(VipType.Test);
            SDK.SniperSDKMgr.GetInstance().UmengManager.VipGiftClick();

        }
        else
        {
            SimplePopPage.Options options = new SimplePopPage.Options()
            {
                style = SimplePopPage.Style.OneBtn,
                title = string.Empty,
                content = Localization.Instance.GetText("promname24"),
                tipMBtn = Localization.Instance.GetText("Equip014"),
                actionMBtn = () =>
                {
                },
            };
            Viptaskbtn.SetActive(false);
            PlayerPrefs.SetFloat("IsBuyStageLevel10", 10);
            Singleton<HudManager>.Instance.PopSimplePopView(options);

            return;
        }
    }
}
