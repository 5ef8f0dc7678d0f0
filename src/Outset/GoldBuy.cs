/*
 * Maps one gold purchase tier: its id, the diamonds it costs and the gold it gives. The row is
 * loaded by column name and can be copied into a new object.
 */
namespace Outset
{
    /// <summary>
    /// 金币兑换计费点
    /// </summary>
    public class GoldBuy : SqlDataBase
    {
        //id
        public int id;
        //消耗钻石数
        public int diamond;
        //获得金币
        public int gold;

        public GoldBuy()
        {
            
        }

        public static GoldBuy Copy(GoldBuy other)
        {
            return new GoldBuy
            {
                id = other.id,
                diamond = other.diamond,
                gold = other.gold,
            };
        }

        /// <summary>
        /// Each of the three keys must be present; returns this for chaining.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.diamond = System.Convert.ToInt32(data["diamond"]);
            this.gold = System.Convert.ToInt32(data["gold"]);
            return this;
        }
    }
}
