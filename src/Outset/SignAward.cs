/*
 * Holds one SignAward row as seven integers. InitWithAttributes copies them from a dictionary
 * keyed by column name and returns the same instance it filled.
 */
namespace Outset
{
    /// <summary>
    /// Sign-in award table row (table SignAward).
    /// </summary>
    public class SignAward : SqlDataBase
    {
        public int id;
        public int month;
        public int days;
        public int vip;
        public int x;
        public int item_id;
        public int item_num;

        public SignAward()
        {

        }

        /// <summary>
        /// Each value must fit in a 32-bit int. A value above int.MaxValue throws OverflowException
        /// rather than wrapping.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.month = System.Convert.ToInt32(data["month"]);
            this.days = System.Convert.ToInt32(data["days"]);
            this.vip = System.Convert.ToInt32(data["vip"]);
            this.x = System.Convert.ToInt32(data["x"]);
            this.item_id = System.Convert.ToInt32(data["item_id"]);
            this.item_num = System.Convert.ToInt32(data["item_num"]);
            return this;
        }
    }
}
