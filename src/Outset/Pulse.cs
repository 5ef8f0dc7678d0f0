/*
 * Holds one Pulse row, an id and a value, filled from a column-keyed dictionary by
 * InitWithAttributes, which returns the instance itself.
 */
namespace Outset
{
    /// <summary>
    /// Pulse table row (table Pulse).
    /// </summary>
    public class Pulse : SqlDataBase
    {
        public int id;
        public int value;

        public Pulse()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.value = System.Convert.ToInt32(data["value"]);
            return this;
        }
    }
}
