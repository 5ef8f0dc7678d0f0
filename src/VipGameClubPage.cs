/*
 * Drives a VIP subscription popup with week, month, year and free-trial tabs. Each tab method
 * toggles its panels and records BuyType, then calls IsTestVip to choose between the paid and free
 * buttons and SelectVip to write the localized price. SelectVip ends in RefreshUI, which hides the
 * buy button whenever the player is already VIP, overriding IsTestVip. BuyBtnClick turns BuyType
 * into a Subscribe call. Results arrive through the UI_VIPCARD_SUCCESS event, held from Start to
 * OnDestroy, and through OnVipChanged, held only while the page is enabled.
 */
using System;
using Outset;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using FrameWork;
using FrameWork.Commercialization;

public class VipGameClubPage : PopPageBase
{
    public Image _Weapon;
    public GameObject[] _tags;
    public GameObject[] VipEnter;
    public Text _coindesc;
    public Text _eptext;
    public CurrentBuyType BuyType = CurrentBuyType.week;
    public Texture[] _WeaponIcon;
    public Text[] VipText;
    public GameObject BuyBtn;
    public GameObject FreeBuyBtn;
    public Text BuyBtnText;
    public Text Info;
    public Text FreeText;
    public GameObject FreeObj;
    public Text Week;
    public Text Free;
    public GameObject haveVip;
    public Text remainTime;

