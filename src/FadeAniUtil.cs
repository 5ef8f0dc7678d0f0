/*
 * Fades a CanvasGroup in or out over set times using coroutines; starting either fade stops any
 * fade in progress, so the latest call wins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class FadeAniUtil:MonoBehaviour
{
	public CanvasGroup _canvasGroup;
	public float _fadeInTime=0.4f;
	public float _fadeOutTime=0.4f;
	
	public void FadeIn()
	{
		StopAllCoroutines();
		_canvasGroup.alpha=0;
		StartCoroutine(FadeInAni());
	}
	public void FadeOut()
	{
		StopAllCoroutines();
		StartCoroutine(FadeOutAni());
	}
	private IEnumerator FadeInAni()
	{
		// Alpha rises by deltaTime/_fadeInTime each frame; at 60 fps with 0.4 s that is about
		// 0.042 per frame, roughly 24 frames.
		while(_canvasGroup.alpha<1)
		{
			
		_canvasGroup.alpha+=Time.deltaTime/_fadeInTime;
			yield return null;
		}
	}

	private IEnumerator FadeOutAni()
	{
		// Fading out starts from the current alpha, whereas FadeIn first resets alpha to 0.
		while(_canvasGroup.alpha>0)
		{
			
		_canvasGroup.alpha-=Time.deltaTime/_fadeOutTime;
			yield return null;
		}
	}
}
