/*
 * A UI cell for one purchasable item. Init reads options[0] as the goods id used to look up the
 * PurchaseItem and options[1] as a second id sent with clicks, fills the icon and equip labels,
 * and subscribes to UI_RefreshProp until OnDestroy unsubscribes. Refresh events carry the selected
 * goods id, and Select is shown only when it equals this cell's id. A click calls the index
 * callback set by InitId, broadcasts UI_Item_Click with both ids and plays a click sound.
 */
using FrameWork;
using Outset;
using UnityEngine;
using UnityEngine.UI;
public class ItemWeight : WidgetBase
{
	public override void Init(params object[] options)
	{
		this.itemName = base.GetComponent<Label>();
		// Both options must be boxed ints, or the casts throw.
		this._goodsId = (int)options[0];
		this.id = (int)options[1];
		this.RefreshData();
		this.RefreshSelect();
		// Hidden after RefreshSelect so a new cell starts unselected even when the default
		// selectID of 0 matches its goods id.
		this.Select.gameObject.SetActive(false);
		EventDispatcher.RegEvent(UIEventKeyDef.UI_RefreshProp, new EventDispatcher.OnEvent(this.RefreshUI));
	}

	private void OnDestroy()
	{
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_RefreshProp, new EventDispatcher.OnEvent(this.RefreshUI));
	}

	private object[] RefreshUI(bool hasCallback, object[] options)
	{
		if (options != null && options.Length > 0)
		{
			// An event without options clears the selection to 0.
			this.selectID = (int)options[0];
		}
		else
		{
			this.selectID = 0;
		}
		this.RefreshData();
		this.RefreshSelect();
		return null;
	}

	private void RefreshSelect()
	{
		if (this.Select != null)
		{
			if (this.selectID == this._goodsId)
			{
				this.Select.gameObject.SetActive(true);
			}
			else
			{
				this.Select.gameObject.SetActive(false);
			}
		}
	}

	private void RefreshData()
	{
		this._purchaseItem = DAO<PurchaseItem>.GetById(this._goodsId);
		if (this.PropIcon != null)
		{
			this.PropIcon.overrideSprite = ResUtil.GetItemBigIconById(this._purchaseItem.icon);
		}
		PropInfo propInfo = new PropInfo();
		// A missing consumable leaves propInfo null; it is replaced by a fresh PropInfo so the
		// checks below still run.
		Singleton<StorageManager>.Instance.consumableDict.TryGetValue(this._purchaseItem.item1_id, out propInfo);
		if (propInfo == null)
		{
			propInfo = new PropInfo();
		}
		if (this.IsEquipText != null)
		{
			if (propInfo.equipedCount > 0)
			{
				this.IsEquipText.SetActive(true);
			}
			else
			{
				this.IsEquipText.SetActive(false);
			}
		}
		if (this.EquipTextNum != null)
		{
			// A count of zero or less shows empty text instead of a number.
			if (propInfo.count > 0)
			{
				this.EquipTextNum.text = propInfo.count.ToString();
			}
			else
			{
				this.EquipTextNum.text = string.Empty;
			}
		}
	}

	public void InitId(int idx, ItemWeightClick clickCallback, params object[] attach)
	{
		this._idx = idx;
		this._delegate = clickCallback;
	}

	public void ThisClick()
	{
		if (this._delegate != null)
		{
			this._delegate(this._idx);
		}
		EventDispatcher.SendEvent(UIEventKeyDef.UI_Item_Click, new object[]
		{
			this._goodsId,
			this.id
		});
		Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Click, true, 1f, false);
	}

	private int _goodsId;

	private int id;

	private Outset.PurchaseItem _purchaseItem;

	private Label itemName;

	public ItemWeightClick _delegate;

	private int _idx;

	public Image PropIcon;

	public Image Select;

	public GameObject IsEquipText;

	public Text EquipTextNum;

	private int selectID;
}
