/*
 * One entry in a weapon list. init fills the name, icon and power from a WeaponData. RefreshUi
 * enables or disables the highlight, info image, equipped text and equip button, depending on
 * whether this weapon is the player's primary and whether IsPitchOn is set. Clicks report the
 * entry's sibling index on "clickweapon". Equipping requests a primary weapon change; on success
 * it resends that index, asks SurvivalLeftCtrl to refresh its weapon icon and redraws this entry.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class Weaponshow : MonoBehaviour
{
    public Text WeaponName;
    public Image WeaponSprite;
    public Text WeaponPower;
    public Image EquipButton;
    public Text Equippedtext;
    private WeaponData data;
    public Image InfoImage;
    public Image Yellow;
    public Sprite yellow;
    public Image BG;
    public Sprite bg;
    public Image EquipBtn;
    public Sprite equipbtn;
    private int imageRefreshCount;
    private bool IsEquipped;
    public Image HightLight;
    public bool IsPitchOn;
    private bool first = true;

    void Start()
    {
    }

    /// <summary>
    /// options[0] must be a WeaponData. The sprite swap runs only on the first call, because
    /// RefreshImage raises the counter.
    /// </summary>
    public void init(params object[] options)
    {
        if (imageRefreshCount == 0)
        {
            RefreshImage();
        }
        data = (WeaponData)options[0];
        Props props = StorageManager.Instance.GetProps(data.weaponInfo.id);
        PurchaseItem item = DAO<PurchaseItem>.GetById(props.id);
        WeaponSprite.sprite = ResUtil.GetPropIconByIconName(item.icon, true);
        WeaponName.text = Localization.Instance.GetText(data.weaponInfo.name);
        WeaponPower.text = data.power.Value.ToString();
        RefreshUi();
    }

    private void RefreshImage()
    {
        imageRefreshCount++;
        Yellow.sprite = yellow;
        BG.sprite = bg;
        EquipBtn.sprite = equipbtn;
    }

    void Update()
    {
    }

    public void RefreshUi()
    {
        WeaponData equipped = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        // Compared by weapon id, not by object, against the player's current primary weapon.
        if (data.weaponInfo.id == equipped.weaponInfo.id)
        {
            IsEquipped = true;
        }
        else
        {
            IsEquipped = false;
        }

        // Equipped entries always end with the equipped text on and the equip button off. The
        // highlight and info image follow IsPitchOn, except on the first refresh that finds this
        // weapon equipped, which turns them on once.
        if (IsEquipped)
        {
            if (IsPitchOn)
            {
                HightLight.enabled = true;
                InfoImage.enabled = true;
                Equippedtext.enabled = true;
                EquipButton.enabled = false;
            }
            else
            {
                HightLight.enabled = false;
                InfoImage.enabled = false;
                Equippedtext.enabled = false;
                EquipButton.enabled = false;
            }
            if (first)
            {
                HightLight.enabled = true;
                InfoImage.enabled = true;
                Equippedtext.enabled = true;
                EquipButton.enabled = false;
                first = false;
            }
            Equippedtext.enabled = true;
        }
        else if (IsPitchOn)
        {
            HightLight.enabled = true;
            InfoImage.enabled = true;
            Equippedtext.enabled = false;
            EquipButton.enabled = true;
        }
        else
        {
            HightLight.enabled = false;
            InfoImage.enabled = false;
            Equippedtext.enabled = false;
            EquipButton.enabled = false;
        }
    }

    public void weaponinfobtn()
    {
        // Page index is the item's order minus one, e.g. order 3 gives 2. The data and this
        // entry's sibling index are passed along to WeaponSystemPage.
        int index = DAO<PurchaseItem>.GetById(data.weaponInfo.id).order - 1;
        PageManager.Instance.GoPage("WeaponSystemPage", index, data, transform.GetSiblingIndex());
    }

    public void click()
    {
        EventDispatcher.SendEvent("clickweapon", transform.GetSiblingIndex());
    }

    public void Equipbtn()
    {
        // Requests slot 0 as the primary weapon. The failure callback is empty, so a failed
        // request leaves the display unchanged.
        StorageManager.Instance.ReqEquipWeaponChange(0, WeaponPosType.Primary, data.props.id, () =>
        {
            EventDispatcher.SendEvent("clickweapon", transform.GetSiblingIndex());
            EventDispatcher.SendEvent("SurvivalLeftRefreshWeapon");
            RefreshUi();
        }, (int ec, string em) =>
        {
        });
    }
}
