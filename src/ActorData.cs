/*
 * Holds a pawn's starting battle stats, looks and equipment as plain public fields for other code
 * to fill. It has no logic of its own. Only reloadSpeedFactor and skills start with values; every
 * other field begins at the language default of 0, false or null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a pawn (player, bot or vehicle) starts a battle with, filled from the player's role or
/// from the BotBase/BotProp/VehicleInfo rows.
/// </summary>
public class ActorData
{
    public int id;
    public int dbid;
    public string name;
    public string icon;
    public string headIcon;
    public string titleColor;
    public int level;
    public int tag;
    public int number;
    public int iUnitype;

    public int hp;
    public int sp;
    public int totalSp;
    public float armor;
    public float speed;
    public float speed2;
    public float speedUp;
    public float CSpeed_health;
    public int weaponDamage;
    public float damagePercent;
    public float criticalPercent;
    public float aiHitPercent;
    public float skillPower;
    public float fSkillPowerFactor;
    public float energyFactor;
    /// <summary>
    /// This factor starts at 1, while the other factors start at 0. A pawn that is never given a
    /// reload factor therefore keeps a factor of one.
    /// </summary>
    public float reloadSpeedFactor = 1f;
    public float propCdFactor;
    public float propStrength;
    public float rewardScoreFactor;
    public float atkLansChance;

    public float heatBeHit;
    public float chestBeHit;
    public float limbBeHit;
    public float shieldBeHit;
    public int pulse_off;
    public float stoic_hurt;
    public float stoic_value1;
    public float stoic_value2;
    public float st;
    public StrickData strick;

    public int Color;
    public string clothes;
    public int carclothes;
    public int head;
    public int back;
    public int hat;
    public int mask;

    public bool _needBornAnim;
    public float BornAnimTime;
    public float DropRate;
    public int dropId;
    public int killDropId;
    public Transform spawnPoint;
    public TeammateReceiveEventID[] WaveEventIDs;

    public int[] botWeaponIds;
    public WeaponData[] playerWeapons;
    /// <summary>
    /// The list starts empty rather than null, so callers can add skills without creating it first.
    /// </summary>
    public List<EquipSkill> skills = new List<EquipSkill>();
}
