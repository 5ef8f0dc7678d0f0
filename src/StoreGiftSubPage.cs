/*
 * Lists the mall's gift packs in a horizontally scrolling grid. Init only marks the page dirty.
 * The next LateUpdate clears the tiles and requests the gift goods list, and the reply creates one
 * StoreGiftItem per entry. The same reload repeats every 60 seconds of frame time, and a sold-out
 * broadcast removes the matching tile.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Outset;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class StoreGiftSubPage : WidgetBase
{
    public ScrollRect scrollRect;
    public RectTransform content;
    public GridLayoutGroup contentGrid;
    public GameObject itemPrefab;

    private List<KeyValuePair<int, StoreGiftItem>> _giftItems = new List<KeyValuePair<int, StoreGiftItem>>();

    /// <summary>
    /// Seconds between automatic reloads. _elapse accumulates Time.deltaTime toward this value.
    /// </summary>
    private float _autoRefreshDuration = 60;
    private float _elapse = 0;

    private void OnEnable()
    {
        AttachEvent();
        // Stops scroll inertia and resets the position each time the page is enabled, so it
        // reopens at the start.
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

    private void LateUpdate()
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

    public override void Init(params object[] options)
    {
        _isDirty = true;
    }

    private void RefreshData()
    {
        // Tiles are cleared before the request is sent, so the list stays empty until the reply
        // arrives. A failed request leaves it empty.
        ClearItems();
        FrameWork.Singleton<StoreManager>.Instance.ReqShopGoodsList(StoreType.Mall, SubStoreType.Gift, (goodsList) =>
        {
            AddItems(goodsList);
        }, (errorCode, message) =>
        {
        });
    }

    private void RefreshUI()
    {
 
    }

    private void AddItems(List<int[]> goodsList)
    {
        for (var i = 0; i < goodsList.Count; i++)
        {
            var itemGo = GameObject.Instantiate(itemPrefab);
            itemGo.transform.SetParent(content, false);
            var giftItem = itemGo.GetComponent<StoreGiftItem>();
            // Each entry is {goods id, bought count}, passed straight to the tile's Init.
            giftItem.Init(goodsList[i][0], goodsList[i][1]);
            Debug.Log("Gift ID = " + goodsList[i][0]);
            KeyValuePair<int, StoreGiftItem> pair = new KeyValuePair<int, StoreGiftItem>(goodsList[i][0], giftItem);
            _giftItems.Add(pair);
        }
        // The width assumes two rows, so columns = (count+1)/2 with integer division. For example,
        // padding 10, cell 200, spacing 20 and 5 items give 10 + 220*3 = 670.
        var width = contentGrid.padding.left + (contentGrid.cellSize.x + contentGrid.spacing.x) * ((_giftItems.Count+1)/2);
        content.sizeDelta = new Vector2(width, content.sizeDelta.y);
    }

    private void RemoveItem(int goodsId)
    {
        // Scans from the end and removes only the first match it finds.
        for (int i = _giftItems.Count - 1; i >= 0; i--)
        {
            if (_giftItems[i].Key == goodsId)
            {
                Destroy(_giftItems[i].Value.gameObject);
                _giftItems.RemoveAt(i);
                break;
            }
        }
    }

    private void ClearItems()
    {
        for (int i = _giftItems.Count - 1; i >= 0; i--)
        {
            Destroy(_giftItems[i].Value.gameObject);
        }
        _giftItems.Clear();
    }

    private void AutoRefresh()
    {
        _elapse += Time.deltaTime;
        // The test is strictly greater, so a reload happens on the first frame after 60 seconds
        // and the timer then restarts from 0.
        if (_elapse > _autoRefreshDuration)
        {
            _elapse = 0;
            RefreshData();
            RefreshUI();
        }
    }

    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, OnGiftItemSoldOut);
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, OnGiftItemSoldOut);
    }

    private object[] OnGiftItemSoldOut(bool hasCallback, object[] options)
    {
        var goodsId = (int)options[0];
        RemoveItem(goodsId);
        return null;
    }
}
