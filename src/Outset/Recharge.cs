/*
 * Holds one recharge product row: type and group, prices in two currencies, diamond count and
 * first-purchase bonus, store identifiers, extra grants for areas 2 and 3, and product text.
 * Fields load by column name, and Copy rebuilds the object with one assignment per field.
 */
namespace Outset
{
    /// <summary>
    /// 充值表
    /// </summary>
    public class Recharge : SqlDataBase
    {
        //id
        public int id;
        //类型，钻石为ram_diamond
        public int type;
        //分组，此分组共有
        public int group;
        //人民币价格
        public float price_cn;
        //美元价格
        public float price_us;
        //钻石数量
        public int diamond;
        //首次充值额外获得
        public int promotion;
        //埋点
        public int gold;
        //sku
        public string sku;
        //iOS商品id
        public string app_store;
        //Google Play商品id
        public string google_play;
        //区域2额外赠送
        public int area2;
        //区域3额外赠送
        public int area3;
        /// <summary>
        /// product_id, product_name and product_desc are strings read from the columns with the
        /// same names.
        /// </summary>
        public string product_id;
        public string product_name;
        public string product_desc;

        public Recharge()
        {

        }

        /// <summary>
        /// Uses plain assignments rather than an object initializer; the resulting copy is the same
        /// kind of field-by-field duplicate used elsewhere.
        /// </summary>
        public static Recharge Copy(Recharge other)
        {
            Recharge recharge = new Recharge();
            recharge.id = other.id;
            recharge.type = other.type;
            recharge.group = other.group;
            recharge.price_cn = other.price_cn;
            recharge.price_us = other.price_us;
            recharge.gold = other.gold;
            recharge.group = other.group;
            recharge.diamond = other.diamond;
            recharge.promotion = other.promotion;
            recharge.sku = other.sku;
            recharge.app_store = other.app_store;
            recharge.google_play = other.google_play;
            recharge.area2 = other.area2;
            recharge.area3 = other.area3;
            recharge.product_id = other.product_id;
            recharge.product_name = other.product_name;
            recharge.product_desc = other.product_desc;
            return recharge;
        }
        /// <summary>
        /// Every key must be present, and the order of reads has no effect. Returns this.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.type = System.Convert.ToInt32(data["type"]);
            // Prices are read as floats, so 0.99 stays fractional, while the integer columns such
            // as diamond are converted with Convert.ToInt32.
            this.price_us = System.Convert.ToSingle(data["price_us"]);
            this.price_cn = System.Convert.ToSingle(data["price_cn"]);
            this.gold = System.Convert.ToInt32(data["gold"]);
            this.promotion = System.Convert.ToInt32(data["promotion"]);
            this.group = System.Convert.ToInt32(data["group"]);
            this.diamond = System.Convert.ToInt32(data["diamond"]);
            this.sku = System.Convert.ToString(data["sku"]);
            this.app_store = System.Convert.ToString(data["app_store"]);
            this.google_play = System.Convert.ToString(data["google_play"]);
            this.area2 = System.Convert.ToInt32(data["area2"]);
            this.area3 = System.Convert.ToInt32(data["area3"]);
            this.product_id = System.Convert.ToString(data["product_id"]);
            this.product_name = System.Convert.ToString(data["product_name"]);
            this.product_desc = System.Convert.ToString(data["product_desc"]);
            return this;
        }
    }
}
