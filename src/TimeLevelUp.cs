/*
 * Shows the remaining upgrade time and diamond cost for one weapon part, and lets the player pay
 * diamonds to finish early. Reafash binds a PartUpgradeItem and chooses between the countdown
 * objects and the finish button. While the panel is enabled, UI_Upgrade_Time_Show events for the
 * same part redraw time and cost through TimeChang. BuyLevelUp checks the diamond balance, sends
 * the speed-up request and, in its callback, refreshes the parent WeaponPartInfoPage and hides
 * this panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using FrameWork;
using Outset;

public class TimeLevelUp : MonoBehaviour
{
    /// <summary>
    /// Set by Reafash. RefreshTimeUI and BuyLevelUp read it, so Reafash must run before either.
    /// </summary>
    PartUpgradeItem partUpgradeItem;

    public Text TimeText;

    public Text DimText;

    public Button NowLeveup;

    public GameObject[] levelup;

    public Text LeveIpText;

    public Text LeveIpText2;

    Coroutine c;

    void OnEnable()
    {
        // Registration is paired with the removal in OnDisable, so a hidden panel stops receiving
        // time updates.
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Upgrade_Time_Show, RefreshTimeUI);
    }

    void OnDisable()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Upgrade_Time_Show, RefreshTimeUI);
    }

    private object[] RefreshTimeUI(bool hasCallback, object[] options)
    {
        var Item = (PartUpgradeItem)options[0];

        // Events may carry any part's item. Only the one whose id matches the bound part updates
        // this view.
        if (partUpgradeItem.weaponPartInfo.id == Item.weaponPartInfo.id)
        {
            TimeChang(Item.CureentTime());
        }
        return null;
    }

    public void Reafash(PartUpgradeItem item)
    {
        // Starts in countdown state: countdown objects shown, finish button hidden. The branch
        // below flips this when no time is left.
        for (int i = 0; i < levelup.Length; i++)
        {
            levelup[i].SetActive(true);
        }
        NowLeveup.gameObject.SetActive(false);

        partUpgradeItem = item;
        float Current = partUpgradeItem.CureentTime();
        // Time already elapsed: show the finish button, whose click hides this panel, instead of
        // the countdown.
        if (Current <=0)
        {
            NowLeveup.gameObject.SetActive(true);
            for (int i = 0; i < levelup.Length; i++)
            {
                levelup[i].SetActive(false);
            }
            NowLeveup.onClick.AddListener(() =>
            {
                this.gameObject.SetActive(false);
            });
        }

        // Both labels get the same localized format string filled with the part level.
        LeveIpText.text = string.Format(Localization.Instance.GetText("Weapon036"), item.weaponPartInfo.Level);
        LeveIpText2.text = string.Format(Localization.Instance.GetText("Weapon036"), item.weaponPartInfo.Level);
    }

    IEnumerator TImeChange(double Value)
    {
        double ClipTime = Value;
        while (true)
        {

            if (ClipTime > 0)
            {
                Debug.Log("eptime is zero!!!!!");
                int Minute = (int)(ClipTime / 60);
                int Second = (int)(ClipTime % 60);
               
                TimeText.text = Minute.ToString().Length == 1 ? "0" + Minute : Minute.ToString();
                TimeText.text += ":";
                TimeText.text += Second.ToString().Length == 1 ? "0" + Second : Second.ToString();
            }
            ClipTime -=1;
            if (ClipTime < 0)
            {
                ClipTime = 0;
            }
            if (ClipTime <= 0)
            {
                NowLeveup.gameObject.SetActive(true);
                for (int i = 0; i < levelup.Length; i++)
                {
                    levelup[i].SetActive(false);
                }

                NowLeveup.onClick.AddListener(() =>
                {
                    this.gameObject.SetActive(false);
                });
            }

            DimText.text = partUpgradeItem.CureentConsumGem().ToString();
            if (partUpgradeItem.CureentConsumGem() > Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond)
            {
                DimText.color = Color.red;

            }
            else
            {
                DimText.color = Color.white;
            }
            yield return new WaitForSeconds(1);
            if (ClipTime < 0)
            {
                StopCoroutine(c);
            }
        }
    }

    /// <summary>
    /// Formats timeValue seconds as zero-padded MM:SS. For example, 125.7 gives Minute 2 and Second
    /// 5, so "02:05". Minutes are not wrapped, so 3700 shows "61:40". When timeValue is 0 or less,
    /// the text is left unchanged.
    /// </summary>
    void  TimeChang(float timeValue)
    {
        double ClipTime = timeValue;
        if (ClipTime > 0)
        {
            Debug.Log("eptime is zero!!!!!");
            int Minute = (int)(ClipTime / 60);
            int Second = (int)(ClipTime % 60);

            TimeText.text = Minute.ToString().Length == 1 ? "0" + Minute : Minute.ToString();
            TimeText.text += ":";
            TimeText.text += Second.ToString().Length == 1 ? "0" + Second : Second.ToString();
        }
        // One second is taken off before the zero check. A value of 1.0 prints "00:01", then drops
        // to 0 and already switches to the finish button.
        ClipTime -= 1;
        if (ClipTime < 0)
        {
            ClipTime = 0;
        }
        if (ClipTime <= 0)
        {
            NowLeveup.gameObject.SetActive(true);
            for (int i = 0; i < levelup.Length; i++)
            {
                levelup[i].SetActive(false);
            }

            NowLeveup.onClick.AddListener(() =>
            {
                this.gameObject.SetActive(false);
            });
        }

        // The cost is re-read on every call. It turns red when it exceeds the player's diamond
        // balance and white otherwise.
        DimText.text = partUpgradeItem.CureentConsumGem().ToString();
        if (partUpgradeItem.CureentConsumGem() > Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond)
        {
            DimText.color = Color.red;

        }
        else
        {
            DimText.color = Color.white;
        }
    }

    public void BuyLevelUp()
    {
        //钻石不足
        if (partUpgradeItem.CureentConsumGem() > Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond)
        {
            // Shows the not-enough-money prompt with the needed diamond amount and returns before
            // the wait view or any request.
            FrameWork.Singleton<HudManager>.Instance.PopMoneyNotEnough(partUpgradeItem.CureentConsumGem(), PriceType.Diamond, 1);
            return;
        }

        // The wait view stays up until the request callback hides it.
        Singleton<HudManager>.Instance.PopWaitView();

        //调用加速接口
        WeaponData data = Singleton<StorageManager>.Instance.GetWeaponData(partUpgradeItem.weaponPartInfo.weapon_id);
        // Request fields: player id, the weapon's props id, the part type, a fixed CostType "3",
        // and the diamond cost as computed at this moment.
        Dictionary<string, string> postPram = new Dictionary<string, string>();
        postPram.Add("pid", Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
        postPram.Add("id", data.props.id.ToString());
        postPram.Add("part", partUpgradeItem.weaponPartInfo.type.ToString());
        postPram.Add("CostType", "3");
        postPram.Add("NeedJewel", partUpgradeItem.CureentConsumGem().ToString());
        WeaponComponentUpgradeService.Instance.WeaponComponentUpgrade(postPram, result => {

            // The callback ignores `result`. It reports the part id through SniperSDKMgr's
            // UmengManager, then hides the wait view.
            SDK.SniperSDKMgr.GetInstance().UmengManager.UpgradeFaster(partUpgradeItem.weaponPartInfo.id.ToString());

            Singleton<HudManager>.Instance.HideWaitViewFull();
            // GetComponentInParent requires this panel to sit under a WeaponPartInfoPage, whose
            // info is refreshed before the panel hides.
            GetComponentInParent<WeaponPartInfoPage>().LevelIpReafashInfo();
            gameObject.SetActive(false);
            return;
        });
    }
}
