using System;
using System.Collections.Generic;
using UnityEngine;
using Outset;

/// <summary>
/// The guns and skills a unit carries: creates the weapons from their rows into the unit's hold
/// points, picks the gun in hand, and keeps the skill routines.
/// </summary>
public class PVEWeaponManager : MonoBehaviour
{
    // Skill routine prefabs, by SkillBase.iItemResId.
    private const string SkillPath = "Prefabs/Pve/Skills/";

    // Bot skills, and the player's item skills.
    public List<HSkillRoutine> SkillList = new List<HSkillRoutine>();
    public List<HSkillRoutine> WeaponSkills = new List<HSkillRoutine>();

    // 1 while the master weapon is in hand, 2 for the second.
    [HideInInspector]
    public int WeaponChangeState = 1;

    private Pawn _owner;
    private Transform[] _holdPoints = new Transform[0];
    private HWeapon _master;
    private HWeapon _second;
    private HWeapon _third;
    private bool _switching;

    public HWeapon MasterWeapon
    {
        get { return _master; }
    }

    public HWeapon SecondWeapon
    {
        get { return _second; }
    }

    public HWeapon ThirdWeapon
    {
        get { return _third; }
    }

    public FirePhase Phase
    {
        get { return _switching ? FirePhase.Switching : FirePhase.Standing; }
    }

    /// <summary>
    /// Ties the manager to its unit. The first hold point takes the master weapon; the others
    /// (left hand, back) take the second and third.
    /// </summary>
    public void Init(Pawn owner, params Transform[] holdPoints)
    {
        _owner = owner;
        _holdPoints = holdPoints ?? new Transform[0];
    }

    public HWeapon CurrentWeapon()
    {
        return WeaponChangeState == 1 ? _master : _second;
    }

    /// <summary>
    /// Creates the master weapon from its WeaponInfo row, as bots and vehicles do.
    /// </summary>
    public void CreateWeapon(int weaponId)
    {
        WeaponInfo info = DAO<WeaponInfo>.GetById(weaponId);
        if (info == null)
        {
            Debug.LogWarning("invalid weapon id : " + weaponId);
            return;
        }
        int level = _owner != null && _owner.ConfigData != null ? _owner.ConfigData.level : 0;
        SetMaster(LoadWeapon(info, level, null, HoldPoint(0)));
    }

    /// <summary>
    /// Creates the player's weapon from its data and hands it to the callback.
    /// </summary>
    public void CreateWeaponByDetail(WeaponData data, Action<HWeapon> callback)
    {
        if (data == null || data.weaponInfo == null)
        {
            Debug.LogWarning("weapon data without a weapon row");
            return;
        }
        HWeapon weapon = LoadWeapon(data.weaponInfo, data.Level, data, HoldPoint(0));
        if (_master == null)
        {
            SetMaster(weapon);
        }
        else if (_second == null)
        {
            _second = weapon;
            weapon.gameObject.SetActive(false);
        }
        else
        {
            _third = weapon;
            weapon.gameObject.SetActive(false);
        }
        if (callback != null)
        {
            callback(weapon);
        }
    }

    private void SetMaster(HWeapon weapon)
    {
        if (_master != null && _master != weapon)
        {
            Destroy(_master.gameObject);
        }
        _master = weapon;
    }

    private Transform HoldPoint(int index)
    {
        if (index < _holdPoints.Length && _holdPoints[index] != null)
        {
            return _holdPoints[index];
        }
        return transform;
    }

