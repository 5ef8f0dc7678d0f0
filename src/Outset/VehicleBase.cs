/*
 * Holds one VehicleBase row as integers: an id, three base stats, three grow stats and a hit rate.
 * InitWithAttributes copies them by column name and returns the same instance.
 */
namespace Outset
{
    /// <summary>
    /// Vehicle base table row (table VehicleBase).
    /// </summary>
    public class VehicleBase : SqlDataBase
    {
        public int id;
        public int iBaseHP;
        public int iBaseArmor;
        public int iBaseDamage;
        /// <summary>
        /// The grow values are stored next to the base values, and this class applies no scaling by
        /// level; it only holds what the row contains.
        /// </summary>
        public int iGrowHP;
        public int iGrowArmor;
        public int iGrowDamage;
        public int iHitRate;

        public VehicleBase()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.iBaseHP = System.Convert.ToInt32(data["iBaseHP"]);
            this.iBaseArmor = System.Convert.ToInt32(data["iBaseArmor"]);
            this.iBaseDamage = System.Convert.ToInt32(data["iBaseDamage"]);
            this.iGrowHP = System.Convert.ToInt32(data["iGrowHP"]);
            this.iGrowArmor = System.Convert.ToInt32(data["iGrowArmor"]);
            this.iGrowDamage = System.Convert.ToInt32(data["iGrowDamage"]);
            this.iHitRate = System.Convert.ToInt32(data["iHitRate"]);
            return this;
        }
    }
}
