/*
 * Holds one WeaponStar row: an id, two experience values, a weapon level cap and a float
 * part_factor. InitWithAttributes copies them by column name.
 */
namespace Outset
{
    /// <summary>
    /// Weapon star table row (table WeaponStar).
    /// </summary>
    public class WeaponStar : SqlDataBase
    {
        public int id;
        public int star_exp;
        public int promote_exp;
        public int weapon_lv_max;
        public float part_factor;

        public WeaponStar()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.star_exp = System.Convert.ToInt32(data["star_exp"]);
            this.promote_exp = System.Convert.ToInt32(data["promote_exp"]);
            this.weapon_lv_max = System.Convert.ToInt32(data["weapon_lv_max"]);
            // part_factor is read with ToSingle, so a value like 1.25 keeps its fraction, unlike
            // the integer fields above.
            this.part_factor = System.Convert.ToSingle(data["part_factor"]);
            return this;
        }
    }
}
