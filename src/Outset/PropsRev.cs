/*
 * Holds one row of the PropsRev table as seven integer fields. InitWithAttributes copies each
 * field from a dictionary keyed by column name and returns the same instance.
 */
namespace Outset
{
    /// <summary>
    /// Item blueprint table row (table PropsRev).
    /// </summary>
    public class PropsRev : SqlDataBase
    {
        public int id;
        public int level;
        public int star;
        public int appraise;
        public int lease;
        public int widget_level;
        public int bIsDisableMaxAttrInShop;

        public PropsRev()
        {

        }

        /// <summary>
        /// Every column must be present, or the dictionary indexer throws KeyNotFoundException. A
        /// fractional value such as 2.5 is stored as 2, because Convert rounds half to even.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.level = System.Convert.ToInt32(data["level"]);
            this.star = System.Convert.ToInt32(data["star"]);
            this.appraise = System.Convert.ToInt32(data["appraise"]);
            this.lease = System.Convert.ToInt32(data["lease"]);
            this.widget_level = System.Convert.ToInt32(data["widget_level"]);
            this.bIsDisableMaxAttrInShop = System.Convert.ToInt32(data["bIsDisableMaxAttrInShop"]);
            return this;
        }
    }
}
