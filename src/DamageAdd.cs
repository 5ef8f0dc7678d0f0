/*
 * Casting this skill on a living owner saves the master and second weapons' _damage and multiplies
 * both by the skill's _damage factor. OnFinish writes the saved values back. _damageSaved makes
 * the restore happen only after a save, so a cast on a dead owner leaves damage untouched.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 全息传送技能 - 伤害加成
/// </summary>
public class DamageAdd : HSkillRoutine
{
    private float Mdamage;
    private float Sdamage;
    private bool _damageSaved;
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
            AddDamange(ac);
        }
    }

    private void AddDamange(ActionController ac, bool onlyEffect = false)
    {
        Mdamage = ac.AIAgent._weaponManager.MasterWeapon._damage;
        Sdamage = ac.AIAgent._weaponManager.SecondWeapon._damage;
        _damageSaved = true;
        // For example, a base of 40 with a factor of 1.5 becomes 60. Because the restore copies
        // the saved 40 back, it does not depend on the factor or on float division.
        ac.AIAgent._weaponManager.MasterWeapon._damage = ac.AIAgent._weaponManager.MasterWeapon._damage * _damage;
        ac.AIAgent._weaponManager.SecondWeapon._damage = ac.AIAgent._weaponManager.SecondWeapon._damage * _damage;
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void OnFinish()
    {
        base.OnFinish();
        if (!_damageSaved)
        {
            return;
        }
        _damageSaved = false;
        ActionController ac = _owner.AcOwner;
        ac.AIAgent._weaponManager.MasterWeapon._damage = Mdamage;
        ac.AIAgent._weaponManager.SecondWeapon._damage = Sdamage;
        Mdamage = 0;
        Sdamage = 0;
    }
}
