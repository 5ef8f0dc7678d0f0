/*
 * A scrolling list of store goods for one category, chosen per instance by scrollType. It builds
 * item widgets from {goods id, bought count} pairs, skipping entries whose purchase cap is used
 * up, and sizes the content rect as a single row. A sold-out event removes the matching tile. Init
 * and Refresh only mark the list dirty, and GetSubStoreType maps the scroll's category to the
 * store's sub-store type.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Outset;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class StoreItemsScroll : WidgetBase
{
    /// <summary>
    /// Unity stores enum fields by value, so reordering these values changes which category
    /// existing scroll instances show.
    /// </summary>
    public enum ScrollType
    {
        Weapon,
        SubWeapon,
        Aide,
        Skin,
        Consumale,
        discount
    }

    public ScrollType scrollType;
    public ScrollRect scrollRect;
    public RectTransform content;
    public GridLayoutGroup contentGrid;
    public GameObject itemPrefab;

    public bool curSelect;

    /// <summary>
    /// Pairs of goods id and widget, kept in display order so that RemoveItem can find a tile by
    /// goods id.
    /// </summary>
    private List<KeyValuePair<int, WidgetBase>> _scrollItems = new List<KeyValuePair<int, WidgetBase>>();

    private void OnEnable()
    {
        AttachEvent();
        // Stops inertia and snaps the content back to the start whenever the list is shown again.
        if (content != null)
        {
            scrollRect.StopMovement();
            content.anchoredPosition = Vector3.zero;
        }
    }

    private void OnDisable()
    {
        DetachEvent();
    }

    private void OnDestroy()
    {
        DetachEvent();
    }

    private void Update()
    {

    }

    public override void Init(params object[] options)
    {
        _isDirty = true;
    }

    /// <summary>
    /// Only sets the dirty flag, so repeated calls before the next refresh add no extra work.
    /// </summary>
    public override void Refresh(params object[] options)
    {
        _isDirty = true;
    }

    private SubStoreType GetSubStoreType(ScrollType sType)
    {
        // Every ScrollType value has its own case; the default branch keeps Weapon.
        var type = SubStoreType.Weapon;
        switch (sType)
        {
            case ScrollType.Weapon:
                type = SubStoreType.Weapon;
                break;
            case ScrollType.Aide:
                type = SubStoreType.Aide;
                break;
            case ScrollType.Skin:
                type = SubStoreType.Skin;
                break;
            case ScrollType.Consumale:
                type = SubStoreType.Consumable;
                break;
            case ScrollType.SubWeapon:
                type = SubStoreType.SubWeapon;
                break;
            case ScrollType.discount:
                type = SubStoreType.Discount;
                break;
                
            default:
                break;
        }
        return type;
    }

    private void AddItems(List<int[]> goodsList)
    {
        for (var i = 0; i < goodsList.Count; i++)
        {
            var poProp = DAO<PurchaseItem>.GetById(goodsList[i][0]);
            // The first entry is initialized with true as its third argument and the rest with
            // false; the cap filter is the same for both.
            if (i == 0)
            {
                // An entry is shown while its bought count is below the limit, or when the limit
                // is 0 (uncapped). For example, limit 3 with 3 bought is skipped, while limit 3
                // with 2 bought is shown.
                if (poProp.limit > goodsList[i][1] || poProp.limit == 0)
                {
                    var itemGo = GameObject.Instantiate(itemPrefab);
                    itemGo.transform.SetParent(content, false);
                    var scrollItem = itemGo.GetComponent<WidgetBase>();
                    scrollItem.Init(goodsList[i][0], goodsList[i][1], true);
                    KeyValuePair<int, WidgetBase> pair = new KeyValuePair<int, WidgetBase>(goodsList[i][0], scrollItem);
                    _scrollItems.Add(pair);
                }
            }
            else
            {
               if (poProp.limit > goodsList[i][1] || poProp.limit == 0)
                {
                    var itemGo = GameObject.Instantiate(itemPrefab);
                    itemGo.transform.SetParent(content, false);
                    var scrollItem = itemGo.GetComponent<WidgetBase>();
                    scrollItem.Init(goodsList[i][0], goodsList[i][1], false);
                    KeyValuePair<int, WidgetBase> pair = new KeyValuePair<int, WidgetBase>(goodsList[i][0], scrollItem);
                    _scrollItems.Add(pair);
                } 
            }

            // Single row: padding.left plus one cell and spacing per kept widget. With padding 10,
            // cell 200, spacing 20 and 4 widgets, the width is 890. It is recomputed inside the
            // loop, so the last value matches the final count.
            var width = contentGrid.padding.left + (contentGrid.cellSize.x + contentGrid.spacing.x)* _scrollItems.Count;
            content.sizeDelta = new Vector2(width, content.sizeDelta.y);
        }
    }


    private void AddDiscountItems(List<int[]> goodsList)
    {
        for (var i = 0; i < goodsList.Count; i++)
        {
            var poProp = DAO<PurchaseItem>.GetById(goodsList[i][0]);

            // Only discounted goods, whose discount is not 0, are considered.
            if (poProp.discount != 0)
            {
                // Here a limit of 0 is not read as uncapped. With a non-negative bought count,
                // such an entry fails this test and is skipped.
                if ( poProp.limit > goodsList[i][1])
                {
                    var itemGo = GameObject.Instantiate(itemPrefab);
                    itemGo.transform.SetParent(content, false);
                    var scrollItem = itemGo.GetComponent<WidgetBase>();
                    scrollItem.Init(goodsList[i][0], goodsList[i][1]);
                    KeyValuePair<int, WidgetBase> pair = new KeyValuePair<int, WidgetBase>(goodsList[i][0], scrollItem);
                    _scrollItems.Add(pair);
                }
            
            }
        }

        var width = contentGrid.padding.left + (contentGrid.cellSize.x + contentGrid.spacing.x) * _scrollItems.Count;
        content.sizeDelta = new Vector2(width, content.sizeDelta.y);
    }

    private void RemoveItem(int goodsId)
    {
        for (int i = _scrollItems.Count - 1; i >= 0; i--)
        {
            if (_scrollItems[i].Key == goodsId)
            {
                Destroy(_scrollItems[i].Value.gameObject);
                _scrollItems.RemoveAt(i);
                break;
            }
        }
        // Resized after removal, so the scroll extent shrinks by one cell plus spacing.
        var width = contentGrid.padding.left + (contentGrid.cellSize.x + contentGrid.spacing.x) * _scrollItems.Count;
        content.sizeDelta = new Vector2(width, content.sizeDelta.y);
    }

    public void RefreshUI()
    {
    }

    public void RefreshWeaponTableView()
    {

    }

    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, OnItemSoldOut);
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, OnItemSoldOut);
    }

    /// <summary>
    /// options[0] is the sold-out goods id. An id not in this list only recomputes the same width.
    /// </summary>
    private object[] OnItemSoldOut(bool hasCallback, object[] options)
    {
        var goodsId = (int)options[0];
        RemoveItem(goodsId);
        return null;
    }
}
