/*
 * Popup that shows a daily login reward, filled from Init's options: options[0] is the ad type,
 * and options[1] and options[2] are the gold and gem amounts. Each amount sets its icon and label,
 * and a row whose amount is zero or less is hidden.
 */
using BehaviorDesigner.Runtime;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class DailyLoginGetPop : PopPageBase 
{
	public Text title; 
	public Image Gold; 
	public Image Gem; 
	public Text GoldNum;
	public Text GemNum;
	public Button sigleGift; 
	public Button doubleGift;
	public GameObject GlodPoint;
	public GameObject GemPoint;

    private int doubleGold;
    private int doubleGem;
    /// <summary>
    /// 广告调用类型
    /// </summary>
    private AdvertisementType adtype;

	public override void Init(params object[] options)
	{
		base.Init(options);

		// The casts require the caller to pass these three values in this order with these types;
		// any other type throws InvalidCastException.
		adtype = ((AdvertisementType)options[0]);
		sigleGift.onClick.AddListener(sigleGiftClickTime);
		doubleGift.onClick.AddListener(doubleGiftClickTime);

        doubleGold = (int)options[1];
        doubleGem = (int)options[2];

        Gold.overrideSprite = Outset.ResUtil.GetEquipIcon("icon_gold");
		GoldNum.text = doubleGold.ToString();
		Gem.overrideSprite = Outset.ResUtil.GetEquipIcon("icon_diamond");
		GemNum.text = doubleGem.ToString();
		if (doubleGold <= 0)
		{
			GlodPoint.gameObject.SetActive(false);
		}
		if (doubleGem <= 0)
		{
			GemPoint.gameObject.SetActive(false);
		}

		UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Getcoin, true);
	}
	public void sigleGiftClickTime()
	{
		// The single-reward button only closes the popup.
		Close();
	}

	public void doubleGiftClickTime()
	{
     }
    }
