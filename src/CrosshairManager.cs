using UnityEngine;

/// <summary>
/// The crosshairs of the battle HUD, one child per CrosshairType: shows the one that fits the
/// weapon and stance, and passes the shot, recoil, scope and cooldown effects to it. Also shows
/// the reload ring.
/// </summary>
public class CrosshairManager : MonoBehaviour
{
    public ReloadIndicator reloadIndicator;

    [HideInInspector]
    public Crosshair currCrosshair;

    private Crosshair[] _crosshairs = new Crosshair[0];
    private Crosshair_Snipe _snipe;

    // The sniper crosshair.
    public Crosshair_Snipe CS
    {
        get
        {
            if (_snipe == null)
            {
                _snipe = GetComponentInChildren<Crosshair_Snipe>(true);
            }
            return _snipe;
        }
    }

    void Awake()
    {
        _crosshairs = GetComponentsInChildren<Crosshair>(true);
        if (reloadIndicator == null)
        {
            reloadIndicator = GetComponentInChildren<ReloadIndicator>(true);
        }
    }

    private Crosshair Find(CrosshairType type)
    {
        for (int i = 0; i < _crosshairs.Length; i++)
        {
            if (_crosshairs[i].type == type)
            {
                return _crosshairs[i];
            }
        }
        return null;
    }

    // Shows the crosshair of a type (the default one when there is none) and hides the others.
    private void Show(CrosshairType type)
    {
        Crosshair shown = Find(type);
        if (shown == null)
        {
            shown = Find(CrosshairType.Default);
        }
        for (int i = 0; i < _crosshairs.Length; i++)
        {
            _crosshairs[i].Enable(_crosshairs[i] == shown);
        }
        currCrosshair = shown;
    }

    /// <summary>
    /// A sniper rifle gets its scope crosshair, crouched or standing (its bolt cycle drives that
    /// crosshair's animator); other weapons the default one.
    /// </summary>
    public void ChangeWeaponCrosshair(HWeapon weapon, bool isPlayerNotStd)
    {
        bool scope = weapon != null && weapon.IsSnipeGun();
        Show(scope ? CrosshairType.SnipeAim : CrosshairType.Default);
    }

    public void ShowUseItemCrosshair(CrosshairType type)
    {
        Show(type);
    }

    public void SetDefaultCrossfireEnable(bool enable)
    {
        if (enable)
        {
            Show(CrosshairType.Default);
            return;
        }
        Crosshair crosshair = Find(CrosshairType.Default);
        if (crosshair != null)
        {
            crosshair.Enable(false);
        }
    }

    public void HideAllCrosshairs()
    {
        for (int i = 0; i < _crosshairs.Length; i++)
        {
            _crosshairs[i].Enable(false);
        }
    }

    public void ShowReloadIndicator(HWeapon weapon)
    {
        if (reloadIndicator != null)
        {
            reloadIndicator.gameObject.SetActive(true);
            reloadIndicator.SetReloadTime(weapon.CurrReloadTime);
        }
    }

    public void HideReloadIndicator()
    {
        if (reloadIndicator != null)
        {
            reloadIndicator.showReloadIndicator = false;
            reloadIndicator.gameObject.SetActive(false);
        }
    }

    public void DrawCrosshair(float accuracy)
    {
        if (currCrosshair != null)
        {
            currCrosshair.DrawCSCrosshair(accuracy);
        }
    }

    public void OnFireAmmo()
    {
        if (currCrosshair != null)
        {
            currCrosshair.OnFireAmmo();
        }
    }

    public void ShowMoveAni(float x, float y)
    {
        if (currCrosshair != null)
        {
            currCrosshair.ShowMoveAni(x, y);
        }
    }

    public void ShowSinperRecoil()
    {
        if (CS != null)
        {
            CS.RecoilEffect();
        }
    }

    // Scope breath-hold effect on and off.
    public void ShowBx()
    {
        if (CS != null)
        {
            CS.BxEffext();
        }
    }

    public void QuitBx()
    {
        if (CS != null)
        {
            CS.QuitBX();
        }
    }

    public void ShowCoolDown(float cdTime)
    {
        if (currCrosshair != null)
        {
            currCrosshair.ShowCoolDown(cdTime);
        }
    }

    public void StopCoolDown()
    {
        if (currCrosshair != null)
        {
            currCrosshair.StopCoolDown();
        }
    }
}
