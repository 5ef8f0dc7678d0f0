/*
 * A variant of TutorialEvent for a Button that raises TutorialButtonEvent once, but only when the
 * local player's master weapon is not reloading. A tap during a reload leaves the flag set, so a
 * later tap can still fire.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class TutorialEventBt : TutorialEvent
{
    private bool isNoDoubleClick = true;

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
        if (this.isNoDoubleClick && !ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon.IsReloading)
        {
            this.isNoDoubleClick = false;
            EventDispatcher.SendEvent(TutorialEventType.TutorialButtonEvent.ToString(), new object[0]);
            Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@" + GlobalMiscData.TutorialPhase + "!!!!!!!!!!!!!!!!!!!" + TutorialManager.UIInstance.Phases.TutorialStep);
        }
    }
}