    void Start()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_VIPCARD_SUCCESS, OnVipCardCallback);
    }

    private object[] OnVipCardCallback(bool hascallback, object[] options)
    {
        if (options.Length > 0)
        {
            // Only the test card is handled here: the page returns to the week tab and the button
            // state is re-checked.
            var vipType = (VipCardBase)options[0];
            if (vipType.type == global::VipType.Test)
            {
                WeekBtnShow(0);
                IsTestVip();
            }
        }
        return null;
    }

    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_VIPCARD_SUCCESS, OnVipCardCallback);
    }

    void OnEnable()
    {
        VipController.Instance.OnVipChanged += Chenggong;
    }

    void OnDisable()
    {
        VipController.Instance.OnVipChanged -= Chenggong;
    }

    public override void Init(params object[] options)
    {
        List<Recharge> _list = DAO<Recharge>.GetAllInfos("Recharge").FindAll(p => p.type == 4);
        // Stored values are multiplied by 100 before formatting, so a value of 0.2 appears as 20.
        _coindesc.text = string.Format(Localization.Instance.GetText("Member3"),
            DAO<StaticValue>.GetById(25).value * 100);
        _eptext.text = string.Format(Localization.Instance.GetText("Member5"),
           DAO<StaticValue>.GetById(26).value * 100);
        var _Bo = 0;
        _Bo = StageManager.Instance.GetNewestChapterUnLocked();
        RefreshUI();
        WeekBtnShow(0);
        base.Init();
    }

    public override void Close()
    {
        // Inside that page the popup is only deactivated, so its object survives; elsewhere the
        // base close runs.
        if (transform.parent.name == "LosePage(Clone)")
        {
            gameObject.SetActive(false);
            return;
        }
        base.Close();
    }

    /// <summary>
    /// The argument is forwarded to SelectVip as the price row offset.
    /// </summary>
    public void FreeBtnShow(int a)
    {
        VipText[1].gameObject.SetActive(false);
        VipText[0].gameObject.SetActive(true);
        VipEnter[0].SetActive(false);
        VipEnter[1].SetActive(false);
        VipEnter[2].SetActive(false);
        VipEnter[3].SetActive(true);

        _tags[0].gameObject.SetActive(false);
        _tags[1].gameObject.SetActive(true);
        _tags[2].gameObject.SetActive(true);
        _tags[3].gameObject.SetActive(false);
        // The free tab also swaps the Week label for the Free one.
        BuyType = CurrentBuyType.free;
        Week.gameObject.SetActive(false);
        Free.gameObject.SetActive(true);
        IsTestVip();
        SelectVip(a);
    }

    public void WeekBtnShow(int a)
    {
        VipText[1].gameObject.SetActive(true);
        VipText[0].gameObject.SetActive(false);
        VipEnter[0].SetActive(true);
        VipEnter[1].SetActive(false);
        VipEnter[2].SetActive(false);
        VipEnter[3].SetActive(false);

        _tags[0].gameObject.SetActive(false);
        _tags[1].gameObject.SetActive(true);
        _tags[2].gameObject.SetActive(true);
        _tags[3].gameObject.SetActive(false);
        BuyType = CurrentBuyType.week;
        IsTestVip();
        SelectVip(a);
    }

    /// <summary>
    /// The month and year tabs leave VipText, Week and Free as the previous tab left them.
    /// </summary>
    public void MonthBtnShow(int a)
    {
        VipEnter[0].SetActive(false);
        VipEnter[1].SetActive(true);
        VipEnter[2].SetActive(false);
        VipEnter[3].SetActive(false);

        _tags[0].gameObject.SetActive(true);
        _tags[1].gameObject.SetActive(false);
        _tags[2].gameObject.SetActive(true);
        _tags[3].gameObject.SetActive(false);

        BuyType = CurrentBuyType.mouth;
        IsTestVip();
        SelectVip(a);
    }

    public void YearBtnShow(int a)
    {
        VipEnter[0].SetActive(false);
        VipEnter[1].SetActive(false);
        VipEnter[2].SetActive(true);
        VipEnter[3].SetActive(false);

        _tags[0].gameObject.SetActive(true);
        _tags[1].gameObject.SetActive(true);
        _tags[2].gameObject.SetActive(false);
        _tags[3].gameObject.SetActive(false);
        BuyType = CurrentBuyType.year;
        IsTestVip();
        SelectVip(a);
    }

    public void Chenggong(VipCardBase vipCardBase)
    {
        // Every VIP change shows the same one-button confirmation; a test card resets the page to
        // the week tab first.
        if (vipCardBase.type == global::VipType.Test)   //test
        {
            WeekBtnShow(0);
        }

        SimplePopPage.Options opt = new SimplePopPage.Options();
        opt.style = SimplePopPage.Style.OneBtn;
        opt.title = string.Empty;
        opt.content = Localization.Instance.GetText("Member22");
        opt.tipMBtn = Localization.Instance.GetText("Equip014");
        opt.actionMBtn = delegate { return; };
        HudManager.Instance.PopSimplePopView(opt);
        // RefreshUI then updates the buy button and the remaining-days text for the new status.
        RefreshUI();
    }

    public void BuyBtnClick()
    {
        // Each tab maps to one VipType; any other value does nothing.
        switch (BuyType)
        {
            case CurrentBuyType.week:
                {
                    VipController.Instance.Subscribe(global::VipType.Week);
                }
                break;
            case CurrentBuyType.mouth:
                {
                    VipController.Instance.Subscribe(global::VipType.Month);
                }
                break;
            case CurrentBuyType.year:
                {
                    VipController.Instance.Subscribe(global::VipType.Year);
                }
                break;
            case CurrentBuyType.free:
                {
                    VipController.Instance.Subscribe(global::VipType.Test); //test
                }
                break;
            default:

                break;
        }
    }

    public void SelectVip(int index)
    {
        var price = 0.0f;
        var str = String.Empty;
        // Price rows are looked up at 401 plus the index, so index 0 reads row 401 and index 3
        // reads row 404.
        var _index = 401 + index;
        // Simplified Chinese uses price_cn with a yen sign, and the listed languages use price_us
        // with a dollar sign. Any other language leaves the price at 0 with an empty symbol, so
        // the text reads 0.
        switch (Localization.Instance._curl)
        {
            case CurlanguageS.ch_s:
                {
                    price = DAO<Recharge>.GetById(_index).price_cn;
                    str = "¥";
                }
                break;
            case CurlanguageS.en:
            case CurlanguageS.ch_t:
            case CurlanguageS.fr:
            case CurlanguageS.de:
            case CurlanguageS.jp:
            case CurlanguageS.es:
            case CurlanguageS.pt:
            case CurlanguageS.be:
                {
                    str = "$";
                    price = DAO<Recharge>.GetById(_index).price_us;
                }
                break;
            default:
                break;
        }

        // Index 3 writes into Info through the Member20 template; every other index sets FreeText
        // to the symbol plus the price, such as $4.99.
        if (index == 3)
        {
            Info.text = string.Format(Localization.Instance.GetText("Member20"), price);
        }
        else
        {
            FreeText.text = str + price;
        }

        // Runs last so that a current VIP always ends with the buy button hidden, whatever
        // IsTestVip chose.
        RefreshUI();
    }

    private void IsTestVip()
    {
        // The free button appears only on the free tab while no test subscription exists;
        // otherwise the paid button shows.
        if (VipController.Instance.hasSubTestVip ||
            BuyType != CurrentBuyType.free)
        {
            BuyBtn.SetActive(true);
            FreeBuyBtn.SetActive(false);
        }
        else
        {
            BuyBtn.SetActive(false);
            FreeBuyBtn.SetActive(true);
        }
    }

    private void RefreshUI()
    {
        if (VipController.Instance.isVip)
        {
            BuyBtn.SetActive(false);
            haveVip.SetActive(true);
            // The text is a prefix, the remaining day count and a suffix, concatenated in that
            // order.
            remainTime.text = Localization.Instance.GetText("Member32") + VipController.Instance.GetVipRemainDays() +
                              Localization.Instance.GetText("Member10");
        }
        else
        {
            BuyBtn.SetActive(true);
            haveVip.SetActive(false);
        }
    }
}
