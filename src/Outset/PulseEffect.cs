/*
 * Holds one PulseEffect row with only its id. InitWithAttributes reads that id from the "id"
 * column and returns the same instance.
 */
namespace Outset
{
    /// <summary>
    /// Pulse effect table row (table PulseEffect).
    /// </summary>
    public class PulseEffect : SqlDataBase
    {
        public int id;

        public PulseEffect()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            return this;
        }
    }
}
