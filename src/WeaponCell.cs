/*
 * Drives one cell of a weapon list, built from a purchase entry. Init stores the entry, selects
 * the cell when its weapon is the player's primary, then calls RefreshUI and RefreshSelect.
 * RefreshUI chooses the background sprite and counts finished part upgrades for a badge. It then
 * calls flush, which goes through IsPlayerUnlock and flushnew to set the equip, lock, owned and
 * new markers from the storage dictionary and PlayerPrefs. A click marks the weapon as seen and
 * broadcasts its id, and every enabled cell re-checks whether it is the selected one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Outset;

public class WeaponCell: MonoBehaviour {
    // 武器
    private PurchaseItem pi;
    /// <summary>
    /// Taken from pi.item1_id and matched against the primary weapon, the weaponInfo ids in
    /// weaponDict and the ids carried by events.
    /// </summary>
    public int WeaponId;
    // 商店界面购买武器id
    private int PurchaseId;

    // 是否選擇
    public bool isSelect = false;
    // 是否上鎖
    public bool isLock = false;

    // 选中
    public Image Select;
    // 武功图标
    public Image weaponIcon;
    // 锁
    public Image Lock;
    /// 装备
    public Image Equip;
    /// 新武功
    public Image New;
    // 标示
    public GameObject Have;
    private Props _props;
    private int id;
    // 是否装备
    public bool IsEquip = false;

    /// 武功名稱
    public Text WeaponName;
    /// 牌子類型
    public Sprite VIP;
    public Sprite JewelSprite;
    public Sprite ShengDanSprite;
    public Sprite ChunjieSprite;
    // 底色
    public Image WeaponcellIcon;
    /// VIP特效
    public GameObject VIPWeaponceEffect;
    public Text VIPWeaponText;
    public Color VIPWeaponColor;
    public Color WeaponColor;
    /// 解锁房间
    public Text _ChapterShow;
    /// 三个特效
    public GameObject[] _effect;
    /// 底色
    public Image _bg;
    // 灰白
    public Material _Blackorwhite;
    //  感叹号图片
    public GameObject GantanhaoObj;
    // 感叹号
    public Text Gantanhao;
    // 红色小圆圈
    public Text RedNumber;

    /// <summary>
    /// The weaponDict key whose entry matches WeaponId, set in IsPlayerUnlock; it keeps its last
    /// value when nothing matches and forms the PlayerPrefs "seen" key.
    /// </summary>
    private int ID;
    // 升级倒计时
    public Text Leveluptim;
    // 是否已拥有
    bool IsBuy;
    string ppstring;


    void OnEnable() {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, RefashHavelevelUp);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponCellClick, RefreshCellUI);
        if (pi != null) {
            int num = 0;
            if (num > 0) {
                RedNumber.text = num.ToString();
                RedNumber.transform.parent.gameObject.SetActive(true);
            } else {
                RedNumber.transform.parent.gameObject.SetActive(false);
            }
            RrefreshUpgrade();
        }
    }

    /// <summary>
    /// Callback for the upgrade-finished event; num starts at 0, so the red badge parent is hidden,
    /// and the upgrade marker is recomputed; the dispatcher signature needs a return value, here
    /// null.
    /// </summary>
    object[] RefashHavelevelUp(bool hasCallBack, object[] options) {
        int num = 0;
        if (num > 0) {
            RedNumber.text = num.ToString();
            RedNumber.transform.parent.gameObject.SetActive(true);
        } else {
            RedNumber.transform.parent.gameObject.SetActive(false);
        }
        RrefreshUpgrade();

        return null;
    }


    /// <summary>
    /// Waits 0.1 seconds before activating the animator's object.
    /// </summary>
    IEnumerator OpenAni(Animator ani) {
        yield return new WaitForSeconds(0.1f);
        ani.gameObject.SetActive(true);
    }
    /// <summary>
    /// options[0] must be a PurchaseItem and options[1] a boxed int, or the casts throw; this must
    /// run before RefreshUI or flush, which read pi.
    /// </summary>
    public void Init(params object[] options) {
        pi = (PurchaseItem)options[0];
        id = (int)options[1];

        PurchaseId = pi.id;
        WeaponId = pi.item1_id;

        if (WeaponId == FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary) {
            isSelect = true;
        } else {
            isSelect = false;
        }

        RefreshUI();
        RefreshSelect();
    }

    // 刷新横线
    private void RefreshSelect() {
        if (isSelect == false) {
            Select.gameObject.SetActive(false);
        } else {
            Select.gameObject.SetActive(true);
        }
    }

    void RefreshUI() {
        // Looked up by pi.id, while the storage data below uses pi.item1_id.
        WeaponInfo wi = DAO<WeaponInfo>.GetById(pi.id);
        _props = FrameWork.Singleton<StorageManager>.Instance.GetProps(pi.item1_id);
        Sprite sp = ResUtil.GetPropIconByIconName(pi.icon + "UINew");

        // Later checks override earlier ones: s_type 3 gives VIP with child 0 shown; otherwise
        // price_type 2 gives JewelSprite and s_type 4 then replaces it; weapon 103024 replaces
        // everything. With no match the sprite keeps its previous value.
        if (wi.s_type == 3) {
            WeaponcellIcon.sprite = VIP;
            WeaponcellIcon.transform.GetChild(0).gameObject.SetActive(true);
            VIPWeaponText.color = VIPWeaponColor;
        } else {
            if (pi.price_type == 2) {
                WeaponcellIcon.sprite = JewelSprite;
                WeaponcellIcon.transform.GetChild(0).gameObject.SetActive(false);
            }
            if (wi.s_type == 4) {
                WeaponcellIcon.sprite = ShengDanSprite;
                WeaponcellIcon.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        if (WeaponId == 103024) {
            WeaponcellIcon.sprite = ChunjieSprite;
            WeaponcellIcon.transform.GetChild(0).gameObject.SetActive(false);
        }

        int show = 0;
        // A part belongs to this entry when its id divided by 100 (integer) equals pi.id, e.g.
        // part 10302401 gives 103024; only parts whose CureentTime() is zero or less are counted.
        for (int i = 0; i < FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.PartUpgradeItemList.Count; i++) {
            if (FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.PartUpgradeItemList[i].weaponPartInfo.id / 100 == pi.id
                && FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.PartUpgradeItemList[i].CureentTime() <= 0) {
                show++;
            }
        }
        if (show > 0) {
            RedNumber.text = show.ToString();
            RedNumber.transform.parent.gameObject.SetActive(true);

        } else {
            RedNumber.transform.parent.gameObject.SetActive(false);

        }
        RrefreshUpgrade();
        // 是否有武功
        if (FrameWork.Singleton<StorageManager>.Instance.weaponDict.ContainsKey(WeaponId)) {
            Have.SetActive(true);
        } else {
            Have.SetActive(false);
        }
        flush();
        // Fills the unlock-chapter text from the Equip033 format string and wi.chaptershow.
        _ChapterShow.text = string.Format(Localization.Instance.GetText("Equip033"), wi.chaptershow);
    }

    public void flush() {
        // Runs first so that ID is set before it is used below.
        IsPlayerUnlock();
        int num = FrameWork.Singleton<StorageManager>.Instance.WeaponShowRedNum(ID);
        // unlock_type 3 hides the real name behind "???".
        if (pi.unlock_type != 3) {
            WeaponName.text = Localization.Instance.GetText(pi.name);
        } else {
            WeaponName.text = "???";
        }
        // 是否有武功
        if (FrameWork.Singleton<StorageManager>.Instance.weaponDict.ContainsKey(WeaponId)) {
            Have.SetActive(true);
        } else {
            Have.SetActive(false);
        }
    }

    // 是鎖解
    private void IsPlayerUnlock() {
        // Scans every owned weapon to find the key for WeaponId; New is hidden on each pass and
        // decided later in flushnew.
        foreach (KeyValuePair<int, WeaponData> item in FrameWork.Singleton<StorageManager>.Instance.weaponDict) {
            if (item.Value.weaponInfo.id == WeaponId) {
                ID = item.Key;
                this.New.gameObject.SetActive(false);
            } else {
                this.New.gameObject.SetActive(false);
            }
        }
        // When the primary weapon is not in storage, an empty placeholder lets the id comparison
        // run without a null check.
        WeaponData shift = FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary);
        if (shift == null) {
            shift = new WeaponData();
            shift.weaponInfo = new WeaponInfo();
        }
        if (WeaponId == shift.weaponInfo.id) {
            Equip.gameObject.SetActive(true);
        } else {
            Equip.gameObject.SetActive(false);
        }
        IsBuy = false;
        foreach (KeyValuePair<int, WeaponData> item in FrameWork.Singleton<StorageManager>.Instance.weaponDict) {
            if (item.Value.weaponInfo.id == WeaponId) {
                IsBuy = true;
            }
        }

        // Lock is hidden when pl.islock is true or UnlockType is 0, and shown only when neither
        // holds and the weapon is not owned; if it is owned, Lock keeps its current state.
        PurchaseLock pl = FrameWork.Singleton<StoreManager>.Instance.IsLockPurchase(PurchaseId);
        if (pl.islock == true || (int)pl.UnlockType == 0) {
            Lock.gameObject.SetActive(false);
        } else if (IsBuy == false) {
            Lock.gameObject.SetActive(true);
        }
        flushnew();
    }

    public void flushnew() {
        IsBuy = false;
        foreach (KeyValuePair<int, WeaponData> item in FrameWork.Singleton<StorageManager>.Instance.weaponDict) {
            if (item.Value.weaponInfo.id == WeaponId) {
                IsBuy = true;
            }
        }
        // New appears only on owned weapons that have no "seen" flag yet.
        if (IsBuy) {
            if (WeaponIslooked()) {
                New.gameObject.SetActive(false);
            } else {
                New.gameObject.SetActive(true);
            }
        }
    }

    // 是否看过武功
    public bool WeaponIslooked() {
        // The key is ID followed by "1", e.g. ID 5 gives "51"; the stored value 0, or a missing
        // key, means not seen.
        ppstring = ID.ToString() + "1";
        int i = PlayerPrefs.GetInt(ppstring, 0);
        if (i == 0) {
            return false;
        } else {
            return true;
        }
    }

    // 按下这个格子
    public void OnthisBtnClick() {
        // A locked cell ignores the click entirely.
        if (isLock == true)
            return;
        string weaponname = DAO<WeaponInfo>.GetById(WeaponId).prefab_name;
        // Sets the same key that WeaponIslooked reads, so New goes away on the next refresh.
        PlayerPrefs.SetInt(ID.ToString() + "1", 1);


        EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, WeaponId);
        // Reaches every enabled cell, this one included, through RefreshCellUI, so exactly the
        // cell with this WeaponId shows Select.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponCellClick, WeaponId);
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Click);
    }


    /// <summary>
    /// options[0] must be the clicked weapon id as a boxed int; the full RefreshUI then runs again,
    /// which needs pi from Init.
    /// </summary>
    object[] RefreshCellUI(bool bl, params object[] options) {
        int weaponid = (int)options[0];
        if (WeaponId == weaponid) {
            isSelect = true;

        } else {
            isSelect = false;
        }
        RefreshUI();
        RefreshSelect();
        return null;
    }


    /// <summary>
    /// Removes the handlers added in OnEnable so that disabled cells no longer react to broadcasts.
    /// </summary>
    void OnDisable() {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, RefashHavelevelUp);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponCellClick, RefreshCellUI);
    }
    private void RrefreshUpgrade() {
        // Counts pending part upgrades for this weapon; a count above zero shows the countdown
        // text and the exclamation badge with that number.
        int num = FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.IsHaveLevelUpForOneWeapon(WeaponId);

        if (num > 0) {
            Leveluptim.gameObject.SetActive(true);
            GantanhaoObj.SetActive(true);
            Gantanhao.text = num.ToString();

        } else {
            Leveluptim.gameObject.SetActive(false);
            GantanhaoObj.SetActive(false);
        }
    }
}
