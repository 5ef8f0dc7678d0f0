/*
 * Holds one WeaponPartInfo row: the weapon and part type it belongs to, its Level, text for name,
 * description and icon, integer costs and time, and float growth and physical values.
 * InitWithAttributes copies every column by its exact name and returns the same instance.
 */
namespace Outset
{
    /// <summary>
    /// Weapon part level table row (table WeaponPartInfo).
    /// </summary>
    public class WeaponPartInfo : SqlDataBase
    {
        public int id;
        public int weapon_id;
        public int type;
        /// <summary>
        /// Level is capitalised in both the field and the column name. A column spelled "level" is
        /// not the key read here.
        /// </summary>
        public int Level;
        public string name;
        public string desc;
        public string icon;
        /// <summary>
        /// cost_type, cost_gold and cost_gem are all stored, and this class does not decide which
        /// one applies.
        /// </summary>
        public int cost_type;
        public int cost_gold;
        public int cost_gem;
        /// <summary>
        /// time is an integer, so Convert rounds a fractional cell to the nearest value, with ties
        /// to even, rather than truncating it.
        /// </summary>
        public int time;
        /// <summary>
        /// fire_growth is an integer while the other growth values are floats. A cell of 0.5
        /// therefore becomes 0 here but stays 0.5 in accurate_growth.
        /// </summary>
        public int fire_growth;
        public float accurate_growth;
        public float clip_growth;
        public float fire_speed_growth;
        public float hurt_growth;
        public float recoil_growth;
        public float reload_growth;
        public float sights;
        public float effective_range;
        public float muzzle_velocity;
        public float gun_length;
        public float gun_weight;
        public float gunbarrel_caliber;
        public float gunbarrel_length;

        public WeaponPartInfo()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            // weapon_id is kept as a plain integer, and the row is not checked against any
            // WeaponInfo id while copying.
            this.weapon_id = System.Convert.ToInt32(data["weapon_id"]);
            this.type = System.Convert.ToInt32(data["type"]);
            this.Level = System.Convert.ToInt32(data["Level"]);
            this.name = System.Convert.ToString(data["name"]);
            this.desc = System.Convert.ToString(data["desc"]);
            this.icon = System.Convert.ToString(data["icon"]);
            this.cost_type = System.Convert.ToInt32(data["cost_type"]);
            this.cost_gold = System.Convert.ToInt32(data["cost_gold"]);
            this.cost_gem = System.Convert.ToInt32(data["cost_gem"]);
            this.time = System.Convert.ToInt32(data["time"]);
            this.fire_growth = System.Convert.ToInt32(data["fire_growth"]);
            this.accurate_growth = System.Convert.ToSingle(data["accurate_growth"]);
            this.clip_growth = System.Convert.ToSingle(data["clip_growth"]);
            this.fire_speed_growth = System.Convert.ToSingle(data["fire_speed_growth"]);
            this.hurt_growth = System.Convert.ToSingle(data["hurt_growth"]);
            this.recoil_growth = System.Convert.ToSingle(data["recoil_growth"]);
            this.reload_growth = System.Convert.ToSingle(data["reload_growth"]);
            this.sights = System.Convert.ToSingle(data["sights"]);
            this.effective_range = System.Convert.ToSingle(data["effective_range"]);
            this.muzzle_velocity = System.Convert.ToSingle(data["muzzle_velocity"]);
            this.gun_length = System.Convert.ToSingle(data["gun_length"]);
            this.gun_weight = System.Convert.ToSingle(data["gun_weight"]);
            this.gunbarrel_caliber = System.Convert.ToSingle(data["gunbarrel_caliber"]);
            this.gunbarrel_length = System.Convert.ToSingle(data["gunbarrel_length"]);
            return this;
        }
    }
}
