/*
 * Holds one achievement row, filled by InitWithAttributes from a dictionary keyed by column name
 * and duplicated by Copy. Each field is read from the key with the same name, so a field can't be
 * renamed without its column. Up to three reward items are stored, each as a group of id, rev id
 * and count.
 */
namespace Outset
{ 
    /// <summary>
    /// 成就表
    /// </summary>
    public class Achivement : SqlDataBase
    {
        //任务ID
        public int id;
        //任务类型
        public int type;
        //成就名称
        public string title;
        //成就描述
        public string desc;
        //标志
        public string icon;
        //参数1
        public int param1;
        //参数2
        public int param2;
        //成就系列,如史诗任务那样,每<series>级看作是一个系列任务
        public int level;
        //解锁ID
        public int unlock_id;
        //解锁等级
        public int unlock_lv;
        //物品1
        public int item1_id;
        /// <summary>
        /// item1_rev_id and item1_num belong to the 物品1 group above, and the matching fields of
        /// items 2 and 3 do the same.
        /// </summary>
        public int item1_rev_id;
        public int item1_num;
        //物品2
        public int item2_id;
        public int item2_rev_id;
        public int item2_num;
        //物品3
        public int item3_id;
        public int item3_rev_id;
        public int item3_num;

        public Achivement()
        {

        }

        /// <summary>
        /// Copies field by field into a new object; the copy and other share the same immutable
        /// string instances, so changing one object's fields never affects the other.
        /// </summary>
        public static Achivement Copy(Achivement other)
        {
            return new Achivement
            {
                id = other.id,
                type = other.type,
                title = other.title,
                desc = other.desc,
                icon = other.icon,
                param1 = other.param1,
                param2 = other.param2,
                level = other.level,
                unlock_id = other.unlock_id,
                unlock_lv = other.unlock_lv,
                item1_id = other.item1_id,
                item1_rev_id = other.item1_rev_id,
                item1_num = other.item1_num,
                item2_id = other.item2_id,
                item2_rev_id = other.item2_rev_id,
                item2_num = other.item2_num,
                item3_id = other.item3_id,
                item3_rev_id = other.item3_rev_id,
                item3_num = other.item3_num
            };
        }
        /// <summary>
        /// Each listed key must be present in data, because the Dictionary indexer throws
        /// KeyNotFoundException for an absent key. Convert.ToInt32 rounds a fractional value to the
        /// nearest even integer, so 2.5 becomes 2. Returns this, so a caller can create and fill an
        /// object in one expression.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.type = System.Convert.ToInt32(data["type"]);
            this.title = System.Convert.ToString(data["title"]);
            this.desc = System.Convert.ToString(data["desc"]);
            this.icon = System.Convert.ToString(data["icon"]);
            this.param1 = System.Convert.ToInt32(data["param1"]);
            this.param2 = System.Convert.ToInt32(data["param2"]);
            this.level = System.Convert.ToInt32(data["level"]);
            this.unlock_id = System.Convert.ToInt32(data["unlock_id"]);
            this.unlock_lv = System.Convert.ToInt32(data["unlock_lv"]);
            this.item1_id = System.Convert.ToInt32(data["item1_id"]);
            this.item1_rev_id = System.Convert.ToInt32(data["item1_rev_id"]);
            this.item1_num = System.Convert.ToInt32(data["item1_num"]);
            this.item2_id = System.Convert.ToInt32(data["item2_id"]);
            this.item2_rev_id = System.Convert.ToInt32(data["item2_rev_id"]);
            this.item2_num = System.Convert.ToInt32(data["item2_num"]);
            this.item3_id = System.Convert.ToInt32(data["item3_id"]);
            this.item3_rev_id = System.Convert.ToInt32(data["item3_rev_id"]);
            this.item3_num = System.Convert.ToInt32(data["item3_num"]);
            return this;
        }
    }
}
