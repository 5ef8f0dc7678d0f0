/*
 * Holds one settlement row of three float coefficients, K1 to K3, keyed by id. They are read
 * through Convert.ToSingle and duplicated by Copy.
 */
namespace Outset
{
    /// <summary>
    /// 结算掉落控制
    /// </summary>
    public class Clearing : SqlDataBase
    {
        //结算ID
        public int id;
        //困难度系数
        public float K1;
        //让挑战的价值 0.35 25%和15%
        public float K2;
        //玩家等级系数
        public float K3;

        public Clearing()
        {

        }

        public static Clearing Copy(Clearing other)
        {
            return new Clearing
            {
                id = other.id,
                K1 = other.K1,
                K2 = other.K2,
                K3 = other.K3
            };
        }

        /// <summary>
        /// An absent K column throws KeyNotFoundException; returns this so loading can be chained.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.K1 = System.Convert.ToSingle(data["K1"]);
            this.K2 = System.Convert.ToSingle(data["K2"]);
            this.K3 = System.Convert.ToSingle(data["K3"]);
            return this;
        }
    }
}
