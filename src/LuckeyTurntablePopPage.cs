/*
 * Runs a prize wheel popup. Init reads the remaining spin count and the free-spin cooldown end
 * from server module status, loads each wheel item with a 1-based id, and remembers the item
 * holding the weapon reward. A spin is free once the cooldown has elapsed, which restarts it, and
 * otherwise costs diamonds; it then raises the screen mask, asks DialManager for a reward index
 * and steps a highlight around the items with DOTween-driven delays. When the walk ends, the spin
 * count is decremented and sent to the server and the reward is issued; the cooldown end is sent
 * only when the page is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Outset;
using System;
using DG.Tweening;
using LitJson;


public class LuckeyTurntablePopPage : PopPageBase
{
    /// <summary>
    /// List order defines both wheel position and dial id: items[i] receives id i + 1.
    /// </summary>
    public List<LuckeyTurntableItem> items;
    // 加速曲线
    public AnimationCurve acCurve;

    // 减速曲线
    public AnimationCurve deCurve;

    // 最短速度
    public float mintTime = 0.05f;

    // 匀速速度
    public float duation = 0.05f;

    // 最长速度
    public float maxTime = 0.4f;

    // 加速时间
    public float accTime = 0.5f;

    // 减速时间
    public float deAccTime = 1f;

    // 执行多少次循环
    public int n = 2;

    //最后还要执行的步数
    public int lastCount = 5;
    public Text timesLimited;
    public Text failed;
    public Text price;
    public GameObject cd;
    public Text remainingCdTime;
    public GameObject freeBtn;
    public GameObject noFreeBtn;

    // 当前选中位置
    private int currentIndex = -1;
    //总权重
    private float totalWeight;
    //可以抽取多少次武器
    private int lotteryTimes;
    /// <summary>
    /// Set in Init to the dial entry whose goodsid is 1; at least one entry must match, since
    /// CheckWeaponState and RefreshTimes read rewardWeapon.ID.
    /// </summary>
    private Dial rewardWeapon;
    private LuckeyTurntableItem weaponItem;
    private LuckeyTurntableItem item;
    private int remainedTimes;
    private int expend;
    /// <summary>
    /// Seconds left on the free-spin cooldown, recomputed from CompleteTime every frame.
    /// </summary>
    private int remainTime;
    private int CurrentTime;
    /// <summary>
    /// UTC-seconds timestamp at which the cooldown ends; 0 means no cooldown.
    /// </summary>
    private int CompleteTime;
    private bool canFreePlay = false;
    public LuckeyTurntablePopPage()
    {

    }

    public override void Init(params object[] options)
    {
        var status = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(Constant.DialTimes);
        if (status == null)
        {
            // A missing status record means no spins left, so OnBtnPlayClicked shows the run-out
            // tip.
            remainedTimes = 0;
        }
        else
        {
            remainedTimes = status.int1;
        }

        FrameWork.Singleton<DialManager>.Instance.RefreshWeaponInfo();

        for (int i = 0; i < items.Count; i++)
        {
            items[i].Init();
            items[i].SetId(i + 1);
            items[i].Load();
            if (FrameWork.Singleton<DialManager>.Instance.GetDialByItemId(i + 1).goodsid == 1)
            {
                this.rewardWeapon = FrameWork.Singleton<DialManager>.Instance.GetDialByItemId(i + 1);
                this.weaponItem = items[i];
            }
        }

        // The counter persists across sessions in PlayerPrefs and keeps its default until the
        // first spin saves it.
        if (PlayerPrefs.HasKey("lotteryTimes")) this.lotteryTimes = PlayerPrefs.GetInt("lotteryTimes");
        RefreshUI();
        // expend must be loaded before any click, because OnBtnPlayClicked compares the diamond
        // balance against it.
        RefreshNeededExpend();
        RefreshIsFreeUI();
    }

    private void RefreshIsFreeUI()
    {
        var status = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(Constant.DialCd);
        if (status == null || status.int1 <= 0)
        {
            CompleteTime = 0;
        }
        else
        {
            CompleteTime = status.int1;
        }
        RefreshCdInfo();
    }

    private void RefreshCdInfo()
    {
        CurrentTime = ToolUtil.getNowUtcSeconds();

        //时间少于当前时间
        if (CompleteTime <= CurrentTime)
        {
            remainTime = 0;
            freeBtn.SetActive(true);
            noFreeBtn.SetActive(false);
            cd.SetActive(false);

        }
        else
        {
            remainTime = CompleteTime - CurrentTime;
            freeBtn.SetActive(false);
            noFreeBtn.SetActive(true);
            cd.SetActive(true);
            remainingCdTime.text = StaticVoidCtrl.ConvertTime(remainTime);
        }
    }


    public void OnBtnPlayClicked()
    {
        // Checks run in order: no spins left first, then only a paid spin (cooldown still running)
        // checks diamonds; a free spin never charges.
        if (remainedTimes <= 0)
        {
            PopTimesRunOutTip();
            return;
        }

        if (remainTime > 0 && FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond < expend)
        {
            FrameWork.Singleton<HudManager>.Instance.PopMoneyNotEnough(expend, PriceType.Diamond);
        }
        else
        {

            if (remainTime <= 0)
            {
                // Free spin: restart the cooldown locally, e.g. now 1000 plus a cooldown of 600
                // gives CompleteTime 1600; the server sees it only in OnDestroy.
                var time = (int)FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.DialFreeCdTime);
                CurrentTime = ToolUtil.getNowUtcSeconds();
                CompleteTime = CurrentTime + time;
                RefreshCdInfo();
            }
            else
            {
                FrameWork.Singleton<ChangeMoneyService>.Instance.ChangeDiamond(-expend);
            }

            // The mask is shown fully transparent and stays up until PlayEnd or the early exit in
            // PlayEffect.
            PlayMask();
            // RefreshTimes runs before the save and the roll, so both get the incremented counter,
            // or 0 once the weapon is owned.
            RefreshTimes();
            PlayerPrefs.SetInt("lotteryTimes", lotteryTimes);
            var rewardIndex = FrameWork.Singleton<DialManager>.Instance.GetRandomReward(lotteryTimes);
            // Each spin starts from the shortest step delay; the tweens in PlayEffect then change
            // it.
            this.duation = mintTime;
            StartCoroutine(PlayEffect(rewardIndex));
        }
    }

    private void PopTimesRunOutTip()
    {
        failed.gameObject.SetActive(true);
        failed.GetComponent<DG.Tweening.DOTweenAnimation>().DORestart();
    }

    IEnumerator PlayEffect(int count)
    {
        // count is a 1-based item id; values above the item count end without decrementing spins
        // or issuing a reward.
        if (count > items.Count)
        {
            CancleMask();
            yield break;
        }
        ClearEffect();
        // The walk starts one past the last stop and runs up to n full laps plus count; e.g. with
        // 8 items, n = 2, count 3 and currentIndex -1, i runs 0 to 18 and stops on items[2], whose
        // id is 3.
        int beginItems = currentIndex + 1;
        int endItems = n * items.Count + count;
        DOTween.To(() => this.duation, (value) => this.duation = value, this.mintTime, accTime).SetEase(acCurve);
        for (int i = beginItems; i < endItems; i++)
        {
            int index = i % items.Count;
            if (item != null)
            {
                item.Close();
            }
            items[index].Open();
            item = items[index];
            // lastCount steps before the end, the delay is tweened up to maxTime over deAccTime,
            // so the highlight slows into its stop.
            if (i == endItems - lastCount)
            {
                DOTween.To(() => this.duation, (value1) => this.duation = value1, this.maxTime, deAccTime).SetEase(deCurve);
            }
            // The delay is read when each step yields, so tween changes take effect from the next
            // step.
            yield return new WaitForSeconds(duation);
            // Recorded after the wait, so the next spin continues from the item where this one
            // stopped.
            currentIndex = index;
        }
        PlayEnd(count);
    }

    void PlayEnd(int count)
    {
        CancleMask();
        // Spins are decremented locally and pushed to the server only after the animation
        // finishes.
        remainedTimes -= 1;
        RefreshDialTimes(remainedTimes);
        FrameWork.Singleton<DialManager>.Instance.IssueReward(count);
        RefreshUI();
    }

    /// <summary>
    /// Writes a module-state record in which only Int_1 carries a value and the other slots are
    /// zeroed; the response is ignored.
    /// </summary>
    public void RefreshDialTimes(int times)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
        dic.Add("type", Constant.DialTimes.ToString());
        dic.Add("Int_1", times.ToString());
        dic.Add("Int_2", "0");
        dic.Add("Int_3", "0");
        dic.Add("Int_4", "0");
        dic.Add("Int_5", "0");
        dic.Add("Int_6", "0");
        module_state.Instance.UpdateModule_State(dic, (JsonData date) => { });
    }

    public void RefreshDialCd(int time)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
        dic.Add("type", Constant.DialCd.ToString());
        dic.Add("Int_1", time.ToString());
        dic.Add("Int_2", "0");
        dic.Add("Int_3", "0");
        dic.Add("Int_4", "0");
        dic.Add("Int_5", "0");
        dic.Add("Int_6", "0");
        module_state.Instance.UpdateModule_State(dic, (JsonData date) => { });
    }

    void PlayMask()
    {
        // PlayMask and CancleMask share PageManager's black mask: showing it sets alpha 0, hiding
        // it restores alpha 1.
        var color = FrameWork.Singleton<PageManager>.Instance.blackMask.color;
        color.a = 0;
        FrameWork.Singleton<PageManager>.Instance.blackMask.color = color;
        FrameWork.Singleton<PageManager>.Instance.blackMask.gameObject.SetActive(true);
    }

    void CancleMask()
    {
        var color = FrameWork.Singleton<PageManager>.Instance.blackMask.color;
        color.a = 1;
        FrameWork.Singleton<PageManager>.Instance.blackMask.color = color;
        FrameWork.Singleton<PageManager>.Instance.blackMask.gameObject.SetActive(false);
    }

    void RefreshUI()
    {
        CheckWeaponState();
        RefreshRemainedTimes();
    }

    void RefreshNeededExpend()
    {
        this.expend = (int)FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.DialDiamondNeeded);
        this.price.text = "转动 " + expend;
    }

    void RefreshRemainedTimes()
    {
        // Negative counts are shown as 0.
        if (remainedTimes < 0)
        {
            timesLimited.text = "(0/20)";
        }
        else
        {
            timesLimited.text = "(" + this.remainedTimes + "/20)";
        }
    }


    void ClearEffect()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].Close();
        }
    }

    void CheckWeaponState()
    {
        // Once the weapon reward is owned, its item is greyed and lotteryTimes is set to -1.
        var weaponData = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(rewardWeapon.ID);
        if (weaponData != null)
        {
            lotteryTimes = -1;
            weaponItem.gray.SetActive(true);
            return;
        }
        weaponItem.gray.SetActive(false);
    }
    /// <summary>
    /// Returns the 0-based list index whose item has the given id, or -1; with ids assigned as i +
    /// 1 in Init, id 3 maps to index 2.
    /// </summary>
    public int GetItemIdByDialId(int dialId)
    {
        for (int i = 0; i < this.items.Count; i++)
        {
            if (items[i].GetID() == dialId)
            {
                return i;
            }
        }
        return -1;
    }

    public void RefreshTimes()
    {
        // Owning the weapon resets the counter to 0 instead of incrementing it.
        if (FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(rewardWeapon.ID) != null)
        {
            lotteryTimes = 0;
            return;
        }
        lotteryTimes++;
    }

    public void Update()
    {
        // Recomputes the cooldown every frame so the countdown text and the free/paid buttons
        // switch as soon as CompleteTime passes.
        RefreshCdInfo();
    }

    protected override void OnDestroy()
    {
        // Free spins taken while the page is open reach the server only through this write.
        RefreshDialCd(CompleteTime);
    }
}
