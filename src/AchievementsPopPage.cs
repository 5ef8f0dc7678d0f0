/*
 * Shows a popup listing rewards from one of several sources: a finished achievement, daily task,
 * main task, recharge or sign-in award, or raw counts passed by the caller. Init works out the
 * source from the type of the first option. For the record types it stores the record; for the
 * bool and int forms it adds reward entries directly. RefreshUI then adds one entry for each
 * filled item slot of the stored source. Each entry is a clone of _objItem under _rtItems carrying
 * a VipRewardsItemWidget. For daily tasks, DoubleRewardClick requests the rewards again after
 * AdvertisingManager.PlayDailyTask calls back, and GetDailyTaskRewardMoney sums the gold and gem
 * slots.
 */
using System.Collections.Generic;
using DG.Tweening;
using FrameWork;
using Outset;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plain data holder with an id, a count and a rev value.
/// </summary>
public class AchivementAwardData
{
    public int id;
    public int count;
    public int rev;
}

public class AchievementsPopPage : PopPageBase
{
    public Image _imgIcon;

    public RectTransform _rtItems;

    public GameObject _objItem;

    private Achivement _data;
    public DailyTask _DailyData;
    private MainTask _MainTask;
    private Recharge _Recharge;
    private NewbieSignAward _SignData;
    public Text lb_Text;

    /// <summary>
    /// Read by VipRewardsItemWidget: when this is true and _DailyData is set, entries with id
    /// 900001 are scaled with MaxChapterAwardInt.
    /// </summary>
    public bool IsChapterMoney = true;
    private bool IsDouble = false;

    public GameObject Deletevideo;

    public GameObject singleBtn;
    public GameObject doubleBtn;

