/*
 * Holds one advertising config row, loaded by column name in InitWithAttributes and duplicated by
 * Copy. trigger, cd, cd1 and random are floats read through Convert.ToSingle. The two admob fields
 * are strings and the rest are integers.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// 广告相关配置
    /// </summary>
    public class Advertising : SqlDataBase
    {
        //表ID
        public int id;
        //广告类型 0:每次游戏触发广告  1:元宝不足触发广告  2:体力不足触发广告(游戏结算体力不足触发) 3：首页弹出
        public int type;
        //随机广告触发次数
        public float trigger;
        //每次广告CD时间
        public float cd;
        //每次广告CD时间
        public float cd1;
        //单日广告上限次数
        public int viewnum;
        //钻石奖励
        public int gem;
        //元宝奖励
        public int gold;
        //广告随机概率
        public float random;
        //奖励体力
        public int power;
        //奖励道具
        public int prop;
        //admob广告ID
        public string admob_Andriod;
        /// <summary>
        /// admob_Andriod and admob_IOS are used exactly as written as column keys in
        /// InitWithAttributes, so renaming either field means renaming its column too.
        /// </summary>
        public string admob_IOS;

        public Advertising()
        {

        }

        /// <summary>
        /// Shallow copy of all thirteen fields; any field added later must be added here and in
        /// InitWithAttributes.
        /// </summary>
        public static Advertising Copy(Advertising other)
        {
            return new Advertising
            {
                id = other.id,
                type = other.type,
                trigger = other.trigger,
                cd = other.cd,
                cd1 = other.cd1,
                viewnum = other.viewnum,
                gem = other.gem,
                gold = other.gold,
                random = other.random,
                power = other.power,
                prop = other.prop,
                admob_Andriod = other.admob_Andriod,
                admob_IOS = other.admob_IOS,
            };
        }

        /// <summary>
        /// An absent column throws KeyNotFoundException. Convert.ToSingle accepts any numeric
        /// column type, so an integer trigger such as 3 loads as 3.0f.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.type = System.Convert.ToInt32(data["type"]);
            this.trigger = System.Convert.ToSingle(data["trigger"]);
            this.cd = System.Convert.ToSingle(data["cd"]);
            this.cd1 = System.Convert.ToSingle(data["cd1"]);
            this.viewnum = System.Convert.ToInt32(data["viewnum"]);
            this.gem = System.Convert.ToInt32(data["gem"]);
            this.gold = System.Convert.ToInt32(data["gold"]);
            this.random = System.Convert.ToSingle(data["random"]);
            this.power = System.Convert.ToInt32(data["power"]);
            this.prop = System.Convert.ToInt32(data["prop"]);
            this.admob_Andriod = System.Convert.ToString(data["admob_Andriod"]);
            this.admob_IOS = System.Convert.ToString(data["admob_IOS"]);
            return this;
        }
    }
}
