/*
 * Rotating banner carousel on a ScrollRect. Every 10 seconds Update advances CurShow, and
 * ChangeShowIcon fades the matching IconObj in, fades the rest out and tints the matching Icon.
 * Pointer down pauses the timer and records the start x; a drag beyond 30 pixels marks a
 * direction, which pointer up turns into a step back or forward with wraparound, resetting the
 * timer. The jieriobj entry is removed from the rotation at start when item 104024 is already
 * stored, or when a purchase event for that id arrives.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrBarCtrl : MonoBehaviour ,IPointerUpHandler,IPointerDownHandler,IPointerClickHandler,IDragHandler,IDropHandler
{
    ScrollRect sr;
    public List<GameObject> IconObj = new List<GameObject>();
    public List<Image> Icon = new List<Image>();
    public Color color;
    /// <summary>
    /// Index into IconObj of the shown entry; it starts at 1, so the second entry is displayed
    /// first.
    /// </summary>
    private int CurShow = 1;
    /// <summary>
    /// Seconds left before the next automatic advance; Update and drag steps reset it to 10.
    /// </summary>
    private float WaiteTime = 10;
    private bool IsCanUpdata = true;
    private bool IsCanClick = true;

    public GameObject obj;
    public GameObject jieriobj;
    public CanvasGroup group;
    public CanvasGroup groupWeapon;
    private float value;
    private bool IsChangeWeapon;
    /// <summary>
    /// Drag direction from OnDrag: 1 after moving left past 30 px, 2 after moving right past 30 px,
    /// 0 otherwise.
    /// </summary>
    private  int cv;
    // Start is called before the first frame update
    void Start()
    {
        sr = gameObject.GetComponent<ScrollRect>();
        sr.onValueChanged.AddListener(onValueChanged);
        ChangeShowIcon();
        EventDispatcher.RegEvent(UIEventKeyDef.UI_BUY_WEAPON_SUCCESS,OnBuyWeaponSuccess);
        if(FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(104024)!=null)
        {
            Close(jieriobj);
        }
    }

    object[] OnBuyWeaponSuccess(bool hascallback,object[]options)
    {
        // options[0] is cast with no type check, so the event has to carry a PurchaseItem first.
        var item = (Outset.PurchaseItem)options[0];
        if(item != null && item.id == 104024)
        {
            Close(jieriobj);
        }
        return null;
    }


    void onValueChanged(Vector2 arg0)
    {
    }

    private void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_BUY_WEAPON_SUCCESS,OnBuyWeaponSuccess);
    }

    // Update is called once per frame
    void Update()
    {
        if (IsCanUpdata == false) { return; }
        WaiteTime -= Time.deltaTime;
        if(WaiteTime <= 0)
        {
            WaiteTime = 10;
            // ChangeShowIcon runs before the increment, so each tick shows the CurShow set by the
            // previous tick; from the start value 1, the first tick shows entry 1 again.
            ChangeShowIcon();
            CurShow++;
            // Wraps after the last entry, e.g. with 3 entries CurShow goes 1, 2, 0.
            if(CurShow > IconObj.Count - 1)
            {
                CurShow = 0;
            }
        }
    }

   public void ChangeShowIcon()
    {
        // Icon is indexed with the same i, so it needs at least as many entries as IconObj.
        for (int i = 0; i < IconObj.Count; i++)
        {
            if(i == CurShow)
            {
                IconObj[i].GetComponent<CanvasGroup>().DOFade(1, 0.5f);
                Icon[i].color = color;
            }
            else
            {
                IconObj[i].GetComponent<CanvasGroup>().DOFade(0, 0.5f);
                Icon[i].color = Color.white;
            }
        }
    }

    /// <summary>
    /// Ignores an entry that is not in the rotation, hides every Icon and restarts the rotation
    /// from 0.
    /// </summary>
    public void Close(GameObject obj)
    {
        if (IconObj.Contains(obj) == true)
        {
            IconObj.Remove(obj);
        }
        for (int i = 0; i < Icon.Count; i++)
        {                   
            Icon[i].gameObject.SetActive(false);
        }
        CurShow = 0;
        ChangeShowIcon();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // cv 2 (finger moved right) steps back and cv 1 steps forward, both wrapping; with 3
        // entries, a step back from 0 gives 2.
        if (cv == 2)
        {
            CurShow--;
            if (CurShow < 0)
            {
                CurShow = IconObj.Count - 1;
            }
            ChangeShowIcon();
            WaiteTime = 10;
        }
        if (cv == 1)
        {
            CurShow++;
            if (CurShow > IconObj.Count - 1)
            {
                CurShow = 0;
            }
            ChangeShowIcon();
            WaiteTime = 10;
        }
        cv = 0;
        // WaiteTime is exactly 10 after a step above, so the group alpha snaps to 0 or 1 around
        // 0.5 only when no step happened.
        if (WaiteTime != 10)
        {
            group.alpha = group.alpha > 0.5f ? 1 : 0;
        }
        IsCanUpdata = true;
        IsCanClick = true;
    }

    public void OnPointerDown(PointerEventData eventData)
    {

        value = eventData.position.x;
        IsCanUpdata = false;
        // A press that starts on entry 0 sets IsChangeWeapon, and OnDrag then leaves the group
        // alpha alone.
        if (CurShow == 0)
        {
            IsChangeWeapon = true;
        }
        else
        {
            IsChangeWeapon = false;
        }

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (obj.activeSelf == true && group.alpha == 0 && IsCanClick)
        {
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (IconObj.Count == 1)
        {
            return;
        }
        if (value - eventData.position.x > 30f)
        {
            cv = 1;
        }
        if (value - eventData.position.x < -30f)
        {
            cv = 2;
        }
        // time holds the absolute horizontal distance in pixels, which also drives the fade below.
        var time = Mathf.Abs(value - eventData.position.x);
        if (IsChangeWeapon == true)
        {

        }
        else
        {
            // Alpha is 1 minus distance/2000, capped at a 0.2 drop: 200 px gives 0.9, and 400 px
            // or more gives 0.8.
            group.alpha = 1 - (time / 2000f > 0.2f ? 0.2f : time / 2000f);
        }
        // Past 50 px the gesture counts as a drag, and clicks stay blocked until pointer up or
        // drop.
        if (time > 50f)
        {
            IsCanClick = false;
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        IsCanClick = true;
    }
}
