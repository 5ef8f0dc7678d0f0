/*
 * Holds one row of bunker settings: hit points for the friendly and enemy bunker, and hit points
 * and damage for the barrel. Values load by column name and are copied field by field.
 */
namespace Outset
{
    /// <summary>
    /// 堡垒属性
    /// </summary>
    public class BunkerConfig : SqlDataBase
    {
        //表ID
        public int id;
        //友方堡垒
        public int iPlayerBunkerHP;
        //敌方堡垒
        public int iEnemyBunkerHP;
        //炮弹
        public int iBarrelHP;
        //爆炸
        public int iBarrelDemage;
        public BunkerConfig()
        {
            
        }

        public static BunkerConfig Copy(BunkerConfig other)
        {
            return new BunkerConfig
            {
                id = other.id,
                iPlayerBunkerHP = other.iPlayerBunkerHP,
                iEnemyBunkerHP = other.iEnemyBunkerHP,
                iBarrelHP = other.iBarrelHP,
                iBarrelDemage = other.iBarrelDemage
            };
        }

        /// <summary>
        /// Every key must exist in data or the indexer throws. Convert.ToInt32 also accepts long or
        /// double columns, rounding the double ones.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.iPlayerBunkerHP = System.Convert.ToInt32(data["iPlayerBunkerHP"]);
            this.iEnemyBunkerHP = System.Convert.ToInt32(data["iEnemyBunkerHP"]);
            this.iBarrelHP = System.Convert.ToInt32(data["iBarrelHP"]);
            this.iBarrelDemage = System.Convert.ToInt32(data["iBarrelDemage"]);
            return this;
        }
    }
}
