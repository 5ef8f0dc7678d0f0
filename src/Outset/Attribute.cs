/*
 * Fills an int id, two floats and a text field from a column-to-value map and returns the same
 * instance, and any missing column throws KeyNotFoundException.
 */
namespace Outset
{
    /// <summary>
    /// Attribute display table row (table Attribute).
    /// </summary>
    public class Attribute : SqlDataBase
    {
        public int id;
        public float max_num;
        public float color;
        public string units;

        public Attribute()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.max_num = System.Convert.ToSingle(data["max_num"]);
            // color is read as a float, not as text or an int.
            this.color = System.Convert.ToSingle(data["color"]);
            this.units = System.Convert.ToString(data["units"]);
            return this;
        }
    }
}
