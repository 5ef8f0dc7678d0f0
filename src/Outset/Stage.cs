/*
 * Holds one Stage row: ids and flags as integers plus three text columns. InitWithAttributes
 * copies them by name and returns the filled instance.
 */
namespace Outset
{
    /// <summary>
    /// Stage table row (table Stage).
    /// </summary>
    public class Stage : SqlDataBase
    {
        public int id;
        public int no;
        public int chapter_id;
        public int is_elite;
        public string name;
        public string desc;
        public string icon;

        public Stage()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.no = System.Convert.ToInt32(data["no"]);
            this.chapter_id = System.Convert.ToInt32(data["chapter_id"]);
            // is_elite is kept as a plain int, so whatever number the cell holds is stored as is
            // rather than narrowed to a bool.
            this.is_elite = System.Convert.ToInt32(data["is_elite"]);
            this.name = System.Convert.ToString(data["name"]);
            this.desc = System.Convert.ToString(data["desc"]);
            this.icon = System.Convert.ToString(data["icon"]);
            return this;
        }
    }
}
