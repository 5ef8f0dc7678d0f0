/*
 * Maps one stamina purchase tier: its id, the diamonds it costs and the stamina it gives. The row
 * is loaded by column name and can be copied into a new object.
 */
namespace Outset
{
    /// <summary>
    /// 体力兑换计费点
    /// </summary> 
    public class EpBuy : SqlDataBase
    {
        //id
        public int id;
        //消耗钻石数
        public int diamond;
        //获得体力
        public int ep;

        public EpBuy()
        {
            
        }

        public static EpBuy Copy(EpBuy other)
        {
            return new EpBuy
            {
                id = other.id,
                diamond = other.diamond,
                ep = other.ep,
            };
        }

        /// <summary>
        /// Each of the three keys must be present; returns this for chaining.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.diamond = System.Convert.ToInt32(data["diamond"]);
            this.ep = System.Convert.ToInt32(data["ep"]);
            return this;
        }
    }
}
