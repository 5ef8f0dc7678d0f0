/*
 * Holds one WeaponAppraise row: an id, the appraise text, a float ratio and an integer
 * decrease_Maxstar. InitWithAttributes copies them by column name.
 */
namespace Outset
{
    /// <summary>
    /// Weapon grade table row (table WeaponAppraise).
    /// </summary>
    public class WeaponAppraise : SqlDataBase
    {
        public int id;
        /// <summary>
        /// appraise is text here, while PropsRev and SkillSrvData keep appraise as an integer.
        /// Nothing in this code converts one form into the other.
        /// </summary>
        public string appraise;
        public float appraise_ratio;
        public int decrease_Maxstar;

        public WeaponAppraise()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.appraise = System.Convert.ToString(data["appraise"]);
            this.appraise_ratio = System.Convert.ToSingle(data["appraise_ratio"]);
            this.decrease_Maxstar = System.Convert.ToInt32(data["decrease_Maxstar"]);
            return this;
        }
    }
}
