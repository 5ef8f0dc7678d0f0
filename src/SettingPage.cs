/*
 * Runs the settings popup. It loads saved values from PlayerPrefs and LocalDataManager into its
 * slider, toggles and option widgets, and writes user changes back to those stores and to the
 * audio and sensitivity singletons. Start and the language-change callback both run RefreshUI,
 * which calls each section's refresh method in turn. Two dispatcher events re-run only the effect
 * option and the login section. The IsValueChange flag stops the sound and music handlers while
 * Start sets toggles, so that setup does not also flip the saved state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using FrameWork;
using UnityEngine.Networking;
using LitJson;

public class SettingPage : PopPageBase
{
    /// <summary>
    /// Static, so every instance shares it. RefreshUI clears it on the first refresh, and nothing
    /// shown reads it.
    /// </summary>
    private static bool IsFirst = true;
    /// <summary>
    /// Start copies this into the sound toggle before RefreshUI, and RefreshSound then overwrites
    /// the toggle from the saved sound state.
    /// </summary>
    private static bool IsUIYinXiao = true;
    public Label _lbServer;
    public OptionWidget _opSp;
    public OptionWidget _opMusic;
    public Slider _sensitivit;
    public Button _btnConnectFB;
    public Label _fbBtnText;
    public Label _lbFBTitle;
    public Label _lbFBTitleInvalid;
    public Image _imgNation;
    public Text sensitivittext;
    public Toggle UI_Music;
    public Toggle UI_YinXiao;
    /// <summary>
    /// Start holds this false while RefreshUI runs. ChangeYinXiao and OnClickMusic return early
    /// while it is false, so toggle changes made during setup do not flip the saved settings.
    /// </summary>
    bool IsValueChange;

    public GameObject _LangugeObj;
    /// <summary>
    /// There is one entry per language row, indexed by Localization.Language_int. Child 0 holds the
    /// label Text, and child 1 is a marker shown only on the selected row.
    /// </summary>
    public List<GameObject> _yuyan;
    public Sprite[] _btnicon;
    public Color[] _btncolor;
    /// <summary>
    /// Index 1 and index 2 are shown or hidden by the kefu and wechat switches in RefreshButton.
    /// TextClose resets every entry to _btnicon[0] and _btncolor[0].
    /// </summary>
    public Image[] _btn;
    public GameObject DownObj;
    public Button LoginBtn;

    public Button ADD;
    public Button SUB;
    public GameObject RecoverBuyBtn;
    /// <summary>
    /// RefreshLogin puts this on the login button image when there is no network. It sets the image
    /// material back to null when online and logged out.
    /// </summary>
    public Material material;

    /// <summary>
    /// _color marks an unselected language label and _CurColor the selected one.
    /// </summary>
    public Color _color;
    public Color _CurColor;
    public GameObject yinsi;
    public Text SginText;
    public GameObject SginBtn;


    /// <summary>
    /// 用微信联系我们。
    /// </summary>
    bool isShowWeChat = true;

    private void Awake()
    {
        OnAwake();
    }

    protected override void OnDestroy()
    {
    }

    void OnEnable()
    {
        EventDispatcher.RegEvent(DataEventDef.Data_PlayerModuleStatus_Change, OnStateDataChanged);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Setting_Login, RefreshLoginEvent);
        // Each subscription here is paired with a removal in OnDisable, so a hidden page gets no
        // refreshes and re-enabling does not add duplicate handlers.
        Outset.Localization.Instance.ChangeLanguageCallBack += RefreshUI;

        //添加滑动调节事件
        _sensitivit.onValueChanged.AddListener((float f) =>
       {
           OnSensitivitChange();
       }
       );
    }

    void OnDisable()
    {
        EventDispatcher.UnRegEvent(DataEventDef.Data_PlayerModuleStatus_Change, OnStateDataChanged);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Setting_Login, RefreshLoginEvent);
        Outset.Localization.Instance.ChangeLanguageCallBack -= RefreshUI;
        // This removes every runtime listener on the slider, including the one OnEnable added, so
        // enable and disable cycles do not stack handlers.
        _sensitivit.onValueChanged.RemoveAllListeners();
    }

    /// <summary>
    /// 玩家模块状态数据改变事件返回
    /// </summary>
    /// <param name="hasCallback"></param>
    /// <param name="options"></param>
    /// <returns></returns>
    object[] OnStateDataChanged(bool hasCallback, object[] options)
    {
        // options[0] is the module status type. Only type 5 is handled, the same status RefreshEp
        // reads.
        int stateType = (int)options[0];

        if (stateType == 5)
        {
            RefreshEp();
        }

        return null;
    }

    /// <summary>
    ///  RefreshLoginEvent
    /// </summary>
    /// <param name="hasCallback"></param>
    /// <param name="options"></param>
    /// <returns></returns>
    object[] RefreshLoginEvent(bool hasCallback, object[] options)
    {
        RefreshLogin();
        return null;
    }

    // Use this for initialization
    void Start()
    {
        // Setting isOn fires the toggle's change event. IsValueChange is false around that line
        // and RefreshUI, and it is set true only afterwards.
        IsValueChange = false;
        UI_YinXiao.isOn = IsUIYinXiao;
        RefreshUI();
        IsValueChange = true;
    }

    public void ChangeYinXiao()
    {
        if (!IsValueChange)
        {
            return;
        }
        // This flips the saved sound state between 0 and 1 from its stored value, not from the
        // toggle. The UI audio enable flag then follows the toggle's isOn.
        int state = LocalDataManager.Instance.GetSettingSoundState();

        LocalDataManager.Instance.SaveSettingSound(state == 1 ? 0 : 1);
        UIAudioManager.Instance.BeEnabled = UI_YinXiao.isOn;
    }

    protected override void OnExit()
    {
        base.OnExit();
    }

    public void OnClickLogout()
    {
    }

    /// <summary>
    /// 灵敏度滑动条事件
    /// </summary>
    public void OnSensitivitChange()
    {
        GlobalMiscData.Instance.Sensitivity = _sensitivit.value;
        PlayerPrefs.SetFloat("_sensitivit.value",_sensitivit.value);
        // The value is normalised to the slider range and floored to a whole percent. For example,
        // with a range of 0 to 0.03 and a value of 0.02: 0.02 / 0.03 = 0.6667, times 100 = 66.67,
        // floored to 66, shown as "66%".
        float val = ( _sensitivit.value -  _sensitivit.minValue) /
             ( _sensitivit.maxValue -  _sensitivit.minValue);
        val = Mathf.Floor(val * 100);
        sensitivittext.text = val.ToString()+"%";

        ADD.enabled = true;
        SUB.enabled = true;

        // These checks use the floored percent. At 1% or below only SUB is turned off, at 99% or
        // above only ADD is turned off, and in between both stay on.
        if (val <= 1)
        {
            ADD.enabled = true;
            SUB.enabled = false;
        }
        if (val >= 99)
        {
            ADD.enabled = false;
            SUB.enabled = true;
        }
    }
    public void AddValue()
    {
        // The step is 0.0003, capped at 0.03. Setting value fires onValueChanged, so
        // OnSensitivitChange has already updated the label and buttons before this method saves
        // again.
        _sensitivit.value += 0.0003f;
        if (_sensitivit.value>0.03)
        {
            _sensitivit.value = 0.03f;
        }
        

        GlobalMiscData.Instance.Sensitivity = _sensitivit.value;
        PlayerPrefs.SetFloat("_sensitivit.value", _sensitivit.value);
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Click, true);
    }
    public void DeleValue()
    {
        // This steps down by 0.0003 and floors at 0. The slider listener refreshes the percent
        // label just as in AddValue.
        _sensitivit.value -= 0.0003f;
        if (_sensitivit.value < 0)
        {
            _sensitivit.value = 0f;
        }
        
        GlobalMiscData.Instance.Sensitivity = _sensitivit.value;
        PlayerPrefs.SetFloat("_sensitivit.value", _sensitivit.value);
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Click, true);
    }
    /// <summary>
    /// 跳转至EnterPage界面
    /// </summary>
    public void OnClickSwitchServer()
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("EnterPage", true);
    }

    /// <summary>
    /// 处理音乐音效事件
    /// </summary>
    public void OnClickMusic()
    {
        if (!IsValueChange)
        {
            return;
        }
        // State 1 means music was on. The saved state is flipped first, and then playback is
        // stopped or started to match.
        int state = LocalDataManager.Instance.GetSettingMusicState();

        LocalDataManager.Instance.SaveSettingMusic(state == 1 ? 0 : 1);

        if (state == 1)
        {
            FrameWork.Singleton<UIAudioManager>.Instance.StopBgMusic();
            if (PVELevelManager.Instance != null)
            {
                PVELevelManager.Instance.StopBgMusic();
            }
        }
        else
        {
            // With no PVE UI manager, the UI game background track starts. Otherwise the level
            // manager plays its failed music.
            if (PVEUIManager.Instance == null)
            {
                FrameWork.Singleton<UIAudioManager>.Instance.PlayBgMusic(UIAudioDefs.Bg_Game, 1, true);
            }
            else
            {
                PVELevelManager.Instance.PlayFailedMusic();
            }

        }
        RefreshMusic();
    }

    public void OnClickMovie()
    {
        Handheld.PlayFullScreenMovie("gameStart.mp4", Color.black,
            FullScreenMovieControlMode.CancelOnInput,
             FullScreenMovieScalingMode.AspectFill);
    }
    /// <summary>
    /// 跳转至AboutPage界面
    /// </summary>
    public void OnClickAbout()
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("AboutPage");
    }

    /// <summary>
    /// 退出SettingPage界面
    /// </summary>
    public void OnClickClose()
    {
        // When opened under the pause page clone, the page is only deactivated instead of going
        // through Close.
        if (this.transform.parent.name == "PausePage(Clone)")
        {
            this.gameObject.SetActive(false);
        }

        else
        {
            Close();
        }
    }

    /// <summary>
    /// 更新界面
    /// </summary>
    void RefreshUI()
    {
        _lbServer.Text = string.Empty;

        IsFirst = false;


        // A stored 0 looks the same as a missing key, so a saved value of exactly 0 comes back as
        // the 0.02 default.
        if (PlayerPrefs.GetFloat("_sensitivit.value", 0)!=0)
        {
            _sensitivit.value = PlayerPrefs.GetFloat("_sensitivit.value", 0);
        }
        else
        {
            _sensitivit.value = 0.02f;
        }
        GlobalMiscData.Instance.Sensitivity = _sensitivit.value;

        float val = (_sensitivit.value - _sensitivit.minValue) /
            (_sensitivit.maxValue - _sensitivit.minValue);
        val = Mathf.Floor(val * 100);
        sensitivittext.text = val.ToString() + "%";

        Dictionary<string, string> ss = Outset.Localization.Instance.GetLanguagesInfo(Outset.Localization.Instance.CurLanguage);
        if (ss != null)
        {
        }

        RefreshEp();
        RefreshMusic();
        RefreshSound();
        RefreshLogin();
        RefreshButton();

        // This highlights the row for the current language. Language_int must be a valid index
        // into _yuyan.
        if (_yuyan.Count > 0)
        {
            _yuyan[Outset.Localization.Instance.Language_int].transform.GetChild(0).GetComponent<Text>().color = _CurColor;
            _yuyan[Outset.Localization.Instance.Language_int].transform.GetChild(1).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 刷新按钮状态
    /// </summary>
    void RefreshButton()
    {
        // Each JudgeSwitch call takes a callback and a switch key. The callback sets that button's
        // visibility from the boolean result.
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch(judge => {
            // open kefu button or not;
            _btn[1].gameObject.SetActive(judge);
        }, "kefu");

        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.JudgeSwitch(judge => {
            // open wechat button or not;
            _btn[2].gameObject.SetActive(judge);
            this.isShowWeChat = judge;
        }, "wechat");
    }

    /// <summary>
    /// 刷新特效服务器
    /// </summary>
    private void RefreshEp()
    {
        bool isOn = true;
        PlayerModuleStatus st = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(5);
        if (st != null)
        {
            isOn = st.int1 == 1 ? true : false;
        }

        _opSp.SetState(isOn);
    }

    /// <summary>
    /// 刷新音乐服务器
    /// </summary>
    private void RefreshMusic()
    {
        int state = LocalDataManager.Instance.GetSettingMusicState();
        _opMusic.SetState(state == 1 ? true : false);
        if (state == 1)
        {
            UI_Music.isOn = true;
        }
        else
        {
            UI_Music.isOn = false;
        }
    }

    /// <summary>
    /// 刷新音效服务器
    /// </summary>
    private void RefreshSound()
    {
        int state = LocalDataManager.Instance.GetSettingSoundState();
        if (state == 1)
        {
            UI_YinXiao.isOn = true;
            FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled = true;
        }
        else
        {
            UI_YinXiao.isOn = false;
            FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled = false;
        }

    }

    /// <summary>
    /// 刷新登陆服务器
    /// </summary>
    private void RefreshLogin()
    {
        // The login section is updated only when no PVE UI manager exists, so during a level these
        // widgets keep their last state.
        if (PVEUIManager.Instance == null)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable) //没网状态
            {
                DownObj.SetActive(false);
                SginBtn.SetActive(true);
                LoginBtn.enabled = false;
                LoginBtn.GetComponent<Image>().material = material;
            }
            else
            {
                if (SDK.SniperSDKMgr.GetInstance().IsLogin)      //如果用户已经登陆
                {
                    DownObj.SetActive(true);                //解锁多余按钮
                    SginBtn.SetActive(false);               //隐藏登陆按钮
                    // When logged in, the login area shows the player's level from the server role
                    // data. LoginBtn's enabled state and material are left as they were.
                    SginText.text = "Lv." + FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.lv;
                }
                else
                {
                    LoginBtn.enabled = true;                //登陆按钮解锁
                    LoginBtn.GetComponent<Image>().material = null;        //设置登陆按钮颜色为正常颜色
                    DownObj.SetActive(false);               //锁住多余按钮
                    SginBtn.SetActive(true);                //显示登陆按钮
                }
            }
        }
    }

    public void OpenLangurege()
    {
        if (_LangugeObj.activeSelf)
        {
            _LangugeObj.SetActive(false);
        }
        else
        {
            _LangugeObj.SetActive(true);
        }
    }
    public void TextClose()
    {
        for (int j = 0; j < _btn.Length; j++)
        {
            _btn[j].sprite = _btnicon[0];
            _btn[j].color = _btncolor[0];
        }
        _LangugeObj.SetActive(false);
    }

    public void ChangeLanguge(int i)
    {
        // All rows are reset to the unselected colour and marker first, and then only row i is
        // highlighted.
        for (int j = 0; j < _yuyan.Count; j++)
        {
            _yuyan[j].transform.GetChild(0).GetComponent<Text>().color = _color;
            _yuyan[j].transform.GetChild(1).gameObject.SetActive(false);
        }
        _yuyan[i].transform.GetChild(0).GetComponent<Text>().color = _CurColor;
        _yuyan[i].transform.GetChild(1).gameObject.SetActive(true);
        Outset.Localization.Instance.Language_int = i;
        string language = string.Empty;
        PlayerPrefs.SetInt("ChangeLanguage", i);
        // Indices 0 to 8 each pass a content key to ChangeLanguage. Any other index still stores
        // the selection and Language_int but does not call ChangeLanguage.
        switch (i)
        {
		case 0:
                language = "content_en";
                Outset.Localization.Instance.ChangeLanguage(language);
                break;
        	case 1:
                language = "content_ch_s";
                Outset.Localization.Instance.ChangeLanguage(language);
                break;
            case 2:
                language = "content_ch_t";
                Outset.Localization.Instance.ChangeLanguage(language);
                break;
		case 3:
                language = "content_fr";
                Outset.Localization.Instance.ChangeLanguage(language);
                break;
		case 4:
                language = "content_de";
                Outset.Localization.Instance.ChangeLanguage(language);
                break;
		case 5:
                language = "content_jp";
                Outset.Localization.Instance.ChangeLanguage(language);
                break;
		case 6:
                language = "content_es";
                Outset.Localization.Instance.ChangeLanguage(language);
                break;
		case 7:
                language = "content_pt";
                Outset.Localization.Instance.ChangeLanguage(language);
                break;
		case 8:
                language = "content_be";
                Outset.Localization.Instance.ChangeLanguage(language);
                break;
            default:
                break;
        }
    }

    public void PopYinsi()
    {
        yinsi.SetActive(true);
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Click, true);
    }

    public void CloseYinsi()
    {
        yinsi.SetActive(false);
    }

    public void Login()
    {
        CloudSaveService.Instance.Login();
    }

    private void LoadData()
    {
        // This opens a two-button confirm dialog. Confirming starts the cloud load and calls
        // HideWaitViewDelay with 30 seconds, and cancelling does nothing.
        FrameWork.Singleton<HudManager>.Instance.PopTwoBtnCustom(() => {
            CloudSaveService.Instance.LoadDate(); FrameWork.Singleton<HudManager>.Instance.HideWaitViewDelay(30f);
        }, () => {
        }, "warn001", "set020", "energy4", "Equip014", true);
    }

    public void SyncData()
    {
        LoadData();

    }

    public void Restore()
    {
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Restore();
    }
    private void SaveData()
    {
        FrameWork.Singleton<HudManager>.Instance.PopTwoBtnCustom(() => {
            // Same confirm flow as LoadData, but confirming starts a manual cloud save.
            CloudSaveService.Instance.ManualSaveDate(); FrameWork.Singleton<HudManager>.Instance.HideWaitViewDelay(30f);
        }, () => {
        }, "warn001", "set022", "energy4", "Equip014", true);
    }

    public void ContactUs()
    {
        // The WeChat visibility from RefreshButton goes to the contact popup, and then this page
        // closes.
        FrameWork.Singleton<PageManager>.Instance.PopPage("AboutUsPopPage", this.isShowWeChat);
        this.Close();
    }
    public void OpenWeChatPopPage()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("WeChatPopPage");
        this.Close();
    }


    /// <summary>
    /// CDK兑换
    /// </summary>
    public void OpenCDKExchange()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("CDKExchangePopPage");
    }

}
