/*
 * Turns drags on this object into events named by _contend. Awake replaces the EventTrigger's
 * entries with drag, end-drag and pointer-down handlers. Each drag frame sends the pointer delta,
 * and end-drag restores the sniper crosshair animation and hides the touch indicator. OnClick
 * sends the same event name with no payload, so listeners must handle both forms.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

using System.Collections.Generic;
/// <summary>
/// 点击监听
/// </summary>
public class AddListener : MonoBehaviour
{

    public string _contend;

    public Canvas canvas;
    
    private Vector2 _center;
    private bool Ismove = false;
    private Vector2 deltapos;


    void Awake()
    {

        EventTrigger trigger = GetComponent<EventTrigger>();
        // Without an EventTrigger no handlers are added and drags send nothing.
        if (trigger == null) return;

        // Assigning a new list discards any entries set up in the inspector.
        trigger.triggers = new List<EventTrigger.Entry>();

        // OnDrag事件
        EventTrigger.Entry entry_Drag = new EventTrigger.Entry();
        entry_Drag.eventID = EventTriggerType.Drag;
        entry_Drag.callback = new EventTrigger.TriggerEvent();
        UnityEngine.Events.UnityAction<BaseEventData> callback_Drag = new UnityEngine.Events.UnityAction<BaseEventData>(OnDrag);
        entry_Drag.callback.AddListener(callback_Drag);
        trigger.triggers.Add(entry_Drag);


        // OnEndDrag事件
        EventTrigger.Entry entry_PointUp = new EventTrigger.Entry();
        entry_PointUp.eventID = EventTriggerType.EndDrag;
        entry_PointUp.callback = new EventTrigger.TriggerEvent();
        UnityEngine.Events.UnityAction<BaseEventData> callback_PointUp = new UnityEngine.Events.UnityAction<BaseEventData>(OnPUP);
        entry_PointUp.callback.AddListener(callback_PointUp);
        trigger.triggers.Add(entry_PointUp);

        // onclickDown
        EventTrigger.Entry entry_onclickDown = new EventTrigger.Entry();
        entry_onclickDown.eventID = EventTriggerType.PointerDown;
        entry_onclickDown.callback = new EventTrigger.TriggerEvent();
        UnityEngine.Events.UnityAction<BaseEventData> callback_onclickdown = new UnityEngine.Events.UnityAction<BaseEventData>(OnClickDown);
        entry_onclickDown.callback.AddListener(callback_onclickdown);
        trigger.triggers.Add(entry_onclickDown);
    }
    protected void OnDrag(BaseEventData arg0)
    {
        PointerEventData pda = (PointerEventData)arg0;
        // This local hides the field of the same name. The tween runs on the local from the delta
        // to that same delta over 0.05 s, independent of time scale, so the value sent is this
        // frame's delta.
        Vector2 deltapos = pda.delta;
        Vector2 temp = pda.delta;
        DOTween.To(() => deltapos, (value) => deltapos = value, temp, 0.05f).SetUpdate(true);
        Ismove = true;
        EventDispatcher.SendEvent(_contend, deltapos);
    }
    protected void OnPUP(BaseEventData arg0)
    {
        // The animation is re-enabled only when the active crosshair is a Crosshair_Snipe with
        // _sinpeAnim set.
        if (PVEUIManager.Instance.crosshairMng.currCrosshair is Crosshair_Snipe)
        {
            if ((PVEUIManager.Instance.crosshairMng.currCrosshair as Crosshair_Snipe)._sinpeAnim != null)
                (PVEUIManager.Instance.crosshairMng.currCrosshair as Crosshair_Snipe)._sinpeAnim.enabled = true;
        }

        PVEUIManager.Instance.control.TouchIndicator.SetActive(false);
        Ismove = false;
    }
    protected void OnClickDown(BaseEventData arg0)
    {
    }

    public void OnClick()
    {
        EventDispatcher.SendEvent(_contend);
    }
}
