/*
 * Builds the display model of one owned weapon from a server record. Init looks up the weapon's
 * config rows by id, creates one holder per stat, works out the equip state, then Refresh fills
 * each holder's base value, bonus and percent through paired Refresh and Calc helpers. Part
 * bonuses come from part rows whose id packs the weapon id, a slot from 1 to 5 and a part level,
 * with the owned level of each slot read from props.widgets. CompareTo orders weapons for lists,
 * and static factories build records for tutorial, range, preview and max-level views. The rest
 * drives a MultiDownloader that fetches the weapon's model asset and forwards its events to
 * registered listeners.
 */
using System;
using System.Collections.Generic;
using Outset;
using FrameWork.HotUpdate;
using UnityEngine;
using FrameWork;


        /// <summary>
        /// Implements IComparable so weapon lists can be ordered by CompareTo. A new instance is
        /// not usable until Init has run, because nearly every member reads props or weaponInfo.
        /// </summary>
        public class WeaponData : IComparable<WeaponData>
        {


             /// <summary>
             /// Replaced in Init, after Refresh, by every WeaponPartInfo row. The int-coded Calc
             /// helpers search it by id, so they find nothing before Init has finished; when Find
             /// returns null, the next field read throws.
             /// </summary>
             List<WeaponPartInfo> li_PartInfo = new List<WeaponPartInfo>();//所有的武器子弹配件子节点属性表

    public int weaponType;
    /// <summary>
    /// type, s_type and typeDesc, like name below, are copied from weaponInfo on each Refresh.
    /// </summary>
    public int type;
    public int s_type;
    public string typeDesc;
    public string name; //名字
    /// <summary>
    /// Text taken from the weaponAppraise row on each Refresh, not from props.appraise.
    /// </summary>
    public string appraise; //评级
    /// <summary>
    /// Every stat holder is created anew in Init, so a reference kept from before a second Init
    /// still points at the old object.
    /// </summary>
    public WeaponIntAttr power; //威力
    public WeaponIntAttr damage; //伤害
    public WeaponIntAttr Realdamage; //真实伤害
    public WeaponFloatAttr reload; //换弹时间
    public WeaponPercentAttr crit; //暴击
    public WeaponFloatAttr shotsPerSec; //射速
    public WeaponIntAttr ammo; //弹量
    public WeaponFloatAttr accuracy; //精度
    public WeaponPercentAttr penetrate; //穿透
    public WeaponFloatAttr recoil; //后坐力
    public WeaponFloatAttr range; //射程
    public WeaponFloatAttr WeaponFov; //瞄准镜FOV
    /// <summary>
    /// Source of lv, star, widgets and equiped for every calculation here; Clone deep-copies it so
    /// the copy never shares it.
    /// </summary>
    public WeaponSrvData props; //服务器武器数据
    /// <summary>
    /// This row and the weaponInfo and _purchaseItem rows are all looked up by props.weapon_id;
    /// propsRev is looked up by props.rev_id.
    /// </summary>
    public Props propsCfg; //武器配置表
    public PropsRev propsRev; //武器背包配置表
    public WeaponInfo weaponInfo; //武器数据表
    /// <summary>
    /// Looked up in Init by props.star; Refresh fetches its own star row again instead of reading
    /// this field.
    /// </summary>
    public WeaponStar weaponStar; //武器星级
    public WeaponAppraise weaponAppraise; //武器评级
    /// <summary>
    /// Holds the part row for each slot at its current level; filled at the end of Init.
    /// </summary>
    public WeaponDataPartInfo weaponDataPartInfo;

    private WeaponPartInfo wpi = new WeaponPartInfo();//某一個类型的配件的所有子节点的属性

    /// <summary>
    /// Kept in PlayerPrefs under the config id followed by SetBulletType. Only weapons whose config
    /// type is 5 read it, with a default of 2; every other weapon reads 0. The setter writes for
    /// any type, so a stored value has no effect until the type check passes.
    /// </summary>
    public BulletType _BulletType
    {
        get
        {
            int bullet = 0;
            if (weaponInfo.type == 5)
            {
                bullet = PlayerPrefs.GetInt(weaponInfo.id + "SetBulletType", 2);
            }
            return (BulletType)bullet;
        }

        set
        {
            PlayerPrefs.SetInt(weaponInfo.id + "SetBulletType", (int)value);
        }
    }
    /// <summary>
    /// Set only by ChangeState, which Init calls; CompareTo sorts on it.
    /// </summary>
    public WeaponEquipState equipState { get; private set; }

    /// <summary>
    /// Level and Star read props directly, so they follow a change to props at once, while the stat
    /// holders keep their values until Refresh runs.
    /// </summary>
    public int Level
    {
        get { return props.lv; }
    }

    public int Star
    {
        get { return props.star; }
    }

    /// <summary>
    /// Sum of all six widgets entries, index 0 included, stored by Refresh. The part calculations
    /// read only slots 1 to 5.
    /// </summary>
    private int _totalPartsLv;

    /// <summary>
    /// Holds one stat as a base value, a bonus from parts or star, and a percent that picks a UI
    /// colour. The base class Value returns the base only; each subclass overrides it to add the
    /// bonus.
    /// </summary>
    public class WeaponAttr<T>
    {
        protected T _baseValue;
        protected T _advValue;
        protected float _percent;

        public T BaseValue
        {
            get { return _baseValue; }
        }

        public T AdvValue
        {
            get { return _advValue; }
        }

        public float Percent
        {
            get { return _percent; }
        }

        public virtual T Value
        {
            get { return _baseValue; }
        }

        public virtual void SetBaseValue(T t)
        {
            _baseValue = t;
        }

        public virtual void SetAdvValue(T t)
        {
            _advValue = t;
        }

        public virtual void SetPercent(float p)
        {
            _percent = p;
        }

        /// <summary>
        /// Ranges are closed at the top. For example 0.1 gives white, 0.15 gives green and 0.3
        /// gives blue. A percent of 0, a negative one or one above 0.5 falls through to red, so a
        /// stat whose percent was never set shows red.
        /// </summary>
        public Color GetColor()
        {
            if (_percent > 0 && _percent <= 0.1)
            {
                return Color.white;
            }

            if (_percent > 0.1 && _percent <= 0.2)
            {
                return Color.green;
            }

            if (_percent > 0.2 && _percent <= 0.5)
            {
                return Color.blue;
            }

            return Color.red;
        }

        /// <summary>
        /// onlyValue shows the combined Value; otherwise it shows base and bonus separately,
        /// without the + sign that the subclasses add.
        /// </summary>
        public virtual string Desc(bool onlyValue = false)
        {
            if (onlyValue)
                return String.Format("value:{0}", Value);

            return String.Format("base:{0}  adv:{1}", _baseValue, _advValue);
        }
    }

    /// <summary>
    /// Value is base plus bonus, so the shown total always includes part or star gains.
    /// </summary>
    public class WeaponIntAttr : WeaponAttr<int>
    {
        public override int Value
        {
            get { return _baseValue + _advValue; }
        }

        public override string Desc(bool onlyValue = false)
        {
            if (onlyValue)
                return String.Format("{0}", Value);

            // The format always shows a sign: base 120 with bonus 15 gives "120(+15)", bonus -3
            // gives "120(-3)", and bonus 0 gives "120(+0)".
            return String.Format("{0}({1})", _baseValue, _advValue.ToString("+#;-#;+0"));
        }
    }

    public class WeaponFloatAttr : WeaponAttr<float>
    {
        public override float Value
        {
            get { return _baseValue + _advValue; }
        }

        public override string Desc(bool onlyValue = false)
        {
            if (onlyValue)
                return String.Format("{0}", Value.ToString("0.00"));

            // Base 1.5 with bonus -0.25 gives "1.50(-0.25)"; a bonus of 0 gives "1.50(+0.00)".
            return String.Format("{0}({1})", _baseValue.ToString("0.00"), _advValue.ToString("+0.00;-0.00"));
        }
    }

    /// <summary>
    /// A chance stored as a fraction, where 1 means 100%. The bonus is clamped so that the total
    /// never goes above 1.
    /// </summary>
    public class WeaponPercentAttr : WeaponAttr<float>
    {
        public override void SetBaseValue(float t)
        {
            _baseValue = t;
        }

        /// <summary>
        /// The clamp uses the base value in place at the time of the call, so SetBaseValue must
        /// come first. Base 0.8 with bonus 0.3 stores a bonus of 0.2 and a Value of 1.0. A base
        /// already above 1 makes the stored bonus negative.
        /// </summary>
        public override void SetAdvValue(float t)
        {
            _advValue = t;
            if (_baseValue + _advValue > 1)
            {
                _advValue = 1 - _baseValue;
            }
        }

        public override void SetPercent(float p)
        {
            // The percent is capped at 1 but has no lower bound; GetColor treats anything at 0 or
            // below as red.
            _percent = p;
            if (_percent > 1) { _percent = 1; }
        }

        public override float Value
        {
            get { return _baseValue + _advValue; }
        }

        public override string Desc(bool onlyValue = false)
        {
            if (onlyValue)
                return String.Format("{0}", Value.ToString("0.00%"));

            // Base 0.25 with bonus 0.05 gives "25.00%(+5.00%)".
            return String.Format("{0}({1})", _baseValue.ToString("0.00%"), _advValue.ToString("+0.00%;-0.00%"));
        }
    }
    /// <summary>
    /// Looked up in Init by weapon_id; stays null when no purchase row has that id.
    /// </summary>
    public Outset.PurchaseItem _purchaseItem;

    //下载武器skinmesh资源
    Action<string> _WeaponloadingCallback;
    /// <summary>
    /// Each callback field holds the listener stored by its Registration method, and null means
    /// none is stored. The Registration and UnRegistration pairs test these fields before they
    /// touch the downloader's events.
    /// </summary>
    Action<string> _WeaponloadCompleteCallback;
    Action<string> _WeaponloadFailCallback;
    Action<string> _WeaponloadNromalCallback;// 更新资源网络波动时

    /// <summary>
    /// Created only by InitWeaponDown; every download method except IsDownloading reads it without
    /// a null check.
    /// </summary>
    public MultiDownloader downloader;
    /// <summary>
    /// The copy gets its own deep-copied props and a full Init, so its stat holders are built anew.
    /// Its downloader and callback fields start empty.
    /// </summary>
    public WeaponData Clone()
    {
        WeaponData item = new WeaponData();
        WeaponSrvData newProps = props.DeepCopy();
        item.Init(newProps);
        return item;
    }

    /// <summary>
    /// The order of steps matters. The stat holders must exist before Refresh, and ChangeState must
    /// run before anything sorts the weapon. li_PartInfo is loaded only after Refresh, which is
    /// possible because Refresh's helpers read part rows through DAO&lt;WeaponPartInfo&gt;.GetById
    /// rather than through the list.
    /// </summary>
    public void Init(WeaponSrvData props)
    {
        propsCfg = DAO<Props>.GetById(props.weapon_id);
        propsRev = DAO<PropsRev>.GetById(props.rev_id);
        weaponInfo = DAO<WeaponInfo>.GetById(props.weapon_id);
        _purchaseItem = DAO<PurchaseItem>.GetById(props.weapon_id);
        if (this.weaponInfo == null)
        {
            // Only logged: Init goes on, and Refresh then dereferences the null weaponInfo.
            Debug.LogError("=========null weaponId====" + props.weapon_id);
        }
        weaponStar = DAO<WeaponStar>.GetById(props.star);
        // Uses the appraise of the propsRev row; a rev_id with no row makes this line throw.
        weaponAppraise = DAO<WeaponAppraise>.GetById(propsRev.appraise);
        this.props = props;
        this.power = new WeaponIntAttr();
        this.damage = new WeaponIntAttr();
        this.Realdamage = new WeaponIntAttr();
        this.reload = new WeaponFloatAttr();
        this.crit = new WeaponPercentAttr();
        this.shotsPerSec = new WeaponFloatAttr();
        this.ammo = new WeaponIntAttr();
        this.accuracy = new WeaponFloatAttr();
        this.penetrate = new WeaponPercentAttr();
        this.recoil = new WeaponFloatAttr();
        this.range = new WeaponFloatAttr();
        this.WeaponFov = new WeaponFloatAttr();


        weaponDataPartInfo = new WeaponData.WeaponDataPartInfo();
        // May query the local player_team table when equiped is above 2.
        ChangeState();
        Refresh();
        li_PartInfo = DAO<WeaponPartInfo>.GetAllInfos("WeaponPartInfo");
        // Needs weaponInfo and props.widgets set, which the steps above have done.
        weaponDataPartInfo.GetWeaponPartInfo(this);
    }
    /// <summary>
    /// A negative result puts this weapon first. Equipped weapons come before unequipped ones,
    /// ordered by ascending equipState. Two equipped weapons in the same state return 0 at once,
    /// without the other keys. Unequipped weapons sort by descending appraise, then star, level,
    /// power and weapon_id.
    /// </summary>
    public int CompareTo(WeaponData other)
    {
        WeaponData a = this;
        WeaponData b = other;
        // Here "positive" means this weapon sorts ahead, so it maps to -1.
        var positive = -1;
        var negative = 1;
        var eq = 0;

        if (a.equipState != WeaponEquipState.None)
        {
            if (b.equipState == WeaponEquipState.None)
                return positive;

            if (a.equipState < b.equipState)
                return positive;

            if (a.equipState > b.equipState)
                return negative;

            return eq;
        }

        if (b.equipState != WeaponEquipState.None)
            return negative;


        // Compares props.appraise from the server record, not the propsRev appraise that the
        // displayed text comes from.
        if (a.props.appraise > b.props.appraise)
            return positive;
        if (a.props.appraise < b.props.appraise)
            return negative;

        if (a.Star > b.Star)
            return positive;
        if (a.Star < b.Star)
            return negative;

        if (a.Level > b.Level)
            return positive;
        if (a.Level < b.Level)
            return negative;

        // power.Value is the base fire plus the fire_growth of owned part levels, as filled by
        // RefreshWeaponPower.
        if (a.power.Value > b.power.Value)
            return positive;
        if (a.power.Value < b.power.Value)
            return negative;


        // Weapon id is the last key, so two distinct records with the same config id, appraise,
        // star, level and power compare as equal.
        if (a.props.weapon_id > b.props.weapon_id)
            return positive;

        if (a.props.weapon_id < b.props.weapon_id)
            return negative;


        return eq;
    }

    /// <summary>
    /// 计算某件装备整体的提升率，以某个属性来计算的提升
    /// </summary>
    public float CalcWeaponUpGradePor(WeaponInfo info, int proid, int part)
    {
        // Gives the chosen stat after one more upgrade of slot part. It adds the owned levels of
        // slots 1 to 5, then the next level of that slot. For example, with widgets[2] = 2, part =
        // 2 and proid = 1, it adds the hurt_growth of levels 1 and 2 of slot 2, then the
        // hurt_growth of level 3 as the preview.
        float advpro = 0f; //配件附加值
        float bsepro = BaseProperty(info, proid); //基础值
        int i, j;

        // i runs from 0 to 4 and maps to widgets[1] to widgets[5], so widgets[0] never adds a
        // bonus.
        for (i = 0; i < 5; i++)
        {
            //配件
            for (j = 1; j <= props.widgets[i + 1]; j++)
            {
                // Part row id as weapon id times 100, plus slot times 10, plus level: weapon 105,
                // slot 3, level 2 gives 10532. Ids only stay apart while levels stay below 10.
                int itemid = info.id * 100 + (i + 1) * 10 + j;
                // List.Find returns null when no row has this id, and the field read below then
                // throws.
                WeaponPartInfo tempwp = li_PartInfo.Find(delegate (WeaponPartInfo p)
                {
                    return p.id == itemid;
                });
                // The part bonuses add up across every owned level; the base value is the weapon's
                // own figure, also when no slot has a part.
                switch (proid)
                {
                    case 1: {
                            advpro = advpro + tempwp.hurt_growth; bsepro = info.hurt;
                            break;
                        }
                    case 2: {
                            advpro = advpro + tempwp.muzzle_velocity; bsepro = info.muzzle_velocity;
                            break;
                        }
                    case 3: {
                            advpro = advpro + tempwp.accurate_growth; bsepro = info.accurate;
                            break;
                        }
                    case 4: {
                            advpro = advpro + tempwp.recoil_growth; bsepro = info.recoil;
                            break;
                        }
                    case 5: {
                            advpro = advpro + tempwp.clip_growth; bsepro = info.clip;
                            break;
                        }
                    case 6: {
                            advpro = advpro + tempwp.reload_growth; bsepro = info.reload_time;
                            break;
                        }
                    case 7: {
                            advpro = advpro + tempwp.effective_range; bsepro = info.effective_range;
                            break;
                        }
                    case 8: {
                            advpro = advpro + tempwp.sights; bsepro = info.sights;
                            break;
                        }
                    case 9: {
                            advpro = advpro + tempwp.fire_speed_growth; bsepro = info.fire_speed;
                            break;
                        }
                    default:
                        break;
                }
            }

        }

        // A slot at level 5 or higher gets no preview, so the result equals the current total.
        // part indexes widgets directly, so 1 to 5 name the slots.
        if (props.widgets[part] < 5)
        {
            // The same id scheme at the next level: slot 2 at level 2 of weapon 105 looks up
            // 10523.
            int itemid = info.id * 100 + part * 10 + props.widgets[part] + 1;
            WeaponPartInfo tempwp = li_PartInfo.Find(delegate (WeaponPartInfo p)
            {
                return p.id == itemid;
            });
            switch (proid)
            {
                case 1: {
                        advpro = advpro + tempwp.hurt_growth;
                        break;
                    }
                case 2: {
                        advpro = advpro + tempwp.muzzle_velocity;
                        break;
                    }
                case 3: {
                        advpro = advpro + tempwp.accurate_growth;
                        break;
                    }
                case 4: {
                        advpro = advpro + tempwp.recoil_growth;
                        break;
                    }
                case 5: {
                        advpro = advpro + tempwp.clip_growth;
                        break;
                    }
                case 6: {
                        advpro = advpro + tempwp.reload_growth;
                        break;
                    }
                case 7: {
                        advpro = advpro + tempwp.effective_range;
                        break;
                    }
                case 8: {
                        advpro = advpro + tempwp.sights;
                        break;
                    }
                case 9: {
                        advpro = advpro + tempwp.fire_speed_growth;
                        break;
                    }
                default:
                    break;
            }
        }
        // The base value is added once at the end. Because it is seeded from BaseProperty, it
        // stays set even when every slot is empty.
        advpro = advpro + bsepro;
        return advpro;
    }

    /// <summary>
    /// 计算武器最大威力 
    /// </summary>
    public float CalcWeaponMaxPower(WeaponInfo info)
    {
        // Returns the share of all part fire_growth that the weapon owns. fullpower sums all 25
        // rows for slots 1 to 5 at levels 1 to 5, and oldpower sums the owned levels. With a full
        // total of 100 and an owned total of 40, the result is 0.4.
        float fullpower = 0f; //购买单件武器增长的威力
        float oldpower = 0f; //当前武器增长的威力
        int i, j;
        int id;
        for (i = 0; i < 5; i++)
        {
            //配件
            for (j = 1; j <= 5; j++)
            {
                id = info.id * 100 + (i + 1) * 10 + j;
                WeaponPartInfo tempwp = li_PartInfo.Find(delegate (WeaponPartInfo p)
                {
                    return p.id == id;
                });

                fullpower = fullpower + tempwp.fire_growth;
            }
        }

        // The same walk as above, limited to the owned level of each slot.
        for (i = 0; i < 5; i++)
        {
            for (j = 1; j <= props.widgets[i + 1]; j++)
            {
                id = info.id * 100 + (i + 1) * 10 + j;
                WeaponPartInfo tempwp = li_PartInfo.Find(delegate (WeaponPartInfo p)

                {
                    return p.id == id;
                });

                oldpower = oldpower + tempwp.fire_growth;


            }
        }
        // Float division: a full total of 0 gives NaN when oldpower is also 0, and infinity
        // otherwise, rather than an exception.
        return (oldpower / fullpower);
    }

    /// <summary>
    /// 计算配件提升比例
    /// </summary>
    public float CalcPartUpNum(WeaponInfo info)
    {
        // Counts the share of part levels filled, out of five slots with five levels each. Slot
        // levels 3, 2, 5, 0 and 1 give 11 / 25 = 0.44. widgets[0] is not counted, and levels above
        // 5 can push the result past 1.
        float fullPart = 25;//满配件总和
        float totalPart = 0;//当前总配件
        int i;
        for (i = 0; i < 5; i++)
        {
            totalPart = totalPart + props.widgets[i + 1 ];
        }
        return totalPart / fullPart;
    }

    /// <summary>
    /// 计算武器具体单一属性，武器具体属性，包括基础，满配比例
    /// </summary>
    public float CalcWeaponProperty(WeaponInfo info, WeaponAttribute partid)
    {
        // Gives the current value of one stat, as the base figure plus the bonuses of owned part
        // levels. It reads rows through DAO<WeaponPartInfo>.GetById, not li_PartInfo, so it works
        // during Init, before the list is loaded, which is when the Refresh helpers call it.
        float advpro = 0f; //配件附加值
        float bsepro = 0f; //基础值
        WeaponPartInfo tempwp;
        int i, j;

        // The weapon's own figure, also when no slot has a part yet.
        switch (partid)
        {
            case WeaponAttribute.hurt_growth: bsepro = info.hurt; break;
            case WeaponAttribute.muzzle_velocity: bsepro = info.muzzle_velocity; break;
            case WeaponAttribute.accurate_growth: bsepro = info.accurate; break;
            case WeaponAttribute.recoil_growth: bsepro = info.recoil; break;
            case WeaponAttribute.clip_growth: bsepro = info.clip; break;
            case WeaponAttribute.reload_growth: bsepro = info.reload_time; break;
            case WeaponAttribute.effective_range: bsepro = info.effective_range; break;
            case WeaponAttribute.sights: bsepro = info.sights; break;
            case WeaponAttribute.fire_speed_growth: bsepro = info.fire_speed; break;
        }

        // Only owned levels count. A slot at level 0 adds nothing, and a slot at level 2 adds the
        // rows for levels 1 and 2.
        for (i = 0; i < 5; i++)
        {
            //配件
            for (j = 1; j <= props.widgets[i + 1]; j++)
            {
                int itemid = info.id * 100 + (i + 1) * 10 + j;
                // GetById is used here. If a row is missing, tempwp is null and the field read
                // below throws.
                tempwp = DAO<WeaponPartInfo>.GetById(itemid);
                switch (partid)
                {
                    case WeaponAttribute.hurt_growth:
                        {
                            advpro = advpro + tempwp.hurt_growth; bsepro = info.hurt;
                            break;
                        }
                    case WeaponAttribute.muzzle_velocity:
                        {
                            advpro = advpro + tempwp.muzzle_velocity; bsepro = info.muzzle_velocity;
                            break;
                        }
                    case WeaponAttribute.accurate_growth:
                        {
                            advpro = advpro + tempwp.accurate_growth; bsepro = info.accurate;
                            break;
                        }
                    case WeaponAttribute.recoil_growth:
                        {
                            advpro = advpro + tempwp.recoil_growth; bsepro = info.recoil;
                            break;
                        }
                    case WeaponAttribute.clip_growth:
                        {
                            advpro = advpro + tempwp.clip_growth; bsepro = info.clip;
                            break;
                        }
                    case WeaponAttribute.reload_growth:
                        {
                            advpro = advpro + tempwp.reload_growth; bsepro = info.reload_time;
                            break;
                        }
                    case WeaponAttribute.effective_range:
                        {
                            advpro = advpro + tempwp.effective_range; bsepro = info.effective_range;
                            break;
                        }
                    case WeaponAttribute.sights:
                        {
                            advpro = advpro + tempwp.sights; bsepro =   info.sights;
                            break;
                        }
                    case WeaponAttribute.fire_speed_growth:
                        {
                            advpro = advpro + tempwp.fire_speed_growth; bsepro = info.fire_speed;
                            break;
                        }
                    default:
                        break;
                }
            }
        }
        // For an attribute that none of the cases handles, both sums stay 0 and the result is 0.
        advpro = advpro + bsepro;
        return advpro;
      
    }

    /// <summary>
    /// The numeric-code twin of the method above. It takes codes 1 to 9 in the same field order and
    /// reads rows from li_PartInfo, so it only finds part rows once Init has loaded that list. Any
    /// other code returns 0.
    /// </summary>
    public float CalcWeaponProperty(WeaponInfo info, int partid)
    {
        float advpro = 0f; //配件附加值
        float bsepro = BaseProperty(info, partid); //基础值
        WeaponPartInfo tempwp;
        int i, j;

        for (i = 0; i < 5; i++)
        {
            //配件
            for (j = 1; j <= props.widgets[i + 1]; j++)
            {
                int itemid = info.id * 100 + (i + 1) * 10 + j;
                tempwp = li_PartInfo.Find(delegate (WeaponPartInfo p)
                {
                    return p.id == itemid;
                });
                // Each case adds the bonus field of the row and sets the base field again with the
                // same value that BaseProperty gave.
                switch (partid)
                {
                    case 1:
                        {
                            advpro = advpro + tempwp.hurt_growth; bsepro = info.hurt;
                            break;
                        }
                    case 2:
                        {
                            advpro = advpro + tempwp.muzzle_velocity; bsepro = info.muzzle_velocity;
                            break;
                        }
                    case 3:
                        {
                            advpro = advpro + tempwp.accurate_growth; bsepro = info.accurate;
                            break;
                        }
                    case 4:
                        {
                            advpro = advpro + tempwp.recoil_growth; bsepro = info.recoil;
                            break;
                        }
                    case 5:
                        {
                            advpro = advpro + tempwp.clip_growth; bsepro = info.clip;
                            break;
                        }
                    case 6:
                        {
                            advpro = advpro + tempwp.reload_growth; bsepro = info.reload_time;
                            break;
                        }
                    case 7:
                        {
                            advpro = advpro + tempwp.effective_range; bsepro = info.effective_range;
                            break;
                        }
                    case 8:
                        {
                            advpro = advpro + tempwp.sights; bsepro =   info.sights;
                            break;
                        }
                    case 9:
                        {
                            advpro = advpro + tempwp.fire_speed_growth; bsepro = info.fire_speed;
                            break;
                        }
                    default:
                        break;
                }
            }
        }
        advpro = advpro + bsepro;
        return advpro;

    }
    /// <summary>
    /// The weapon's own figure for the numeric codes 1 to 9, before any part is added.
    /// </summary>
    private float BaseProperty(WeaponInfo info, int partid)
    {
        // Any code outside 1 to 9 gives 0, which also makes the callers return 0.
        switch (partid)
        {
            case 1: return info.hurt;
            case 2: return info.muzzle_velocity;
            case 3: return info.accurate;
            case 4: return info.recoil;
            case 5: return info.clip;
            case 6: return info.reload_time;
            case 7: return info.effective_range;
            case 8: return info.sights;
            case 9: return info.fire_speed;
            default: return 0f;
        }
    }

    /// <summary>
    /// 获得武器满配件威力
    /// </summary>
    public float GetWeaponMaxPower(WeaponInfo info)
    {
        // Gives the power the weapon would have with every slot at level 5: the fire_growth of all
        // 25 part rows plus info.fire. Unlike power.Value, it does not depend on owned levels. For
        // example, fire 300 plus a growth total of 150 gives 450.
        float fullpower = 0f; //满配威力
        int i, j;
        int id;
        for (i = 0; i < 5; i++)
        {
            //配件
            for (j = 1; j <= 5; j++)
            {
                id = info.id * 100 + (i + 1) * 10 + j;
                WeaponPartInfo tempwp = li_PartInfo.Find(delegate (WeaponPartInfo p)
                {
                    return p.id == id;
                });
                
                fullpower = fullpower + tempwp.fire_growth;
            }
        }
        fullpower = fullpower + info.fire;
        return fullpower;
    }

    /// <summary>
    /// 计算武器配件威力源源
    /// </summary>
    public float CalcWeaponFullPro(WeaponInfo info, int partid)
    {
        // Like the numeric CalcWeaponProperty, but as if every slot were at level 5, so it walks
        // all 25 rows whatever props.widgets holds. The base stays 0 for a code outside 1 to 9.
        float advpro = 0f; //配件附加值
        float bsepro = 0f; //基础值
        int i, j;
        int itemid;

        for (i = 0; i < 5; i++)
        {
            //配件
            for (j = 1; j <= 5; j++)
            {
                itemid = info.id * 100 + (i + 1) * 10 + j;
                WeaponPartInfo tempwp = li_PartInfo.Find(delegate (WeaponPartInfo p)
                {
                    return p.id == itemid;
                });
                switch (partid)
                {
                    case 1:
                        {
                            advpro = advpro + tempwp.hurt_growth; bsepro = info.hurt;
                            break;
                        }
                    case 2:
                        {
                            advpro = advpro + tempwp.muzzle_velocity; bsepro = info.muzzle_velocity;
                            break;
                        }
                    case 3:
                        {
                            advpro = advpro + tempwp.accurate_growth; bsepro = info.accurate;
                            break;
                        }
                    case 4:
                        {
                            advpro = advpro + tempwp.recoil_growth; bsepro = info.recoil;
                            break;
                        }
                    case 5:
                        {
                            advpro = advpro + tempwp.clip_growth; bsepro = info.clip;
                            break;
                        }
                    case 6:
                        {
                            advpro = advpro + tempwp.reload_growth; bsepro = info.reload_time;
                            break;
                        }
                    case 7:
                        {
                            advpro = advpro + tempwp.effective_range; bsepro = info.effective_range;
                            break;
                        }
                    case 8:
                        {
                            advpro = advpro + tempwp.sights; bsepro =  info.sights;
                            break;
                        }
                    case 9:
                        {
                            advpro = advpro + tempwp.fire_speed_growth; bsepro = info.fire_speed;
                            break;
                        }
                    default:
                        break;
                }
            }
        }
        advpro = advpro + bsepro;
        return advpro;
    }
/// <summary>
    /// 计算武器威力
    /// </summary>
    /// <param name="Bpower">武器基础威力</param>
    /// <param name="Apower">武器配件增长威力</param>
    private void CalcWeaponPower(out int Bpower, out int Apower, WeaponInfo info)
    {
        // Bpower is the base fire from the weapon row. Apower adds the fire_growth of each owned
        // level in slots 1 to 5, with i indexing widgets directly. For example, widgets 0, 2, 1,
        // 0, 0, 3 add rows 11, 12, 21, 51, 52 and 53 of the weapon.
        Bpower = info.fire;//基础威力
        Apower = 0; //配件附加威力
        WeaponPartInfo wpi;
        for (int i = 1; i < 6; i++)
        {
            for (int j = 1; j <= props.widgets[i]; j++)
            {
                int id = info.id * 100 + i * 10 + j;
                // This reads through DAO rather than li_PartInfo, which Refresh needs because it
                // runs inside Init before the list is loaded.
                wpi = DAO<WeaponPartInfo>.GetById(id);
                Apower = Apower + wpi.fire_growth;
            }
        }
    }

    /// <summary>
    /// 计算生产配件提升值
    /// </summary>
    /// <param name="_wp"></param>
    /// <param name="partid"></param>
    /// <returns></returns>
    public int CalcPartUpPower(WeaponData _wp,int partid)
    {
        // Gives the fire_growth of the next level of slot partid, or 0 once the slot is at 5. It
        // reads the slot level from this weapon's own props, but builds the row id from _wp's
        // config id.
        int power = 0;
        
        if (props.widgets[partid] < 5)
        {
            int id = _wp.weaponInfo.id * 100 + partid * 10 + props.widgets[partid] + 1;

            WeaponPartInfo temppart = li_PartInfo.Find(delegate (WeaponPartInfo p)
            {
                return p.id == id;
            });

            power = power + temppart.fire_growth;
        }
        return power;
    }

    /// <summary>
    /// 计算武器伤害
    /// </summary>
    /// <param name="bsehurt">基础伤害</param>
    /// <param name="advhurt">配件伤害</param>
    private int CalcWeaponHurt(out int bsehurt, out int advhurt, WeaponInfo info)
    {
        // Both parts come from the weapon row alone, hurt plus hurt_growth, and owned part levels
        // play no part. The return value is their sum.
        bsehurt = (int)info.hurt;
        advhurt = (int)info.hurt_growth;
        return bsehurt + advhurt;
    }


    /// <summary>
    /// 计算武器真实伤害
    /// </summary>
    /// <param name="bsehurt">武器基础真实伤害</param>
    /// <param name="advhurt">武器配件真实伤害</param>
    private int CalcWeaponRealHurt(out int bsehurt, out int advhurt, WeaponInfo info)
    {
        // The same shape as CalcWeaponHurt, but with realhurt as the base and hurt_growth as the
        // bonus.
        bsehurt = (int)info.realhurt;
        advhurt = (int)info.hurt_growth;
        return bsehurt + advhurt;
    }

    /// <summary>
    /// 计算武器换弹时间
    /// </summary>
    /// <param name="bseReload">武器基础换弹时间</param>
    /// <param name="advReload">武器配件换弹时间</param>
    private void CalcWeaponReload(out float bseReload, out float advReload,
        int lv, WeaponInfo info, WeaponStar star)
    {
        // The whole reload figure, with parts already included, goes to the base value and the
        // bonus is 0, so reload.Value equals this number.
        bseReload = CalcWeaponProperty(info, WeaponAttribute.reload_growth);

        advReload = 0f;

    }

    /// <summary>
    /// 计算武器暴击率
    /// </summary>
    /// <param name="bseCrit">武器基础暴击率</param>
    /// <param name="advCrit">武器配件暴击率</param>
    /// <param name="star">武器星级id</param>
    private void CalcWeaponCrit(out float bseCrit, out float advCrit,
        int lv, WeaponInfo info, WeaponStar star)

    {
        // The base grows by level: crit 0.05 with growth 0.002 at level 10 gives 0.07. The bonus
        // is the star's part_factor times the same growth, and the percent holder later clamps the
        // sum at 1.
        bseCrit = info.crit +  + lv * info.crit_growth;


        advCrit = star.part_factor * info.crit_growth;

    }

    /// <summary>
    /// 计算武器射速//
    /// </summary>
    /// <param name="bseShots">武器射速//基础值</param>
    /// <param name="advShots">武器射速///配件附加值</param>
    private void CalcWeaponShotsPerSec(out float bseShots, out float advShots,
        int lv, WeaponInfo info, WeaponStar star)
    {
        // As with reload, the base holds the fire speed with parts included and the bonus is 0.
        bseShots = CalcWeaponProperty(info, WeaponAttribute.fire_speed_growth);
        advShots = 0f;
    }


    /// <summary>
    /// 计算武器弹量
    /// </summary>
    /// <param name="bammo">武器基础弹量</param>
    /// <param name="aammo">武器配件弹量</param>
    private void CalcWeaponAmmo(out int bammo, out int aammo,
        int lv, WeaponInfo info, WeaponStar star)
    {
        // The whole magazine size goes into the bonus and the base is 0, so Value still equals the
        // clip figure while Desc shows it as "0(+n)".
        bammo = 0;
        aammo = (int)CalcWeaponProperty(info,WeaponAttribute.clip_growth);
        
    }

    /// <summary>
    /// 计算武器精度
    /// </summary>
    /// <param name="baccy">武器基础精度</param>
    /// <param name="aaccy">武器配件精度</param>
    private void CalcWeaponAccuracy(out float baccy, out float aaccy,
        int lv, WeaponInfo info, WeaponStar star)
    {
        // The same level-plus-star pattern as crit: accurate plus level times growth, with
        // part_factor times growth as the bonus.
        baccy = info.accurate + lv * info.accurate_growth;
        aaccy = star.part_factor * info.accurate_growth;

    }



    /// <summary>
    /// 计算武器穿透
    /// </summary>
    /// <param name="bpen">武器基础穿透</param>
    /// <param name="apen">武器配件穿透</param>
    private void CalcWeaponPenetrate(out float bpen, out float apen,
        int lv, WeaponInfo info, WeaponStar star)
    {
        // The base grows with the level of part slot 4, not with weapon level. For example,
        // penetrate 0.1 with growth 0.02 and slot 4 at level 3 gives 0.16.
        bpen = info.penetrate + props.widgets[4] * info.penetrate_growth;
        apen = star.part_factor * info.penetrate_growth;

    }

    /// <summary>
    /// 计算武器该配件的威力
    /// </summary>
    /// <param name="widgetspower">武器99的配件威力</param>
    /// <param name="info"></param>
    private void CalcWeaponWidgetsPower(out float widgetspower, WeaponInfo info)
    {
         widgetspower = info.fire;
    }

    /// <summary>
    /// 计算后坐力
    /// </summary>
    /// <param name="brecoil">武器基础后坐力</param>
    /// <param name="arecoil">武器配件后坐力</param>
    private void CalcWeaponRecoil(out float brecoil, out float arecoil,
        int lv, WeaponInfo info, WeaponStar star)
    {
        // The level-plus-star pattern again, with recoil and recoil_growth.
        brecoil = info.recoil + lv * info.recoil_growth;
        arecoil = star.part_factor * info.recoil_growth;
    }

    /// <summary>
    /// 计算输出射程【展示数据（主界面）中的数据】
    /// </summary>
    /// <param name="range">输出射程</param>
    private void CalcWeaponRange(out float range,
    int lv, WeaponInfo info, WeaponStar star)
    {
        // Level and star factor are added before they scale the growth: range 100, level 10,
        // part_factor 2 and growth 1.5 give 100 + 12 × 1.5 = 118. The whole figure goes into the
        // base.
        range = info.fire_range + (lv + star.part_factor) * info.fire_range_growth;
    }

    /// <summary>
    /// 枪械瞄具
    /// </summary>
    private void CalcWeaponFOV(WeaponInfo info, out float fov)
    {
        // The sights value with owned part bonuses included.
        fov =   CalcWeaponProperty(info,WeaponAttribute.sights);
    }

    #region 重载，刷新属性显示（每个属性有三个值：basevalue,advvalue,percent）
    /// <summary>
    /// 刷新威力
    /// </summary>
    private void RefreshWeaponPower(WeaponInfo info, int totalLv, WeaponStar star)
    {
        // Only base and bonus are set, so power's percent stays 0 and GetColor shows red.
        int bpower;
        int apower;

        CalcWeaponPower(out bpower, out apower, info);
        
        power.SetBaseValue(bpower);
        power.SetAdvValue(apower);
       
    }

    /// <summary>
    /// 刷新伤害【展示数据中物品详情UI中展示的物品伤害】
    /// </summary>
    private void RefreshWeaponHurt(WeaponInfo info, int totalLevel, WeaponStar star)
    {
        int bhurt;
        int ahurt;

        // Only the base is set, so damage.Value is info.hurt and its bonus stays 0.
        CalcWeaponHurt(out bhurt, out ahurt, info);
        damage.SetBaseValue(bhurt);
        // Called again only to get the sum hurt plus hurt_growth as the divisor; it writes the
        // same values into the same locals.
        int maxhurt = CalcWeaponHurt(out bhurt, out ahurt, info);
        // For example, hurt 40 with hurt_growth 10 gives 40 / 50 = 0.8, which GetColor maps to
        // red. The float division gives infinity or NaN rather than an exception when the sum is
        // 0.
        damage.SetPercent((float)damage.Value * 1 / maxhurt);
        
    }

    /// <summary>
    /// 刷新实际伤害
    /// </summary>
    private void RefreshWeaponRealHurt(WeaponInfo info, int totalLevel, WeaponStar star)
    {
        int bhurt;
        int ahurt;

        // Only the base is set, so Realdamage.Value is info.realhurt with no bonus and no percent.
        CalcWeaponRealHurt(out bhurt, out ahurt, info);
        Realdamage.SetBaseValue(bhurt);


    }

    /// <summary>
    /// 刷新换弹时间
    /// </summary>
    /// <param name="obj"></param>
    private void RefreshWeaponReload(WeaponInfo info, WeaponStar star)
    {
        float bReload;
        float aReload;

        // Like most stats below, the percent is level over 100. Level 15 gives 0.15, which
        // GetColor maps to green.
        CalcWeaponReload(out bReload, out aReload, props.lv, info, star);
        reload.SetBaseValue(bReload);
        reload.SetAdvValue(aReload);
        reload.SetPercent(props.lv / 100f);
      
    }

    /// <summary>
    /// 刷新暴击
    /// </summary>
    /// <param name="info"></param>
    private void RefreshWeaponCrit(WeaponInfo info, WeaponStar star)
    {
        float bCrit;
        float aCrit;

        // The crit holder keeps its total at 1 or below, and it needs the base set before the
        // bonus, which this order gives.
        CalcWeaponCrit(out bCrit, out aCrit, props.lv, info, star);
        crit.SetBaseValue(bCrit);
        crit.SetAdvValue(aCrit);
        crit.SetPercent(this.props.lv / 100f);
        
    }

    /// <summary>
    /// 刷新射速
    /// </summary>
    private void RefreshWeaponShotsPerSec(WeaponInfo info, WeaponStar star)
    {
        float bpsec;
        float apsec;

        // The bonus here is always 0, so shotsPerSec.Value equals the computed fire speed.
        CalcWeaponShotsPerSec(out bpsec, out apsec, props.lv, info, star);
        shotsPerSec.SetBaseValue(bpsec);
        shotsPerSec.SetAdvValue(apsec);
        shotsPerSec.SetPercent(this.props.lv / 100f);
    }

    /// <summary>
    /// 刷新弹量
    /// </summary>
    private void RefreshWeaponAmmo(WeaponInfo info, WeaponStar star)
    {
        int bammo;
        int aammo;

        // The base is 0 and the bonus carries the clip size, as CalcWeaponAmmo sets them.
        CalcWeaponAmmo(out bammo, out aammo,props.lv, info, star);
        ammo.SetBaseValue(bammo);
        ammo.SetAdvValue(aammo);
        ammo.SetPercent(this.props.lv / 100f);
    }

    /// <summary>
    /// 刷新精度:在属性面板里 值越小越精准
    /// </summary>
    private void RefreshWeaponAccuracy(WeaponInfo info, WeaponStar star)
    {
        float baccu;
        float aaccu;

        // The accuracy comment says a smaller value is better, but the colour percent still only
        // follows level.
        CalcWeaponAccuracy(out baccu, out aaccu, props.lv, info, star);

        accuracy.SetBaseValue(baccu);
        accuracy.SetAdvValue(aaccu);
        accuracy.SetPercent(this.props.lv / 100f);
    }


    /// <summary>
    /// 刷新穿透
    /// </summary>
    private void RefreshWeaponPenetrate( WeaponInfo info, WeaponStar star)
    {
        float bpen;
        float apen;

        // penetrate is a percent holder, so the total is clamped at 1 and the percent is capped at
        // 1.
        CalcWeaponPenetrate(out bpen, out apen, props.lv , info, star);

        penetrate.SetBaseValue(bpen);
        penetrate.SetAdvValue(apen);
        penetrate.SetPercent(this.props.lv / 100f);
    }

    /// <summary>
    /// 刷新后坐力，值越小越好
    /// </summary>
    private void RefreshWeaponRecoil(WeaponInfo info, WeaponStar star)
    {
        float brecoil;
        float arecoil;

        // Level 60 gives a percent of 0.6, which falls in the red range of GetColor.
        CalcWeaponRecoil(out brecoil, out arecoil, this.props.lv, info, star);

        recoil.SetBaseValue(brecoil);
        recoil.SetAdvValue(arecoil);
        recoil.SetPercent(this.props.lv / 100f);

    }

    /// <summary>
    /// 刷新射程：未知
    /// </summary>
    private void RefreshWeaponRange(WeaponInfo info, WeaponStar star)
    {
        float ran;
        // Range bonus and percent are reset to 0, so the whole figure is in the base and the
        // colour is red.
        CalcWeaponRange(out ran, props.lv, info, star);

        range.SetBaseValue(ran);
        range.SetAdvValue(0);
        range.SetPercent(0);


        
    }

    /// <summary>
    /// 刷新瞄准镜FOV：未知
    /// </summary>

    private void RefreshWeaponFOV( WeaponInfo info)
    {
        float fov;

        // The FOV is stored as the bonus while the base stays 0, so WeaponFov.Value equals fov.
        CalcWeaponFOV(info, out fov);
        WeaponFov.SetAdvValue(fov);

     
    }

    #endregion

    /// <summary>
    /// Recomputes every stat holder from props, weaponInfo and the star row. It must run again
    /// after props changes, for example after a level or part upgrade, because the holders do not
    /// update themselves. It throws if weaponInfo or weaponAppraise is null.
    /// </summary>
    public void Refresh()
    {
        int totalLv = 0;
        // The sum covers all six entries, so widgets[0] counts here although the part calculations
        // skip it.
        for (int i = 0; i < props.widgets.Length; i++)
        {

            totalLv += props.widgets[i];
        }
        _totalPartsLv = totalLv;

        WeaponInfo info = this.weaponInfo;
        WeaponAppraise appraise = this.weaponAppraise;

        name = info.name;

        type = info.type;
        s_type = info.s_type;
        typeDesc = info.type_desc;
        this.appraise = appraise.appraise;
        // Fetched again by props.star, so a star change in props takes effect here even if the
        // weaponStar field has not been updated.
        var weaponStar = DAO<WeaponStar>.GetById(props.star);

        RefreshWeaponPower(info, totalLv, weaponStar);
        RefreshWeaponHurt(info, totalLv, weaponStar);
        RefreshWeaponRealHurt(info, totalLv, weaponStar);
        RefreshWeaponReload(info, weaponStar);
        RefreshWeaponCrit(info, weaponStar);
        RefreshWeaponShotsPerSec(info, weaponStar);
        RefreshWeaponAmmo(info, weaponStar);
        RefreshWeaponAccuracy(info, weaponStar);
        RefreshWeaponPenetrate(info, weaponStar);
        RefreshWeaponRecoil(info, weaponStar);
        RefreshWeaponRange(info, weaponStar);
        RefreshWeaponFOV(info);
    }

    /// <summary>
    /// equiped values 1 and 2 cast straight to the enum. Values above 2 are matched against the
    /// slot columns of the single player_team row: for example, 7 found in slot2 gives Lans2.
    /// Values of 0 or below, a row count other than one, or no matching slot all leave the state as
    /// None.
    /// </summary>
    public void ChangeState()
    {
        equipState = WeaponEquipState.None;
        if (props.equiped == 1 || props.equiped == 2)
        {
            equipState = (WeaponEquipState)props.equiped;
        }
        else if (props.equiped > 2)
        {
            // Every call for a weapon whose equiped is above 2 reads the local table again.
            var dbPlayer = DataStore.Instance.Query("select * from player_team");
            if (dbPlayer.Count != 1)
            {
                Debug.LogError(string.Format("weaponData ChangeState player_team count={0} error", dbPlayer.Count));
                // Returns before any slot check, so the state stays None.
                return;
            }

            if ((int)dbPlayer[0]["slot1"] == props.equiped)
            {
                equipState = WeaponEquipState.Lans1;
            }
            else if ((int)dbPlayer[0]["slot2"] == props.equiped)
            {
                equipState = WeaponEquipState.Lans2;
            }
            else if ((int)dbPlayer[0]["slot3"] == props.equiped)
            {
                equipState = WeaponEquipState.Lans3;
            }
            else
            {
                Debug.LogError("weaponData ChangeState slot error");
            }
        }
    }

    /// <summary>
    /// Builds a fixed record: id 0, level 70, star 1, rev_id 1101 and every slot at level 3. Init
    /// runs in full, so the config rows for weaponId and rev 1101 must exist.
    /// </summary>
    public static WeaponData GetTutorialWeaponData(int weaponId)
    {
        WeaponSrvData props = new WeaponSrvData();
        props.id = 0;
        props.weapon_id = weaponId;
        props.lv = 70;
        props.star = 1;
        props.rev_id = 1101;
        props.appraise = 1;
        props.widgets = new int[6] { 3, 3, 3, 3, 3, 3 };
        WeaponData wd = new WeaponData();
        wd.Init(props);
        return wd;
    }

    public static WeaponData GetTargetRangeWeaponData()
    {
        // Starts from the primary weapon. Any weapon with firemax at least as high as the current
        // pick and a non-zero push replaces it, so later entries in dictionary order win ties. If
        // none qualifies, the primary stays the pick even when its push is 0. A primary id missing
        // from weaponDict throws.
        WeaponData dat = StorageManager.Instance.weaponDict[UserRoleManager.Instance.userRoleInfo.srvData.primary];
        foreach (var item in StorageManager.Instance.weaponDict)
        {
            if (item.Value.weaponInfo.firemax >= dat.weaponInfo.firemax && item.Value.weaponInfo.push != 0)
            {
                dat = item.Value;
            }
        }

        // The new record uses the push value as both record id and weapon id, with every slot at
        // level 5, and it also creates the downloader for the model.
        WeaponSrvData props = new WeaponSrvData();
        props.id = dat.weaponInfo.push;
        props.weapon_id = dat.weaponInfo.push;
        props.lv = 70;
        props.star = 1;
        props.rev_id = 1101;
        props.appraise = 1;
        props.widgets = new int[6] { 5, 5, 5, 5, 5, 5 };
        WeaponData wd = new WeaponData();
        wd.Init(props);
        wd.InitWeaponDown();
        return wd;
    }

    /// <summary>
    /// Level, star and part level come from the PropsRev row, and all six slots get the same
    /// widget_level. appraise is left at the default of WeaponSrvData.
    /// </summary>
    public static WeaponData GetWeaponDataWithId(int weaponId, int revId)
    {
        PropsRev propRev = DAO<PropsRev>.GetById(revId);

        WeaponSrvData props = new WeaponSrvData();
        props.id = 0;
        props.weapon_id = weaponId;
        props.lv = propRev.level;
        props.star = propRev.star;
        props.rev_id = revId;
        // The initial values in this array are overwritten by the loop below.
        props.widgets = new int[6] { 1, 1, 1, 1, 1, 1 };
        for (int i = 0; i < props.widgets.Length; i++)
        {
            props.widgets[i] = propRev.widget_level;
        }

        WeaponData wd = new WeaponData();
        wd.Init(props);
        return wd;
    }

    public static WeaponData GetMaxLvWeaponDataWithId(int weaponId, int revId, int appraise)
    {
        // The star is the weapon's star_max, and the level is that star row's weapon_lv_max.
        int starId = DAO<WeaponInfo>.GetById(weaponId).star_max;
        int lv = DAO<WeaponStar>.GetById(starId).weapon_lv_max;

        WeaponSrvData props = new WeaponSrvData();
        props.id = 0;
        props.weapon_id = weaponId;
        props.lv = lv;
        props.star = starId;
        props.rev_id = revId;
        props.appraise = appraise;
        // The part level is set to the weapon's max level instead of a part level.
        props.widgets = new int[6] { 1, 1, 1, 1, 1, 1 };
        for (int i = 0; i < props.widgets.Length; i++)
        {
            props.widgets[i] = lv;
        }

        WeaponData wd = new WeaponData();
        wd.Init(props);
        return wd;
    }

    /// <summary>
    /// Maps an appraise row id to a colour index, and any other id gives 0. A missing row makes the
    /// switch throw, because historyStar is null.
    /// </summary>
    public static int GetWeaponColorWithStarLv(int starLv)
    {
        WeaponAppraise historyStar = DAO<WeaponAppraise>.GetById(starLv);

        int colorIndex = 0;
        switch (historyStar.id)
        {
            case 1: colorIndex = 1; break; //blue
            case 2: colorIndex = 2; break;//yellow
            case 3: colorIndex = 3; break;//red
            case 4: colorIndex = 6; break;//white
            case 5: colorIndex = 10; break;//hui
        }

        return colorIndex;
    }

    public void InitWeaponDown()
    {
        // Must run before StartWeaponDown and the Registration methods, which read downloader
        // without a null check.
        downloader = new MultiDownloader(weaponInfo.prefab_name, DownLoadType.Weapon);
    }

    /// <summary>
    /// 开始下载武器skinmesh
    /// </summary>

    public MultiDownloader StartWeaponDown()
    {
        // A download already in progress is returned as it is, without being queued again.
        if (downloader.isDownloading)
        {
            return downloader;
        }
        // These two prefab names skip the file check, so they are never queued. For all others,
        // the local path is the data path plus weapon/ plus the lower-cased prefab name.
        if (weaponInfo.prefab_name != "M24" && weaponInfo.prefab_name != "SVD")
        {
            string weaponPath = HUtils.DataPath + "weapon/" + weaponInfo.prefab_name.ToLower();
            if (!HUtils.HasFile(weaponPath))
            {
                Debug.Log("当前武器没有资源，先下载资源然后可以进入游戏！！！");
                // The Contains check keeps the same downloader from being queued twice while it
                // waits.
                if (downloader != null && !DownloadMgr.Instance.DownloadQueue.Contains(downloader))
                {
                    DownloadMgr.Instance.DownloadQueue.Enqueue(downloader);
                }
            }

        }

        return downloader;
    }



    /// <summary>
    /// Returns null until InitWeaponDown has run.
    /// </summary>
    public MultiDownloader GetWeaponMultiDownloader()
    {
        return downloader;
    }

    /// <summary>
    /// 注册下载进度监听
    /// </summary>
    public void RegistrationDownLoad(Action<string> weaponloadingCallback)
    {
        // Subscribes only while no loading listener is stored. A second listener is neither stored
        // nor subscribed until UnRegistrationDownLoad has cleared the first.
        if (_WeaponloadingCallback == null)
        {
            this._WeaponloadingCallback = weaponloadingCallback;
            downloader.OnDownLoading += weaponloadingCallback;
        }
    }

    /// <summary>
    /// 注册下载完成监听
    /// </summary>
    public void RegistrationDownLoadComplete(Action<string> weaponloadCompleteCallback)
    {
        // The field keeps only the first listener, but each call subscribes the one it is given.
        // After two registrations, one UnRegistrationDownLoadComplete call clears the field and
        // removes its own delegate, and the other stays subscribed.
        if (_WeaponloadCompleteCallback == null)
        {
            this._WeaponloadCompleteCallback = weaponloadCompleteCallback;
        }

        downloader.OnDownloadSuccess += weaponloadCompleteCallback;
    }
    /// <summary>
    /// 判断当前武器是否下载
    /// </summary>
    public bool IsDownloading()
    {
        // The only download check that tests downloader for null.
        if (downloader == null)
        {
            return false;
        }

        if (downloader.isDownloading)
        {
            return true;
        }


        return false;
    }

    /// <summary>
    /// 判断当前武器是否已经在下载
    /// </summary>
    public bool IsMoveComplete()
    {
        // Gives the same answer as IsDownloading but reads downloader without a null check.
        if (downloader.isDownloading)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断当前武器资源是否下载
    /// </summary>
    public bool IsWeaponDownloaded()
    {
        // A TestGun preference of 1 reports every weapon as present without touching the file
        // system.
        if (PlayerPrefs.GetInt("TestGun") == 1)
        {
            return true;
        }
        // The same path rule as StartWeaponDown: the two named prefabs always count as present,
        // and others need the file under the data path.
        if (weaponInfo.prefab_name != "M24" && weaponInfo.prefab_name != "SVD")
        {
            string weaponPath = HUtils.DataPath + "weapon/" + weaponInfo.prefab_name.ToLower();
            if (HUtils.HasFile(weaponPath))
            {
                return true;
            }
            Debug.Log("当前武器没有资源，先下载资源然后可以进入游戏！！！");
            return false;
        }
        return true;
    }

    public void UnRegistrationDownLoad(Action<string> weaponloadingCallback)
    {
        // The delegate passed in is the one removed, not the stored one. If they differ, the field
        // is cleared while the stored listener stays subscribed.
        if (_WeaponloadingCallback != null)
        {
            this._WeaponloadingCallback = null;
            downloader.OnDownLoading -= weaponloadingCallback;
        }
    }
    /// <summary>
    /// 注销
    /// </summary>
    /// <param name="weaponloadCompleteCallback"></param>
    public void UnRegistrationDownLoadComplete(Action<string> weaponloadCompleteCallback)
    {
        // Logs on every call, even when nothing is registered.
        Debug.Log("UnRegistrationDownLoadComplete-------------: " + this.weaponInfo.prefab_name);
        if (_WeaponloadCompleteCallback != null)
        {
            Debug.Log("_WeaponloadCompleteCallback != null-------------: " + (_WeaponloadCompleteCallback != null));
            this._WeaponloadCompleteCallback = null;
            downloader.OnDownloadSuccess -= weaponloadCompleteCallback;
        }
    }


    public void RegistrationDownloadNetFail(Action<string> NetFaill)
    {
        // The network-fail listener follows the same one-at-a-time rule as the loading listener.
        if (_WeaponloadFailCallback == null)
        {
            this._WeaponloadFailCallback = NetFaill;
            downloader.OnNetWorkTooLower += NetFaill;
        }
    }
    public void UnRegistrationDownloadNetFail(Action<string> NetFaill)
    {
        // Removes the passed delegate and clears the field only when a fail listener is stored.
        if (_WeaponloadFailCallback != null)
        {
            this._WeaponloadFailCallback = null;
            downloader.OnNetWorkTooLower -= NetFaill;
        }
    }
    // 更新资源网络波动时
    public void RegistrationDownloadNetNormal(Action<string> NetNormalCallback)
    {
        // Subscribes to the event raised when the network is normal again, one listener at a time.
        if (_WeaponloadNromalCallback == null)
        {
            this._WeaponloadNromalCallback = NetNormalCallback;
            downloader.OnNetWorkNormal += NetNormalCallback;
        }
    }
    public void UnRegistrationDownloadNetNormal(Action<string> NetNormalCallback)
    {
        // The same pattern as the other UnRegistration methods: the field is cleared and the
        // passed delegate is removed.
        if (_WeaponloadNromalCallback != null)
        {
            this._WeaponloadNromalCallback = null;
            downloader.OnNetWorkNormal -= NetNormalCallback;
        }
    }
    /// <summary>
    /// 武器配件数据
    /// </summary>
    public class WeaponDataPartInfo
    {
        /// <summary>
        /// 当前武器的数据
        /// </summary>
        public Dictionary<int, WeaponPartInfo> CurrentWeaponDataPartInfoDict = new Dictionary<int, WeaponPartInfo>();
        public WeaponDataPartInfo()
        {

        }
        /// <summary>
        /// For slots 1 to 5, it looks up the part row at the slot's current level and stores it
        /// under key slot minus 1, so keys run from 0 to 4. A slot with no row for that id keeps
        /// whatever entry it had. A slot at level 0 asks for an id ending in 0.
        /// </summary>
        public void GetWeaponPartInfo(WeaponData weapondata)
        {
            Debug.Log(weapondata.weaponInfo.id);
            for (int i = 0; i < 5; i++)
            {
                WeaponPartInfo data = DAO<WeaponPartInfo>.GetById(weapondata.weaponInfo.id * 100 + (i + 1) * 10 + weapondata.props.widgets[i + 1]);
                int index = i;
                if (data != null)
                {
                    // Remove then Add replaces an existing entry, so calling this again after an
                    // upgrade refreshes the slot without a duplicate-key exception.
                    if (CurrentWeaponDataPartInfoDict.ContainsKey(index))
                    {
                        CurrentWeaponDataPartInfoDict.Remove(index);
                        CurrentWeaponDataPartInfoDict.Add(index, data);
                    }
                    else
                    {
                        CurrentWeaponDataPartInfoDict.Add(index, data);
                    }
                }
            }
        }
       
    } 
}
