/*
 * Draws one daily reward cell from the values SignPage passes in and looks up the prop by item id.
 * A press or an exit is reported through UI_DAILY_SIGN, so the page shows or hides the item
 * detail.
 */
using UnityEngine;
using Outset;
using UnityEngine.UI;

public class SignRewardItem1 : MonoBehaviour
{
	public Image _itemFlag;
	public Image _signFlag;
	public Image _backGround;
	public Button _signButton;
	public Text _count;
	public Image _giftIcon;
	public Text _vipAward;
	public GameObject _vipRoot;
	public Image _imgAni;

	private int _id;
	private int _itemid;
	private Props _props;
	private bool _isClick;

	public void Init(int id,int itemid, int dayCount, int flag,int totalCount,int vipl,int vipt)
	{
		// The VIP badge appears only when both values are nonzero. Vipl 2 with vipt 3 reads
		// "VIP2X3".
		if (vipl != 0 && vipt != 0)
		{
			_vipRoot.SetActive(true);
			_vipAward.text = "VIP"+vipl+ "X" +vipt;
		}else
		{
			_vipRoot.SetActive(false);
		}
		_isClick = false;
		_id = id;
		_itemid = itemid;
		if (flag != 2)
		{
			_signFlag.gameObject.SetActive(false);
		}
		else
		{
			_signFlag.gameObject.SetActive(true);
		}
		if (flag == 3)
		{
			_imgAni.gameObject.SetActive(true);
		}
		else
		{
			_imgAni.gameObject.SetActive(false);
		}
		_props = null;
		Props prop = DAO<Props>.GetById(_itemid);
		// When no prop is found, the method returns before setting the background, icon, count and
		// item mark, so a reused cell keeps its earlier values there.
		if (prop == null)
			return;
		_props = prop;
		_backGround.color = ResUtil.GetColorByPropColor(_props.color);
		_giftIcon.overrideSprite = ResUtil.GetSmallPropIconByProp(_props);
		_count.text = "X" + totalCount.ToString();

		if (prop.type == 4)
		{
			_itemFlag.enabled = true;
		}
		else
		{
			_itemFlag.enabled = false;
		}
	}

	public void OnClick()
	{
		_isClick = true;
		EventDispatcher.SendEvent(UIEventKeyDef.UI_DAILY_SIGN, _props, this.transform);
	}

	public void OnExit()
	{
		// The third value tells SignPage to hide the detail instead of showing it.
		EventDispatcher.SendEvent(UIEventKeyDef.UI_DAILY_SIGN, _props, this.transform, 1);
	}
}
