/*
 * Holds one timed-task row. type, series and degree group and sort tasks, and unlock_lv and
 * unlock_stage gate them. It also holds three task parameters, a progress type, up to three reward
 * items and an hour window from shour to ehour. InitWithAttributes fills every field from the
 * column with the same name, and Copy duplicates them into a new object.
 */
namespace Outset
{
    /// <summary>
    /// 时限任务
    /// </summary>
    public class DailyTask : SqlDataBase
    {
        //id
        public int id;
        //类型，1等级任务，2关卡任务，3副本任务
        public int type;
        //系列，字段相同视为同系列任务
        public int series;
        //级别，用于排序
        public int degree;
        //名称
        public string name;
        //描述
        public string description;
        //图标
        public string icon;
        //解锁等级
        public int unlock_lv;
        //解锁关卡
        public int unlock_stage;
        //参数1
        public int param1;
        //参数2
        public int param2;
        //参数3
        public int param3;
        //进度类型，1代完成时间完成率，2代完成当前次数
        public int progress_type;
        //奖励刷新次数
        public int award_count;
        //奖励1物品配置表
        public int item1_id;
        //奖励1物品图纸表
        public int item1_rev_id;
        //奖励1物品数量
        public int item1_num;
        //奖励2物品配置表
        public int item2_id;
        //奖励2物品图纸表
        public int item2_rev_id;
        //奖励2物品数量
        public int item2_num;
        //奖励3物品配置表
        public int item3_id;
        //奖励3物品图纸表
        public int item3_rev_id;
        //奖励3物品数量
        public int item3_num;
        //请求时间开始小时
        public int shour;
        //请求时间结束小时
        public int ehour;

        public DailyTask()
        {

        }

        /// <summary>
        /// Copies all 25 fields; a new field must be added here as well as in InitWithAttributes,
        /// or copies keep its default value.
        /// </summary>
        public static DailyTask Copy(DailyTask other)
        {
            return new DailyTask
            {
                id = other.id,
                type = other.type,
                series = other.series,
                degree = other.degree,
                name = other.name,
                description = other.description,
                icon = other.icon,
                unlock_lv = other.unlock_lv,
                unlock_stage = other.unlock_stage,
                param1 = other.param1,
                param2 = other.param2,
                param3 = other.param3,
                progress_type = other.progress_type,
                award_count = other.award_count,
                item1_id = other.item1_id,
                item1_rev_id = other.item1_rev_id,
                item1_num = other.item1_num,
                item2_id = other.item2_id,
                item2_rev_id = other.item2_rev_id,
                item2_num = other.item2_num,
                item3_id = other.item3_id,
                item3_rev_id = other.item3_rev_id,
                item3_num = other.item3_num,
                shour = other.shour,
                ehour = other.ehour,
            };
        }

        /// <summary>
        /// Reads each column by exact key, and an absent key throws KeyNotFoundException.
        /// Convert.ToInt32 turns a null value into 0, so an empty integer column loads as 0 rather
        /// than failing.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.type = System.Convert.ToInt32(data["type"]);
            this.series = System.Convert.ToInt32(data["series"]);
            this.degree = System.Convert.ToInt32(data["degree"]);
            this.name = System.Convert.ToString(data["name"]);
            this.description = System.Convert.ToString(data["description"]);
            this.icon = System.Convert.ToString(data["icon"]);
            this.unlock_lv = System.Convert.ToInt32(data["unlock_lv"]);
            this.unlock_stage = System.Convert.ToInt32(data["unlock_stage"]);
            this.param1 = System.Convert.ToInt32(data["param1"]);
            this.param2 = System.Convert.ToInt32(data["param2"]);
            this.param3 = System.Convert.ToInt32(data["param3"]);
            this.progress_type = System.Convert.ToInt32(data["progress_type"]);
            this.award_count = System.Convert.ToInt32(data["award_count"]);
            this.item1_id = System.Convert.ToInt32(data["item1_id"]);
            this.item1_rev_id = System.Convert.ToInt32(data["item1_rev_id"]);
            this.item1_num = System.Convert.ToInt32(data["item1_num"]);
            this.item2_id = System.Convert.ToInt32(data["item2_id"]);
            this.item2_rev_id = System.Convert.ToInt32(data["item2_rev_id"]);
            this.item2_num = System.Convert.ToInt32(data["item2_num"]);
            this.item3_id = System.Convert.ToInt32(data["item3_id"]);
            this.item3_rev_id = System.Convert.ToInt32(data["item3_rev_id"]);
            this.item3_num = System.Convert.ToInt32(data["item3_num"]);
            // The request window bounds are whole hours stored as integers; no range is applied to
            // them when loading.
            this.shour = System.Convert.ToInt32(data["shour"]);
            this.ehour = System.Convert.ToInt32(data["ehour"]);
            return this;
        }
    }
}
