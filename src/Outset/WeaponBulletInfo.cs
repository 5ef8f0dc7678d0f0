/*
 * Holds one WeaponBulletInfo row: an integer id and accu_divisor, plus fifteen float tuning values
 * for accuracy, crosshair, punch, lateral and upward movement. InitWithAttributes copies them by
 * column name and returns the same instance.
 */
namespace Outset
{
    /// <summary>
    /// Bullet spread table row (table WeaponBulletInfo).
    /// </summary>
    public class WeaponBulletInfo : SqlDataBase
    {
        public int id;
        /// <summary>
        /// accu_divisor is the only integer besides id. A fractional cell such as 2.5 becomes 2
        /// under Convert's round-half-to-even, and a value of 0 is stored without complaint.
        /// </summary>
        public int accu_divisor;
        public float accu_max;
        public float accu_offset;
        public float camera_shake_factor;
        public float crosshair_shrink_speed;
        public float dir_change;
        public float fCrosshairResetTime;
        public float fpunch_damping;
        public float fpunch_spring_constant;
        public float lateral_base;
        /// <summary>
        /// lateral_max and up_max are stored independently of their base values, and no clamping
        /// between base and max happens here.
        /// </summary>
        public float lateral_max;
        public float lateral_modifier;
        public float up_base;
        public float up_dirchange;
        public float up_max;
        public float up_modifier;

        public WeaponBulletInfo()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            // Every conversion reads a fixed column name. A string cell is parsed with the current
            // culture, so the result of parsing "0.5" depends on the locale.
            this.id = System.Convert.ToInt32(data["id"]);
            this.accu_divisor = System.Convert.ToInt32(data["accu_divisor"]);
            this.accu_max = System.Convert.ToSingle(data["accu_max"]);
            this.accu_offset = System.Convert.ToSingle(data["accu_offset"]);
            this.camera_shake_factor = System.Convert.ToSingle(data["camera_shake_factor"]);
            this.crosshair_shrink_speed = System.Convert.ToSingle(data["crosshair_shrink_speed"]);
            this.dir_change = System.Convert.ToSingle(data["dir_change"]);
            this.fCrosshairResetTime = System.Convert.ToSingle(data["fCrosshairResetTime"]);
            this.fpunch_damping = System.Convert.ToSingle(data["fpunch_damping"]);
            this.fpunch_spring_constant = System.Convert.ToSingle(data["fpunch_spring_constant"]);
            this.lateral_base = System.Convert.ToSingle(data["lateral_base"]);
            this.lateral_max = System.Convert.ToSingle(data["lateral_max"]);
            this.lateral_modifier = System.Convert.ToSingle(data["lateral_modifier"]);
            this.up_base = System.Convert.ToSingle(data["up_base"]);
            this.up_dirchange = System.Convert.ToSingle(data["up_dirchange"]);
            this.up_max = System.Convert.ToSingle(data["up_max"]);
            this.up_modifier = System.Convert.ToSingle(data["up_modifier"]);
            return this;
        }
    }
}
