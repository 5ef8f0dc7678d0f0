/*
 * Does the same mask switching as TutorialExcute.ShowMask, over InTutorialStep; indices at or past
 * the length are ignored, and there is no hide method.
 */
using UnityEngine;

public class TutorialSubExcute : MonoBehaviour
{
    public GameObject[] InTutorialStep;

    public void ShowMask(int index)
    {
        if (index < this.InTutorialStep.Length)
        {
            for (int i = 0; i < this.InTutorialStep.Length; i++)
            {
                this.InTutorialStep[i].SetActive(false);
            }
            this.InTutorialStep[index].SetActive(true);
        }
    }
}
