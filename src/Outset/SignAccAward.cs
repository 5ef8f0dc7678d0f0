/*
 * Holds one cumulative sign-in reward row: the day count that unlocks it and up to five items,
 * each stored as id, count and rev id. Fields load from the columns with the same names and are
 * duplicated by Copy.
 */
namespace Outset
{
    /// <summary>
    /// 累计签到奖励
    /// </summary>
    public class SignAccAward : SqlDataBase
    {
        //id
        public int id;
        //日期
        public int days;
        //物品1
        public int item1_id;
        /// <summary>
        /// Follows the 物品1 group order of id, num, rev_id, which items 2 to 5 repeat.
        /// </summary>
        public int item1_num;
        public int item1_rev_id;
        //物品2
        public int item2_id;
        public int item2_num;
        public int item2_rev_id;
        //物品3
        public int item3_id;
        public int item3_num;
        public int item3_rev_id;
        //物品4
        public int item4_id;
        public int item4_num;
        public int item4_rev_id;
        //物品5
        public int item5_id;
        public int item5_num;
        public int item5_rev_id;

        public SignAccAward()
        {

        }
        /// <summary>
        /// Copies all seventeen fields into a new object.
        /// </summary>
        public static SignAccAward Copy(SignAccAward other)
        {
            return new SignAccAward
            {
                id = other.id,
                days = other.days,
                item1_id = other.item1_id,
                item1_num = other.item1_num,
                item1_rev_id = other.item1_rev_id,
                item2_id = other.item2_id,
                item2_num = other.item2_num,
                item2_rev_id = other.item2_rev_id,
                item3_id = other.item3_id,
                item3_num = other.item3_num,
                item3_rev_id = other.item3_rev_id,
                item4_id = other.item4_id,
                item4_num = other.item4_num,
                item4_rev_id = other.item4_rev_id,
                item5_id = other.item5_id,
                item5_num = other.item5_num,
                item5_rev_id = other.item5_rev_id
            };
        }

        /// <summary>
        /// Reads every item column even when a slot is unused, so each column must exist. Returns
        /// this.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.days = System.Convert.ToInt32(data["days"]);
            this.item1_id = System.Convert.ToInt32(data["item1_id"]);
            this.item1_num = System.Convert.ToInt32(data["item1_num"]);
            this.item1_rev_id = System.Convert.ToInt32(data["item1_rev_id"]);
            this.item2_id = System.Convert.ToInt32(data["item2_id"]);
            this.item2_num = System.Convert.ToInt32(data["item2_num"]);
            this.item2_rev_id = System.Convert.ToInt32(data["item2_rev_id"]);
            this.item3_id = System.Convert.ToInt32(data["item3_id"]);
            this.item3_num = System.Convert.ToInt32(data["item3_num"]);
            this.item3_rev_id = System.Convert.ToInt32(data["item3_rev_id"]);
            this.item4_id = System.Convert.ToInt32(data["item4_id"]);
            this.item4_num = System.Convert.ToInt32(data["item4_num"]);
            this.item4_rev_id = System.Convert.ToInt32(data["item4_rev_id"]);
            this.item5_id = System.Convert.ToInt32(data["item5_id"]);
            this.item5_num = System.Convert.ToInt32(data["item5_num"]);
            this.item5_rev_id = System.Convert.ToInt32(data["item5_rev_id"]);
            return this;
        }
    }
}
