/*
 * Pulses a UI element without end: the scale grows to MaxScalc times its start value and back,
 * while the Image alpha fades to Alpha and back; when the return fade completes, the cycle starts
 * again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ButtonAnimatorCtrl : MonoBehaviour {
    float curalpha;
    public float MaxScalc = 1f;
    public float _Time = 1f;
    public float Alpha = 0.5f;
    Vector3 curscalc = Vector3.zero;
    // Use this for initialization
    void Start () {
        // Start records the resting scale and alpha, which each pulse returns to.
        curscalc = transform.localScale;
        curalpha = transform.GetComponent<Image>().color.a;
        StartAni();
	}

    /// <summary>
    /// 开始流程动画
    /// </summary>
    void StartAni()
    {
        transform.DOScale(MaxScalc * curscalc, _Time).OnComplete(() =>
        {
            transform.DOScale(curscalc, _Time);
        });
        transform.GetComponent<Image>().DOFade(Alpha, _Time).OnComplete(() => { transform.GetComponent<Image>().DOFade(curalpha, _Time).OnComplete(() => { StartAni(); }); });

    }
    // Update is called once per frame
    void Update () {
		
	}
}
