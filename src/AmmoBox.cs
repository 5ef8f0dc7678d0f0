/*
 * Casting this skill on a living owner first records the master and second weapons' current and
 * total ammo. It then stops the master weapon from consuming ammo, and sets its ammo counts and
 * the HUD to 999. OnFinish writes all four saved counts back, clears the no-consume flag on both
 * weapons and refreshes the HUD from whichever weapon is current. The _ammoSaved flag links the
 * two steps, so OnFinish only restores after AddAmmo has actually run.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 全息传送技能 - 补充子弹
/// </summary>
public class AmmoBox : HSkillRoutine
{
    /// <summary>
    /// Saved copies of the ammo counts. They are meaningful only while _ammoSaved is true and are
    /// reset to 0 after the restore.
    /// </summary>
    private int MCurAmmo;
    private int SCurAmmo;
    private int MTotalAmmo;
    private int STotalAmmo;
    /// <summary>
    /// Set by AddAmmo and cleared by OnFinish. When the owner was dead at cast time nothing was
    /// saved, and this flag stops OnFinish from writing the default zeros into both weapons.
    /// </summary>
    private bool _ammoSaved;
    protected override void DoCast()
    {
        base.DoCast();

        if (_owner.IsLocalPlayer)
        {
            _owner._sndEffect.PlayUseMedic();
        }

        ActionController ac = _owner.AcOwner;
        if (ac.IsAlived)
        {
            _owner._onSkill = false;
            AddAmmo(ac);
        }
    }

    private void AddAmmo(ActionController ac, bool onlyEffect = false)
    {
        ac.AIAgent._weaponManager.MasterWeapon._NotReduceAmmo = true;
        MCurAmmo = ac.AIAgent._weaponManager.MasterWeapon.CurrAmmo;
        MTotalAmmo = ac.AIAgent._weaponManager.MasterWeapon.CurrAmmoTotal;
        SCurAmmo = ac.AIAgent._weaponManager.SecondWeapon.CurrAmmo;
        STotalAmmo = ac.AIAgent._weaponManager.SecondWeapon.CurrAmmoTotal;
        _ammoSaved = true;
        PVEUIManager.Instance.OnFireAmmo(999, 999);
        ac.AIAgent._weaponManager.MasterWeapon.CurrAmmo = 999;
        ac.AIAgent._weaponManager.MasterWeapon.CurrAmmoTotal = 999;
    }
    protected override void OnFinish()
    {
        base.OnFinish();
        if (!_ammoSaved)
        {
            return;
        }
        _ammoSaved = false;
        ActionController ac = _owner.AcOwner;
        ac.AIAgent._weaponManager.MasterWeapon._NotReduceAmmo = false;
        ac.AIAgent._weaponManager.SecondWeapon._NotReduceAmmo = false;
        ac.AIAgent._weaponManager.MasterWeapon.CurrAmmo = MCurAmmo;
        ac.AIAgent._weaponManager.SecondWeapon.CurrAmmo = SCurAmmo;
        ac.AIAgent._weaponManager.MasterWeapon.CurrAmmoTotal = MTotalAmmo;
        ac.AIAgent._weaponManager.SecondWeapon.CurrAmmoTotal = STotalAmmo;
        PVEUIManager.Instance.OnFireAmmo(ac.AIAgent._weaponManager.CurrentWeapon().CurrAmmo, ac.AIAgent._weaponManager.CurrentWeapon().CurrAmmoTotal);
        MCurAmmo = 0;
        SCurAmmo = 0;
        MTotalAmmo = 0;
        STotalAmmo = 0;
    }
}
