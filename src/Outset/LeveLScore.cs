/*
 * Fills four int fields from a column-to-value map and returns the same instance. The f-prefixed
 * fields are ints, so a fractional stored value rounds to the nearest even integer and 3.5 gives
 * 4.
 */
namespace Outset
{
    /// <summary>
    /// Level score table row (table LeveLScore).
    /// </summary>
    public class LeveLScore : SqlDataBase
    {
        public int id;
        public int fKilledScore;
        public int fMultiKilledScore;
        public int fShootHeadScore;

        public LeveLScore()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.fKilledScore = System.Convert.ToInt32(data["fKilledScore"]);
            this.fMultiKilledScore = System.Convert.ToInt32(data["fMultiKilledScore"]);
            this.fShootHeadScore = System.Convert.ToInt32(data["fShootHeadScore"]);
            return this;
        }
    }
}
