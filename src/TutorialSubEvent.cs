/*
 * A one-shot Button trigger like TutorialEvent, but it raises SubTutorialButtonEvent, which the
 * TutorialButtonEvent handlers in these phases do not receive, and it sends no analytics log.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialSubEvent : TutorialEvent
{
    private bool isSubNoDoubleClick = true;

    private void Start()
    {
        Button button = base.GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnClick));
        }
    }

    private void OnClick()
    {
        if (this.isSubNoDoubleClick)
        {
            this.isSubNoDoubleClick = false;
            EventDispatcher.SendEvent(TutorialEventType.SubTutorialButtonEvent.ToString(), new object[0]);
        }
    }
}
