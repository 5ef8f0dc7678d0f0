using UnityEngine;
using Outset;

/// <summary>
/// Sniper rifle: the base gun plus a laser sight for bots, and the heartbeat system's hold on the
/// reload time and on the scope's sway.
/// </summary>
public class Weapon_Snipe : HWeaponBase
{
    // Laser sight shown while a bot aims.
    public GameObject laserRay;

    private float _baseReloadTime;

    public override void InitWeaponData(WeaponInfo info, int level = 0, WeaponData data = null)
    {
        base.InitWeaponData(info, level, data);
        _baseReloadTime = _reloadTime;
    }

    public void setLaserRayVisible(bool visible)
    {
        if (laserRay != null)
        {
            laserRay.SetActive(visible);
        }
    }

    /// <summary>
    /// A calmer heartbeat reloads faster: the reload time becomes factor times the gun's own.
    /// </summary>
    public void HbResertReloadTime(float factor)
    {
        _reloadTime = _baseReloadTime * factor;
    }

    /// <summary>
    /// The scope sways while the heartbeat has a pulse effect, and holds still without one.
    /// </summary>
    public void HbResretWaggle(PulseEffect effect)
    {
        if (PVECameraController.Instance != null)
        {
            PVECameraController.Instance.isBeWaggle = effect != null;
        }
    }
}
