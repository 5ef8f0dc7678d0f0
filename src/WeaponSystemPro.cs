/*
 * Drives one stat row of a weapon screen, chosen by Number. Rows 0–8 map to a weapon property and
 * its Attribute record, and row 9 shows power. init shows a single weapon's value on MHWeapon.
 * Changevalue compares the player's primary weapon with the weapon of a given id, or a level-1
 * default when that weapon isn't stored. It hands both values to changepro, which writes the text,
 * colors and reorders the two bars, and sets their progress against the attribute maximum.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

public class WeaponSystemPro : MonoBehaviour {

    /// <summary>
    /// Bar for the first value (v1 in changepro, the current weapon's value in init).
    /// </summary>
    public Outset.ProgressBar MHWeapon;

    /// <summary>
    /// Bar for the compared value (v2 in changepro).
    /// </summary>
    public Outset.ProgressBar weapon;

    /// <summary>
    /// Row selector 0–9. The switches map it to a property index and an Attribute id.
    /// </summary>
    public int Number;

    public Text NumberText;

    public Transform Trans;

    public Image PrimaryPro;

    public Image SecondaryPro;

    public Color Red = Color.red;

    public Color Green = Color.green;

    public Color Yellow;

    public Text ChangeText;

    /// <summary>
    /// Final switch for NumberText.enabled at the end of changepro and init, whatever text was
    /// written.
    /// </summary>
    public bool IsShowChangeValue;

    public Color hui;

    /// <summary>
    /// Used by init: picks a raw ratio or the 0.2-offset bar scale, and for row 9 whether current
    /// power is printed before the maximum.
    /// </summary>
    public bool IsDiff;

    //改变属性
    public void Changevalue(int id)
    {
        // The primary weapon may be null. Then every current value below falls back to 0.
        WeaponData data = Singleton<StorageManager>.Instance.GetWeaponData(Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary);

        WeaponData wdata = new WeaponData();
        bool flag = true;
        // flag ends true unless the loop finds a match; an empty weaponDict
        // leaves it true so the fallback weapon is built.
        foreach (var item in Singleton<StorageManager>.Instance.weaponDict)
        {
            if (item.Value.weaponInfo.id == id)
            {
                wdata = Singleton<StorageManager>.Instance.GetWeaponData(item.Key);
                flag = false;
                break;
            }
            flag = true;
        }

        if (flag)
        {
            // No stored weapon has this id, so a default is built: level 1, star 1, and all six
            // widget slots at 1.
            WeaponSrvData wd = new WeaponSrvData();
            wd.id = 0;
            wd.weapon_id = id;
            wd.lv = 1;
            wd.star = 1;
            wd.rev_id = 1101;
            wd.widgets = new int[] { 1, 1, 1, 1, 1, 1 };

            wdata = new WeaponData();
            wdata.Init(wd);
        }
        float maxNum = 0, color = 0;
        float CurValue = 0;
        float CurValue1 = 0;
        Outset.Attribute a = null;

        // Mapping of Number to property index to Attribute id: 0→1→1, 1→2→2, 2→7→3, 3→3→4, 4→4→5,
        // 5→8→6, 6→9→7, 7→6→8, 8→5→9. Any other Number, including 9, leaves both values 0, max 0
        // and a null attribute.
        switch (Number)
        {
            case 0:
                if (data != null) CurValue = data.CalcWeaponProperty(data.weaponInfo, 1);
                else CurValue = 0;
                CurValue1 = wdata.CalcWeaponProperty(wdata.weaponInfo, 1);
                Outset.Attribute fire = Outset.DAO<Outset.Attribute>.GetById(1);
                maxNum = fire.max_num;
                color = fire.color;
                a = fire;
                break;

            case 1:
                if (data != null) CurValue = data.CalcWeaponProperty(data.weaponInfo, 2);
                else CurValue = 0;
                CurValue1 = wdata.CalcWeaponProperty(wdata.weaponInfo, 2);
                Outset.Attribute fire1 = Outset.DAO<Outset.Attribute>.GetById(2);
                maxNum = fire1.max_num;
                color = fire1.color;
                a = fire1;
                break;

            case 2:
                if (data != null) CurValue = data.CalcWeaponProperty(data.weaponInfo, 7);
                else CurValue = 0;

                CurValue1 = wdata.CalcWeaponProperty(wdata.weaponInfo, 7);
                Outset.Attribute c = Outset.DAO<Outset.Attribute>.GetById(3);
                maxNum = c.max_num;
                color = c.color;
                a = c;
                break;

            case 3:

                if (data != null) CurValue = data.CalcWeaponProperty(data.weaponInfo, 3);
                else CurValue = 0;
                CurValue1 = wdata.CalcWeaponProperty(wdata.weaponInfo, 3);
                Outset.Attribute d = Outset.DAO<Outset.Attribute>.GetById(4);
                maxNum = d.max_num;
                color = d.color;
                a = d;
                break;

            case 4:
                if (data != null) CurValue = data.CalcWeaponProperty(data.weaponInfo, 4);
                else CurValue = 0;
                CurValue1 = wdata.CalcWeaponProperty(wdata.weaponInfo, 4);
                Outset.Attribute e = Outset.DAO<Outset.Attribute>.GetById(5);
                maxNum = e.max_num;
                color = e.color;
                a = e;
                break;

            case 5:

                if (data != null) CurValue = data.CalcWeaponProperty(data.weaponInfo, 8);
                else CurValue = 0;
                CurValue1 = wdata.CalcWeaponProperty(wdata.weaponInfo, 8);
                Outset.Attribute d1 = Outset.DAO<Outset.Attribute>.GetById(6);
                maxNum = d1.max_num;
                color = d1.color;
                a = d1;
                break;

            case 6:

                if (data != null) CurValue = data.CalcWeaponProperty(data.weaponInfo, 9);
                else CurValue = 0;
                CurValue1 = wdata.CalcWeaponProperty(wdata.weaponInfo, 9);
                Outset.Attribute f = Outset.DAO<Outset.Attribute>.GetById(7);
                maxNum = f.max_num;
                color = f.color;
                a = f;
                break;

            case 7:
                if (data != null) CurValue = data.CalcWeaponProperty(data.weaponInfo, 6);
                else CurValue = 0;
                CurValue1 = wdata.CalcWeaponProperty(wdata.weaponInfo, 6);
                Outset.Attribute g = Outset.DAO<Outset.Attribute>.GetById(8);
                maxNum = g.max_num;
                color = g.color;
                a = g;
                break;

            case 8:
               
                if (data != null) CurValue = data.CalcWeaponProperty(data.weaponInfo, 5);
                else CurValue = 0;
                CurValue1 = wdata.CalcWeaponProperty(wdata.weaponInfo, 5);
                Outset.Attribute h = Outset.DAO<Outset.Attribute>.GetById(9);
                maxNum = h.max_num;
                color = h.color;
                a = h;
                break;

            default:
                break;
        }
        
        changepro(CurValue, CurValue1, maxNum, color, a);
    }

    /// <summary>
    /// v1 is the current value and v2 the compared value. color's sign decides which direction of
    /// change is drawn green. num is the lower bound used only for row 9's bar scale.
    /// </summary>
    public void changepro(float v1, float v2, float Max, float color, Outset.Attribute ab, float num = 0)
    {
        if (Number < 9)
        {
            // For rows below 9, Max is reloaded from Attribute id Number + 1, which matches the
            // switch mapping. This replaces whatever was passed in.
            Outset.Attribute attribute = Outset.DAO<Outset.Attribute>.GetById(Number + 1);
            Max = attribute.max_num;
        }
        string unit = string.Empty;
        if (ab != null)
        {
            unit = ab.units;
            // A units value of "0" means no unit suffix.
            if (unit == "0")
                unit = string.Empty;
        }
        
        NumberText.text = v1.ToString() + unit;

        // Keeps the plain value text so it can be restored when there is no change.
        string str = NumberText.text;

        // The delta is taken before rounding, and both values are then floored to two decimals.
        // For example, v1 12.345 and v2 15.678 give Value 3.333, v1 12.34 and v2 15.67.
        float Value = v2 - v1;
        v1 = Mathf.Floor(v1 * 100) / 100;
        v2 = Mathf.Floor(v2 * 100) / 100;

        // When color > 0 an increase is drawn green, and when color ≤ 0 an increase is drawn red.
        // Zero or NaN deltas grey both bars.
        if (color > 0 && PrimaryPro != null)
        {
            if (Value > 0)
            {
                PrimaryPro.color = Yellow;
                SecondaryPro.color = Green;
                // v1 is smaller here, so MHWeapon is placed right after the compared bar and draws
                // on top of it. Trans moves behind everything, keeping both bar lengths visible.
                MHWeapon.transform.SetSiblingIndex(weapon.transform.GetSiblingIndex() + 1); //裸枪预览层次
                Trans.SetAsFirstSibling();
                NumberText.text += "<color=green>+" + Value.ToString() + unit + "</color>";
            }
            else if (Value < 0)
            {
                SecondaryPro.color = Yellow;
                PrimaryPro.color = Red;
                // The mirror case: v2 is smaller, so the compared bar is drawn over MHWeapon.
                weapon.transform.SetSiblingIndex(MHWeapon.transform.GetSiblingIndex() + 1); //配件预览层次
                Trans.SetAsFirstSibling();
                NumberText.text += "<color=red>" + Value.ToString() + unit + "</color>";
            }
            else
            {
                PrimaryPro.color = hui;
                SecondaryPro.color = hui;
                NumberText.color = Color.white;
                if (Value == 0)
                {
                    NumberText.text = str;
                }
                
            }
        }
        else if (color <= 0 && PrimaryPro != null)
        {
            if (Value > 0)
            {
                SecondaryPro.color = Red;
                PrimaryPro.color = Yellow;
                MHWeapon.transform.SetSiblingIndex(weapon.transform.GetSiblingIndex() + 1); //裸枪预览层次
                Trans.SetAsFirstSibling();
                NumberText.text += "<color=red>+" + Value.ToString() + unit + "</color>";
            }
            else if (Value < 0)
            {
                PrimaryPro.color = Green;
                SecondaryPro.color = Yellow;
                weapon.transform.SetSiblingIndex(MHWeapon.transform.GetSiblingIndex() + 1); //配件预览层次
                Trans.SetAsFirstSibling();
                NumberText.text += "<color=green>" + Value.ToString() + unit + "</color>";
            }
            else
            {
                PrimaryPro.color = hui;
                SecondaryPro.color = hui;
                NumberText.color = Color.white;
                if (Value == 0)
                {
                    NumberText.text = str;
                }
            }

        }
        // The IsShowChangeValue switch only sets visibility. The text written below still replaces
        // what was built above.
        if (!IsShowChangeValue)
            NumberText.enabled = false;
        else
            NumberText.enabled = true;

        if (Number == 9)
        {
            if(Value == 0)
            {
                // For row 9 with no change, the rounded v1 is shown without a unit.
                NumberText.text = v1.ToString();
                
            }
            else
            {
                // Adds the unrounded delta to the rounded v1. For example, 12.34 + 3.333 gives
                // 15.673.
                string _value = (v1 +Value).ToString();
                NumberText.text = "<color=#00FF00FF>"+ _value + "</color>";
                

            }
        }

        else
        {
            NumberText.text = (v1 + Value).ToString() + unit;
            // The text's Animator, if present, runs only while there is a change.
            Animator ani = NumberText.transform.GetComponent<Animator>();
            if (Value != 0)
            {
                NumberText.color = Green;
                if (ani != null)
                    ani.enabled = true;
            }
            else
            {
                NumberText.color = Color.white;
                if (ani != null)
                    ani.enabled = false;
            }
        }

        // A zero Max skips the bars, which also avoids dividing by zero.
        if (Max != 0 && MHWeapon != null && weapon != null)
        {
            if (Number ==9)
            {
                // Row 9 maps [num, Max] onto [0.2, 1.0]. For example, num 100, Max 500 and v1 300
                // give 0.2 + 0.5 × 0.8 = 0.6. Other rows use a plain ratio, such as 30 / 120 =
                // 0.25.
                MHWeapon.SetProgress(0.2f+ ((v1-num) / (Max-num)*0.8f));
                weapon.SetProgress(0.2f+((v2-num) / (Max - num)*0.8f));
            }
            else
            {
                MHWeapon.SetProgress(v1 / Max);
                weapon.SetProgress(v2 / Max);
            }
           
        }

        if (ChangeText != null)
        {
            if (Value > 0)
            {
                // The delta is shown with two decimals, so 3.333 becomes "+3.33". Zero clears the
                // label.
                ChangeText.text = "+" + Value.ToString("0.00") + unit;
            }
            else if (Value < 0)
            {
                ChangeText.text = Value.ToString("0.00") + unit;
            }
            else
            {
                ChangeText.text = string.Empty;
            }
        }
      
    }

    //初始化属性
    public void init(int id, WeaponData wd = null)
    {
        // A passed WeaponData takes priority. Otherwise the stored weapon with this id is used,
        // and a null lookup returns with the UI unchanged.
        WeaponData data = new WeaponData();
        if (wd != null)
        {
            data = wd;
        }
        else
        {
            data = Singleton<StorageManager>.Instance.GetWeaponData(id);
        }

        if (data == null)
        {
            return;
        }
        float maxNum = 0;
        float curValue = 0;
        Outset.Attribute a = new Outset.Attribute();

        // Same Number mapping as Changevalue, but only the current weapon's value is computed.
        switch (Number)
        {
            case 0:
                curValue = data.CalcWeaponProperty(data.weaponInfo, 1);
                Outset.Attribute fire = Outset.DAO<Outset.Attribute>.GetById(1);
                maxNum = fire.max_num;
                a = fire;
                break;
            case 1:
                curValue = data.CalcWeaponProperty(data.weaponInfo, 2);
                Outset.Attribute firecom = Outset.DAO<Outset.Attribute>.GetById(2);
                maxNum = firecom.max_num;
                a = firecom;
                break;
            case 2:
                curValue = data.CalcWeaponProperty(data.weaponInfo, 7);
                Outset.Attribute dod = Outset.DAO<Outset.Attribute>.GetById(3);
                maxNum = dod.max_num;
                a = dod;
                break;
            case 3:
                curValue = data.CalcWeaponProperty(data.weaponInfo, 3);
                Outset.Attribute reload = Outset.DAO<Outset.Attribute>.GetById(4);
                maxNum = reload.max_num;
                a = reload;
                break;
            case 4:
                curValue = data.CalcWeaponProperty(data.weaponInfo, 4);
                Outset.Attribute ammo = Outset.DAO<Outset.Attribute>.GetById(5);
                maxNum = ammo.max_num;
                a = ammo;
                break;
            case 5:
                curValue = data.CalcWeaponProperty(data.weaponInfo, 8);
                Outset.Attribute ModdingTime = Outset.DAO<Outset.Attribute>.GetById(6);
                maxNum = ModdingTime.max_num;
                a = ModdingTime;
                break;
            case 6:
                curValue = data.CalcWeaponProperty(data.weaponInfo, 9);
                Outset.Attribute IdleTime = Outset.DAO<Outset.Attribute>.GetById(7);
                maxNum = IdleTime.max_num;
                a = IdleTime;
                break;
            case 7:
                curValue = data.CalcWeaponProperty(data.weaponInfo, 6);
                Outset.Attribute firerate = Outset.DAO<Outset.Attribute>.GetById(8);
                maxNum = firerate.max_num;
                a = firerate;
                break;
            case 8:
                curValue = data.CalcWeaponProperty(data.weaponInfo, 5);
                Outset.Attribute DamageReduction = Outset.DAO<Outset.Attribute>.GetById(9);
                maxNum = DamageReduction.max_num;
                a = DamageReduction;
                break;
            // Row 9 scales power from weaponInfo.fire up to max power onto 0.2–1.0. For example,
            // fire 100, max 500 and power 300 give 0.6. It returns early, so the unit text, the
            // 829 recolor and the IsShowChangeValue switch below are skipped.
            case 9:
                var curpower = data.power.Value;
                var maxpower = data.GetWeaponMaxPower(data.weaponInfo);
                if (IsDiff)
                {
                    NumberText.text = curpower + " / " + maxpower.ToString();
                    if (MHWeapon != null)
                        MHWeapon.SetProgress(0.2f+(curpower - data.weaponInfo.fire) / (maxpower -  data.weaponInfo.fire)*0.8f);
                }
                else
                {
                    if (MHWeapon != null)
                        MHWeapon.SetProgress(0.2f+(curpower - data.weaponInfo.fire) / (maxpower - data.weaponInfo.fire) * 0.8f);
                    // Without IsDiff only "/ max" is written, and the current power is left out.
                    NumberText.text = " / " + maxpower.ToString();
                }
                if (PrimaryPro != null)
                {
                    PrimaryPro.color = Yellow;
                }
                return;
            default:
                break;

        }
        if (PrimaryPro != null)
        {
            PrimaryPro.color = Yellow;
        }

        string unit = a.units;
        if (unit == "0")
            unit = string.Empty;
        NumberText.text = curValue.ToString() + unit;

        if (maxNum != 0)
        {
            if (IsDiff)
            {
                // IsDiff uses the raw ratio. Otherwise weaponInfo.fire is the lower bound: fire
                // 20, max 120 and value 70 give 0.5, drawn as 0.2 + 0.4 = 0.6.
                float cur = curValue / maxNum;
                if (MHWeapon != null)
                    MHWeapon.SetProgress(cur);
            }
            else
            {
                float cur = (curValue - data.weaponInfo.fire) / (maxNum - data.weaponInfo.fire);
                if (MHWeapon != null)
                    MHWeapon.SetProgress(0.2f+ (cur*0.8f));
            }
        }

        if (!IsShowChangeValue)
            NumberText.enabled = false;
        else
            NumberText.enabled = true;
    }

    public void textclose()
    {
        NumberText.enabled = false;
    }
}
