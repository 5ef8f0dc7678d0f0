/*
 * Holds one promotion row: product text fields, two float prices named CNY and USD, a float
 * initialprice, and integer columns from discount through prop. InitWithAttributes copies each
 * column by name and returns the same instance.
 */
namespace Outset
{
    /// <summary>
    /// Gift pack table row (table promotion).
    /// </summary>
    public class promotion : SqlDataBase
    {
        public int id;
        public string name;
        public string product_id;
        public string product_name;
        public string product_desc;
        public string google_play;
        public float CNY;
        public float USD;
        public float initialprice;
        /// <summary>
        /// discount is an integer here, unlike the float discount in PurchaseItem, so a cell of 0.5
        /// is stored as 0.
        /// </summary>
        public int discount;
        /// <summary>
        /// Initial, with a capital I, is a separate integer column from the float initialprice.
        /// </summary>
        public int Initial;
        public int countdown;
        public int gold;
        public int diamond;
        public int gem;
        public int weapon;
        public int prop;

        public promotion()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.name = System.Convert.ToString(data["name"]);
            this.product_id = System.Convert.ToString(data["product_id"]);
            this.product_name = System.Convert.ToString(data["product_name"]);
            this.product_desc = System.Convert.ToString(data["product_desc"]);
            this.google_play = System.Convert.ToString(data["google_play"]);
            // The two price columns are floats, so a value such as 0.99 is kept. It is subject to
            // float precision rather than stored as an exact decimal.
            this.CNY = System.Convert.ToSingle(data["CNY"]);
            this.USD = System.Convert.ToSingle(data["USD"]);
            this.initialprice = System.Convert.ToSingle(data["initialprice"]);
            this.discount = System.Convert.ToInt32(data["discount"]);
            this.Initial = System.Convert.ToInt32(data["Initial"]);
            this.countdown = System.Convert.ToInt32(data["countdown"]);
            this.gold = System.Convert.ToInt32(data["gold"]);
            this.diamond = System.Convert.ToInt32(data["diamond"]);
            this.gem = System.Convert.ToInt32(data["gem"]);
            this.weapon = System.Convert.ToInt32(data["weapon"]);
            this.prop = System.Convert.ToInt32(data["prop"]);
            return this;
        }
    }
}
