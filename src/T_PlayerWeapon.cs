using System;
using System.Collections.Generic;
using Outset;

/// <summary>
/// A row of the player table player_weapon. ToString joins the columns with '|' in table order, the
/// form DataManager writes back.
/// </summary>
public class T_PlayerWeapon : SqlDataBase
{
    public int id;
    private int player_id;
    private int weapon_id;
    public int level;
    public int exp;
    public int star;
    private int star_exp;
    public int appraise;
    public int expire;
    public int locked;
    private int rev_id;
    private int create_time;
    private int lv_crit;
    private int lv_rof;
    private int lv_ammo;
    private int lv_precise;
    private int lv_penetrate;
    private int lv_recoil;
    public int equiped;

    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        this.id = Convert.ToInt32(data["id"]);
        this.player_id = Convert.ToInt32(data["player_id"]);
        this.weapon_id = Convert.ToInt32(data["weapon_id"]);
        this.level = Convert.ToInt32(data["level"]);
        this.exp = Convert.ToInt32(data["exp"]);
        this.star = Convert.ToInt32(data["star"]);
        this.star_exp = Convert.ToInt32(data["star_exp"]);
        this.appraise = Convert.ToInt32(data["appraise"]);
        this.expire = Convert.ToInt32(data["expire"]);
        this.locked = Convert.ToInt32(data["locked"]);
        this.rev_id = Convert.ToInt32(data["rev_id"]);
        this.create_time = Convert.ToInt32(data["create_time"]);
        this.lv_crit = Convert.ToInt32(data["lv_crit"]);
        this.lv_rof = Convert.ToInt32(data["lv_rof"]);
        this.lv_ammo = Convert.ToInt32(data["lv_ammo"]);
        this.lv_precise = Convert.ToInt32(data["lv_precise"]);
        this.lv_penetrate = Convert.ToInt32(data["lv_penetrate"]);
        this.lv_recoil = Convert.ToInt32(data["lv_recoil"]);
        this.equiped = Convert.ToInt32(data["equiped"]);
        return this;
    }

    public override string ToString()
    {
        return this.id + "|" + this.player_id + "|" + this.weapon_id + "|" + this.level + "|" + this.exp + "|" + this.star + "|" + this.star_exp + "|" + this.appraise + "|" + this.expire + "|" + this.locked + "|" + this.rev_id + "|" + this.create_time + "|" + this.lv_crit + "|" + this.lv_rof + "|" + this.lv_ammo + "|" + this.lv_precise + "|" + this.lv_penetrate + "|" + this.lv_recoil + "|" + this.equiped;
    }

    public int playerId
    {
        get
        {
            return this.player_id;
        }
        set
        {
            this.player_id = value;
        }
    }

    public int weaponId
    {
        get
        {
            return this.weapon_id;
        }
        set
        {
            this.weapon_id = value;
        }
    }

    public int starExp
    {
        get
        {
            return this.star_exp;
        }
        set
        {
            this.star_exp = value;
        }
    }

    public int revId
    {
        get
        {
            return this.rev_id;
        }
        set
        {
            this.rev_id = value;
        }
    }

    public int createTime
    {
        get
        {
            return this.create_time;
        }
        set
        {
            this.create_time = value;
        }
    }

    public int lvCrit
    {
        get
        {
            return this.lv_crit;
        }
        set
        {
            this.lv_crit = value;
        }
    }

    public int lvRof
    {
        get
        {
            return this.lv_rof;
        }
        set
        {
            this.lv_rof = value;
        }
    }

    public int lvAmmo
    {
        get
        {
            return this.lv_ammo;
        }
        set
        {
            this.lv_ammo = value;
        }
    }

    public int lvPrecise
    {
        get
        {
            return this.lv_precise;
        }
        set
        {
            this.lv_precise = value;
        }
    }

    public int lvPenetrate
    {
        get
        {
            return this.lv_penetrate;
        }
        set
        {
            this.lv_penetrate = value;
        }
    }

    public int lvRecoil
    {
        get
        {
            return this.lv_recoil;
        }
        set
        {
            this.lv_recoil = value;
        }
    }
}
