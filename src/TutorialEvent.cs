/*
 * Turns a UI control into a one-shot tutorial trigger that raises TutorialButtonEvent through
 * EventDispatcher and logs the current phase and step to the analytics manager. On Start it hooks
 * whichever of Button, Slider and EventTrigger the object has. Each input kind has its own flag,
 * so each kind fires at most once per component.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TutorialEvent : MonoBehaviour
{
    /// <summary>
    /// Each flag starts true and is cleared on first use, so repeated taps, pointer-ups or slider
    /// moves raise nothing more.
    /// </summary>
    private bool isNoDoubleClick = true;

    private bool isNoDoubleFire = true;

    private bool isOnChangeSlider = true;

    private void Start()
    {
        Button button = base.GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClick));
        }
        Slider sl = base.GetComponent<Slider>();
        if (sl != null)
        {
            sl.onValueChanged.AddListener(delegate(float value)
            {
                this.OnChageValue(sl, value);
            });
        }
        EventTrigger component = base.GetComponent<EventTrigger>();
        if (component == null)
        {
            return;
        }
        // A pointer-up entry is added to an existing EventTrigger, and the event data is passed
        // along as the only option.
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerUp;
        entry.callback.AddListener(new UnityEngine.Events.UnityAction<BaseEventData>(this.OnClick));
        component.triggers.Add(entry);
    }

    private void OnClick()
    {
        if (this.isNoDoubleClick)
        {
            this.isNoDoubleClick = false;
            EventDispatcher.SendEvent(TutorialEventType.TutorialButtonEvent.ToString(), new object[0]);
            // The analytics key is the phase name, a dash and the value of Phases.TutorialStep.
            SDK.SniperSDKMgr.GetInstance().UmengManager.TutorialCheck(GlobalMiscData.TutorialPhase.ToString() + "-" + TutorialManager.UIInstance.Phases.TutorialStep);
        }
    }

    private void OnClick(BaseEventData arg0)
    {
        if (this.isNoDoubleFire)
        {
            this.isNoDoubleFire = false;
            EventDispatcher.SendEvent(TutorialEventType.TutorialButtonEvent.ToString(), new object[]
            {
                arg0
            });
            SDK.SniperSDKMgr.GetInstance().UmengManager.TutorialCheck(GlobalMiscData.TutorialPhase.ToString() + "-" + TutorialManager.UIInstance.Phases.TutorialStep);
        }
    }

    private void OnChageValue(Slider sl, float a)
    {
        if (GlobalMiscData.TutorialPhase == TutorialPhase.TutorialShoot)
        {
            // In the shoot phase the slider must pass 0.9: for example, 0.95 disables the slider
            // and fires once, while 0.5 does nothing.
            if (a > 0.9f)
            {
                sl.enabled = false;
            }
            if (a > 0.9f && this.isOnChangeSlider)
            {
                this.isOnChangeSlider = false;
                EventDispatcher.SendEvent(TutorialEventType.TutorialButtonEvent.ToString(), new object[0]);
                SDK.SniperSDKMgr.GetInstance().UmengManager.TutorialCheck(GlobalMiscData.TutorialPhase.ToString() + "-" + TutorialManager.UIInstance.Phases.TutorialStep);
            }
            return;
        }
        if (GlobalMiscData.TutorialPhase == TutorialPhase.TutorialBulletFull || GlobalMiscData.TutorialPhase == TutorialPhase.TutorialBulletFullSc || GlobalMiscData.TutorialPhase == TutorialPhase.TutorialBulletWind || GlobalMiscData.TutorialPhase == TutorialPhase.TutorialBulletWindSc)
        {
            // In the bullet-full and wind phases a move past 0.1 is enough; in any other phase,
            // slider changes are ignored.
            if (a > 0.1f)
            {
                sl.enabled = false;
            }
            if (a > 0.1f && this.isOnChangeSlider)
            {
                this.isOnChangeSlider = false;
                EventDispatcher.SendEvent(TutorialEventType.TutorialButtonEvent.ToString(), new object[0]);
                SDK.SniperSDKMgr.GetInstance().UmengManager.TutorialCheck(GlobalMiscData.TutorialPhase.ToString() + "-" + TutorialManager.UIInstance.Phases.TutorialStep);
            }
        }
    }
}
