/*
 * Fills the left column of the survival page with the three equipped consumable skill slots and
 * the primary weapon icon, and lights one entry of Light on request. RefreshUI resolves each skill
 * id on the player's server data to a PurchaseItem and an entry in StorageManager's consumable
 * dictionary. A slot shows its filled view only when its equipped count is above zero; otherwise
 * it shows its empty view. Start runs both refreshes once; while enabled, the same refreshes and
 * the highlight respond to dispatcher events, and Weaponshow sends the weapon refresh after a
 * successful equip.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;
using DG.Tweening;

public class SurvivalLeftCtrl : MonoBehaviour
{
    public Image prop1;
    public Text propnum1;
    public GameObject stage1;
    public GameObject NoStage1;
    public Image prop2;
    public Text propnum2;
    public GameObject stage2;
    public GameObject NoStage2;
    public Image prop3;
    public Text propnum3;
    public GameObject stage3;
    public GameObject NoStage3;

    public Image[] Light;
    public Image WeaponSprite;
    /// <summary>
    /// TryGetValue assigns its out argument on every call, found or not, so these starting
    /// instances are replaced by the first lookup.
    /// </summary>
    PropInfo PropInfo1 = new PropInfo();
    PropInfo PropInfo2 = new PropInfo();
    PropInfo PropInfo3 = new PropInfo();
    void Start()
    {
        RefreshUI(false, null);
        RefreshWeapon(false, null);
    }
    void OnEnable()
    {
        EventDispatcher.RegEvent("SurvivalLeftCtrl", Hightlight);
        EventDispatcher.RegEvent("SurvivalLeftRefreshUI", RefreshUI);
        EventDispatcher.RegEvent("SurvivalLeftRefreshWeapon", RefreshWeapon);
    }
    void OnDisable()
    {
        EventDispatcher.UnRegEvent("SurvivalLeftCtrl", Hightlight);
        EventDispatcher.UnRegEvent("SurvivalLeftRefreshUI", RefreshUI);
        EventDispatcher.UnRegEvent("SurvivalLeftRefreshWeapon", RefreshWeapon);
    }

    void Update()
    {
    

    }

    public object[] RefreshUI(bool hasCallback, object[] options)
    {
        
        // Slot 3 uses the tertiary skill and is handled on its own. A missing item shows the empty
        // view.
        PurchaseItem item3 = DAO<PurchaseItem>.GetById(UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill);
        if (item3 != null)
        {
            StorageManager.Instance.consumableDict.TryGetValue(item3.id, out PropInfo3);

            if (PropInfo3.equipedCount > 0)
            {
                stage3.SetActive(true);
                NoStage3.SetActive(false);
                prop3.sprite = ResUtil.GetItemBigIconById(item3.icon);
                propnum3.text = PropInfo3.equipedCount.ToString();
            }
            else
            {
                stage3.SetActive(false);
                NoStage3.SetActive(true);
            }


        }
        if (item3 == null)
        {
            stage3.SetActive(false);
            NoStage3.SetActive(true);
        }

        PurchaseItem item1 = DAO<PurchaseItem>.GetById(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill);
        PurchaseItem item2 = DAO<PurchaseItem>.GetById(UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill);
        // Slots 1 and 2 use four mutually exclusive blocks, one per null combination of the
        // primary and secondary items, so exactly one block runs. A missing item forces its slot
        // to the empty view.
        if (item1 != null && item2 != null)
        {
            StorageManager.Instance.consumableDict.TryGetValue(item2.id, out PropInfo2);
            StorageManager.Instance.consumableDict.TryGetValue(item1.id, out PropInfo1);
            if (PropInfo1.equipedCount > 0)
            {
                stage1.SetActive(true);
                NoStage1.SetActive(false);
                prop1.sprite = ResUtil.GetItemBigIconById(item1.icon);
                propnum1.text = PropInfo1.equipedCount.ToString();
            }
            else
            {
                stage1.SetActive(false);
                NoStage1.SetActive(true);
            }
            if (PropInfo2.equipedCount > 0)
            {
                stage2.SetActive(true);
                NoStage2.SetActive(false);
                prop2.sprite = ResUtil.GetItemBigIconById(item2.icon);
                propnum2.text = PropInfo2.equipedCount.ToString();
            }
            else
            {
                stage2.SetActive(false);
                NoStage2.SetActive(true);
            }

        }
        if (item1 != null && item2 == null)
        {
            StorageManager.Instance.consumableDict.TryGetValue(item1.id, out PropInfo1);
            if (PropInfo1.equipedCount > 0)
            {
                stage1.SetActive(true);
                NoStage1.SetActive(false);
                prop1.sprite = ResUtil.GetItemBigIconById(item1.icon);
                propnum1.text = PropInfo1.equipedCount.ToString();
            }
            else
            {
                stage1.SetActive(false);
                NoStage1.SetActive(true);
            }
            stage2.SetActive(false);
            NoStage2.SetActive(true);
        }
        if (item1 == null && item2 != null)
        {
            StorageManager.Instance.consumableDict.TryGetValue(item2.id, out PropInfo2);
            if (PropInfo2.equipedCount > 0)
            {
                stage2.SetActive(true);
                NoStage2.SetActive(false);
                prop2.sprite = ResUtil.GetItemBigIconById(item2.icon);
                propnum2.text = PropInfo2.equipedCount.ToString();
            }
            else
            {
                stage2.SetActive(false);
                NoStage2.SetActive(true);
            }
            stage1.SetActive(false);
            NoStage1.SetActive(true);
        }
        if (item1 == null && item2 == null)
        {
            stage1.SetActive(false);
            stage2.SetActive(false);
            NoStage1.SetActive(true);
            NoStage2.SetActive(true);
        }

        return null;
    }

    private object[] RefreshWeapon(bool hasCallback, object[] options)
    {
        // Icon lookup chain: the primary weapon id gives WeaponData, its weaponInfo.id gives
        // Props, props.id gives the PurchaseItem, and that item's icon name gives the sprite.
        WeaponData weaponData = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        Props props = StorageManager.Instance.GetProps(weaponData.weaponInfo.id);
        PurchaseItem item = DAO<PurchaseItem>.GetById(props.id);
        WeaponSprite.sprite = ResUtil.GetPropIconByIconName(item.icon,true);
        return null;
    }

    private object[] Hightlight(bool hasCallback, object[] options)
    {

        // options[0] must be a boxed int index. Only the matching light is enabled, e.g. 1 with
        // three lights enables Light[1] and disables the rest; an index out of range turns all of
        // them off.
        for (int i = 0; i < Light.Length; i++)
        {
            if ((int)options[0] == i)
            {
                Light[i].enabled = true;
            }
            else
            {
                Light[i].enabled = false;
            }
        }

        return null;
    }

}
