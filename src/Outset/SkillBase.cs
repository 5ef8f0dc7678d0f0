/*
 * Holds one SkillBase row: two integers and two strings, filled from a column-keyed dictionary by
 * InitWithAttributes, which returns the instance it changed.
 */
namespace Outset
{
    /// <summary>
    /// Skill table row (table SkillBase).
    /// </summary>
    public class SkillBase : SqlDataBase
    {
        public int id;
        public int iItemResId;
        public string szIconName;
        public string skill_attribute;

        public SkillBase()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.iItemResId = System.Convert.ToInt32(data["iItemResId"]);
            // The icon and skill_attribute columns are stored exactly as converted text, and this
            // class does no further parsing of them.
            this.szIconName = System.Convert.ToString(data["szIconName"]);
            this.skill_attribute = System.Convert.ToString(data["skill_attribute"]);
            return this;
        }
    }
}
