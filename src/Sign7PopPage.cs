/*
 * Runs a popup for a seven-day sign-in reward cycle. Init notes whether closing should start the
 * first-login flow, seeds a sign record if Read gives none, and calls RefreshUI. RefreshUI
 * rebuilds the string "year/month/day/count" through Read and compares it with PushgitManager's
 * current date to set IsQianDao (whether a claim is open today). It then starts a countdown to
 * midnight or enables the button, loads NewbieSignAward rows, narrows them to one week by the sign
 * count, and picks _award. OnClickOk sends the claim, and the server reply runs TimeToJson,
 * RefreshUI and AwardShow in that order. CanPop and deadline are static checks against a window
 * that starts at the UTC midnight of the account's creation day.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Outset;
using FrameWork;

public class Sign7PopPage : PopPageBase
{
	/// <summary>
	/// One widget per reward slot; list entry i is drawn into slot i by both RefreshUI and
	/// AwardShow.
	/// </summary>
	public Sign7ItemWidget[] _sign7items;

	public Label _lbTime;

	public Label _lbRemark;
	public Button _btnOk;

    public Button _btnClose;
    public GameObject obj;
    public Text TimeText;
    public GameObject[] SevenDay;
    public Button btn;

    public Material blackorwhite;

    /// <summary>
    /// Set in RefreshUI; its id is sent as the claimed day by OnClickOk and reported to analytics.
    /// </summary>
    private NewbieSignAward _award;//当前领取的奖励加载
    public Image FK;
    /// <summary>
    /// True when Init received any options at all; closing the page then calls
    /// PushgitManager.FirstLogin.
    /// </summary>
    private bool IsPopLibao = false;

    public RectTransform content;

    public Text[] Daytext;
    public GameObject[] _Lights;

    /// <summary>
    /// True when the stored sign date is earlier than today, so a claim is allowed; it drives the
    /// button state, the countdown and the index offsets in RefreshUI.
    /// </summary>
    private bool IsQianDao = false;
    private Sign7Mode signMode = Sign7Mode.cliam;//签到模式

    /// <summary>
    /// Seconds left until the next midnight; TimeCtrl counts it down once per second.
    /// </summary>
    private double time;

    public Image Light;
    public Sprite bg;
    public Sprite bg2;

    public GameObject Guangshipei;

    /// <summary>
    /// Reloaded from the table on every RefreshUI and then cut down to a single week's rows.
    /// </summary>
    private List<NewbieSignAward> list = new List<NewbieSignAward>();

    public override void Init(params object[] options)
    {
        base.Init(options);
        // The value of the option is never read; only its presence matters.
        if (options.Length > 0)
        {
            IsPopLibao = true;
        }
        else
        {
            IsPopLibao = false;
        }

        // Seeding 1 Jan 1970 with count 0 makes any current date compare as later, so RefreshUI
        // opens the claim.
        if (Read() == null)
        {
            //设置初始的天数
            Write(new DateTime(1970, 1, 1), 0);
        }
        RefreshUI();
    }
    //去购买
    public void GoShop()
    {
        PageManager.Instance.GoPage("WeaponSystemPage");
        Close();
    }

    //记录时间的方法
    public void TimeToJson()
    {
        
        // Uses the manager's date, not the device clock. It adds one to the count in the fourth
        // field of Read's string; for example, a stored "…/2" is written back with today's date
        // and 3.
        DateTime dt = PushgitManager.Instance._dateTime;
        string strDate = dt.ToString("yyyy") + "/" + dt.ToString("MM") + "/" + dt.ToString("dd");
        int num = 0;
        string str = Sign7PopPage.Read();
        if (str != null)
        {
            string[] sArray = str.Split('/');
            int i = Convert.ToInt32(sArray[3]);
            num = i;

        }
        num += 1;
        Sign7PopPage.Write(dt, num);
    }
    //写入时间
    public static void Write(DateTime dt, int daynum)
    {
        // Keeps int5 and int6 from the current status, so writing the date and count does not
        // reset them; when no status exists, both are sent as 0.
        PlayerModuleStatus PlayerModuleStatus = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus((int)eModuleStatusType.SignInfo);

        int coin = 0;
        int gem = 0;
        if (PlayerModuleStatus != null)
        {
            coin = PlayerModuleStatus.int6;
            gem = PlayerModuleStatus.int5;
        }

        // Int_1..Int_4 hold year, month, day and count, which is the order Read joins int1..int4
        // back into a string.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
        dic.Add("type", ((int)eModuleStatusType.SignInfo).ToString());
        dic.Add("Int_1", dt.ToString("yyyy"));
        dic.Add("Int_2", dt.ToString("MM"));
        dic.Add("Int_3", dt.ToString("dd"));
        dic.Add("Int_4", daynum.ToString());
        dic.Add("Int_5", gem.ToString());
        dic.Add("Int_6", coin.ToString());
        // The reply is ignored, so nothing here waits for the server to store the record.
        module_state.Instance.UpdateModule_State(dic, delegate (LitJson.JsonData date)
        {
        });

    }
    //读取上次签到的时间
    public static string Read()
    {
        // Looks for this player's sign row in the local table. If there is none, it clears a
        // PlayerPrefs key and writes the epoch record before reading the cached status.
        var res = DAO<T_PlayerMouduleStatus>.GetInfoWithCondition(Constant.tbl_player_module_status, "player_id", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id, "type", (int)eModuleStatusType.SignInfo);
        if (res == null)
        {
            //第一次登陆游戏
            
            PlayerPrefs.DeleteKey("FirseWin100103");
            Write(new DateTime(1970, 1, 1), 0);
        }
        PlayerModuleStatus PlayerModuleStatus = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus((int)eModuleStatusType.SignInfo);

        if (PlayerModuleStatus== null)
        {
            Write(new DateTime(1970, 1, 1), 0);
            // This fallback has the same four slash-separated fields that Write produces, so
            // callers that split on '/' still find index 3.
            return "1970/1/1/0";
        }

        // The fields are joined as plain ints, so values are not zero-padded; callers parse each
        // field with Convert.ToInt32.
        return (PlayerModuleStatus.int1 + "/" + PlayerModuleStatus.int2 + "/" + PlayerModuleStatus.int3 + "/" + PlayerModuleStatus.int4);
    }

    /// <summary>
    /// Waits in unscaled real time, so a paused timeScale does not keep the mask up; it then
    /// restores the mask to opaque black and hides it.
    /// </summary>
    IEnumerator HideMask(Image mask)
    {
        yield return new WaitForSecondsRealtime(0.3f);
        mask.color = new Color(0, 0, 0, 1f);
        mask.gameObject.SetActive(false);
    }

    //和服务器沟通，也就是领取奖励
    public void OnClickOk()
    {
       
        // The mask is shown fully transparent, so it blocks input for 0.3 s without being visible.
        Image mask = GameObject.Find("MainUIRoot").transform.Find("mask").GetComponent<Image>();
        if (mask != null)
        {
            mask.color = new Color(0, 0, 0, 0f);
            mask.gameObject.SetActive(true);
            StartCoroutine(HideMask(mask));
        }

        if (IsQianDao)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            dic.Add("day", _award.id.ToString());
            // The reply handler first records today with the count plus one, then redraws the
            // page, and only then shows the reward popup.
            NewBieSignAwardService.Instance.newBieSignAward(dic,delegate (LitJson.JsonData data) {


                TimeToJson();

                RefreshUI();
                //显示获得的奖励
                AwardShow();

                EventDispatcher.SendEvent("OnRefreshAchievementRed");

              
            });
            

            // These lines run as soon as the request is sent, without waiting for the reply.
            EventDispatcher.SendEvent(UIEventKeyDef.UI_GameMianPage_RefreshUI);
            FK.gameObject.SetActive(false);
            // The max-day analytics event fires only when the claimed row id is 7.
            if (_award.id == 7)
            {
                SDK.SniperSDKMgr.GetInstance().UmengManager.Sign7DayMax(_award.id);
            }
        }
        else
        {
            //没签到的话，点击按钮提示今天已经签到了，请第二天购买
            SimplePopPage.Options options = new SimplePopPage.Options();
            options.style = SimplePopPage.Style.OneBtn;
            options.title = string.Empty;
            options.content = Localization.Instance.GetText("sign2");

            options.tipMBtn = Localization.Instance.GetText("Equip014");
            // The dialog's single button also closes this page.
            options.actionMBtn = delegate
            {
                OnClickClose();
            };

            HudManager.Instance.PopSimplePopView(options);
        }
    }

    /// <summary>
    /// Decodes AcAwardInfo.int3 into int3/100 and int3%100; for example, 4503 gives 45 and 3. It
    /// redraws the slots with the first signId marked as claimed, then opens the award popup for
    /// slot signId-1, the latest claim.
    /// </summary>
    private void AwardShow()
    {
        int signId = 0;
        int signMonth = 0;
        int nowdayOfYear = PushgitManager.Instance._dateTime.DayOfYear; ;

        PlayerModuleStatus PlayerModuleStatus = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus((int)eModuleStatusType.AcAwardInfo);

        if (PlayerModuleStatus != null)
        {
            //日期
            signMonth = PlayerModuleStatus.int3 / 100;
            //领取的墨子
            signId = PlayerModuleStatus.int3 % 100;
        }

        for (int i = 0; i < list.Count; i++)
        {
            NewbieSignAward nsa = list[i];
            if (i < _sign7items.Length)
            {
                bool monthCountFree = false;
                // Set when the row has any reward beyond its first item.
                if (nsa.item2_id != 0 || nsa.item3_id != 0 || nsa.item4_id != 0 || nsa.item5_id != 0 || nsa.item6_id != 0)
                {
                    monthCountFree = true;
                }

                _sign7items[i].gameObject.SetActive(true);
                _sign7items[i].Init(nsa.item1_id, nsa.item1_rev_id, nsa.item1_num, i < signId ? true : false, monthCountFree);

                if (i == signId-1)
                {
                    FrameWork.Singleton<AdvertisingManager>.Instance.GetNormalAdSwitch("signin", delegate (string state)
                    {
                        // Convert.ToBoolean accepts "True" or "False" in any case; any other text
                        // throws FormatException.
                        bool flag = Convert.ToBoolean(state);

                        PageManager.Instance.PopPage("ActivityAwardShowPage", new object[] { nsa, flag });
                    });
               }

            }
            else
            {
                _sign7items[i].gameObject.SetActive(false);
            }
        }
    }



    void OnEnable()
    {
        // Lets other code close this page by sending the event; OnDestroy removes the handler.
        EventDispatcher.RegEvent("Sign7PopPage_ClosePage", ClosePage);
    }

    public void OnClickClose()
    {
        

        EventDispatcher.SendEvent(UIEventKeyDef.UI_GameMianPage_RefreshUI);
        if (IsPopLibao)
        {
            PushgitManager.Instance.FirstLogin();
        }
        Close();
    }

    void OnDestroy()
    {
        EventDispatcher.UnRegEvent("Sign7PopPage_ClosePage", ClosePage);
    }
    /// <summary>
    /// Matches the handler signature that EventDispatcher expects; the return value is null.
    /// </summary>
    private object[] ClosePage(bool hasCallback, object[] options)
    {
        OnClickClose();
        Debug.Log("  private object[] ClosePage(bool hasCallback, object[] options)");
        return null;
    }



    //是什么情况下弹出
    public static bool CanPop()
    {
        // The window runs from the UTC midnight of the creation day through eight days later, both
        // ends included; outside it the popup is refused.
        DateTime start = TimeUtil.GetServerTS(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.create_time);
        start = new DateTime(start.Year, start.Month, start.Day, 0, 0, 0, DateTimeKind.Utc);
        DateTime end = start.AddDays(8);
        DateTime now = TimeUtil.GetUtcTimeNow();
        if (now >= start && now <= end)
        {
        }
        else
        {
            return false;
        }




        int signId = 0;
        int signMonth = 0;
        // CanPop compares int3/100 with the day of year, so that part of int3 holds the day of
        // year of the last claim.
        int nowdayOfYear = PushgitManager.Instance._dateTime.DayOfYear; ;

        PlayerModuleStatus PlayerModuleStatus = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus((int)eModuleStatusType.AcAwardInfo);

        if (PlayerModuleStatus != null)
        {
            //日期
            signMonth = PlayerModuleStatus.int3 / 100;
            //领取的墨子
            signId = PlayerModuleStatus.int3 % 100;
        }


        // If a claim was already made on today's day of year, the popup is not shown.
        if (signMonth == nowdayOfYear)
        {
            return false;
        }


        return true;
    }



    //横幅显示结束没
    public static bool deadline()
    {
        // Uses the same eight-day window as CanPop and returns true once now falls outside it.
        DateTime start = TimeUtil.GetServerTS(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.create_time);
        start = new DateTime(start.Year, start.Month, start.Day, 0, 0, 0, DateTimeKind.Utc);
        DateTime end = start.AddDays(8);
        DateTime now = TimeUtil.GetUtcTimeNow();
        if (now >= start && now <= end)
        {
        }
        else
        {
            return true;
        }

        return false;
    }

    IEnumerator TimeCtrl()
    {

        // The starting text is captured once and restored each tick, so the time is appended to
        // the same prefix rather than piling up.
        string info = TimeText.text;
        while (true)
        {
            time--;
            TimeText.text = info;
            // For example, time 3725 shows "01: 02: 05", time 125 shows "00:02: 05", and time 9
            // shows "00:00:09".
            TimeSpan ts = new TimeSpan(0, 0, (int)(Convert.ToInt32(time)));
            string str = string.Empty;
            if (ts.Hours > 0)
            {
                string hours = ts.Hours.ToString().Length == 1 ? "0" + ts.Hours : ts.Hours.ToString();
                string minutes = ts.Minutes.ToString().Length == 1 ? "0" + ts.Minutes : ts.Minutes.ToString();
                string seconds = ts.Seconds.ToString().Length == 1 ? "0" + ts.Seconds : ts.Seconds.ToString();
                str = hours + ": " + minutes + ": " + seconds;
            }
            if (ts.Hours == 0 && ts.Minutes > 0)
            {
                string minutes = ts.Minutes.ToString().Length == 1 ? "0" + ts.Minutes : ts.Minutes.ToString();
                string seconds = ts.Seconds.ToString().Length == 1 ? "0" + ts.Seconds : ts.Seconds.ToString();
                str = "00:" + minutes + ": " + seconds;
            }
            if (ts.Hours == 0 && ts.Minutes == 0)
            {
                string seconds = ts.Seconds.ToString().Length == 1 ? "0" + ts.Seconds : ts.Seconds.ToString();
                str = "00:00:" + seconds;
            }
            TimeText.text += str;
            // Uses scaled time, unlike HideMask.
            yield return new WaitForSeconds(1);
        }
    }


    private void RefreshUI()
    {
       
        // Stopping by string only affects coroutines started by string, which is why TimeCtrl is
        // started with the string overload.
        StopCoroutine("TimeCtrl");

        //判断今日是否已经签到
        string result = Read();
        if (result != null)
        {
            //签到的时间
            string[] sArray = result.Split('/');
           
            DateTime today = PushgitManager.Instance._dateTime;
            //将时间进行转换
            int toYear = Convert.ToInt32(today.ToString("yyyy"));
            int toMonth = Convert.ToInt32(today.ToString("MM"));
            int toDay = Convert.ToInt32(today.ToString("dd"));

            //读取签到的部分
            int year = Convert.ToInt32(sArray[0]);
            int month = Convert.ToInt32(sArray[1]);
            int day = Convert.ToInt32(sArray[2]);

            // The year, month and day differences are tested separately; any one of them being
            // positive opens the claim.
            if ((toYear - year) > 0 || (toMonth - month) > 0 || (toDay - day) > 0)
            {
                //进入领取签到的页面（资源要做出相应的跳转）
                IsQianDao = true;
                obj.SetActive(false);
            }
            else
            {
                //进入签到的页面（资源要做出相应的跳转）
                IsQianDao = false;
                obj.SetActive(true);
            }
        }


        if (!IsQianDao)
        {
            TimeText.enabled = true;
            //算时间
            var dtNow = PushgitManager.Instance._dateTime;
            //现在时间
            var dt1 = dtNow.AddDays(1);
            // Formatting with "d" and parsing back drops the time of day, leaving tomorrow's
            // midnight; at 22:30 this gives 5400 seconds.
            string str = dt1.ToString("d");
            dt1 = DateTime.Parse(str);
            //明天的时间
            TimeSpan since = new TimeSpan(dt1.Ticks - dtNow.Ticks);
            time = since.TotalSeconds;
            StartCoroutine("TimeCtrl");
            // Applies the gray material while the button is disabled.
            btn.GetComponent<Image>().material = blackorwhite;
        }
        else
        {
            btn.GetComponent<Image>().material = null;
            TimeText.enabled = false;
        }

        btn.interactable = IsQianDao;
        FK.gameObject.SetActive(IsQianDao);




        this.list = DAO<NewbieSignAward>.GetInfosWithSqlPrepare("select * from NewbieSignAward");

        //list (0-6:第一周，7-13：第二周)
        //读取领取的部分
        PlayerModuleStatus PlayerModuleStatus = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus((int)eModuleStatusType.SignInfo);


        int signCount = PlayerModuleStatus.int4;//一共的签到天数

        // bg is used once at least two days have been signed, and bg2 otherwise.
        if (signCount >= 2)
        {
            Light.sprite = bg;
        } else
        {
            Light.sprite = bg2;
        }
        // After today's claim, int4 already includes today; subtracting one puts signCount on the
        // same basis as when the claim is still open.
        if (!IsQianDao)
        {
            //如果不是签到的话，就减去一天
            signCount--;
        }

        int signId = 0;
        int signMonth = 0;

        PlayerModuleStatus usermodule = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus((int)eModuleStatusType.AcAwardInfo);

        int SavecignCount = signCount;
        // Traced: a count of 14 with the claim open gives 14 - (2-1)*7 = 7; with the claim closed,
        // mos adds 1 and gives 8; counts from 7 to 13 pass through unchanged.
        if (SavecignCount >= 7)
        {

            int mos = 0;
            if (!IsQianDao && (SavecignCount % 7 == 0))
            {
                mos = 1;
            }
            SavecignCount = SavecignCount + mos - ((SavecignCount / 7) - 1) * 7;
            if (SavecignCount == 0)
            {
                SavecignCount = 7;
            }
        }

            // On a nonzero multiple of 7, the AcAwardInfo record is reset to zeros with Int_3 set
            // as shown.
            if (SavecignCount % 7 == 0 && SavecignCount != 0)
            {
                //重置领取星期奖励的数量
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                dic.Add("type", ((int)eModuleStatusType.AcAwardInfo).ToString());
                dic.Add("Int_1", "0");
                dic.Add("Int_2", "0");
                dic.Add("Int_3", "8000");//日期的时候存成1000，这里是周数*1000，加上日期为了防止改系统时间
                dic.Add("Int_4", "0");
                dic.Add("Int_5", "0");
                dic.Add("Int_6", "0");
                module_state.Instance.UpdateModule_State(dic, delegate (LitJson.JsonData date)
                {

                });

            }
        


        // Decoded the same way as in AwardShow; usermodule was fetched before the reset request
        // above.
        if (usermodule != null)
        {
            //日期
            signMonth = usermodule.int3 / 100;
            //领取的墨子
            signId = usermodule.int3 % 100;
        }

        int signDay;

        // signDay + shut always equals signId, so the single highlighted entry is index signId;
        // child 1 is shown when the claim is open and child 2 when it is already taken.
        if (IsQianDao)
        {
            signDay = signId;
        }
        else
        {
            signDay = signId - 1;
        }

        int shut;

        if (IsQianDao)
        {
            shut = 0;
        }
        else
        {
            shut = 1;
        }


        for (int i = 0; i < SevenDay.Length; i++)
        {

            if (i == signDay + shut)
            {
                
                if (IsQianDao)
                {
                    SevenDay[i].transform.GetChild(1).gameObject.SetActive(true);
                    SevenDay[i].transform.GetChild(2).gameObject.SetActive(false);
                }
                else
                {
                    SevenDay[i].transform.GetChild(1).gameObject.SetActive(false);

                    SevenDay[i].transform.GetChild(2).gameObject.SetActive(true);
                }

                SevenDay[i].SetActive(true);

                _Lights[i].SetActive(true);
            }
            else
            {
                SevenDay[i].SetActive(false);

                _Lights[i].SetActive(false);
            }
        }


        // A quotient of 0 keeps ids 1-7, 1 keeps 8-14, 2 keeps 15-21, and 3 or more keeps ids
        // above 21; for example, a count of 9 keeps rows 8-14.
        switch (signCount / 7)
        {
            case 0:
                this.list.RemoveAll(p => p.id > 7);
                break;
            case 1:
                this.list.RemoveAll(p => p.id <= 7 || p.id > 14);
                break;
            case 2:
                this.list.RemoveAll(p => p.id <= 14 || p.id > 21);
                break;
            case 3:
                this.list.RemoveAll(p => p.id <= 21);
                break;
            default:
                this.list.RemoveAll(p => p.id <= 21);
                break;
        }



        for (int i = 0; i < list.Count; i++)
        {
            NewbieSignAward nsa = list[i];
            if (i < _sign7items.Length)
            {
                bool monthCountFree = false;
                if (nsa.item2_id != 0 || nsa.item3_id != 0 || nsa.item4_id != 0 || nsa.item5_id != 0 || nsa.item6_id != 0)
                {
                    monthCountFree = true;
                }

                _sign7items[i].gameObject.SetActive(true);

                // Slots before signId are drawn as already claimed.
                _sign7items[i].Init(nsa.item1_id, nsa.item1_rev_id, nsa.item1_num, i < signId ? true : false, monthCountFree);

                int number;

                if (IsQianDao)
                {
                    number = signId;
                }
                else
                {
                    number = signId - 1;
                }

                // When the claim is open, _award is the next unclaimed row at signId; otherwise it
                // is the last claimed row at signId-1.
                if (i == number)
                {

                    _award = nsa;
                }
            }
            else
            {
                _sign7items[i].gameObject.SetActive(false);
            }
        }



        // The label spans seven days from the UTC creation midnight, shown in local time, while
        // CanPop and deadline allow eight.
        var start = TimeUtil.GetServerTS(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.create_time);
        start = new DateTime(start.Year, start.Month, start.Day, 0, 0, 0, DateTimeKind.Utc);
        DateTime end = start.AddDays(7);
        start = start.ToLocalTime();
        end = end.ToLocalTime();
        _lbTime.Text = string.Format("{0} {1} - {2}", Localization.Instance.GetText("sign009"),
            start.ToString("MM/dd/yyyy"), end.ToString("MM/dd/yyyy"));

        for (int i = 0; i < Daytext.Length; i++)
        {
            // The "sign3" text is formatted with the day numbers 1 to Daytext.Length.
            Daytext[i].text = string.Format(Localization.Instance.GetText("sign3"), i + 1);
        }
        SDK.SniperSDKMgr.GetInstance().UmengManager.Sign7Day(_award.id);
    }
}
