/*
 * Recycles equally sized cells inside a ScrollRect so that only indices in view hold live cell
 * objects. Reload reads the count from CellTotalOfTable, sizes the content, computes the
 * cross-axis alignment offset and marks the table dirty, and scrolling marks it dirty as well.
 * LateUpdate then computes the visible index range at most once per frame. RefreshVisibleCell
 * diffs that range against the previous one, parks cells that left view in the pool, and places
 * pooled or new cells for entering indices, refreshing each one through CellRefreshWithIndex.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.SocialPlatforms;
using Range = UnityEngine.SocialPlatforms.Range;


[RequireComponent(typeof(Image))]
[RequireComponent(typeof(Mask))]
[RequireComponent(typeof(ScrollRect))]
/// <summary>
/// cell 高度统一
/// </summary>
public class UITableView : MonoBehaviour {

    public ScrollRect scrollRect;
    [Tooltip("UITableView RectTransform")]
    public RectTransform rectTransform;
    public CellPadding padding;

    /// <summary>
    /// cell下只允许有唯一 UITableCell 组件
    /// </summary>
    public GameObject cellPrefab;
    public Vector2 cellSize = Vector2.zero;
    /// <summary>
    /// cell之间的间距
    /// </summary>
    public Vector2 spacing = Vector2.zero;
    /// <summary>
    /// cell所在的行或列数
    /// </summary>
    public int numPerRowOrCol = 1;
    /// <summary>
    /// Positions the block of cells across the scroll axis when that block is narrower than the
    /// content; see CalcCellAlignOffset.
    /// </summary>
    public CellAlign cellAlign = CellAlign.Center;

    /// <summary>
    /// Queried once per Reload; if it is unset, the table stays empty.
    /// </summary>
    public Func<int> CellTotalOfTable;
    /// <summary>
    /// Called for each cell that becomes visible, with its data index. It is invoked without a null
    /// check, so it must be set before cells are shown.
    /// </summary>
    public Action<UITableCell, int> CellRefreshWithIndex;

    private Range _curVisibleRange = new Range(0, 0);
    /// <summary>
    /// Range computed in the latest LateUpdate pass, compared against the current one to find
    /// entering and leaving indices.
    /// </summary>
    private Range _newVisibleRange = new Range(0, 0);

    private int _cellTotal;
    private float _cellAlignOffset; // cell 对齐起始位置的偏移量
    /// <summary>
    /// Set by Reload and by scrolling, and cleared in LateUpdate after one recalculation.
    /// </summary>
    private bool _isDirty = false;
    /// <summary>
    /// UITableCell
    /// </summary>
    private List<UITableCell> _reuseCells = new List<UITableCell>();
    /// <summary>
    /// Key of tag
    /// </summary>
    private Dictionary<int, UITableCell> _inuseCells = new Dictionary<int, UITableCell>();


    #region Public Methods
    void Start()
    {
        // Each scroll movement only flags the table; the work happens in LateUpdate.
        scrollRect.onValueChanged.AddListener(OnScrolling);
    }

    void LateUpdate()
    {
        if (_isDirty == true)
        {
            // Deferring to LateUpdate folds several scroll events in one frame into a single range
            // calculation.
            _newVisibleRange = CalcVisibleRange();

            if (_cellTotal > 0 && _newVisibleRange.count > 0)
            {
                RefreshVisibleCell();
            }

            _isDirty = false;
        }
    }

    /// <summary>
    /// 刷新列表信息
    /// </summary>
    public void Reload()
    {
        // Moves every in-use cell to the reuse pool and forgets the old ranges, so the next
        // refresh treats all visible indices as new.
        Reset();

        if (CellTotalOfTable != null)
        {
            _cellTotal = CellTotalOfTable();
        }

        // With no cells, or with zero per line (the layout math divides by this value), the
        // content simply matches the viewport.
        if (_cellTotal == 0 || numPerRowOrCol == 0)
        {
            scrollRect.content.sizeDelta = new Vector2(rectTransform.rect.width, rectTransform.rect.height);
            return;
        }

        ResetContent();
        _cellAlignOffset = CalcCellAlignOffset(scrollRect.horizontal, cellAlign);
        _isDirty = true;
    }
    #endregion // Public Methods


    #region Private Methods

    /// <summary>
    /// 重置属性
    /// </summary>
    private void Reset()
    {
        _cellTotal = 0;
        _curVisibleRange = new Range(0, 0);
        _newVisibleRange = new Range(0, 0);

        foreach (var cell in _inuseCells)
        {
            AddReuseCell(cell.Value);
        }
        _inuseCells.Clear();

    }

    /// <summary>
    /// 计算 cell 对齐方式偏移量
    /// </summary>
    /// <param name="isHolizon">如果为 false 则为垂直表格</param>
    /// <param name="ca">The ca.</param>
    private float CalcCellAlignOffset(bool isHolizon, CellAlign ca)
    {
        float align = 0;
        float cellAreaSize = 0;
        float scrollViewSize = 0;

        // Horizontal tables stack numPerRowOrCol cells vertically, so the cross-axis extent is a
        // height; vertical tables measure a width.
        if (isHolizon)
        {
            cellAreaSize = padding.Top + cellSize.y * numPerRowOrCol + spacing.y * (numPerRowOrCol - 1) + padding.Bottom;
            scrollViewSize = scrollRect.content.rect.height;
        }
        else
        {
            cellAreaSize = padding.Left + cellSize.x * numPerRowOrCol + spacing.x * (numPerRowOrCol - 1) + padding.Right;
            scrollViewSize = scrollRect.content.rect.width;
        }

        // Example: content width 500, three cells 100 wide, spacing 10 and no padding give a cell
        // area of 320; Center yields 90 and RightOrBot yields 180.
        switch (ca)
        {
            case CellAlign.LeftOrTop:
                align = 0;
                break;
            case CellAlign.RightOrBot:
                {
                    align = (scrollViewSize - cellAreaSize);
                }
                break;
            case CellAlign.Center:
                {
                    align = (scrollViewSize - cellAreaSize) / 2;
                }
                break;
        }

        // Clamped so that an oversized cell block starts at the padding instead of at a negative
        // offset.
        return Mathf.Max(align, 0);

    }

    /// <summary>
    /// 重绘
    /// </summary>
    private void ResetContent()
    {
        float w = scrollRect.content.rect.width;
        float h = scrollRect.content.rect.height;

        if (scrollRect.horizontal)
        {
            // Lines are rounded up, and each adds one cell plus one spacing. For example, 10 cells
            // at 3 per line take 4 lines, so 80-high cells with spacing 10 give 360 plus padding.
            w = Mathf.Ceil((float)_cellTotal / numPerRowOrCol) * (cellSize.x + spacing.x) + padding.Left + padding.Right;
        }
        else
        {
            h = Mathf.Ceil((float)_cellTotal / numPerRowOrCol) * (cellSize.y + spacing.y) + padding.Top + padding.Bottom;
        }

        w = Mathf.Max(w, rectTransform.rect.width);
        h = Mathf.Max(h, rectTransform.rect.height);

        scrollRect.content.sizeDelta = new Vector2(w, h);
    }

    private void RefreshVisibleCell()
    {
        if (_curVisibleRange.from == _newVisibleRange.from && _curVisibleRange.count == _newVisibleRange.count)
        {
            return;
        }

        int curFrom = _curVisibleRange.from;
        // With an empty current range, curTo is from minus one, so the first loop adds nothing and
        // every new index counts as entering.
        int curTo = _curVisibleRange.from + _curVisibleRange.count - 1;
        int newFrom = _newVisibleRange.from;
        int newTo = _newVisibleRange.from + _newVisibleRange.count - 1;

        List<int> reusableTags = new List<int>() { };
        List<int> visibleTags = new List<int>() { };

        for (int i = curFrom; i <= curTo; i++)
        {
            if (i < newFrom || i > newTo)
            {
                reusableTags.Add(i);
            }
        }

        for (int i = newFrom; i <= newTo; i++)
        {
            if (i < curFrom || i > curTo)
            {
                visibleTags.Add(i);
            }
        }

        // Leaving cells are pooled before entering ones are placed, so a scroll step reuses the
        // cells it just freed instead of instantiating new ones.
        CollectReuseCell(reusableTags);
        ShowNewVisibleCell(visibleTags);

        _curVisibleRange = _newVisibleRange;
    }

    /// <summary>
    /// 收集重用cell
    /// </summary>
    /// <param name="tags">Tags.</param>
    private void CollectReuseCell(List<int> tags)
    {
        for (int i = 0; i < tags.Count; i++)
        {
            UITableCell cell = RemoveInuseCell(tags[i]);
            if (cell != null)
            {
                AddReuseCell(cell);
            }
        }
    }

    private void ShowNewVisibleCell(List<int> tags)
    {
        for (int i = 0; i < tags.Count; i++)
        {
            UITableCell cell = RemoveReuseCell();
            if (cell == null)
            {
                cell = CreateNewCell();
            }

            AddInuseCell(tags[i], cell);
            SetCellPosition(cell, tags[i]);
            // A reused cell may have shown another index before, so the callback must repaint all
            // of its content.
            CellRefreshWithIndex(cell, tags[i]);
        }
    }

    private UITableCell CreateNewCell()
    {
        UITableCell cell = null;
        GameObject cellObj = GameObject.Instantiate(cellPrefab) as GameObject;
        cellObj.transform.SetParent(scrollRect.content, false);
        cell = cellObj.GetComponent<UITableCell>();
        cell.Init();

        RectTransform cellTransform = cellObj.GetComponent<RectTransform>();
        // A top-left anchor and pivot make anchoredPosition measure from the content's top-left
        // corner, which is why CalcCellPosition returns negative y values.
        cellTransform.anchorMin = new Vector2(0, 1);
        cellTransform.anchorMax = new Vector2(0, 1);
        cellTransform.pivot = new Vector2(0, 1);
        cellTransform.sizeDelta = new Vector2(cellSize.x, cellSize.y);


        return cell;
    }

    /// <summary>
    /// 设置 cell 的位置信息
    /// </summary>
    /// <param name="cell">Cell.</param>
    /// <param name="tag">Tag.</param>
    private void SetCellPosition(UITableCell cell, int tag)
    {
        Vector2 pos = CalcCellPosition(tag);
        RectTransform rtf = cell.gameObject.GetComponent<RectTransform>();
        rtf.anchoredPosition = pos;
    }

    /// <summary>
    /// Example for a vertical table with 3 per row, cells 100x80, spacing 10, and no padding or
    /// offset: tag 4 sits in column 4 % 3 = 1 and row ceil(5/3) - 1 = 1, giving (110, -90).
    /// Horizontal tables swap these roles.
    /// </summary>
    private Vector2 CalcCellPosition(int tag)
    {
        float indentX = 0;
        float indentY = 0;

        if (scrollRect.horizontal)
        {
            indentX = padding.Left + (Mathf.Ceil((tag + 1) / (float)numPerRowOrCol) - 1) * (cellSize.x + spacing.x);
            indentY = -(_cellAlignOffset + padding.Top + tag % numPerRowOrCol * (cellSize.y + spacing.y));   // 本地 position 要使用负数
        }
        else
        {
            indentX = _cellAlignOffset + padding.Left + tag % numPerRowOrCol * (cellSize.x + spacing.x);
            indentY = -(padding.Top + (Mathf.Ceil((tag + 1) / (float)numPerRowOrCol) - 1) * (cellSize.y + spacing.y));    // 本地 position 要使用负数
        }

        return new Vector2(indentX, indentY);
    }

    private UITableCell RemoveReuseCell()
    {
        UITableCell cell = null;
        if (_reuseCells.Count > 0)
        {
            cell = _reuseCells[0];
            _reuseCells.RemoveAt(0);
        }

        return cell;
    }

    /// <summary>
    /// 添加重用 cell ,将 cell 至于不可见位置
    /// </summary>
    /// <param name="cell">Cell.</param>
    private void AddReuseCell(UITableCell cell)
    {
        if (_reuseCells != null)
        {
            _reuseCells.Add(cell);
            // Cells stay active and are only moved to (-1000, -1000); nothing else hides them.
            cell.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1000, -1000);
        }
    }

    private UITableCell RemoveInuseCell(int tag)
    {
        UITableCell cell = null;
        if (_inuseCells != null && _inuseCells.ContainsKey(tag))
        {
            cell = _inuseCells[tag];
            _inuseCells.Remove(tag);
        }

        return cell;
    }

    private void AddInuseCell(int tag, UITableCell cell)
    {
        if (_inuseCells != null)
        {
            // Dictionary.Add throws on an existing key, so a tag must be removed before it is
            // added again; RefreshVisibleCell only adds indices outside the current range.
            _inuseCells.Add(tag, cell);
        }
    }

    /// <summary>
    /// 获取可重用的 cell ，如果没有返回空
    /// </summary>
    /// <returns>The reuse cell.</returns>
    private UITableCell GetReuseCell()
    {
        UITableCell cell = RemoveReuseCell();

        return cell;
    }

    /// <summary>
    /// Unlike CreateNewCell, this method does not parent, size or initialize a freshly instantiated
    /// cell.
    /// </summary>
    private UITableCell GetCanUseCell()
    {
        UITableCell cell = null;
        cell = GetReuseCell();
        if (cell == null)
        {

            GameObject cellObj = GameObject.Instantiate<GameObject>(cellPrefab) as GameObject;
            cell = cellObj.GetComponent<UITableCell>();
        }
        return cell;
    }

    private void OnScrolling(Vector2 scrollRate)
    {
        if (_cellTotal <= 0)
        {
            return;
        }

        _isDirty = true;
    }

    /// <summary>
    /// 计算可视的 cell 区域
    /// </summary>
    /// <returns>The visible range.</returns>
    private Range CalcVisibleRange()
    {
        if (cellSize == Vector2.zero || _cellTotal == 0)
        {
            return new Range(0, 0);
        }

        float scrollerOffset;
        float scrollerOffset1;

        int visibleMin = 0;
        int visibleMax = 0;

        if (scrollRect.horizontal)
        {
            // Content moves left as the view scrolls right, so negating its x gives the view's
            // left edge in content coordinates; scrollerOffset1 is the right edge.
            scrollerOffset = -scrollRect.content.anchoredPosition.x;
            scrollerOffset1 = scrollerOffset + rectTransform.rect.width;
            Vector2 pos;

            for (int i = 0; i < _cellTotal; i++)
            {
                pos = CalcCellPosition(i);
                // Finds the first index whose right edge passes the view's left edge; the next
                // scan starts there.
                if (pos.x + cellSize.x > scrollerOffset)
                {
                    visibleMin = i;
                    break;
                }
            }

            for (int i = visibleMin; i < _cellTotal; i++)
            {
                pos = CalcCellPosition(i);
                // Stops at the first index whose left edge is past the view's right edge; the last
                // index scanned before it becomes the end.
                if (pos.x > scrollerOffset1)
                {
                    break;
                }

                visibleMax = i;
            }
        }
        else
        {
            // Cell y values are negative, so the view's top is minus the content y, and its bottom
            // lies one viewport height lower.
            scrollerOffset = -scrollRect.content.anchoredPosition.y;
            scrollerOffset1 = scrollerOffset - rectTransform.rect.height;
            Vector2 pos;

            for (int i = 0; i < _cellTotal; i++)
            {
                pos = CalcCellPosition(i);
                if (pos.y - cellSize.y < scrollerOffset)
                {
                    visibleMin = i;
                    break;
                }
            }

            for (int i = visibleMin; i < _cellTotal; i++)
            {
                pos = CalcCellPosition(i);
                if (pos.y < scrollerOffset1)
                {
                    break;
                }

                visibleMax = i;
            }
        }

        // The scans walk indices in order, so every cell of a partly visible row is included.
        // Example: visibleMin 3 and visibleMax 8 give Range(3, 6).
        return new Range(visibleMin, visibleMax - visibleMin + 1);
    }


    #endregion // Private Methods

}
