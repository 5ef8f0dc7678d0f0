/*
 * Holds line-drawing settings and a helper that destroys every child under a RectTransform.
 */
using UnityEngine;
using DG.Tweening;

public class DrawLineUtil:MonoBehaviour
{
	public float height=0;
	public GameObject linePrefab;
	int current=0;
	RectTransform currentRt;
	private void DestoryAllChild(RectTransform tf)
	{
		for (int i = 0; i < tf.childCount; i++)
		{
			GameObject.Destroy(tf.GetChild(i).gameObject);
		}
		// Destroy only takes effect at the end of the frame, so DetachChildren is what brings
		// childCount to 0 immediately.
		tf.DetachChildren();
	}
}
