using System;
using System.Collections.Generic;
using FrameWork;
using LitJson;
using Outset;
using UnityEngine;
using UnityEngine.UI;
using FrameWork.Commercialization;
using FrameWork.HotUpdate;
using SDK;

/// <summary>
/// Energy purchase popup. It shows current and maximum energy, the diamond price, a countdown fed
/// by the UI_EP_ChangeTime event, a VIP offer gated by the pay switch and a rewarded-video option.
/// Init registers the two event handlers that Close removes, and OnEnable re-runs refushui each
/// time the popup is shown. BuyTiLi and LookVideoCallBack both ask a service for energy and refresh
/// the view in their callbacks.
/// </summary>
public class PopTiliPage : PopPageBase
{

    public Text EpText;
    public Text TimeText;
    public Text MoneyText;
    private double ClipTime;
    StaticValue SV;
    public Text TextDesc;
    public GameObject Buytili;
    public GameObject _NoVip;
	public GameObject _Video;
	public GameObject button;
	/// <summary>
	/// Stays false until UI_PAY_Judge arrives, so the VIP offer is hidden until then.
	/// </summary>
	bool canPay;
	/// <summary>
	/// Diamond price of a purchase, set in refushui and checked in BuyTiLi.
	/// </summary>
	float value;

    public GameObject _Vip;

	/// <summary>
	/// Default: the ad switch is on.
	/// </summary>
	bool videoState=true ;//默认广告开关开启
	
	
	
    private void OnEnable()
    {
        refushui();
    }

    public override void Init(params object[] options)
    {
        base.Init(options);

        EventDispatcher.RegEvent(UIEventKeyDef.UI_EP_ChangeTime, OnTimeChaged);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_PAY_Judge, OnRefreshPayBtn);

