/*
 * Fills an id, a name and two ints from a column-to-value map and returns the same instance. mod2
 * is what MultipleStageEndService pays as gold for a won stage in the chapter.
 */
namespace Outset
{
    /// <summary>
    /// Chapter table row (table Chapter).
    /// </summary>
    public class Chapter : SqlDataBase
    {
        public int id;
        public string name;
        public int mod1;
        public int mod2;

        public Chapter()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.name = System.Convert.ToString(data["name"]);
            this.mod1 = System.Convert.ToInt32(data["mod1"]);
            this.mod2 = System.Convert.ToInt32(data["mod2"]);
            return this;
        }
    }
}
