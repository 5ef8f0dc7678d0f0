using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A teammate's entry on the battle HUD: health bar, and a kill mark with the killer's tag.
/// </summary>
public class TeamUnit : MonoBehaviour
{
    public Image hpBar;
    public Text killTag;
    public GameObject deadMark;

    public void SetHpPercent(float percent)
    {
        if (hpBar != null)
        {
            hpBar.fillAmount = Mathf.Clamp01(percent);
        }
    }

    // The teammate died.
    public void OnKill()
    {
        SetHpPercent(0f);
        if (deadMark != null)
        {
            deadMark.SetActive(true);
        }
    }

    // The teammate made a kill; the tag names it.
    public void Kill(string tag)
    {
        if (killTag != null)
        {
            killTag.text = tag;
            killTag.gameObject.SetActive(true);
        }
    }
}
