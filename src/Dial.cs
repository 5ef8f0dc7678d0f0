/*
 * Turntable entry loaded from the Dial table, with a derived amount and draw weight. GetWeight
 * depends on how many draws have been made, and GetNum scales amounts for goodsid 900001 by
 * chapter progress.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class Dial
{

    public int id;//确定转盘表，不可变
    public int goodsid;//商品的类型
    public string name;
    public string icon;
    public int num;
    public float weight;
    public string pic;


    /// <summary>
    /// Goods id used for purchase and icon lookups. It equals goodsid, except that DialManager
    /// replaces it with the activity weapon for goodsid 1.
    /// </summary>
    public int ID;//商品的配置表id
    public Dial() { }

    /// <summary>
    /// 返回货币的量
    /// </summary>
    /// <returns></returns>
    public int GetNum()
    {
        if (goodsid == 900001)
        {
            // The amount grows geometrically with the newest unlocked chapter. With num 100,
            // BaseAmplitudePower 1.5 and chapter 3, the result is 100 * 1.5^2 = 225, and the cast
            // truncates any fraction.
            return (int)(num * Mathf.Pow(FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.BaseAmplitudePower), FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked()-1));
        }
        else
        {
            return num;
        }


    }

    public int GetID()
    {
        return ID;
    }

    public float GetWeight(int times)
    {
        // Weapon entries have weight 0 up to draw 10, a growing curve from draw 11 to 29, and a
        // fixed 1 from draw 30. times/rate is a float division: with weight 0.5, rate 2 and times
        // 20, the result is 0.5 * 10^2 = 50.
        if(goodsid == 1)
        {
            if(times <= 10)
            {
                return 0;
            }
            else if(times < 30)
            {
                float rate = FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.DialWeaponWeightGrowRate);
                return weight * Mathf.Pow(times/rate, rate);
            }
            else
            {
                return 1;
            }
        }
        else
        {
            // Other entries keep their table weight below 30 draws and drop to 0 from draw 30, so
            // from then on only weapon entries can be drawn.
            if (times < 30)
            {
                return weight;
            }
            else
            {
                return 0;
            }
        }


    }

    public bool isWeapon()
    {
        if (goodsid == 1) return true;
        return false;
    }
}
