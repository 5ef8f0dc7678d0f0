using UnityEngine;

/// <summary>
/// Screen overlays when the player is hit by a melee monster: claw scratches or a jet splash,
/// each shown for a moment.
/// </summary>
public class PlayerBeHitShow : MonoBehaviour
{
    public GameObject claw;
    public GameObject jet;
    public float showTime = 1f;

    public void clawHit()
    {
        Show(claw);
    }

    public void JetHit()
    {
        Show(jet);
    }

    private void Show(GameObject overlay)
    {
        if (overlay == null)
        {
            return;
        }
        overlay.SetActive(true);
        CancelInvoke("HideAll");
        Invoke("HideAll", showTime);
    }

    public void HideAll()
    {
        if (claw != null)
        {
            claw.SetActive(false);
        }
        if (jet != null)
        {
            jet.SetActive(false);
        }
    }
}
