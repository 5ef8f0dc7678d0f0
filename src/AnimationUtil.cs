/*
 * Exposes a public method that plays the win-page star UI sound once.
 */
using UnityEngine;
using FrameWork;


public class AnimationUtil : MonoBehaviour
{
		public void OnWinPageStarStart ()
		{
				Singleton<UIAudioManager>.Instance.PlayEffect (UIAudioDefs.UI_WinPage_Star, 1.0f, false);
		}
}
