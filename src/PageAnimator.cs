/*
 * Fades a popup in each time it is shown: the background images drop to transparent and fade to
 * 0.95 over time seconds. Once the first background finishes, every other child image and text
 * fades to full opacity. OnEnable replays this after the first Start, and getimage keeps the
 * backgrounds out of that second fade.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
/// <summary>
/// 界面弹出加动效
/// </summary>
public class PageAnimator : MonoBehaviour
{
	public Image[] bg;			//背景图片
	Image[] infoicon;			//内部字体图片
	Text[] infotext;			//内部文字
	/// <summary>
	/// Set only at the end of Start, so the first OnEnable, which runs before Start, does not run
	/// the sequence twice.
	/// </summary>
	bool b;
	float time = 0.5f;
	void Start ()
	{
		for (int i = 0; i < bg.Length; i++) {
			bg [i].DOFade (0, 0);
		}
		infoicon = transform.GetComponentsInChildren<Image> ();
		infotext = transform.GetComponentsInChildren<Text> ();
		for (int i = 0; i < infoicon.Length; i++) {
			// Images with these two names keep their alpha at the start, though they are still
			// faded to 1 afterwards.
			if (infoicon [i].name != "dikuang2" && infoicon [i].name != "dikuang1") {
				Color c = infoicon [i].color;
				c.a = 0;
				infoicon [i].color = c;
			}

		}
		for (int i = 0; i < infotext.Length; i++) {
			Color c = infotext [i].color;
			c.a = 0;
			infotext [i].color = c;
		}
			
		for (int i = 0; i < bg.Length; i++) {
			if (i == 0) {
				bg [i].DOFade (0.95f, time).OnComplete (() => {
					infoicon=getimage(infoicon,bg);
					for (int j=0;j<infoicon.Length;j++)
					{
						infoicon[j].DOFade(1,time);
					}
					for (int j=0;j<infotext.Length;j++)
					{
						infotext[j].DOFade(1,time);
					}
				});
			} else {
				bg [i].DOFade (0.95f, time);
			}
		}
		b = true;
	}

	void OnEnable ()
	{
		if (b) {
			Start ();
		}
	}
	/// <summary>
	/// 把数组1中的特定图片去除
	/// </summary>
	/// <returns>The image.</returns>
	/// <param name="values">Values.</param>
	/// <param name="value2">Value2.</param>
	public Image[] getimage (Image[] values, Image[] value2)
	{
		// Example: values [A, B, C] and value2 [B] give [A, C]; every copy of a shared image is
		// removed.
		List<Image> imgs = new List<Image> ();
		List<Image> imgs2 = new List<Image> ();
		List<Image> imgs3 = new List<Image> ();

		for (int i = 0; i < values.Length; i++) {
			imgs.Add (values [i]);
		}
		for (int i = 0; i < value2.Length; i++) {
			imgs2.Add (value2 [i]);
		}
		for (int i = 0; i < imgs.Count; i++) {
			for (int j = 0; j < imgs2.Count; j++) {
				if (imgs [i] == imgs2 [j]) {
					imgs3.Add (imgs [i]);
				}	
			}
		}
		for (int i = 0; i < imgs3.Count; i++) {	
			imgs.Remove (imgs3 [i]);
		}
		return imgs.ToArray ();
	}

	void Update ()
	{
	}
}
