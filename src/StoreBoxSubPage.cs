/*
 * Shows a horizontally scrolling list of mall box goods, one StoreBoxItem per entry. Init marks
 * the page dirty, and the next LateUpdate clears the items and requests the goods list. The list
 * is also requested again every 60 seconds, and items are created when the response arrives. While
 * the page is enabled, a sell-out event removes the matching item.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Outset;

public class StoreBoxSubPage : WidgetBase
{
	#region Inspector Input
	public ScrollRect scrollRect;
	public RectTransform content;
	public GridLayoutGroup contentGrid;
	public GameObject itemPrefab;
	#endregion Inspector Input
	
	#region Private Definitions
	/// <summary>
	/// Seconds accumulated since the last automatic reload.
	/// </summary>
	float _elapse = 0f;

	float _autoRefreshDuration = 60.0f; // 1 min


	/// <summary>
	/// Pairs each goods id with its item so RemoveItem can find it; order follows the server list.
	/// </summary>
	List<KeyValuePair<int, StoreBoxItem>> _giftItems = new List<KeyValuePair<int, StoreBoxItem>>();

	#endregion private Definitions

	#region MonoBehaviour methods

	void OnEnable()
	{
		AttachEvent();
		
		// Re-enabling the page stops scrolling and jumps back to the start.
		if (content != null)
		{
			scrollRect.StopMovement();
			content.anchoredPosition = Vector2.zero;
		}
	}
	
	void OnDisable()
	{
		DetachEvent();
	}
	
	void OnDestroy()
	{
		DetachEvent();
	}
	
	void LateUpdate()
	{
		if (_isDirty)
		{
			Log.D("LateUpdate >> isDirty");
			_isDirty = false;
			RefreshData();
			RefreshUI();
		}
		
		AutoRefresh();
	}
	
	#endregion
	
	#region user events

	public override void Init(params object[] options)
	{
		_isDirty = true;	
	}
	
	#endregion
	
	#region private methods
	
	void RefreshData()
	{
		// Old items are destroyed before the request, so the list stays empty until the callback
		// arrives; errors are ignored.
		ClearItems();

        FrameWork.Singleton<StoreManager>.Instance.ReqShopGoodsList(StoreType.Mall, SubStoreType.Box,
            (List<int[]> goodsList) =>
            {
                AddItems(goodsList);
            },
            (int ec, string em) =>
            {

            });
	}
	
	void RefreshUI()
	{
	}

	void AddItems(List<int[]> goodsList)
	{
		for (int i = 0; i < goodsList.Count; i++)
		{
			GameObject go = (GameObject)Instantiate(itemPrefab);
			go.transform.SetParent(content, false);

			StoreBoxItem item = go.GetComponent<StoreBoxItem>();
			// Each entry is [goods id, bought count], passed to StoreBoxItem.Init in that order.
			item.Init(goodsList[i][0], goodsList[i][1]);

			Debug.Log("Gift ID = " + goodsList[i][0]);

			KeyValuePair<int, StoreBoxItem> kvp = new KeyValuePair<int, StoreBoxItem>(goodsList[i][0], item);
			_giftItems.Add(kvp);
			
		}
		
		// 最后的计算一下宽度
		float width = contentGrid.padding.left + (contentGrid.cellSize.x + contentGrid.spacing.x) * ((_giftItems.Count + 1) / 2);
		// The width counts columns as (count + 1) / 2, two cells per column. For example, 5 items
		// with padding 10, cell 200 and spacing 20 give 10 + 220 × 3 = 670.
		content.sizeDelta = new Vector2(width, content.sizeDelta.y);
	}
	
	// purchase 表中的id
	void RemoveItem(int goodsId)
	{
		// Only the first match found from the end is destroyed.
		for (int i = _giftItems.Count - 1; i >= 0; i--)
		{
			if (_giftItems[i].Key == goodsId)
			{
				GameObject.Destroy(_giftItems[i].Value.gameObject);
				_giftItems.RemoveAt(i);
				break;
			}
		}
	}
	
	void ClearItems()
	{
		for (int i = _giftItems.Count - 1; i >= 0 ; i--)
		{
			GameObject.Destroy(_giftItems[i].Value.gameObject);
		}
		
		_giftItems.Clear();
	}
	
	/// <summary>
	/// 自动刷新
	/// </summary>
	void AutoRefresh()
	{
		// The timer resets to zero rather than carrying the overshoot, so each reload waits a full
		// minute.
		_elapse += Time.deltaTime;
		
		if (_elapse > _autoRefreshDuration)
		{
			// clear 
			_elapse = 0.0f;
			
			RefreshData();
			RefreshUI();
		}
	}
	#endregion
	
	#region event dispatcher
	
	void AttachEvent()
	{
		EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, OnGiftItemSoldOut);
	}
	
	void DetachEvent()
	{
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, OnGiftItemSoldOut);
	}
	
	private object[] OnGiftItemSoldOut(bool hasCallback, object[] options)
	{
		int goodsId = (int)options[0];
		
		
		RemoveItem(goodsId);
		
		return null;
	}
	#endregion
	
}
