/*
 * Shows the game's transient UI: a simple alert widget, a reference-counted wait overlay, a
 * level-up view and many variants of one modal dialog. Most Pop* methods only fill a
 * SimplePopPage.Options with localized title, content, button labels and button actions, then pass
 * it to PopSimplePopView, which instantiates a fresh SimplePopView prefab each time. The wait
 * overlay is one lazily created SimpleAlertWidget1 shared by PopWaitView, HideWaitView, the
 * delayed hides and WaitViewIsShow, with _popSimp1Ref counting outstanding PopWaitView calls. The
 * money-shortage dialogs first ask the billing SDK whether a payment switch is on, and its answer
 * picks either a store page or a plain notice.
 */
using System;
using DG.Tweening;
using FrameWork;
using Outset;
using UnityEngine;

public class HudManager : Singleton<HudManager>
{
    /// <summary>
    /// Latest widget created by PopSimpleAlertView; each call replaces this reference, so
    /// HidePopSimpleAlertView can only reach the most recent one.
    /// </summary>
    SimpleAlertWidget saw;
    /// <summary>
    /// Single wait overlay, created by the first PopWaitView and then reused by every show and hide
    /// call rather than re-instantiated.
    /// </summary>
    private SimpleAlertWidget1 _popSimp1;
    /// <summary>
    /// Number of PopWaitView calls not yet matched by HideWaitView; the overlay is hidden only when
    /// this reaches zero or below, and HideWaitViewFull forces it to zero.
    /// </summary>
    private int _popSimp1Ref = 0;
    /// <summary>
    /// Read in this class only by WaitViewIsShow, where an active instance counts as a visible wait
    /// view.
    /// </summary>
    private SimpleAlertPVP _popPVP;
    private SimpleAlertGVE _popGVE;
    
    public void Init(){}

    #region UI
    /// <summary>
    /// Instantiates a new alert prefab on every call, without hiding or reusing earlier ones. With
    /// dontDestroy the instance survives scene loads through DontDestroyOnLoad, so it then has to
    /// be hidden or destroyed explicitly.
    /// </summary>
    public void PopSimpleAlertView(string msg, bool dontDestroy = false)
    {
        GameObject tempGo = Instantiate(ResManager.GetInstance().Load(Constant.UIWidgetsPath + "SimpleAlertWidget", false)) as GameObject;
        saw = tempGo.GetComponent<SimpleAlertWidget>();
        if (dontDestroy)
        {
            DontDestroyOnLoad(tempGo);
        }
        saw.InitMsg(msg);
    }

