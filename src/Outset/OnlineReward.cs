/*
 * Holds one online-reward row: the online time in seconds needed, the gold and gem reward, and a
 * cooldown. Values load as integers by column name.
 */
namespace Outset
{
    /// <summary>
    /// 在线奖励配置
    /// </summary>
    public class OnlineReward : SqlDataBase
    {
        //表id
        public int id;
        //在线时间（单位秒）
        public int onlinetime;
        //金币
        public int gold;
        //钻石
        public int gem;
        //奖励CD时间
        public int cd;

        public OnlineReward()
        {
            
        }

        /// <summary>
        /// Builds a new object with the same five values.
        /// </summary>
        public static OnlineReward Copy(OnlineReward other)
        {
            return new OnlineReward
            {
                id = other.id,
                onlinetime = other.onlinetime,
                gold = other.gold,
                gem = other.gem,
                cd = other.cd,
            };

        }

        /// <summary>
        /// Every value goes through Convert.ToInt32, so a fractional onlinetime is rounded to a
        /// whole number of seconds.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.onlinetime = System.Convert.ToInt32(data["onlinetime"]);
            this.gold = System.Convert.ToInt32(data["gold"]);
            this.gem = System.Convert.ToInt32(data["gem"]);
            this.cd = System.Convert.ToInt32(data["cd"]);
            return this;
        }
    }
}
