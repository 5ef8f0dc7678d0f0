/*
 * Holds the overlay's per-step mask objects and switches between them for the tutorial phases; it
 * can also raise TutorialButtonEvent itself.
 */
using SDK;
using UnityEngine;

public class TutorialExcute : MonoBehaviour
{
    public GameObject[] TutorialStep;

    public GameObject IOSBang;

    public GameObject[] jiantou;

    public void ShowMask(int index)
    {
        // An index at or past the array length is ignored, leaving the current mask showing; with
        // three masks, ShowMask(1) shows only the second and ShowMask(3) changes nothing.
        if (index < this.TutorialStep.Length)
        {
            for (int i = 0; i < this.TutorialStep.Length; i++)
            {
                this.TutorialStep[i].SetActive(false);
            }
            this.TutorialStep[index].SetActive(true);
        }
    }

    /// <summary>
    /// Raises the same event and analytics log as a TutorialEvent tap, for UI that calls this
    /// method directly.
    /// </summary>
    public void NextStep()
    {
        EventDispatcher.SendEvent(TutorialEventType.TutorialButtonEvent.ToString(), new object[0]);
        SniperSDKMgr.GetInstance().UmengManager.TutorialCheck(GlobalMiscData.TutorialPhase.ToString() + "-" + TutorialManager.UIInstance.Phases.TutorialStep);
    }

    public void HideMask()
    {
        for (int i = 0; i < this.TutorialStep.Length; i++)
        {
            this.TutorialStep[i].SetActive(false);
        }
    }
}
