using UnityEngine;

/// <summary>
/// The boss's charged ball: thrown like a grenade, or shot down (KillSelf) before it lands.
/// </summary>
public class BallController : GrenadeController
{
    /// <summary>
    /// Removes the ball without a blast.
    /// </summary>
    public void KillSelf()
    {
        _isActive = false;
        if (_rangDrawer != null)
        {
            Destroy(_rangDrawer);
        }
        Destroy(gameObject);
    }
}
