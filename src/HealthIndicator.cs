using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's health on the HUD: the bar, the number, and the red screen edge at low health.
/// </summary>
public class HealthIndicator : MonoBehaviour
{
    public Image hpBar;
    public Text hpText;

    // Shown below lowRate of the maximum.
    public GameObject lowHealthEffect;
    public float lowRate = 0.3f;

    public void OnPlayerHpChange(float curHp, int totalHp, int deltaHp)
    {
        float percent = totalHp > 0 ? Mathf.Clamp01(curHp / totalHp) : 0f;
        if (hpBar != null)
        {
            hpBar.fillAmount = percent;
        }
        if (hpText != null)
        {
            hpText.text = string.Format("{0}/{1}", (int)curHp, totalHp);
        }
        if (lowHealthEffect != null)
        {
            lowHealthEffect.SetActive(percent < lowRate && curHp > 0);
        }
    }

    public void HideAll()
    {
        if (lowHealthEffect != null)
        {
            lowHealthEffect.SetActive(false);
        }
    }
}
