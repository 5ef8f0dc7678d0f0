// Files outside namespace Outset name the same class unqualified.
global using Props = Outset.Props;

namespace Outset
{
    /// <summary>
    /// Item table row (table Props).
    /// </summary>
    public class Props : SqlDataBase
    {
        public int id;
        public string name;
        public string tname;
        public string stname;
        public string desc;
        public string icon;
        public string icon_special;
        public int type;
        public int sub_type;
        /// <summary>
        /// color is an int here, whereas Attribute reads its color column as a float.
        /// </summary>
        public int color;

        public Props()
        {

        }

        /// <summary>
        /// Field-by-field copy; every field is a value or a string.
        /// </summary>
        public static Props Copy(Props other)
        {
            // Builds a separate instance, so later field changes on either side do not reach the
            // other. A null argument throws NullReferenceException at the first read.
            Props copy = new Props();
            // Any field added to the class must also be copied here, or the copy keeps that
            // field's default.
            copy.id = other.id;
            copy.name = other.name;
            copy.tname = other.tname;
            copy.stname = other.stname;
            copy.desc = other.desc;
            copy.icon = other.icon;
            copy.icon_special = other.icon_special;
            copy.type = other.type;
            copy.sub_type = other.sub_type;
            copy.color = other.color;
            return copy;
        }

        /// <summary>
        /// Returns this same instance, filled in, rather than a new one.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            // Every column must be present, and a missing one throws KeyNotFoundException and
            // leaves the fields after it at their defaults.
            this.id = System.Convert.ToInt32(data["id"]);
            this.name = System.Convert.ToString(data["name"]);
            this.tname = System.Convert.ToString(data["tname"]);
            this.stname = System.Convert.ToString(data["stname"]);
            this.desc = System.Convert.ToString(data["desc"]);
            this.icon = System.Convert.ToString(data["icon"]);
            this.icon_special = System.Convert.ToString(data["icon_special"]);
            this.type = System.Convert.ToInt32(data["type"]);
            this.sub_type = System.Convert.ToInt32(data["sub_type"]);
            this.color = System.Convert.ToInt32(data["color"]);
            return this;
        }
    }
}
