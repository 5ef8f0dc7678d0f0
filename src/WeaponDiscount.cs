/*
 * Decides whether to show a discount offer for a main weapon and fills the offer panel.
 * ShowDiscount narrows the main weapons step by step, picks one into ShowWeapon, and returns true
 * only when the player's diamonds and owned weapons meet its conditions. RefreshUi calls it first
 * and then reads ShowWeapon, so the two must run in that order; on failure it shows the
 * announcement object instead.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using Outset;
using DG.Tweening;

public class WeaponDiscount : MonoBehaviour {

    Outset.WeaponInfo ShowWeapon = null ;

    public Image WeaponIcon;
    public Text YuanJiaText;
    public Text XianJiaText;
    public Text DiscountText;

    public GameObject DisCountObj;
    public GameObject GongGaoObj;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public bool ShowDiscount()
    {
        List<  Outset.WeaponInfo > _wInfoList = new List<Outset.WeaponInfo>();
        _wInfoList = Outset.DAO<Outset.WeaponInfo>.GetInfosWithSql( string.Format ("select * from WeaponInfo where type_desc={0}" , (int)WeaponType.Main));
        List<Outset.PurchaseItem> _PurchaseList = new List<Outset.PurchaseItem>();
        _PurchaseList =  Outset.DAO<Outset.PurchaseItem>.GetAllInfos("PurchaseItem");
        _PurchaseList.RemoveAll(p => p.shop_type != (int)ShopFuncType.UpgradeParts);
        // Keeps only the first PurchaseList.Count - 1 weapons. With 8 upgrade-part entries and 20
        // weapons, 13 are removed starting at index 7.
        _wInfoList.RemoveRange(_PurchaseList.Count-1, _wInfoList.Count- (_PurchaseList.Count - 1)); //主战
        int newestChapter = StageManager.Instance.GetNewestChapterUnLocked();
        _wInfoList.RemoveAll(p => DAO<PurchaseItem>.GetById(p.id).price_type == (int) ConsumeType.CONSUME_TYPE_DIAMOND);
        // The expression id % 10000 / 1000 takes the thousands digit (for example, 23045 gives 3),
        // which must equal the newest unlocked chapter.
        _wInfoList.RemoveAll(p => DAO<PurchaseItem>.GetById(p.id).id %10000/1000 != newestChapter);
        _wInfoList.RemoveAll(p => StoreManager.Instance.IsLockPurchase(p.id).islock == false && StoreManager.Instance.IsLockPurchase(p.id).UnlockType != UnLockType.NoType);//解锁
        for (int i=0; i<_wInfoList.Count; i++)                       
        {
            foreach (var item in StorageManager.Instance.weaponDict)
            {
                if (item.Value.weaponInfo.id == _wInfoList[i].id)
                {
                    _wInfoList.Remove(_wInfoList[i]);
                    // Steps back because Remove shifts the next weapon into slot i.
                    i--;
                    break;
                }
            }
        }

        if (_wInfoList.Count > 0)
        {
            ShowWeapon = _wInfoList[0];

            // 判断钻石余额
            bool _visable = false;
            var _diamond = UserRoleManager.Instance.userRoleInfo.srvData.diamond;
            for (int i=0; i<_wInfoList.Count; i++)
            {
             var _price = DAO<PurchaseItem>.GetById(_wInfoList[i].id).price;
                // A weapon qualifies when the diamond balance is 20% to 60% of its price, such as
                // 200 to 600 for a price of 1000; the first match replaces the default first
                // entry.
                if (_diamond >= _price*0.2f && _diamond <= _price *0.6f)
                {
                    _visable = true;
                    ShowWeapon = _wInfoList[i];
                    break;
                }
            }
            
            if (_visable)
            {
                // Returning true also requires an owned, diamond-priced weapon from the same
                // chapter whose CalcPartUpNum exceeds 0.4.
                foreach (var item in StorageManager.Instance.weaponDict)
                {
                    var purchase = DAO<Outset.PurchaseItem>.GetById(item.Value.weaponInfo.id);
                    if (purchase.id %10000/1000 == newestChapter && purchase.price_type == (int)ConsumeType.CONSUME_TYPE_DIAMOND
                        && item.Value.CalcPartUpNum(item.Value.weaponInfo) >0.4f
                        )                        
                    {        
                        return true;
                    }
                }     
            }


        }
        return false;
    }

    public void RefreshUi()
    {
        if (ShowDiscount())
        {
            DisCountObj.SetActive(true);
            GongGaoObj.SetActive(false);
            PurchaseItem purchase = DAO<PurchaseItem>.GetById(ShowWeapon.id);
            float price = purchase.price;
            // Random.Range with int bounds excludes 6, so 30, 40 or 50 is added to the balance.
            float _xianjia = UserRoleManager.Instance.userRoleInfo.srvData.diamond + 10 * UnityEngine.Random.Range(3, 6);
            float _newDiscount = _xianjia / price;
            // The ratio is floored to two decimals: 345 diamonds plus 40, over a price of 1000,
            // gives 0.385, shown as 0.38.
            float newDiscount = Mathf.Floor(_newDiscount * 100) / 100;
           WeaponIcon.sprite = ResUtil.GetPropIconByIconName(purchase.icon + "UINew", true);
            YuanJiaText.text = price.ToString() + Localization.Instance.GetText("mall2");
            XianJiaText.text = _xianjia.ToString() + Localization.Instance.GetText("mall2");
           DiscountText.text = string.Format(Localization.Instance.GetText("Equip024"), newDiscount);
        
        }
        else
        {
            DisCountObj.SetActive(false);
            GongGaoObj.SetActive(true);
        }


    }
}
