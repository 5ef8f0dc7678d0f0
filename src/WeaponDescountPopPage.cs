/*
 * Post-stage weapon offer. Init reads the current stage's StageLevel, labels three headshot tiers
 * with their discounts, picks a tier from the player's headshot count, and computes the discounted
 * price into money. Buy checks gold or diamonds against money, sends the deltas through
 * PromotionService and, on success, logs the weapon and opens the achievements page. Init also
 * clears the role's temporary weapon, and it must run before Buy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using Outset;

/// <summary>
/// 武器购买界面.
/// </summary>
public class WeaponDescountPopPage : PopPageBase
{
    public Image WeaponIcon;
    public Image Icon;
    public Image yuanjiaIcon;
    public Text WeaponName;
    public Text Yuanjia;
    public Text Xianjia;
    public Text Zhnekou;
    Outset.WeaponInfo weaponInfo;
    /// <summary>
    /// Discounted price, set in Init and charged by Buy.
    /// </summary>
    int money;
	public Text HitNumber;
	public Text Level1;
	public Text Level1_1;
	public Text Level2;
	public Text Level2_1;
	public Text Level3;
	public Text Level3_1;
	public Image image1;
	public Image image2;
	public Image image3;
	public GameObject StorePage;
    // Use this for initialization
    void Start()
    {

    }
    //显示当前页面时
	void OnEnable()
	{
		//在父对象下的最后显示，修复显示层级问题
		transform.SetAsLastSibling();
	}
    // Update is called once per frame
    void Update()
    {
        
    }

    public override void Init(params object[] options)
    {
        TempWeaponData data = (TempWeaponData)options[0];
		//显示对应条件
		StageLevel sl = Outset.DAO<StageLevel>.GetById(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
		List<int> intlist = new List<int>();
		intlist = StaticVoidCtrl.GetIntBuyStr(sl.hitheadnum1);
		Level1.text = string.Format(Outset.Localization.Instance.GetText("task10"), intlist[1]);
		intlist = StaticVoidCtrl.GetIntBuyStr(sl.hitheadnum3);
		Level3.text = string.Format(Outset.Localization.Instance.GetText("task9"), intlist[0]);
		// hitheadnum2 is parsed last, so intlist keeps its two bounds for the tier choice below.
		intlist = StaticVoidCtrl.GetIntBuyStr(sl.hitheadnum2);
		Level2.text = string.Format(Outset.Localization.Instance.GetText("task7"), intlist[0], intlist[1]);
		Level1_1.text = string.Format(Outset.Localization.Instance.GetText("task11"), StaticVoidCtrl.GetDiscountByFloat(sl.discount1));
		Level2_1.text = string.Format(Outset.Localization.Instance.GetText("task11"), StaticVoidCtrl.GetDiscountByFloat(sl.discount2));
		Level3_1.text = string.Format(Outset.Localization.Instance.GetText("task11"), StaticVoidCtrl.GetDiscountByFloat(sl.discount3));

		int weaponId = data.TempWeapondata.weaponInfo.id;
		// Stage discounts are divided by 10, so a discount of 5 becomes a 0.5 price factor.
		float discout = sl.discount2/10.0f;
		// Fewer than intlist[0] headshots gives tier 1, more than intlist[1] gives tier 3, and
		// anything else gives tier 2. With bounds 3 and 6, 2 headshots is tier 1, 7 is tier 3, and
		// 3 to 6 are tier 2.
		if (data.Headshot < intlist[0])
		{
			discout =  sl.discount1 / 10.0f;
			Level1_1.color = Color.green;
			Level1.color = Color.green;
			image1.gameObject.SetActive(true);
		}
		else if (data.Headshot > intlist[1])
		{
			discout =  sl.discount3 / 10.0f;
			Level3_1.color = Color.green;
			Level3.color = Color.green;
			image3.gameObject.SetActive(true);
		}
		else
		{
			Level2_1.color = Color.green;
			Level2.color = Color.green;
			image2.gameObject.SetActive(true);

		}

		weaponInfo = Outset.DAO<Outset.WeaponInfo>.GetById(weaponId);
		WeaponIcon.sprite = Outset.ResUtil.GetPropIconByIconName(Outset.DAO<Outset.PurchaseItem>.GetById(weaponInfo.id).icon + "UINew");
        WeaponName.text = Outset.Localization.Instance.GetText(weaponInfo.name);
        // price_type 1 shows gold icons; any other value shows gem icons.
        if (Outset.DAO<Outset.PurchaseItem>.GetById(weaponInfo.id).price_type == 1)
        {
            Icon.sprite = Outset.ResUtil.GetEquipIcon("icon_gold");
            yuanjiaIcon.sprite = Outset.ResUtil.GetEquipIcon("icon_gold");
        }
        else
        {
            Icon.sprite = Outset.ResUtil.GetEquipIcon("icon_gem");
            yuanjiaIcon.sprite = Outset.ResUtil.GetEquipIcon("icon_gem");
        }
        int yuanjia = Outset.DAO<Outset.PurchaseItem>.GetById(weaponInfo.id).price;
        Yuanjia.text = yuanjia.ToString();
        // The product parses as an int only when it prints as a whole number; otherwise the cast
        // truncates. So 1000 × 0.5 gives 500, and 999 × 0.5 = 499.5 gives 499.
        string original = string.Format("{0}", yuanjia * (discout));
        if (!int.TryParse(original, out money))
            money = (int)(yuanjia  * (discout));
        Xianjia.text = money.ToString();

        // The label shows the reduction, so a 0.5 factor displays 50%.
        Zhnekou.text = string.Format(Outset.Localization.Instance.GetText("Equip024"),
                (string)((1 - discout) * 100 + "%"));
		//爆头数
		HitNumber.text = string.Format(Outset.Localization.Instance.GetText("task8"), data.Headshot);
        FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.ClearTempWeapon();
    }
    public void Buy()

    {
        Outset.PurchaseItem pi = Outset.DAO<Outset.PurchaseItem>.GetById(weaponInfo.id);
        // A shortfall opens the not-enough-money popup with the missing amount; for example, a
        // price of 120 with 100 diamonds passes 20.
        if (pi.price_type == 2 && FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond < money)
        {
            FrameWork.Singleton<HudManager>.Instance.PopMoneyNotEnough(money - FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond, PriceType.Diamond, 1);
            return;
        }
        else if (pi.price_type == 1 && FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold < money)
        {
            FrameWork.Singleton<HudManager>.Instance.PopMoneyNotEnough(money - FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.gold, PriceType.Gold, 1);
            return;
        }
        int gold = 0;
        int gem = 0;
        // Costs go to the server as negative deltas; price types other than 1 and 2 return without
        // buying.
        if (pi.price_type == 1)
        {
            gold = -money;
        }
        else if (pi.price_type == 2)
        {
            gem = -money;
        }
        else
            return;

        Dictionary<string, string> sParams = new Dictionary<string, string>();
        sParams.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
        sParams.Add("diamond", gem.ToString());
        sParams.Add("gold", gold.ToString());
        sParams.Add("weapon", weaponInfo.id.ToString());
        PromotionService.Instance.PromotionPurchase(sParams, (JsonData d) =>
        {
            SDK.SniperSDKMgr.GetInstance().UmengManager.TryWeapon(weaponInfo.id.ToString());
            FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", true, 0, 0,weaponInfo.id);
        });
        // The page closes right after the request is sent, without waiting for its reply.
        CloseThis();
    }

    public void CloseThis()
    {
        Close();
    }
}
