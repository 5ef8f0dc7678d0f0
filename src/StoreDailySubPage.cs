/*
 * Lists the mall's daily-sale goods in a scrolling grid and shows how many manual refreshes remain
 * today. Init only marks the page dirty. The next LateUpdate then clears the old items, reads the
 * refresh count, requests the goods list from StoreManager and redraws the refresh labels. Each
 * returned entry becomes a StoreDailyItem stored with its goods id. The sold-out event is listened
 * for only while the page is enabled, and it destroys the matching entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Outset;

public class StoreDailySubPage : WidgetBase
{
    public Label autoRefreshTip;
    public Label refreshTimesTip;
    public GameObject refreshInfoObj;
    public GameObject freeTipObj;
    public GameObject priceObj;
    public Image priceIcon;
    public Label price;

    [Header("----- Daily Goods Scroll -----")]
    public ScrollRect scrollRect;
    public RectTransform content;
    public GridLayoutGroup contentGrid;
    public GameObject itemPrefab;

    private int _refreshTimes; // 本日已刷新次数
    private int _maxrefreshTimes = 10; // 本日最大刷新次数限制

    private List<KeyValuePair<int, StoreDailyItem>> _dailyItems = new List<KeyValuePair<int, StoreDailyItem>>();

    /// <summary>
    /// Reopening the page stops any scroll inertia and snaps the list back to its start.
    /// </summary>
    private void OnEnable()
    {
        AttachEvent();

        if (content != null)
        {
            scrollRect.StopMovement();
            content.anchoredPosition = Vector2.zero;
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
        // Several Init calls before the frame ends cause only one reload.
        if (_isDirty)
        {
            Log.D("LateUpdate >> isDirty");
            _isDirty = false;
            RefreshData();
            RefreshUI();
        }
    }

    public override void Init(params object[] options)
    {
        // just mark
        _isDirty = true;
    }

    private void RefreshData()
    {
        // 界面重建时先清除任何item
        ClearItems();
        UpdateRefreshTimes();
        // Requests the DailySale list of the Mall store; each entry is an int array holding the
        // goods id and then the bought count. Errors are ignored, so the list stays empty.
        StoreManager.Instance.ReqShopGoodsList(StoreType.Mall, SubStoreType.DailySale,
            (List<int[]> goodsList) =>
            {
                // The count is read again here so that it matches the state after the list
                // arrives.
                UpdateRefreshTimes();
                AddItems(goodsList);
            },
            (int ec, string em) =>
            {
            }
        );
    }

    private void RefreshUI()
    {
        autoRefreshTip.Text = string.Format("{0} {1}",
            Localization.Instance.GetText("shop026"), "5:00 AM");
        // Shows refreshes left over the daily limit: with 3 used it reads "7/10".
        refreshTimesTip.Text = string.Format("{0} {1}/{2}",
            Localization.Instance.GetText("shop027"), _maxrefreshTimes - _refreshTimes, _maxrefreshTimes);
        // At the limit the whole refresh block is hidden. Otherwise the price is shown, because
        // IsFreeRefresh returns false.
        if (!IsCanRefresh())
        {
            refreshInfoObj.SetActive(false);
        }
        else
        {
            var isFreeRefresh = IsFreeRefresh();
            freeTipObj.SetActive(isFreeRefresh);
            priceObj.SetActive(!isFreeRefresh);
        }
    }

    private void AddItems(List<int[]> goodsList)
    {
        for (int i = 0; i < goodsList.Count; i++)
        {
            var itemObj = Instantiate(itemPrefab) as GameObject;
            itemObj.transform.SetParent(content, false);
            StoreDailyItem widget = itemObj.GetComponent<StoreDailyItem>();
            // Passes the goods id and the bought count to the item.
            widget.Init(goodsList[i][0], goodsList[i][1]);
            KeyValuePair<int, StoreDailyItem> item = 
                new KeyValuePair<int,StoreDailyItem>(goodsList[i][0], widget);
            _dailyItems.Add(item);
        }
        // The width assumes two items per column. Integer division gives (5 + 1) / 2 = 3 columns
        // for 5 items, and each column is one cell plus spacing wide, added after the left
        // padding.
        var contentWidth = contentGrid.padding.left
            + (contentGrid.cellSize.x + contentGrid.spacing.x) * ((_dailyItems.Count + 1) / 2);
        content.sizeDelta = new Vector2(contentWidth, content.sizeDelta.y);    
    }

    private void RemoveItem(int goodsId)
    {
        // Removes at most one entry, the last one with that goods id, and destroys its object.
        for (int i = _dailyItems.Count - 1; i >= 0; i--)
        {
            if (_dailyItems[i].Key == goodsId)
            {
                GameObject.Destroy(_dailyItems[i].Value.gameObject);
                _dailyItems.RemoveAt(i);
                break;
            }
        }
    }

    private void ClearItems()
    {
        // Destroys every item object, then empties the list so later lookups find nothing.
        for (int i = _dailyItems.Count - 1; i >= 0; i--)
        {
            GameObject.Destroy(_dailyItems[i].Value.gameObject);
        }
        _dailyItems.Clear();
    }

    private void UpdateRefreshTimes()
    {
        _refreshTimes = StoreManager.Instance.GetMallDailyRefreshCount();
    }

    private bool IsCanRefresh()
    {
        // A refresh is allowed while the refreshes used stay below 10.
        return _maxrefreshTimes > _refreshTimes;
    }

    private bool IsFreeRefresh()
    {
        return false; // always false because we don't have any free refresh times
    }

    private void PopRefreshCountOut()
    {
        // Builds a one-button warning popup from localized texts and hands it to HudManager.
        SimplePopPage.Options options = new SimplePopPage.Options();
        options.title = Localization.Instance.GetText("warn001");
        options.style = SimplePopPage.Style.OneBtn;
        options.content = Localization.Instance.GetText("warn024");
        options.tipMBtn = Localization.Instance.GetText("button002");
        HudManager.Instance.PopSimplePopView(options);
    }

    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_DailyGoodsEmpty, OnDailyItemSoldOut);
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_DailyGoodsEmpty, OnDailyItemSoldOut);
    }

    private object[] OnDailyItemSoldOut(bool hasCallback, object[] options)
    {
        // options[0] is the boxed int goods id sent by StoreDailyItem.
        int goodsId = (int)options[0];
        RemoveItem(goodsId);

        return null;
    }

    private void UpdateTalkingDataOfMallRefresh()
    {
    }
}
