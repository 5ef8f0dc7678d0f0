/*
 * Holds one row of five-day sign-in rewards: up to six items, each stored as id, count and rev id.
 * Fields load from the columns with the same names, and Copy duplicates them into a new object.
 */
namespace Outset
{
    /// <summary>
    /// 五天签到奖励
    /// </summary>
    public class NewbieSignAward : SqlDataBase
    {
        //id
        public int id;
        //物品1
        public int item1_id;
        /// <summary>
        /// Each item group runs id, num, rev_id, unlike Achivement's id, rev_id, num. Fields are
        /// read by name, so the order only affects reading the code.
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
        //物品6
        public int item6_id;
        public int item6_num;
        public int item6_rev_id;

        public NewbieSignAward()
        {

        }
        /// <summary>
        /// Copies all nineteen fields; a seventh item would need fields here and in
        /// InitWithAttributes.
        /// </summary>
        public static NewbieSignAward Copy(NewbieSignAward other)
        {
            return new NewbieSignAward
            {
                id = other.id,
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
                item5_rev_id = other.item5_rev_id,
                item6_id = other.item6_id,
                item6_num = other.item6_num,
                item6_rev_id = other.item6_rev_id
            };
        }

        /// <summary>
        /// Every item column must exist even for an unused slot, because each one is read without a
        /// check and an absent key throws. Returns this.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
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
            this.item6_id = System.Convert.ToInt32(data["item6_id"]);
            this.item6_num = System.Convert.ToInt32(data["item6_num"]);
            this.item6_rev_id = System.Convert.ToInt32(data["item6_rev_id"]);
            return this;
        }
    }
}
