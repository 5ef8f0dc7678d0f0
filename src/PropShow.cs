/*
 * Shows one purchasable consumable in a list. init stores the goods id and loads its PurchaseItem
 * row, which supplies the icon. The count comes from StorageManager's consumableDict, keyed by
 * item1_id. flush applies the IsLight and IsEquip flags. click broadcasts a "PropItem" event
 * carrying the item, this row's sibling index and the stored PropInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class Propshow : MonoBehaviour
{
	public Image propimage;
	public Image Hightimage;
	public Text numbertext;
	public PurchaseItem _purchaseItem;
	private int _goodsId;
	private Color textcolor;
	public bool IsLight;
	public bool IsEquip;
	public Text equiptext;
	public Image Gray;
	public PropInfo propnum;
	public Image BG;
	public Sprite bg;
	public Image HightLightImage;
	public Sprite hightlightimage;
	int imageInitCount = 0;
	
	void Start()
	{
		textcolor = numbertext.color;
		textcolor.a = 255;
	}
	
	void Update()
	{
	
	}
	public void init(params object[] obj)
	{
		// Background and highlight sprites are assigned only on the first init; later calls keep
		// them.
		if(imageInitCount == 0)
		{
			RefreshImage();
		}
		_goodsId = (int)obj[0];
		RefreshUi();
	}
	
	private void RefreshImage()
	{
		imageInitCount ++;
		BG.sprite = bg;
		HightLightImage.sprite = hightlightimage;
	}
	public void RefreshUi()
	{
		_purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
		propimage.sprite = ResUtil.GetItemBigIconById(_purchaseItem.icon);
		PropInfo tmpPropData = new PropInfo();
		if(FrameWork.Singleton<StorageManager>.Instance.consumableDict.ContainsKey(_purchaseItem.item1_id))
		{
			FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(_purchaseItem.item1_id,out tmpPropData);
			numbertext.text = ""+tmpPropData.count;
			numbertext.color = Color.white;
		}
		else
		{
			// Not in storage: the count shows 0 in red, and propnum keeps the freshly made
			// PropInfo.
			numbertext.text = "0";
			numbertext.color = Color.red;
		}
		propnum = tmpPropData;
		flush();
	}
	
	public void flush()
	{
		if(IsLight)
		{
			Hightimage.enabled = true;
		}
		else
		{
			Hightimage.enabled = false;
		}
		// Equipped: the label and gray overlay show and the icon's Button stops taking clicks; the
		// else branch undoes all three.
		if(IsEquip)
		{
			equiptext.gameObject.SetActive(true);
			Gray.enabled = true;
			propimage.transform.GetComponent<Button>().interactable = false;
		}
		else
		{
			
				equiptext.gameObject.SetActive(false);
				Gray.enabled = false;
				propimage.transform.GetComponent<Button>().interactable = true;

		}
	}
	
	
	public void click()
	{
		EventDispatcher.SendEvent("PropItem", new object[] { _purchaseItem, transform.GetSiblingIndex(),propnum });
	}
}