    /// <summary>
    /// Deactivates rather than destroys, so the instance stays in the scene; alerts created before
    /// the latest PopSimpleAlertView call are not touched.
    /// </summary>
    public void HidePopSimpleAlertView()
    {
        if (saw != null && saw.gameObject.activeSelf)
        {
            saw.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reports a wait view as shown while any PopWaitView is outstanding (count above zero), or
    /// while _popPVP exists and its GameObject is active.
    /// </summary>
    public bool WaitViewIsShow()
    {
        if (_popSimp1Ref > 0 || (_popPVP != null && _popPVP.gameObject.activeSelf))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each call must be balanced by one HideWaitView. Example: two calls raise the count to 2; the
    /// overlay stays up after the first HideWaitView (count 1) and disappears on the second (count
    /// 0). The title is set on every call, so the latest caller's title wins.
    /// </summary>
    public void PopWaitView(string title = null)
    {
        // The prefab is loaded and instantiated only once; later calls reuse the same component.
        if (_popSimp1 == null && ResManager.GetInstance() != null)
        {
            GameObject tempGo = Instantiate(ResManager.GetInstance().Load(Constant.UIWidgetsPath + "SimpleAlertWidget1", false)) as GameObject;
            _popSimp1 = tempGo.GetComponent<SimpleAlertWidget1>();
        }
        _popSimp1.gameObject.SetActive(true);
        _popSimp1.SetTitle(title);
        _popSimp1Ref++;
    }

    /// <summary>
    /// Re-shows the overlay with the given title, then after delayTime seconds of real time calls
    /// HideWaitViewFull, which clears the count and hides the overlay however many PopWaitView
    /// calls are outstanding. Does nothing if the overlay was never created.
    /// </summary>
    public void HideWaitViewDelay(float delayTime, string title = null)
    {
        if (_popSimp1 != null)
        {
            _popSimp1.gameObject.SetActive(true);
            _popSimp1.SetTitle(title);
            StartCoroutine(HideView(delayTime));
        }
    }

    /// <summary>
    /// Runs the same steps as HideWaitViewDelay: show with the title now, then a full hide after
    /// the realtime delay.
    /// </summary>
    public void HideWaitViewDelayFull(float delayTime, string title = null)
    {
        if (_popSimp1 != null)
        {
            _popSimp1.gameObject.SetActive(true);
            _popSimp1.SetTitle(title);
            StartCoroutine(HideView(delayTime));
        }
    }

    private System.Collections.IEnumerator HideView(float time)
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so the delay still elapses while the game
        // runs with a time scale of zero.
        yield return new WaitForSecondsRealtime(time);
        HideWaitViewFull();
    }

    /// <summary>
    /// Decrements the outstanding count and hides the overlay once the count is zero or less; the
    /// decrement happens even if the overlay was never created.
    /// </summary>
    public void HideWaitView()
    {
        _popSimp1Ref--;
        if (_popSimp1 != null && _popSimp1Ref <= 0)
        {
            _popSimp1.gameObject.SetActive(false);
        }
    }

    public void HideWaitViewFull()
    {
        // The count is reset only while the overlay is active; if it is already hidden,
        // _popSimp1Ref keeps its value.
        if (_popSimp1 != null && _popSimp1.gameObject.activeSelf)
        {
            _popSimp1Ref = 0;
            _popSimp1.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Creates a new level-up view on each call, passes fromLv, toLv and unNeedClose to its Init as
    /// a positional object array, then registers clickCallback. If the prefab has no
    /// UserLevelUpView, nothing is initialized and the instance is left as created.
    /// </summary>
    public void PopUserLevelUpView(int fromLv, int toLv, Action clickCallback, bool unNeedClose = false)
    {
        GameObject tempGo = Instantiate(ResManager.GetInstance().Load(Constant.UIWidgetsPath + "UserLevelUpView", false)) as GameObject;
        UserLevelUpView temp = tempGo.GetComponent<UserLevelUpView>();
        if (temp != null)
        {
            temp.Init(new object[] { fromLv, toLv, unNeedClose });
            temp.SetClickCallback(clickCallback);
        }
    }

    /// <summary>
    /// Shared endpoint for most dialog builders in this class: each call instantiates a fresh
    /// SimplePopView and passes the options wrapped in a one-element object array to
    /// SimplePopPage.Init.
    /// </summary>
    public void PopSimplePopView(SimplePopPage.Options option)
    {
        GameObject tempGo = Instantiate(ResManager.GetInstance().Load(Constant.UIWidgetsPath + "SimplePopView", false)) as GameObject;
        SimplePopPage temp = tempGo.GetComponent<SimplePopPage>();
        if (temp != null)
        {
            temp.Init(new object[] { option });
        }
    }


    public void PopErrPopView(int code, string msg, Action callback)
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;
        // Title is the localized warning text with the code appended in parentheses; for code 404
        // it becomes that text followed by "(404)".
        option.title = Localization.Instance.GetText("warn001") + "(" + code + ")";
        option.content = msg;
        option.tipMBtn = Localization.Instance.GetText("button089");
        option.actionMBtn = callback;
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }
    //新浪微博绑定提示框
    public void PopNewPage(string content)
    {
        // Unlike PopTipPopView, content here is a localization key rather than display text, and
        // the single button is given an empty action.
        var option = new SimplePopPage.Options()
        {
            style = SimplePopPage.Style.OneBtn,
            title = string.Empty,
            content = Localization.Instance.GetText(content),
            tipMBtn = Localization.Instance.GetText("Equip008"),
            actionMBtn = () =>
            {
            },
        };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    /// <summary>
    /// Two-button dialog with no title; only the right button gets an action (callback), while the
    /// left action and both labels stay at the Options defaults.
    /// </summary>
    public void PopPromoteWarnTip(Action callback, string str)
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;
        option.title = string.Empty;
        option.content = str;
        option.actionRBtn = callback;
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    /// <summary>
    /// Builds the same dialog as PopPromoteWarnTip, except that the title is the localized warning
    /// text.
    /// </summary>
    public void PopUpdateVersionWarnTip(Action callback, string str)
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;
        option.title = Localization.Instance.GetText("warn001");
        option.content = str;
        option.actionRBtn = callback;
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    /// <summary>
    /// 单按钮弹窗
    /// </summary>
    public void PopTipPopView(string tipContent)
    {
        // Content is shown as given, not localized; no button label or action is set, so those
        // come from the Options defaults.
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;
        option.title = Localization.Instance.GetText("warn001");
        option.content = tipContent;
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    public void PopNoNetPopView()
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;
        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn037");
        option.tipMBtn = Localization.Instance.GetText("button002");
        // Pressing the single button calls Application.Quit.
        option.actionMBtn = () => { Application.Quit(); };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    public void PopStopServerNotice()
    {
        // Same quit-on-confirm dialog as PopNoNetPopView, with a different localized title and
        // content.
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;
        option.title = Localization.Instance.GetText("warn029");
        option.content = Localization.Instance.GetText("warn030");
        option.tipMBtn = Localization.Instance.GetText("button002");
        option.actionMBtn = () => { Application.Quit(); };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    public void PopBeKickedNotice()
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;
        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn076");
        option.tipMBtn = Localization.Instance.GetText("button002");
        // The button returns to EnterPage: inside the UI scene it switches page directly;
        // otherwise it loads UIScene and passes the page name and true as scene arguments.
        option.actionMBtn = () =>
        {
            if (FrameWork.Singleton<PageManager>.Instance.IsInUIScene)
            {
                FrameWork.Singleton<PageManager>.Instance.GoPage("EnterPage", new object[] { true });
            }
            else
            {
                FrameWork.Singleton<PageManager>.Instance.GoScene("UIScene", new object[] { "EnterPage", true });
            }
        };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    /// <summary>
    /// 优惠券不足无法购买提示
    /// </summary>
    /// <param name="goodsId">购买的商品Id</param>
    /// <param name="retryCallback">回调</param>
    public void PopNotEnouphCoupon(int goodsId, Action retryCallback)
    {
        // Looks up the purchase item by goodsId and formats its price and item1_num into the
        // content as arguments 0 and 1; the right button runs retryCallback, which must not be
        // null.
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;
        var rmb = Outset.DAO<Outset.PurchaseItem>.GetById(goodsId);
        option.title = Localization.Instance.GetText("warn001");
        option.content = string.Format(Localization.Instance.GetText("warn023"), rmb.price, rmb.item1_num);
        option.tipLBtn = Localization.Instance.GetText("button001");
        option.tipRBtn = Localization.Instance.GetText("button002");
        option.actionLBtn = () => { };
        option.actionRBtn = () =>
        {
            retryCallback.Invoke();
        };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    public void PopRaid10NeedVip3()
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;
        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn053");
        option.tipLBtn = Localization.Instance.GetText("button002");
        option.tipRBtn = Localization.Instance.GetText("button003");
        // The right button navigates to ChargePage; the left button has no action set.
        option.actionRBtn = () =>
        {
            FrameWork.Singleton<PageManager>.Instance.GoPage("ChargePage");
        };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    public void PopRaidWith1StarNeedVip1()
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;
        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn051");
        option.tipLBtn = Localization.Instance.GetText("button002");
        option.tipRBtn = Localization.Instance.GetText("button003");
        // The right button is given an empty action, so pressing it runs no code from this class.
        option.actionRBtn = () =>
        {
        };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    public void PopEpNotEnough(bool isEpOut, int diamond, int ep, int times, Action retryCallback)
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;
        option.title = Localization.Instance.GetText("warn001");
        var cont = Localization.Instance.GetText("warn022");
        // isEpOut selects which localized template formats the numbers; either template receives
        // diamond, ep and times as arguments 0, 1 and 2.
        if (!isEpOut)
        {
            cont = Localization.Instance.GetText("warn002");
        }
        option.content = string.Format(cont, diamond, ep, times);
        option.tipLBtn = Localization.Instance.GetText("button001");
        option.tipRBtn = Localization.Instance.GetText("button002");
        option.actionRBtn = () =>
        {
            // retryCallback is invoked without a null check, so callers must pass one.
            retryCallback.Invoke();
        };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    public void PopEpBuyCountOver()
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;
        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn004");
        option.tipLBtn = Localization.Instance.GetText("button003");
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    public void PopNeedVip5()
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;
        option.content = Localization.Instance.GetText("warn052");
        option.tipLBtn = Localization.Instance.GetText("button002");
        option.tipRBtn = Localization.Instance.GetText("button213");
        option.actionRBtn = () =>
        {
        };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    public void PopResetTimeOver()
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;
        option.content = Localization.Instance.GetText("warn021");
        option.tipLBtn = Localization.Instance.GetText("button002");
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    public void PopResetTimeUseDiamond(int diamond, int count, Action retryCallback)
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;
        var cont = Localization.Instance.GetText("warn020");
        // Formats diamond and count into the localized template as arguments 0 and 1; the right
        // button runs retryCallback, which must be non-null.
        option.content = string.Format(cont, diamond, count);
        option.tipLBtn = Localization.Instance.GetText("button001");
        option.tipRBtn = Localization.Instance.GetText("button002");
        option.actionRBtn = () =>
        {
            retryCallback.Invoke();
        };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    /// <summary>
    /// Builds the same dialog as PopResetTimeUseDiamond, with an identical template and buttons.
    /// </summary>
    public void BuyDiamondPopView(int diamond, int count, Action retryCallback)
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;
        var cont = Localization.Instance.GetText("warn020");
        option.content = string.Format(cont, diamond, count);
        option.tipLBtn = Localization.Instance.GetText("button001");
        option.tipRBtn = Localization.Instance.GetText("button002");
        option.actionRBtn = () =>
        {
            retryCallback.Invoke();
        };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    public void BuyDiamondPop(Action rightCallback, Action leftCallback)
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;
        var cont = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("float080");
        option.tipLBtn = Localization.Instance.GetText("shop052");
        option.tipRBtn = Localization.Instance.GetText("shop013");
        // Both callbacks are invoked unguarded, so each must be non-null; the right button runs
        // rightCallback and the left button runs leftCallback.
        option.actionRBtn = () => { rightCallback.Invoke(); };
        option.actionLBtn = () => { leftCallback.Invoke(); };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    public void PopRetryNetErrPopView(string errMsg, Action okCallback, Action<object[]> retryCallback, params object[] callbackParams)
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;
        option.title = Localization.Instance.GetText("warn001");
        option.content = errMsg;
        option.tipLBtn = Localization.Instance.GetText("button089");
        option.tipRBtn = Localization.Instance.GetText("button053");
        // Note the mapping: the left button retries by calling retryCallback with callbackParams
        // as one array, and the right button calls okCallback. Both are null-checked, so either
        // may be omitted.
        option.actionLBtn = () =>
        {
            if (retryCallback != null)
            {
                retryCallback(callbackParams);
            }
        };
        option.actionRBtn = () =>
        {
            if (okCallback != null)
            {
                okCallback();
            }
        };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    public void PopDiamondPopView()
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;
        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn011");
        option.tipMBtn = Localization.Instance.GetText("button002");
        // Sets needX, the same flag the custom builders below drive from their needClose
        // parameter.
        option.needX = true;
        option.actionRBtn = () => { };
        option.actionLBtn = () => { };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    public void PopGoldPopView()
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;
        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn008");
        option.tipMBtn = Localization.Instance.GetText("button002");
        option.actionRBtn = () => { };
        option.actionLBtn = () => { };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    public void PopDiamondNotEnoughForRevive(Action callback)
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;
        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn073");
        // The single button runs callback directly, so a null callback leaves it without an
        // action; no button label is set here.
        option.actionMBtn = callback;
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    //gve 多人副本邀请通知
    public void PopGvEInviteNotify()
    {
        // Instantiates the invite page from the pop-pages path rather than the widgets path;
        // nothing is configured on it and no reference is kept.
        GameObject tempGo = Instantiate(ResManager.GetInstance().Load(Constant.UIPopPagesPath + "GvEInviteNotifyPopPage", false)) as GameObject;
    }

    public void PopGVEWillExitDialog(Action callback)
    {
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;
        option.title = Localization.Instance.GetText("warn001");
        option.content = Localization.Instance.GetText("warn088");
        option.tipLBtn = Localization.Instance.GetText("button001");
        option.tipRBtn = Localization.Instance.GetText("button002");
        // callback is invoked unguarded when the right button is pressed, so it must be non-null.
        option.actionRBtn = () => { callback.Invoke(); };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    //邀请确认弹框
    public void PopTwoBtnCustom(Action Rcallback, Action Lcallback, string title, string content, string leftBtn, string rightBtn, bool needClose = true)
    {
        // All four text arguments are localization keys. Background taps cannot close this dialog,
        // the Android back key is not ignored, and needClose sets needX; both callbacks are
        // invoked unguarded and must be non-null.
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;
        option.ignorAndroidBack = false;
        option.title = Localization.Instance.GetText(title);
        option.content = Localization.Instance.GetText(content);
        option.tipLBtn = Localization.Instance.GetText(leftBtn);
        option.tipRBtn = Localization.Instance.GetText(rightBtn);
        option.IsCanBgClose = false;
        option.needX = needClose;
        option.actionRBtn = () => { Rcallback.Invoke(); };
        option.actionLBtn = () => { Lcallback.Invoke(); };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    // 通知弹窗，只有1个确定按钮
    public void PopOneBtnCuStom(Action OkCallBack, string title, string content, string OkBtn, bool needClose = true)
    {
        // One-button counterpart of PopTwoBtnCustom: the keys are localized, background close is
        // off, needClose sets needX, and OkCallBack must be non-null.
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.OneBtn;
        option.ignorAndroidBack = false;
        option.title = Localization.Instance.GetText(title);
        option.content = Localization.Instance.GetText(content);
        option.tipMBtn = Localization.Instance.GetText(OkBtn);
        option.needX = needClose;
        option.IsCanBgClose = false;
        option.actionMBtn = () => { OkCallBack.Invoke(); };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }

    /// <summary>
    /// 断网弹框不能被Android的返回键清除，其他情况返回键为清除所有预制
    /// </summary>
    public void PopTwoBtnNetCustom(Action Rcallback, Action Lcallback, string title, string content, string leftBtn, string rightBtn)
    {
        // Differs from PopTwoBtnCustom by setting ignorAndroidBack and by leaving background close
        // and needX at the Options defaults.
        var option = new SimplePopPage.Options();
        option.style = SimplePopPage.Style.TwoBtn;
        option.ignorAndroidBack = true;
        option.title = Localization.Instance.GetText(title);
        option.content = Localization.Instance.GetText(content);
        option.tipLBtn = Localization.Instance.GetText(leftBtn);
        option.tipRBtn = Localization.Instance.GetText(rightBtn);
        option.actionRBtn = () => { Rcallback.Invoke(); };
        option.actionLBtn = () => { Lcallback.Invoke(); };
        FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
    }


    /// <summary>
    /// 资源不足界面
    /// </summary>
    public void PopMoneyNotEnough(PurchaseItem pi, int count = 1)
    {
        // The billing SDK answer arrives through a callback, so the page or dialog may appear
        // after this call returns. When the switch is on, the store page gets the item, its
        // price_type cast to PriceType, and count; otherwise a one-button notice picks its text by
        // whether price_type equals 1.
        JudgePaySwitch((judge) =>
            {
                if (judge)
                {
                    FrameWork.Singleton<PageManager>.Instance.PopPage("StorePopupLackMoney", new object[] { pi, (PriceType)pi.price_type, count });
                }
                else
                {
                    var option = new SimplePopPage.Options()
                    {
                        style = SimplePopPage.Style.OneBtn,
                        title = string.Empty,
                        content = pi.price_type == 1 ? Localization.Instance.GetText("Equip040") : Localization.Instance.GetText("Equip041"),
                        tipMBtn = Localization.Instance.GetText("Equip014"),
                        actionMBtn = () =>
                        {

                        }
                    };
                    FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
                }
            }
        );
    }

    public void PopMoneyNotEnough(int price, PriceType pt, int count = 1)
    {
        // Same flow as the PurchaseItem overload, but the price and PriceType are passed in
        // directly and the notice text is chosen by comparing pt with PriceType.Gold.
        JudgePaySwitch((judge) =>
            {
                if (judge)
                {
                    FrameWork.Singleton<PageManager>.Instance.PopPage("StorePopupLackMoney", new object[] { price, pt, count });
                }
                else
                {
                    var option = new SimplePopPage.Options()
                    {
                        style = SimplePopPage.Style.OneBtn,
                        title = string.Empty,
                        content = pt == PriceType.Gold ? Localization.Instance.GetText("Equip040") : Localization.Instance.GetText("Equip041"),
                        tipMBtn = Localization.Instance.GetText("Equip014"),
                        actionMBtn = () =>
                        {

                        }
                    };
                    FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(option);
                }
            }
        );
    }

    private void JudgePaySwitch(Action<bool> callback)
    {
        // Queries the billing SDK's switch named "pay_estimate" and forwards the boolean
        // unchanged; when callback runs depends on the SDK.
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch((judge) =>
            {
                callback(judge);
            }, "pay_estimate");
    }
    #endregion
}
