/*
 * Fills three int fields from a column-to-value map and returns the same instance. A missing
 * column throws KeyNotFoundException, and text that is not a whole number throws FormatException.
 */
namespace Outset
{
    /// <summary>
    /// Actor level-up table row (table ActorUpgrade).
    /// </summary>
    public class ActorUpgrade : SqlDataBase
    {
        public int id;
        public int exp;
        public int reward;

        public ActorUpgrade()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.exp = System.Convert.ToInt32(data["exp"]);
            this.reward = System.Convert.ToInt32(data["reward"]);
            return this;
        }
    }
}
