// Files outside namespace Outset name the same class unqualified.
global using PurchaseItem = Outset.PurchaseItem;

namespace Outset
{
    /// <summary>
    /// Shop item table row (table PurchaseItem).
    /// </summary>
    public class PurchaseItem : SqlDataBase
    {
        public int id;
        public string name;
        public string desc;
        public string icon;
        public string effectdesc;
        public int shop_type;
        public int price_type;
        public int price;
        public int group_price;
        /// <summary>
        /// This is the only fractional field in the row and is read with ToSingle, so a cell of 0.8
        /// stays 0.8; ToInt32 would turn it into 1.
        /// </summary>
        public float discount;
        public int limit;
        public int order;
        public int end;
        public int unlock_type;
        public int unlock_num;
        public int item1_id;
        public int item1_rev_id;
        public int item1_num;

        /// <summary>
        /// Leaves every field at its default (0, 0f or null) until InitWithAttributes fills it.
        /// </summary>
        public PurchaseItem()
        {

        }

        /// <summary>
        /// Copies all eighteen columns by name and returns this same object, so a row can be
        /// created and filled in one expression. A missing column throws KeyNotFoundException and
        /// stops the copy part way: fields before it are set and fields after it keep their
        /// defaults.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            // Text columns go through Convert.ToString, so a numeric cell is accepted and stored
            // in its string form rather than rejected.
            this.name = System.Convert.ToString(data["name"]);
            this.desc = System.Convert.ToString(data["desc"]);
            this.icon = System.Convert.ToString(data["icon"]);
            this.effectdesc = System.Convert.ToString(data["effectdesc"]);
            this.shop_type = System.Convert.ToInt32(data["shop_type"]);
            this.price_type = System.Convert.ToInt32(data["price_type"]);
            this.price = System.Convert.ToInt32(data["price"]);
            this.group_price = System.Convert.ToInt32(data["group_price"]);
            this.discount = System.Convert.ToSingle(data["discount"]);
            this.limit = System.Convert.ToInt32(data["limit"]);
            this.order = System.Convert.ToInt32(data["order"]);
            this.end = System.Convert.ToInt32(data["end"]);
            this.unlock_type = System.Convert.ToInt32(data["unlock_type"]);
            this.unlock_num = System.Convert.ToInt32(data["unlock_num"]);
            this.item1_id = System.Convert.ToInt32(data["item1_id"]);
            this.item1_rev_id = System.Convert.ToInt32(data["item1_rev_id"]);
            this.item1_num = System.Convert.ToInt32(data["item1_num"]);
            return this;
        }
    }
}
