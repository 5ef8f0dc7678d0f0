/*
 * Hosts the store's item tabs and shows one StoreItemsScroll at a time. Init resets and hides
 * every scroll and picks a starting tab; the next LateUpdate then shows and refreshes the current
 * one. A tab click hides the old scroll, records the new tab, broadcasts the change and shows the
 * new scroll.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class StoreItemsSubPage : WidgetBase
{
    /// <summary>
    /// These values double as indices into itemsScrolls, so the array must be ordered Weapon, Aide,
    /// Skin, Consumable. None (-1) is never a valid index.
    /// </summary>
    public enum WidgetBtnTag
    {
        None = -1,
        Weapon,
        Aide,
        Skin,
        Consumable
    }

    public Sprite firstBtnSpriteNormal;
    public Sprite firstBtnSpriteLight;
    public Sprite otherBtnSpriteNormal;
    public Sprite otherBtnSpriteLight;

    public Image[] subBtnImgs;
    public Image[] frame;

    public StoreItemsScroll[] itemsScrolls;

    private WidgetBtnTag _curBtnTag;
    private WidgetBtnTag _preBtnTag = WidgetBtnTag.None;

    private void LateUpdate()
    {
        if (_isDirty)
        {
            Log.D("LateUpdate >> isDirty");
            _isDirty = false;
            RefreshUI();
        }
    }

    public override void Init(params System.Object[] options)
    {
        _preBtnTag = _curBtnTag;
        // With no options, or a null first option, the page starts on the Weapon tab.
        if (options.Length == 0 || options[0] == null)
        {
            _curBtnTag = WidgetBtnTag.Weapon;
        }
        else
        {
            _curBtnTag = (WidgetBtnTag)options[0];
        }
        for (int i = 0; i < itemsScrolls.Length; i++)
        {
            itemsScrolls[i].Init();
            itemsScrolls[i].gameObject.SetActive(false);
        }
        _isDirty = true;
    }

    public void SubWidgetBtnClicked(int tag)
    {
        // Clicking the current tab does nothing, so its scroll is not refreshed again.
        if (tag == (int)_curBtnTag)
        {
            return;
        }
        
        // Hide the previous tab's scroll before switching.
        itemsScrolls[(int)_curBtnTag].gameObject.SetActive(false);

        _preBtnTag = _curBtnTag;
        _curBtnTag = (WidgetBtnTag)tag;

        EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_SubPageParamChanged, _curBtnTag);
        
        RefreshUI();

    }

    private void RefreshUI()
    {
        var curScrollItem = itemsScrolls[(int)_curBtnTag];
        curScrollItem.gameObject.SetActive(true);
        // Refresh on the scroll only marks it dirty.
        curScrollItem.Refresh();
    }
}