    private Dictionary<string, string> _param;
    /// <summary>
    /// _isDoubleBtn chooses whether singleBtn or doubleBtn is shown for daily tasks. _doubleReward
    /// allows doubled amounts, but only when the player's task row also has a non-zero Param3.
    /// </summary>
    private bool _isDoubleBtn;
    private bool _doubleReward;
    /// <summary>
    /// The type of the first option decides the mode. Achivement, NewbieSignAward and MainTask need
    /// one option. DailyTask reads two more options as the button and doubling flags, and Recharge
    /// takes an optional bool that doubles the amount. A leading true means (true, money, gem,
    /// weapon id), and a leading false means four counts for ids 200001 to 200004. A lone other
    /// value is a 900002 amount, and any other shape is read as two ints for 900001 and 900002.
    /// </summary>
    public override void Init(params object[] options)
    {
        base.Init(options);
        if (options[0] is Achivement)
        {
            _data = (Achivement)options[0];
        }
        else if (options[0] is DailyTask)
        {
            _DailyData = (DailyTask)options[0];
            // Because options[1] and options[2] are indexed here, a DailyTask caller must pass at
            // least three options, or the access throws.
            if (options[1] is bool)
                _isDoubleBtn = (bool)options[1];
            if (options[2] is bool)
                _doubleReward = (bool)options[2];
        }
        else if(options[0] is NewbieSignAward)
        {
            _SignData = (NewbieSignAward)options[0];
        }
        else if (options[0] is Recharge)
        {
            _Recharge = (Recharge)options[0];
            // The flag is read only when the length is exactly 2; a non-bool second option throws
            // on the cast.
            if (options.Length == 2)
            {
                IsDouble = (bool)options[1];
            }
        }
        else if (options[0] is MainTask)
        {
            _MainTask = (MainTask)options[0];
        }
        else if (options[0] is bool)
        {
            if ((bool)options[0] == true)
            {
                int money = (int)options[1];
                int gem = (int)options[2];
                // Example: (true, 500, 0, id) adds a 900001 entry of 500 and skips the zero gem
                // count. A weapon entry is added only if GetById returns a row.
                WeaponInfo weap = DAO<WeaponInfo>.GetById((int)options[3]);
                if (money>0)
                {
                    Add(900001, 0, money);
                }
                if (gem>0)
                {
                    Add(900002, 0, gem);
                }
                if (weap!=null)
                {
                    Add(weap.id, 0, 1);
                }
            }
            else
            {
                int count5 = (int)options[1];
                int count25 = (int)options[2];
                int count125 = (int)options[3];
                int count625 = (int)options[4];
                if (count5 > 0)
                {
                    // 200001
                    Add(200001, 0, count5);
                }
                if (count25 > 0)
                {
                    // 200002
                    Add(200002, 0, count25);
                }
                if (count125 > 0)
                {
                    // 200003
                    Add(200003, 0, count125);
                }

                if (count625 > 0)
                {
                    Add(200004, 0, count625);
                }
            } 
        }
        else if (options.Length == 1)
        {
            // A single option of any type not matched above is cast to int here and shown as a
            // 900002 entry.
            Add(900002, 0, (int)options[0]);
        }
        else
        {
            // Example: (100, 0) adds a 900001 entry of 100 and skips the zero second amount.
            // Negative amounts are not zero, so they are still added.
            int a = (int)options[0];
            int b = (int)options[1];
            if (a != 0)
            {
                Add(900001, 0, a);
            }
            if (b != 0)
            {
                Add(900002, 0, b);
            }
        }
        // Adds the entries for whichever source field was stored above; the bool and int forms
        // have already added theirs.
        RefreshUI();
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.Ef_Task_Receive);
    }
    private void OnEnable()
    {
        // Registering here and removing in OnDisable ties the handler to the time the page is
        // active.
        EventDispatcher.RegEvent("AchievementsPopPage_ShowDeleteVideoAward", new EventDispatcher.OnEvent(this.ShowDeleteVideoAward));
    }

    private void OnDisable()
    {
        EventDispatcher.UnRegEvent("AchievementsPopPage_ShowDeleteVideoAward", new EventDispatcher.OnEvent(this.ShowDeleteVideoAward));
    }

    object[] ShowDeleteVideoAward(bool b, params object[] obj)
    {
        return null;
    }

    public void OnClickOk()
    {
        // Under these three parents the popup is only hidden, not closed. The names are compared
        // literally, including the (Clone) suffix that Unity gives instantiated objects.
        if (transform.parent.name == "StorePageLS" || transform.parent.name == "winPage(Clone)" || transform.parent.name == "BattleUI")
        {
            gameObject.SetActive(false);
        }
        else
        {
            Close();
        }
        
    }

    /// <summary>
    /// 一般奖励 对应成就和阶段奖励 天赋宝箱等奖励
    /// </summary>
    private void RefreshUI()
    {
        if (_data != null)
        {
            _imgIcon.overrideSprite = ResUtil.GetAchievementIcon(_data.icon);
            if (_data.item1_id > 0)
            {
                Add(_data.item1_id, _data.item1_rev_id, _data.item1_num);
            }
            if (_data.item2_id > 0)
            {
                Add(_data.item2_id, _data.item2_rev_id, _data.item2_num);
            }
            if (_data.item3_id > 0)
            {
                Add(_data.item3_id, _data.item3_rev_id, _data.item3_num);
            }
            lb_Text.text = Localization.Instance.GetText("task3");
        }

        if(_DailyData != null)
        {
            if(_isDoubleBtn)
            {
                singleBtn.SetActive(false);
                doubleBtn.SetActive(true);
            }
            else
            {
                singleBtn.SetActive(true);
                doubleBtn.SetActive(false);
            }

            _imgIcon.overrideSprite = ResUtil.GetAchievementIcon(_DailyData.icon);

            // Looks up the player's row for this task by task_id. Amounts double only when its
            // Param3 is non-zero and _doubleReward is set. Example: item1_num 50 then shows 100.
            T_PlayerDailyTask playerDailyTask = DAO<T_PlayerDailyTask>.GetInfoWithCondition("player_daily_task", new object[] { "task_id", _DailyData.id });
            int rewardCoef = 1;
            if (playerDailyTask.Param3 != 0 && _doubleReward)
                rewardCoef = 2;

            if (_DailyData.item1_id > 0)
            {
                Add(_DailyData.item1_id, _DailyData.item1_rev_id, _DailyData.item1_num * rewardCoef);
            }
            if (_DailyData.item2_id > 0)
            {
                Add(_DailyData.item2_id, _DailyData.item2_rev_id, _DailyData.item2_num * rewardCoef);
            }
            if (_DailyData.item3_id > 0)
            {
                Add(_DailyData.item3_id, _DailyData.item3_rev_id, _DailyData.item3_num * rewardCoef);
            }
            lb_Text.text = Localization.Instance.GetText("task3");
        }

        if (_MainTask != null)
        {
            _imgIcon.overrideSprite = ResUtil.GetAchievementIcon(_MainTask.icon);
            if (_MainTask.item1_id > 0)
            {
                Add(_MainTask.item1_id, _MainTask.item1_rev_id, _MainTask.item1_num);
            }
            if (_MainTask.item2_id > 0)
            {
                Add(_MainTask.item2_id, _MainTask.item2_rev_id, _MainTask.item2_num);
            }
            if (_MainTask.item3_id > 0)
            {
                Add(_MainTask.item3_id, _MainTask.item3_rev_id, _MainTask.item3_num);
            }
            lb_Text.text = Localization.Instance.GetText("task3");
        }

        //充值活动奖励展示
        if (_Recharge != null)
        {
            int count = 1;
            if (IsDouble)
                count = 2;
            // Diamond takes priority over gold: when both are positive, only the diamond entry is
            // added.
            if (_Recharge.diamond > 0)
            {
                Add(900002, 0, _Recharge.diamond * count);
            }
            else if (_Recharge.gold > 0)
            {
                // Gold is scaled by MaxChapterAwardInt before doubling, so with IsDouble the popup
                // shows twice the scaled value.
                int _finCount = StaticVoidCtrl.MaxChapterAwardInt(_Recharge.gold);
                Add(900001, 0, _finCount * count);
            }
            lb_Text.text = Localization.Instance.GetText("float041");

        }
        //7日登录活动奖励展示
        if (_SignData != null)
        {
            if (_SignData.item1_id > 0)
            {
                Add(_SignData.item1_id, _SignData.item1_rev_id, _SignData.item1_num);
            }
            if (_SignData.item2_id > 0)
            {
                Add(_SignData.item2_id, _SignData.item2_rev_id, _SignData.item2_num );
            }
            if (_SignData.item3_id > 0)
            {
                Add(_SignData.item3_id, _SignData.item3_rev_id, _SignData.item3_num);
            }
            lb_Text.text = Localization.Instance.GetText("task3");

        }
       }

    /// <summary>
    /// Clones the template under _rtItems, keeping its local layout because worldPositionStays is
    /// false, then activates and fills the clone. The clone must be parented before proItem.Init,
    /// because the widget finds this page as its parent during Init. A coin sound plays for each
    /// entry.
    /// </summary>
    private void Add(int id, int revId, int num)
    {
        GameObject temp = Instantiate(_objItem);
        RectTransform trans = temp.GetComponent<RectTransform>();
        trans.SetParent(_rtItems, false);
        temp.SetActive(true);
        VipRewardsItemWidget proItem = temp.GetComponent<VipRewardsItemWidget>();
        proItem.Init(id, revId, num);
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Getcoin, true);
    }

    /// <summary>
    /// Acts only for daily tasks. After PlayDailyTask calls back, it requests the gold and gem
    /// total from GetDailyTaskRewardMoney through DGAddService. It then requests each other filled
    /// item slot with its own count through StoreManager. Finally it opens NewAchievementsPopPage
    /// with the same task and false for both trailing options, and closes this page.
    /// </summary>
    public void DoubleRewardClick()
    {
        if (_DailyData != null)
        {
            Advertising advertising = DAO<Advertising>.GetById(12);
                FrameWork.Singleton<AdvertisingManager>.Instance.PlayDailyTask((tag) =>
                {
                    //发金币奖励
                    AddMoney _money = GetDailyTaskRewardMoney();
                    DGAddService.Instance.AddReward(_money.Gold, _money.Gem, (awards) =>
                    {
                    });
                    //发其他双倍
                    if (_DailyData.item1_id > 0 && _DailyData.item1_id != 900001 && _DailyData.item1_id != 900002)
                    {
                        FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoodswithCount(_DailyData.item1_id, _DailyData.item1_num, true, DAO<PurchaseItem>.GetById(_DailyData.item1_id).shop_type, (awards) =>
                        {
                        },
                        (ec, em) =>
                        {
                        });
                    }
                    if (_DailyData.item2_id > 0 && _DailyData.item2_id != 900001 && _DailyData.item2_id != 900002)
                    {
                        FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoodswithCount(_DailyData.item2_id ,_DailyData.item2_num, true, DAO<PurchaseItem>.GetById(_DailyData.item2_id).shop_type, (awards) =>
                       {
                        },
                        (ec, em) =>
                        {
                        });
                    }
                    if (_DailyData.item3_id > 0 && _DailyData.item3_id != 900001 && _DailyData.item3_id != 900002)
                    {
                        FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoodswithCount(_DailyData.item3_id,  _DailyData.item3_num, true, DAO<PurchaseItem>.GetById(_DailyData.item3_id).shop_type, (awards) =>
                        {
                        },
                        (ec, em) =>
                        {
                        });
                    }
                    
                    //弹宝箱
                    FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", _DailyData,false,false);
                    Close();
                });    
        }
    }
    /// <summary>
    /// Opens NewAchievementsPopPage with false and four summed counts, the same shape that Init
    /// reads as four counts. Example: item1 200002 x3 and item3 200002 x2 pass 0, 5, 0, 0.
    /// </summary>
    public void PopItemReward()
    {//弹宝箱
        // Seeding all four keys with zero means the sums can be read back without missing keys,
        // and lets ContainsKey ignore slots holding any other id.
        Dictionary<int, int> awardsDic = new Dictionary<int, int>();
        awardsDic.Add(200001, 0);
        awardsDic.Add(200002, 0);
        awardsDic.Add(200003, 0);
        awardsDic.Add(200004, 0);

        if (awardsDic.ContainsKey(_DailyData.item1_id))
            awardsDic[_DailyData.item1_id] += _DailyData.item1_num;
        if (awardsDic.ContainsKey(_DailyData.item2_id))
            awardsDic[_DailyData.item2_id] += _DailyData.item2_num;
        if (awardsDic.ContainsKey(_DailyData.item3_id))
            awardsDic[_DailyData.item3_id] += _DailyData.item3_num;

        int count5 = awardsDic[200001];
        int count25 = awardsDic[200002];
        int count125 = awardsDic[200003];
        int count625 = awardsDic[200004];

        FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", false, count5, count25, count125,count625);
    }

    /// <summary>
    /// Requires _DailyData to be set. Slots with id 900001 add their count to Gold after
    /// MaxChapterAwardInt, slots with 900002 add their count to Gem unchanged, and all other slots
    /// add nothing.
    /// </summary>
    public AddMoney GetDailyTaskRewardMoney()
    {
        AddMoney _money = new AddMoney();
        if (_DailyData.item1_id > 0)
        {
            if (_DailyData.item1_id == 900001)
                _money.Gold += StaticVoidCtrl.MaxChapterAwardInt(_DailyData.item1_num);
            if (_DailyData.item1_id == 900002)
                _money.Gem += _DailyData.item1_num;
        }
        if (_DailyData.item2_id > 0)
        {
            if (_DailyData.item2_id == 900001)
                _money.Gold += StaticVoidCtrl.MaxChapterAwardInt(_DailyData.item2_num);
            if (_DailyData.item2_id == 900002)
                _money.Gem += _DailyData.item2_num;
        }
        if (_DailyData.item3_id > 0)
        {
            if (_DailyData.item3_id == 900001)
                _money.Gold += StaticVoidCtrl.MaxChapterAwardInt(_DailyData.item3_num);
            if (_DailyData.item3_id == 900002)
                _money.Gem += _DailyData.item3_num;
        }
        return _money;
    }
}
