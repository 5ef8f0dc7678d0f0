using System.Collections;
using UnityEngine;
using Outset;

/// <summary>
/// Effects on the player's soldier: the reborn pose and the blinking while invincible.
/// </summary>
public class PlayerEffect
{
    // Seconds between two blinks.
    private const float BlinkInterval = 0.15f;

    private AIAgent _owner;

    public void Init(AIAgent owner)
    {
        _owner = owner;
    }

    public void PlayReborn()
    {
        if (_owner.AniAgent != null)
        {
            _owner.AniAgent.CrossFade("Base.Born.Default", 0.1f);
        }
    }

    /// <summary>
    /// Blinks the model for as long as the soldier stays invincible.
    /// </summary>
    public void PlayInvisible()
    {
        _owner.StartCoroutine(Blink());
    }

    private IEnumerator Blink()
    {
        // Waits a frame so the invincibility set after this call is in place.
        yield return null;
        Renderer[] renderers = _owner.GetComponentsInChildren<Renderer>();
        bool visible = true;
        while (_owner.AcOwner != null && _owner.AcOwner.IsInvincible)
        {
            visible = !visible;
            SetVisible(renderers, visible);
            yield return new WaitForSeconds(BlinkInterval);
        }
        SetVisible(renderers, true);
    }

    private static void SetVisible(Renderer[] renderers, bool visible)
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = visible;
        }
    }
}
