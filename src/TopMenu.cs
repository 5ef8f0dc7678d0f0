/*
 * Runs the main UI's top bar, which shows level, experience progress, stamina, gold, diamonds and
 * ATM values, plus buttons for settings, back, the store and the ATM page. Init wires the button
 * listeners and subscribes to UserRoleManager events, and each event redraws the bar through
 * Refresh. Awake registers for the pay-judge event, whose flag gates the four store and ATM
 * buttons. OnDestroy undoes both. Down and Up slide the bar between two scene anchors. The static
 * ConvertInt and ConverInfo turn large amounts into grouped, shortened text.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using Outset;
using Random = UnityEngine.Random;

public class TopMenu : MonoBehaviour
{
    //体力栏
	public TiliMag tiliMgr;
    public TiliMag vipTiliMgr;

    public Button config;
    public Button back;
    public Button diamondAdd;

    public Button goldPig;
    public Image ATMLevelImage;
    public Text level;
    public ProgressBar levelProgress;
    public Text gold;//玩家金币数量
    public Text diamond;//玩家钻石数量

    public Label ATMValue;

    public Button goldBtn;
    public Button diamondBtn;
    
    
    Transform _upTransform;
    /// <summary>
    /// Looked up by scene path on first use and cached after that.
    /// </summary>
    public Transform upTransform
    {
        get
        {
            if (_upTransform == null)
            {
                _upTransform = GameObject.Find("MainUIRoot/TopMenu/Up").transform;
            }
            return _upTransform;
        }
    }

    Transform _downTransform;
    public Transform downTransform
    {
        get
        {
            if (_downTransform == null)
            {
                _downTransform = GameObject.Find("MainUIRoot/TopMenu/Down").transform;
            }
            return _downTransform;
        }
    }

    /// <summary>
    /// Stays false until a pay-judge event arrives, so the store and ATM taps do nothing before
    /// then.
    /// </summary>
    private bool canPay = false;

    public void Init()
    {
        config.onClick.AddListener(OnConfig);
        back.onClick.AddListener(OnBack);
        diamondAdd.onClick.AddListener(OnAddDiamond);
        // In PVE the gold pig is hidden and gets no listener. OnDestroy repeats this check when it
        // removes listeners.
        if (PVEUIManager.Instance != null)
        {
            goldPig.gameObject.SetActive(false);
        }
        else
        {
            goldPig.onClick.AddListener(OnClickGoldPig);
        }

        // Each handler is removed before it is added, so calling Init twice does not subscribe
        // twice.
        Singleton<UserRoleManager>.Instance.OnPlayerDataChanged -= OnPlayerDateChanged;
        Singleton<UserRoleManager>.Instance.OnPlayerDataChanged += OnPlayerDateChanged;
        Singleton<UserRoleManager>.Instance.onMoneyChanged -= OnMoneyChanged;
        Singleton<UserRoleManager>.Instance.onMoneyChanged += OnMoneyChanged;
        Singleton<UserRoleManager>.Instance.OnPlayerModuleStatus -= OnPlayerModuleStatusChange;
        Singleton<UserRoleManager>.Instance.OnPlayerModuleStatus += OnPlayerModuleStatusChange;

        goldBtn.onClick.AddListener(GoldBtnClick);
        diamondBtn.onClick.AddListener(DiamondBtnClick);
    }

    private void Awake()
    {
        // Registered in Awake rather than Init, so a pay flag sent before Init is still received.
        EventDispatcher.RegEvent(UIEventKeyDef.UI_PAY_Judge, OnRefreshPayBtn);
    }
    private void GoldBtnClick()
    {
        if (canPay)
        {
            PageManager.Instance.GoPage("StorePageLS", 0);
        }
    }
    private void DiamondBtnClick()
    {
        if (canPay)
        {
            PageManager.Instance.GoPage("StorePageLS");
        }
    }
    /// <summary>
    /// Both amounts are ignored. The whole bar is redrawn from stored player data.
    /// </summary>
    void OnMoneyChanged(int arg1, int arg2)
    {
        Refresh();
    }

    void OnPlayerModuleStatusChange(PlayerModuleStatus _playerModuleStatus)
    {
        Refresh();
    }

    void OnPlayerDateChanged(UserRoleSrvData obj)
    {
        level.text = obj.lv.ToString();
        // Progress is experience over the experience needed for the next level. For example, 150
        // of 600 gives 0.25. The float cast avoids integer division, which would give 0.
        int n = UserRoleInfo.GetNeedExpByLv(obj.lv + 1);
        levelProgress.SetProgress(obj.exp/(float)n);
        vipTiliMgr.ChangeTili(obj.ep);
    }
    void OnConfig()
    {
        PageManager.Instance.PopPage("SettingPage");
    }
    void OnBack()
    {
        PageManager.Instance.Back();
    }
    private void OnAddDiamond()
    {
        if (canPay)
        {
            PageManager.Instance.GoPage("StorePageLS");
        }
    }
    private void OnClickGoldPig()
    {
        if (canPay)
        {
            PageManager.Instance.PopPage("AtmPage");
        }
                
    }

    public void Refresh()
    {
        // The first stamina bar is always hidden. The second is shown and refreshed.
        tiliMgr.gameObject.SetActive(false);
        vipTiliMgr.gameObject.SetActive(true);
        vipTiliMgr.Refresh();

        // Settings shows on the game main page or in PVE, and back shows everywhere else. During a
        // PVE battle, settings is hidden as well.
        bool isGameMainUI = PageManager.Instance.GetCurPageName() == "GameMainPage" || PVEUIManager.Instance != null;
        config.gameObject.SetActive(isGameMainUI);
        back.gameObject.SetActive(!isGameMainUI);
        if (PVEUIManager.Instance != null && PVELevelManager.Instance.IsBattleProcessing)
        {
            config.gameObject.SetActive(false);
        }

        // Needs a CanvasGroup on this object. In PVE the bar fades from 0 to 1 over 0.8 s after a
        // 0.5 s delay, and SetUpdate(true) lets the tween ignore Time.timeScale.
        var a = this.GetComponent<CanvasGroup>();
        if (PVEUIManager.Instance != null)
        {
            a.alpha = 0;
            a.DOFade(1, 0.8f).SetUpdate(true).SetDelay(0.5f);
        }
        else
        {
            a.alpha = 1;
        }

        // Reuses the data-changed handler to redraw level, progress and stamina.
        OnPlayerDateChanged(Singleton<UserRoleManager>.Instance.userRoleInfo.srvData);
        // Amounts of 10000 or more are grouped and then maybe shortened. 12345 becomes "12,345"
        // and stays that way, while 123456789 becomes "123,456K".
        if (Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold >= 10000)
        {
            string a1 = ConvertInt(Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold);
            gold.text = ConverInfo(a1);
        }
        else
        {
            gold.text = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold.ToString();
        }
        if (Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond >= 10000)
        {
            string du = ConvertInt(Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond);
            diamond.text = ConverInfo(du);
        }
        else
        {
            diamond.text = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond.ToString();
        }
        ATMLevelImage.overrideSprite = ATMManager.Instance.GetATMLevelSprite(ATMManager.Instance._AtmType);
        ATMValue.Text = ATMManager.Instance.ATM.gem.ToString();
    }

	/// <summary>
	/// Snaps to the up anchor, then moves to the down anchor in 0.2 s, ignoring time scale. Up does
	/// the reverse.
	/// </summary>
	public void Down()
	{
		transform.position = upTransform.position;
		transform.DOMove(downTransform.transform.position,0.2f).SetUpdate(true);
	}

	public void Up()
	{
		transform.position = downTransform.position;
        transform.DOMove(upTransform.transform.position, 0.2f).SetUpdate(true);
	}

    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_PAY_Judge, OnRefreshPayBtn);
        Singleton<UserRoleManager>.Instance.OnPlayerDataChanged -= OnPlayerDateChanged;
        Singleton<UserRoleManager>.Instance.onMoneyChanged -= OnMoneyChanged;
        Singleton<UserRoleManager>.Instance.OnPlayerModuleStatus -= OnPlayerModuleStatusChange;

        config.onClick.RemoveListener(OnConfig);
        back.onClick.RemoveListener(OnBack);
        diamondAdd.onClick.RemoveListener(OnAddDiamond);
        if (PVEUIManager.Instance != null)
        {
            goldPig.gameObject.SetActive(false);
        }
        else
        {
            goldPig.onClick.RemoveListener(OnClickGoldPig);
        }
        goldBtn.onClick.RemoveListener(GoldBtnClick);
        diamondBtn.onClick.RemoveListener(DiamondBtnClick);
    }
    object[] OnRefreshPayBtn(bool hasCallBack, object[] options)
    {
        // The first option is read as the pay flag. It also shows or hides the gold pig and the
        // diamond-add button.
        canPay = Convert.ToBoolean(options[0]);
        this.goldPig.gameObject.SetActive(canPay);
        this.diamondAdd.gameObject.SetActive(canPay);
        return null;
    }

    public void BattleHide()
    {
        config.gameObject.SetActive(false);
        this.tiliMgr.BattleHide(false);
        this.vipTiliMgr.BattleHide(true);
        this.diamondAdd.gameObject.SetActive(false);
    }


    /// <summary>
    /// Expects the comma-grouped text from ConvertInt. The groups are joined only to count
    /// characters, and nothing changes unless there are more than seven. With 3 or 4 groups, the
    /// last four characters (a comma and three digits) are removed and the suffix is added:
    /// "12,345,678" gives "12,345K" and "1,234,567,890" gives "1,234,567M".
    /// </summary>
    public static string ConverInfo(string money)
    {
        string strGold = string.Empty;
        string[] moneyInfo = money.Split(','); //先把数据分成
        string descDau = string.Empty;
        for (int i = 0; i < moneyInfo.Length; i++)
        {
            descDau += moneyInfo[i];
        }
        if (descDau.Length > 7)
        {
            string tempDescDau = string.Empty;
            string tempStringGold = string.Empty;
            switch (moneyInfo.Length)
            {
                case 3: //千
                    tempDescDau = "K";
                    tempStringGold = money.Remove(money.Length - 4, 4);
                    break;
                case 4://百万
                    tempDescDau = "M";
                    tempStringGold = money.Remove(money.Length - 4, 4);
                    break;
                case 5://十亿
                    tempDescDau = "G";
                    break;
            }
            return tempStringGold + tempDescDau;
        }
        return money;
    }

    /// <summary>
    /// Works recursively. It keeps the last three characters, then puts the grouped form of src /
    /// 1000 and a comma in front. The three characters come from the full string, so inner zeros
    /// survive: 1005 gives "005", then "1," in front, for "1,005".
    /// </summary>
    public static String ConvertInt(long src)
    {
        String numvalue = string.Empty;

        if (Math.Abs(src) < 1000)
        {
            numvalue = src.ToString();
        }
        else
        {
            numvalue = src.ToString().Substring(src.ToString().Length - 3, 3);
        }
        long multerm = src / 1000;
        if (Math.Abs(multerm) > 0)
        {
            numvalue = ConvertInt(multerm) + "," + numvalue;
        }
        return numvalue;
    }
}
