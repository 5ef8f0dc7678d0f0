/*
 * Maps one record onto int id, type, lv, hp and def plus eight float fields and returns the same
 * instance, and a missing column throws KeyNotFoundException.
 */
namespace Outset
{
    /// <summary>
    /// Bonus of one equipment slot at one level (table EquipmentLevel, keyed by type and lv).
    /// </summary>
    public class EquipmentLevel : SqlDataBase
    {
        public int id;
        /// <summary>
        /// type and lv are stored as plain ints, and this class does not check that a pair appears
        /// only once.
        /// </summary>
        public int type;
        public int lv;
        public int hp;
        public int def;
        public float crit;
        public float hit_ratio;
        public float hurt_avoid;
        public float atk_interval;
        public float move_speed;
        public float reload_speed;
        public float prop_cold;
        public float prop_strength;

        public EquipmentLevel()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.type = System.Convert.ToInt32(data["type"]);
            this.lv = System.Convert.ToInt32(data["lv"]);
            // hp and def are ints, so a fractional stored value rounds to the nearest even integer
            // and 2.5 gives 2.
            this.hp = System.Convert.ToInt32(data["hp"]);
            this.def = System.Convert.ToInt32(data["def"]);
            // From crit on the fields are floats, so fractional values are kept, though
            // Convert.ToSingle narrows doubles and 0.1 becomes about 0.100000001.
            this.crit = System.Convert.ToSingle(data["crit"]);
            this.hit_ratio = System.Convert.ToSingle(data["hit_ratio"]);
            this.hurt_avoid = System.Convert.ToSingle(data["hurt_avoid"]);
            this.atk_interval = System.Convert.ToSingle(data["atk_interval"]);
            this.move_speed = System.Convert.ToSingle(data["move_speed"]);
            this.reload_speed = System.Convert.ToSingle(data["reload_speed"]);
            this.prop_cold = System.Convert.ToSingle(data["prop_cold"]);
            this.prop_strength = System.Convert.ToSingle(data["prop_strength"]);
            return this;
        }
    }
}
