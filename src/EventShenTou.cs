/*
 * Forwards pointer down, up and click events from this UI object to a Button lying under it, so
 * the object can sit on top without blocking that Button. Each handler calls PassEvent, which
 * raycasts all UI at the pointer, skips the object the pointer currently hits, and runs the event
 * on the first other hit that has a Button. The last pointer-down data is kept so that disabling
 * the component sends a matching pointer-up.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EventShenTou : MonoBehaviour, IPointerClickHandler,IPointerDownHandler,IPointerUpHandler {
    private PointerEventData Data;
    public void OnPointerDown(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerDownHandler);
        Data = eventData;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Data is null until a press has happened, and EventSystem.current can be gone during
        // shutdown; in either case nothing is sent.
        if (eventData != null && EventSystem.current != null) {
            PassEvent(eventData, ExecuteEvents.pointerUpHandler,true);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {

        // 穿透 Click 事件
        PassEvent(eventData, ExecuteEvents.pointerClickHandler);
    }

    void OnDisable() {
        OnPointerUp(Data);
    }

    public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function,bool b=false)
        where T : IEventSystemHandler
    {
        List<RaycastResult> results = new List<RaycastResult>();
        // 计算哪些UI被击中
        EventSystem.current.RaycastAll(data, results);
        GameObject go= data.pointerCurrentRaycast.gameObject;
        for (int i = 0; i < results.Count; i++)
        {
            if (go != results[i].gameObject)
            {
                var btn = results[i].gameObject.GetComponent<Button>();
                if (btn != null)
                {                    
                    ExecuteEvents.Execute(results[i].gameObject, data, function);
                    break;
                }
            }
        }
    }
}