    private HWeapon LoadWeapon(WeaponInfo info, int level, WeaponData data, Transform parent)
    {
        string path = Constant.Path_Weapon + info.prefab_name + "/" + info.prefab_name;
        UnityEngine.Object prefab = ResManager.GetInstance().Load(path, false);
        GameObject go = prefab != null ? Instantiate(prefab) as GameObject : null;
        if (go == null)
        {
            go = new GameObject(info.prefab_name);
        }
        go.transform.SetParent(parent, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;

        HWeapon weapon = go.GetComponent<HWeapon>();
        if (weapon == null)
        {
            weapon = AddWeaponOfType(go, (WeaponType)info.type);
        }
        // A gun prefab carries its recoil data and its animator; a bare one gets defaults.
        HWeaponBase weaponBase = weapon as HWeaponBase;
        if (weaponBase != null)
        {
            if (weaponBase._crossAndKickInfo == null)
            {
                weaponBase._crossAndKickInfo = new CrossAndKickInfo();
            }
            if (weaponBase._WeaponAniator == null)
            {
                weaponBase._WeaponAniator = go.GetComponentInChildren<Animator>();
                if (weaponBase._WeaponAniator == null)
                {
                    weaponBase._WeaponAniator = go.AddComponent<Animator>();
                }
            }
        }
        weapon.Init(_owner, this);
        weapon.InitWeaponData(info, level, data);
        return weapon;
    }

    private static HWeapon AddWeaponOfType(GameObject go, WeaponType type)
    {
        switch (type)
        {
            case WeaponType.Snipe:
                return go.AddComponent<Weapon_Snipe>();
            case WeaponType.Shotgun:
                return go.AddComponent<HWeapon_ShotGun>();
            default:
                return go.AddComponent<HWeaponBase>();
        }
    }

    /// <summary>
    /// Puts the master weapon in hand.
    /// </summary>
    public void EnableMaster()
    {
        WeaponChangeState = 1;
        if (_second != null)
        {
            _second.StopFire();
            _second.gameObject.SetActive(false);
        }
        if (_master != null)
        {
            _master.gameObject.SetActive(true);
            _master.Equip();
        }
    }

    // Moves the master weapon to the right hand (true) or the left.
    public void SwitchHand(bool right)
    {
        if (_master == null)
        {
            return;
        }
        Transform hand = right ? HoldPoint(0) : HoldPoint(1);
        _master.transform.SetParent(hand, false);
    }

    /// <summary>
    /// The soldier's reload speed applies to the player's and the mercenaries' guns.
    /// </summary>
    public void SetPlayerAndLansWeaponParam(float reloadSpeedFactor)
    {
        if (_master != null)
        {
            _master.SetReloadSpeedFactor(reloadSpeedFactor);
        }
        if (_second != null)
        {
            _second.SetReloadSpeedFactor(reloadSpeedFactor);
        }
    }

    /// <summary>
    /// The chase scene: the guns in hand are put away and new ones mount on the vehicle's gun slot.
    /// </summary>
    public void ChangeToChaseWeapon(Transform slot)
    {
        _switching = true;
        if (_master != null)
        {
            _master.StopFire();
            _master.gameObject.SetActive(false);
        }
        if (_second != null)
        {
            _second.gameObject.SetActive(false);
        }
        _master = null;
        _second = null;
        if (_holdPoints.Length == 0)
        {
            _holdPoints = new Transform[1];
        }
        _holdPoints[0] = slot;
        _switching = false;
    }

    /// <summary>
    /// Bot skills: one routine per skill, all with the bot's skill power.
    /// </summary>
    public void InitBotSkill(List<EquipSkill> skills, float skillPower)
    {
        ClearSkills(SkillList);
        for (int i = 0; i < skills.Count; i++)
        {
            SkillBase skillBase = DAO<SkillBase>.GetById(skills[i].skillId);
            HSkillRoutine routine = CreateSkill(skillBase);
            if (routine != null)
            {
                routine.InitWithData(_owner.AIAgent, skillBase, skillPower, skills[i].skillType);
                SkillList.Add(routine);
            }
        }
    }

    /// <summary>
    /// The player's item skills, with the prop strength as power and the cooldowns scaled.
    /// </summary>
    public void InitPlayerSkill(List<SkillBase> skills, float propStrength, float propCdFactor)
    {
        ClearSkills(WeaponSkills);
        for (int i = 0; i < skills.Count; i++)
        {
            HSkillRoutine routine = CreateSkill(skills[i]);
            if (routine == null)
            {
                continue;
            }
            routine.InitWithData(_owner.AIAgent, skills[i], propStrength, SkillTypeOf(skills[i].id));
            if (propCdFactor > 0)
            {
                routine._cdTime *= propCdFactor;
            }
            WeaponSkills.Add(routine);
        }
    }

    private int SkillTypeOf(int skillId)
    {
        if (_owner.ConfigData != null && _owner.ConfigData.skills != null)
        {
            for (int i = 0; i < _owner.ConfigData.skills.Count; i++)
            {
                if (_owner.ConfigData.skills[i].skillId == skillId)
                {
                    return _owner.ConfigData.skills[i].skillType;
                }
            }
        }
        return 0;
    }

    private HSkillRoutine CreateSkill(SkillBase skillBase)
    {
        if (skillBase == null)
        {
            return null;
        }
        UnityEngine.Object prefab = ResManager.GetInstance().Load(SkillPath + skillBase.iItemResId, false);
        GameObject go = prefab != null ? Instantiate(prefab) as GameObject : null;
        if (go == null)
        {
            return null;
        }
        HSkillRoutine routine = go.GetComponent<HSkillRoutine>();
        if (routine == null)
        {
            Destroy(go);
            return null;
        }
        go.transform.SetParent(transform, false);
        return routine;
    }

    private static void ClearSkills(List<HSkillRoutine> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                Destroy(list[i].gameObject);
            }
        }
        list.Clear();
    }

    private HSkillRoutine FindSkill(int skillId)
    {
        for (int i = 0; i < SkillList.Count; i++)
        {
            if (SkillList[i]._id == skillId)
            {
                return SkillList[i];
            }
        }
        for (int i = 0; i < WeaponSkills.Count; i++)
        {
            if (WeaponSkills[i]._id == skillId)
            {
                return WeaponSkills[i];
            }
        }
        return null;
    }

    public bool CanUseSkillById(int skillId)
    {
        HSkillRoutine routine = FindSkill(skillId);
        return routine != null && routine.CanUse();
    }

    // Casts a skill at a target (null for none).
    public void UseSkillById(int skillId, GameObject target)
    {
        HSkillRoutine routine = FindSkill(skillId);
        if (routine != null)
        {
            routine.Cast(target);
        }
    }
}
