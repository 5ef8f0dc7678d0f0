/*
 * Subscription picker: the highlight images act as a single selection, the chosen index picks
 * recharge entry 401 + index, whose price is shown in yuan or dollars depending on the language,
 * and BuyVip turns the index into a week, month or year subscription before closing. The week
 * option is refused with a one-button notice when the player is already VIP.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;
using FrameWork.Commercialization;
public class FreeVipPopPage_Two : PopPageBase
{
	public Text Info;
	public Image[] _Select;
	int Index;
	public Text FreeText;
	public GameObject FreeObj;

	// Use this for initialization
	void Start ()
	{
		// Starts with index 0 highlighted, which BuyVip treats as the week plan.
		SelectVip (0);
	}

	void Update ()
	{
		transform.SetAsLastSibling ();
	}

	public void SelectVip (int index)
	{
		for (int i = 0; i < _Select.Length; i++) {
			_Select [i].enabled = false;
		}
		for (int i = 0; i < _Select.Length; i++) {
			if (i == index) {
				_Select [i].enabled = true;
			}
		}
		Index = index;
		float Cost = 0;
		string pricestr = string.Empty;
		int id = 401 + index;
		switch (Localization.Instance._curl) {
		case CurlanguageS.ch_s:
			Cost = DAO<Recharge>.GetById (id).price_cn;
			pricestr = "¥";
			break;

		case CurlanguageS.en:
		case CurlanguageS.ch_t:
		case CurlanguageS.fr:
		case CurlanguageS.de:
		case CurlanguageS.jp:
		case CurlanguageS.es:
		case CurlanguageS.pt:
		case CurlanguageS.be:
			pricestr = "$";
			Cost = DAO<Recharge>.GetById (id).price_us;
			break;

		// Any other language leaves Cost at 0 and no symbol, so Info shows "0".
		default:
			break;
		}
		FreeObj.SetActive(true);
		Info.text = pricestr + Cost;
	}

	public void YearBtn ()
	{
		VipController.Instance.Subscribe (VipType.Year);
	}

	public void MonthBtn ()
	{
		VipController.Instance.Subscribe (VipType.Month);
	}

	public void WeekBtn ()
	{
		if (VipController.Instance.isVip) {
			SimplePopPage.Options op = new SimplePopPage.Options ();
			op.style = SimplePopPage.Style.OneBtn;
			op.title = string.Empty;
			op.content = Localization.Instance.GetText ("promname24");
			op.tipMBtn = Localization.Instance.GetText ("Equip014");
			op.actionMBtn = () => {	
			};
			FrameWork.Singleton<HudManager>.Instance.PopSimplePopView (op);
		} else {
			VipController.Instance.Subscribe (VipType.Week);
		}
	}

	public void BuyVip ()
	{
		// Any index above 1 falls through to the year plan.
		if (Index == 0) {
			WeekBtn ();
		} else if (Index == 1) {
			MonthBtn ();
		} else {
			YearBtn ();
		}
		Close ();
	}

	public void Close ()
	{
		base.Close ();
	}
}
