/*
 * Fills five int fields from a column-to-value map with Convert.ToInt32 and returns the same
 * instance, and every column must be present and numeric.
 */
namespace Outset
{
    /// <summary>
    /// Actor level table row (table ActorLevel).
    /// </summary>
    public class ActorLevel : SqlDataBase
    {
        public int id;
        public int lv;
        public int hp;
        public int def;
        public int atk;

        public ActorLevel()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            // A fractional value rounds to the nearest even integer, so 2.5 gives 2.
            this.id = System.Convert.ToInt32(data["id"]);
            this.lv = System.Convert.ToInt32(data["lv"]);
            this.hp = System.Convert.ToInt32(data["hp"]);
            this.def = System.Convert.ToInt32(data["def"]);
            this.atk = System.Convert.ToInt32(data["atk"]);
            return this;
        }
    }
}