        JudgePaySwitch();
    }

	/// <summary>
	/// Rebuilds every displayed value. The "IsFirstBuyEP" preference being 0 marks a first
	/// purchase: it fixes the price at 5 diamonds instead of the FullEp static value, and together
	/// with 0 energy it shows the Buytili object.
	/// </summary>
	void refushui(){
		if (Buytili != null) {
            var firstBuyFlag = PlayerPrefs.GetFloat( "IsFirstBuyEP", 0f );
            if (firstBuyFlag == 0 && FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep == 0 )
            {
                Buytili.SetActive( true );
            }
            else
            {
                Buytili.SetActive( false );
            }
        }

        StopCoroutine("TImeChange");

        float curEp = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep;
        float maxEp = Singleton<UserRoleManager>.Instance.userRoleInfo.GetMaxEp();

        EpText.text = curEp.ToString() + "/" + maxEp.ToString();
        value = FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.FullEp);
        var flag = PlayerPrefs.GetFloat("IsFirstBuyEP", 0.0f);

        if (flag == 0)
        {
            value = 5;
            IsFirstBuyEP = true;
        }
        else
        {
            IsFirstBuyEP = false;
        }

        MoneyText.text = value.ToString();
		StartCalcTime();
		if (VipController.Instance.isVip || !canPay) {
			_NoVip.SetActive(false);
		} else {
			_NoVip.SetActive (true);
		}

        // Under the pause page the VIP offer is always hidden, whatever the checks above decided.
        if ( transform.parent != null && transform.parent.name == "PausePage(Clone)" )
        {
            _NoVip.SetActive( false );
        }
        CheckAdState();
	}

    /// <summary>
    /// Shows the video button when the "live" ad switch is on and either no ad has run yet
    /// (negative CD) or liveAdvertiseCD is strictly greater than record 7's cd. With cd 300, a CD
    /// of 300 hides it and 301 shows it.
    /// </summary>
    public void CheckAdState()
    {
        AdvertisingManager.Instance.GetNormalAdSwitch("live", (state) =>
        {
            var emailSwitch = Convert.ToBoolean(state);
            if (!emailSwitch)
            {
                videoState = false;
            }
            else
            {
                Advertising ad = DAO<Advertising>.GetById(7);
                Debug.Log("AdvertisingManager.Instance.liveAdvertiseCD============" + AdvertisingManager.Instance.liveAdvertiseCD.ToString());
                Debug.Log("ad.cd============" + ad.cd.ToString());
                if (AdvertisingManager.Instance.liveAdvertiseCD < 0 )//第一次
                {
                    videoState = true;
                }
                else if (AdvertisingManager.Instance.liveAdvertiseCD > ad.cd)
                {
                    videoState = true;
                }
                else
                {
                    videoState = false;
                }
            }
            Debug.Log("videoState============" + videoState.ToString());
            _Video.SetActive(videoState);
        });
    }

    /// <summary>
    /// Seconds left until the next energy point, from the times EnterGame stores on
    /// UserRoleManager.
    /// </summary>
    void StartCalcTime()
    {
        ClipTime=(Singleton<UserRoleManager>.Instance.willtime-Singleton<UserRoleManager>.Instance.currnettime);
    }
    /// <summary>
    /// Closes in one of three ways. Under the lose page it only deactivates. In battle, when
    /// PVEUIManager exists, it deactivates and sets timeScale to 0 to keep the game paused.
    /// Otherwise it may offer the free-VIP popup and then closes normally. The event handlers are
    /// removed in every case.
    /// </summary>
    public override void Close()
    {
        if (transform.parent.name == "LosePage(Clone)")
        {
            gameObject.SetActive(false);
        }
        else if (PVEUIManager.Instance != null)
        {
            gameObject.SetActive(false);
            Time.timeScale = 0;
        }
        else
        {
            if ( StageManager.Instance.IsStageLevelWin( 100105 ) &&
                 PushgitManager.Instance.IsPopVip &&
                 !VipController.Instance.hasSubTestVip && !VipController.Instance.isVip )
            {
                SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch( ( judge ) =>
                {
                    if ( judge )
                    {
                        Singleton<PageManager>.Instance.PopPage("FreeVipPopPage_One");
                        // After the popup is shown, the VIP offer gets a cooldown of 600.
                        PushgitManager.Instance.SetVipTimeCD( 600 );
                    }
                },"pay_estimate");
            }
        

            base.Close();
        }

        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_EP_ChangeTime, OnTimeChaged);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_PAY_Judge, OnRefreshPayBtn);
    }


    /// <summary>
    /// 购买体力
    /// </summary>
    public void BuyTiLi()
    {
        // With IsMaxEp set, it shows a notice and returns without closing the popup.
        if ( PushgitManager.Instance.IsMaxEp )
        {
            var options = new SimplePopPage.Options()
            {
                style = SimplePopPage.Style.OneBtn,
                title = string.Empty,
                content = Localization.Instance.GetText( "promname12" ),
                tipMBtn = Localization.Instance.GetText( "Equip008" ),
                actionMBtn = () =>
                {
                },
            };
            Singleton<HudManager>.Instance.PopSimplePopView( options );
            return;
        }

        // Energy already full: it shows a notice and closes without spending.
        if ( Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep >= Singleton<UserRoleManager>.Instance.userRoleInfo.GetMaxEp() )
        {
            var options = new SimplePopPage.Options()
            {
                style = SimplePopPage.Style.OneBtn,
                title = string.Empty,
                content = Localization.Instance.GetText( "114" ),
                tipMBtn = Localization.Instance.GetText( "Equip014" ),
                actionMBtn = () =>
                {
                },
            };
            Singleton<HudManager>.Instance.PopSimplePopView( options );
            Close();
            return;
        }

        // The popup closes right after the request is sent, without waiting; refushui runs in the
        // callback once the server answers.
        if ( Singleton<UserRoleManager>.Instance.GetMoneyWithType( PriceType.Diamond ) >= value )
        {

	        var epBeFore = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep;
            var dicd = new Dictionary<string, string>();
            dicd[ "pid" ] = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString();
            // Sent as "True"/"False" so the server can apply the first-purchase price.
            dicd[ "IsFirst" ] = IsFirstBuyEP.ToString();
            EpBuyService.Instance.EpBuy( dicd, ( succ ) =>
            {
            	var epAfter = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep;
                
                refushui();
            } );
            Close();

            if ( transform.parent.name == "PausePage(Clone)" )
            {
                transform.parent.GetComponent<PausePage>().PauseBtn();
            }
            if ( transform.parent.name == "LosePage(Clone)" )
            {
            }
        }
        else
        {
            // The shortfall popup gets the price truncated to an int.
            Singleton<HudManager>.Instance.PopMoneyNotEnough((int)value, PriceType.Diamond);
            return;
        }
        Close();
    }

    public void LookVideo()
    {
        AdvertisingManager.Instance.PlayLiveAdvertise(tag => LookVideoCallBack());
	}

    /// <summary>
    /// After the ad finishes, asks the server for 1 energy and refreshes the view on success.
    /// </summary>
    public void LookVideoCallBack()
    {
            Dictionary<string, string> _dic = new Dictionary<string, string>();
            _dic.Add("num", "1");
            _dic.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            AddAndSubEpService.Instance.AddAndSubEp(_dic, delegate(JsonData succ)
            {
                refushui();
		Invoke ("RefeshEp", 0.2f);
            });
    }

    public void GoVip()
    {
        // Inside the lose page the local VIP panel is shown instead of pushing the VIP page.
        if (transform.parent.name == "LosePage(Clone)")
        {
            _Vip.SetActive(true);
            return;
        }
        Singleton<PageManager>.Instance.PopPage("VIPGameClubPage");
    }

    object[] OnTimeChaged(bool hascallback, object[] options)
    {

        // options[0] holds the remaining recovery time, which is formatted into TimeText.
        double CDTime = Convert.ToDouble(options[0]);

        TimeText.text = TimeUtil.ToDateTime(CDTime);


        return null;
    }

    object[] OnRefreshPayBtn(bool hasCallBack, object[] options)
    {
        // The billing switch result is kept; as in refushui, the VIP offer stays hidden for VIP
        // users.
        canPay = Convert.ToBoolean(options[0]);

        _NoVip.SetActive(canPay && !VipController.Instance.isVip);

        return null;
    }

    /// <summary>
    /// The callback here does nothing; canPay only changes through OnRefreshPayBtn.
    /// </summary>
    void JudgePaySwitch()
    {
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch( ( judge ) => { }, "pay_estimate" );
    }

    private bool IsFirstBuyEP = true;//默认为首充
}
