/*
 * Holds one loot entry that belongs to the loot package pkg_id. It holds the item type, drop mode,
 * item and item-rev ids, a min to max range and a percentage chance. Copy and InitWithAttributes
 * cover the same nine fields.
 */
namespace Outset
{
    public class LootItem : SqlDataBase
    {
        //打宝ID
        public int id;
        //打宝包ID，通过此ID获取对象
        public int pkg_id;
        //类型,0:物品,1:装备模块,2:动力槽
        public int type;
        //掉落类型，0代表个数，1代表权重
        public int mode;
        //物品ID 对应item_cfg的字段item_id
        public int item_id;
        //物品图纸ID 对应表item_rev_cfg字段rev_id
        public int item_rev_id;
        //最小数值
        public int min;
        //最大数值
        public int max;
        //概率70代表70%
        public int chance; //根据类型place_type的不同，机率也不同

        public LootItem()
        {

        }

        /// <summary>
        /// Copies mode last; the order inside the initializer has no effect, but a field left out
        /// would keep its default in the copy.
        /// </summary>
        public static LootItem Copy(LootItem other)
        {
            return new LootItem
            {
                id = other.id,
                pkg_id = other.pkg_id,
                type = other.type,
                item_id = other.item_id,
                item_rev_id = other.item_rev_id,
                min = other.min,
                max = other.max,
                chance = other.chance,
                mode = other.mode
            };
        }

        /// <summary>
        /// Every key must exist in data; returns this.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.pkg_id = System.Convert.ToInt32(data["pkg_id"]);
            this.type = System.Convert.ToInt32(data["type"]);
            this.item_id = System.Convert.ToInt32(data["item_id"]);
            this.item_rev_id = System.Convert.ToInt32(data["item_rev_id"]);
            this.min = System.Convert.ToInt32(data["min"]);
            this.max = System.Convert.ToInt32(data["max"]);
            // chance is a whole-number percentage, so 70 means 70%.
            this.chance = System.Convert.ToInt32(data["chance"]);
            this.mode = System.Convert.ToInt32(data["mode"]);
            return this;
        }
    }   
}
