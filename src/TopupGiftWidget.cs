/*
 * Opens TopupGiftPopPage on click and fades its CanvasGroup with coroutines that step alpha by
 * frame time, so a full fade lasts about _time (0.4) seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;
using System.Collections;
using System.Collections.Generic;

public class TopupGiftWidget : MonoBehaviour
{
    public Image imgBg;
    public Label lbText;

    public CanvasGroup group;
    private float _time = 0.4f;
    public void OnClickGo()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("TopupGiftPopPage");
    }

    public void FadeIn()
    {
        // FadeIn resets alpha to 0 first, while FadeOut starts from the current alpha; running
        // both at once makes them cancel each other out.
        group.alpha = 0;
        StartCoroutine(FadeInAni());
    }
    public void FadeOut()
    {
        StartCoroutine(FadeOutAni());
    }

    IEnumerator FadeInAni()
    {
        while(group.alpha < 1)
        {
            group.alpha += Time.deltaTime / _time;
            yield return null;
        }
    }

    IEnumerator FadeOutAni()
    {
        while (group.alpha > 0)
        {
            group.alpha -= Time.deltaTime / _time;
            yield return null;
        }
    }
}
