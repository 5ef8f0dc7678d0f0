/*
 * This skill makes the master weapon fire the ArmorBursting bullet type while the equipped skill's
 * count stays above zero. DoCast broadcasts the enemy X-ray event and, for the local player, reads
 * the count from the owner's SkillMap before toggling the bullet type. Update re-reads the count
 * on every frame. Once the count reaches zero, it clears the weapon's BulletSkillID, reverts the
 * bullet type and deactivates this object.
 */
using UnityEngine;
using Outset;

/// <summary>
/// 全息传送技能 - 装甲击穿
/// </summary>
public class ArmorBursting : HSkillRoutine
{
    private int SkillCount;
    private ActionController ac;
    private EquipSkill skill;
    protected override void DoCast()
    {
        EventDispatcher.SendEvent("Battle_EnemyEnableXray", 0);
        base.DoCast();
        if (_owner.IsLocalPlayer)
        {
            _owner._sndEffect.PlayUseBullet();
            // The skill is looked up only for the local player. For other players it stays null
            // and SkillCount keeps its previous value, which is 0 on a first cast, so SwitchBullet
            // changes nothing and the next Update deactivates the object.
            _owner.AcOwner.SkillMap.TryGetValue(_id, out skill);
            if (skill != null)
            {
                SkillCount = skill.Count;
            }
        }

        ac = _owner.AcOwner;
        if (ac.IsAlived)
        {
            _owner._onSkill = false;
            SwitchBullet(ac);
        }
    }
    protected override void Update()
    {
        base.Update();
        if (skill != null)
        {
            SkillCount = skill.Count;
        }
        // ac is null until DoCast has run, so Update never tears anything down before the first
        // cast.
        if (SkillCount <= 0 && ac != null)
        {
            ac.AIAgent._weaponManager.MasterWeapon.BulletSkillID = 0;
            BulletDeplete(ac);
            gameObject.SetActive(false);
        }
    }
    private void BulletDeplete(ActionController ac, bool onlyEffect = false)
    {
        if (SkillCount <= 0)
        {
            if (ac.AIAgent._weaponManager.MasterWeapon._WeaponBulletType == WeaponBulletType.ArmorBursting)
            {
                ac.AIAgent._weaponManager.MasterWeapon._WeaponBulletType = WeaponBulletType.None;
            }
        }
    }
    /// <summary>
    /// Works as a toggle. Casting while the weapon already uses ArmorBursting reverts it to None;
    /// otherwise it sets the type and copies _damageRange and _damageratio into the weapon. With
    /// SkillCount at 0 nothing changes.
    /// </summary>
    private void SwitchBullet(ActionController ac, bool onlyEffect = false)
    {
        if (SkillCount > 0)
        {
            if (ac.AIAgent._weaponManager.MasterWeapon._WeaponBulletType != WeaponBulletType.ArmorBursting)
            {
                ac.AIAgent._weaponManager.MasterWeapon._WeaponBulletType = WeaponBulletType.ArmorBursting;
                ac.AIAgent._weaponManager.MasterWeapon.armorburstingradius = _damageRange;
                ac.AIAgent._weaponManager.MasterWeapon.armorburstingDamge = _damageratio;

            }
            else
            {
                ac.AIAgent._weaponManager.MasterWeapon._WeaponBulletType = WeaponBulletType.None;

            }
        }
    }
}
