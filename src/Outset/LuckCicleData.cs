/*
 * Holds one lucky-wheel slot: a reward id, a combo name, icon, picture, count and a float weight.
 * InitWithAttributes fills the fields by column name.
 */
using System;
using Outset;

namespace Outset
{
    /// <summary>
    /// 幸运轮盘配置文件
    /// </summary>
    public class LuckCicleData : SqlDataBase
    {
        //表id
        public int id;
        //goodsid：奖励id
        public int goodsid;
        //name: 组合名称
        public string name;
        //icon：组合ICON
        public string icon;
        //num：组合数量
        public int num;
        //weight：权重
        public float weight;
        //pic：组合图片
        public string pic;

        public LuckCicleData()
        {
        }

        /// <summary>
        /// Each of the seven keys must be present or the indexer throws; returns this.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.goodsid = System.Convert.ToInt32(data["goodsid"]);
            this.name = System.Convert.ToString(data["name"]);
            this.icon = System.Convert.ToString(data["icon"]);
            this.num = System.Convert.ToInt32(data["num"]);
            // Read with Convert.ToSingle, so fractional weights such as 0.5 load as they are.
            this.weight = System.Convert.ToSingle(data["weight"]);
            this.pic = System.Convert.ToString(data["pic"]);
            return this;
        }
    }
}
