/*
 * Holds one WeaponInfo row of thirty-five columns. Name, description, type description, prefab
 * name, colour and appraise are text; ids, types, the star limit, fire values, clip and push are
 * integers; the stat values and their _growth partners are floats. InitWithAttributes copies each
 * column by its exact name, converting to the field's type, and returns the same instance so it
 * can be used straight away as a SqlDataBase.
 */
namespace Outset
{
    /// <summary>
    /// Weapon table row (table WeaponInfo).
    /// </summary>
    public class WeaponInfo : SqlDataBase
    {
        public int id;
        public string name;
        public string desc;
        public int type;
        public int s_type;
        public string type_desc;
        public string prefab_name;
        public int chapter_id;
        public int chaptershow;
        public string colour;
        public string appraise;
        public int star_max;
        public int isbolt;
        public int fire;
        /// <summary>
        /// fire and firemax are separate integers, and nothing here checks that fire stays at or
        /// below firemax.
        /// </summary>
        public int firemax;
        /// <summary>
        /// hurt and realhurt come from different columns and are stored side by side; neither is
        /// computed from the other in this class.
        /// </summary>
        public float hurt;
        public float realhurt;
        /// <summary>
        /// Each _growth field pairs with the stat above it. They are only stored here, and this
        /// class applies no growth.
        /// </summary>
        public float hurt_growth;
        public float accurate;
        public float accurate_growth;
        public float recoil;
        public float recoil_growth;
        public float crit;
        public float crit_growth;
        public float penetrate;
        public float penetrate_growth;
        public float fire_range;
        public float fire_range_growth;
        /// <summary>
        /// clip is an integer, so a fractional cell such as 30.5 rounds to 30 under
        /// round-half-to-even. The neighbouring fire_speed, a float, keeps its fraction.
        /// </summary>
        public int clip;
        public float fire_speed;
        public float muzzle_velocity;
        public float reload_time;
        public float sights;
        public float effective_range;
        public int push;

        public WeaponInfo()
        {

        }

        /// <summary>
        /// The reads run in field order. If a column is missing, the KeyNotFoundException leaves
        /// the fields before it filled and the ones after it at their defaults.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.name = System.Convert.ToString(data["name"]);
            this.desc = System.Convert.ToString(data["desc"]);
            this.type = System.Convert.ToInt32(data["type"]);
            this.s_type = System.Convert.ToInt32(data["s_type"]);
            this.type_desc = System.Convert.ToString(data["type_desc"]);
            this.prefab_name = System.Convert.ToString(data["prefab_name"]);
            this.chapter_id = System.Convert.ToInt32(data["chapter_id"]);
            this.chaptershow = System.Convert.ToInt32(data["chaptershow"]);
            this.colour = System.Convert.ToString(data["colour"]);
            this.appraise = System.Convert.ToString(data["appraise"]);
            this.star_max = System.Convert.ToInt32(data["star_max"]);
            this.isbolt = System.Convert.ToInt32(data["isbolt"]);
            this.fire = System.Convert.ToInt32(data["fire"]);
            this.firemax = System.Convert.ToInt32(data["firemax"]);
            this.hurt = System.Convert.ToSingle(data["hurt"]);
            this.realhurt = System.Convert.ToSingle(data["realhurt"]);
            this.hurt_growth = System.Convert.ToSingle(data["hurt_growth"]);
            this.accurate = System.Convert.ToSingle(data["accurate"]);
            this.accurate_growth = System.Convert.ToSingle(data["accurate_growth"]);
            this.recoil = System.Convert.ToSingle(data["recoil"]);
            this.recoil_growth = System.Convert.ToSingle(data["recoil_growth"]);
            this.crit = System.Convert.ToSingle(data["crit"]);
            this.crit_growth = System.Convert.ToSingle(data["crit_growth"]);
            this.penetrate = System.Convert.ToSingle(data["penetrate"]);
            this.penetrate_growth = System.Convert.ToSingle(data["penetrate_growth"]);
            this.fire_range = System.Convert.ToSingle(data["fire_range"]);
            this.fire_range_growth = System.Convert.ToSingle(data["fire_range_growth"]);
            this.clip = System.Convert.ToInt32(data["clip"]);
            this.fire_speed = System.Convert.ToSingle(data["fire_speed"]);
            this.muzzle_velocity = System.Convert.ToSingle(data["muzzle_velocity"]);
            this.reload_time = System.Convert.ToSingle(data["reload_time"]);
            this.sights = System.Convert.ToSingle(data["sights"]);
            this.effective_range = System.Convert.ToSingle(data["effective_range"]);
            this.push = System.Convert.ToInt32(data["push"]);
            return this;
        }
    }
}
