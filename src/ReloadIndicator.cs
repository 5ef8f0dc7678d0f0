/*
 * Shows a reload countdown. SetReloadTime starts it; each frame, Update adds the elapsed time,
 * fills the progress image and prints the remaining seconds to one decimal until reloadTime is
 * reached.
 */
using UnityEngine;

using UnityEngine.UI;
public class ReloadIndicator : MonoBehaviour
{
    private Image progress;
    private Text progressText;
    float duration;
    [HideInInspector]
    public bool showReloadIndicator = false;
    private float reloadTime = 5f;
    void Awake()
    {
        progress = transform.Find("Sprite").GetComponent<Image>();
        progressText = transform.Find("Text").GetComponent<Text>();
    }

    void Update()
    {
        if (!showReloadIndicator)
            return;
        duration += Time.deltaTime;
        // On finishing, duration resets before the fill is set, so the final frame shows an empty
        // bar and the full time, such as 5.0.
        if (duration >= reloadTime)
        {
            duration = 0;
            showReloadIndicator = false;
        }
        progress.fillAmount = duration / reloadTime;
        progressText.text = string.Format("{0:0.0}",reloadTime-duration);
    }

    public void SetReloadTime(float rt,float d=0)
    {
        reloadTime = rt;
        // d lets the countdown start partway: rt 5 and d 2 shows about 3.0 seconds left.
        duration = d;
        showReloadIndicator = true;
    }
}
