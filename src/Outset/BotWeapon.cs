/*
 * Fills four int fields from a column-to-value map and returns the same instance. A missing column
 * throws KeyNotFoundException, and a value beyond the int range throws OverflowException.
 */
namespace Outset
{
    /// <summary>
    /// Bot weapon table row (table BotWeapon).
    /// </summary>
    public class BotWeapon : SqlDataBase
    {
        public int id;
        public int weaponid;
        public int type;
        public int power;

        public BotWeapon()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.weaponid = System.Convert.ToInt32(data["weaponid"]);
            this.type = System.Convert.ToInt32(data["type"]);
            this.power = System.Convert.ToInt32(data["power"]);
            return this;
        }
    }
}
