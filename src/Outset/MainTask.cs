/*
 * Maps one task definition record onto public fields: an int type and param2, three text fields,
 * and three reward slots. InitWithAttributes reads each column by its exact name and returns the
 * same instance, and a missing column throws KeyNotFoundException.
 */
namespace Outset
{
    /// <summary>
    /// Main task table row (table MainTask).
    /// </summary>
    public class MainTask : SqlDataBase
    {
        public int id;
        public int type;
        public string name;
        public string description;
        public string icon;
        public int param2;
        /// <summary>
        /// Each reward slot here is ordered id, rev id, num. The triples built in
        /// NewBieSignAwardService are passed as id, num, rev id, so code building one from these
        /// fields must reorder them.
        /// </summary>
        public int item1_id;
        public int item1_rev_id;
        public int item1_num;
        public int item2_id;
        public int item2_rev_id;
        public int item2_num;
        public int item3_id;
        public int item3_rev_id;
        public int item3_num;

        public MainTask()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            // Int columns that hold fractions round to the nearest even integer, so 2.5 gives 2.
            this.id = System.Convert.ToInt32(data["id"]);
            this.type = System.Convert.ToInt32(data["type"]);
            this.name = System.Convert.ToString(data["name"]);
            this.description = System.Convert.ToString(data["description"]);
            this.icon = System.Convert.ToString(data["icon"]);
            this.param2 = System.Convert.ToInt32(data["param2"]);
            this.item1_id = System.Convert.ToInt32(data["item1_id"]);
            this.item1_rev_id = System.Convert.ToInt32(data["item1_rev_id"]);
            this.item1_num = System.Convert.ToInt32(data["item1_num"]);
            this.item2_id = System.Convert.ToInt32(data["item2_id"]);
            this.item2_rev_id = System.Convert.ToInt32(data["item2_rev_id"]);
            this.item2_num = System.Convert.ToInt32(data["item2_num"]);
            this.item3_id = System.Convert.ToInt32(data["item3_id"]);
            this.item3_rev_id = System.Convert.ToInt32(data["item3_rev_id"]);
            this.item3_num = System.Convert.ToInt32(data["item3_num"]);
            return this;
        }
    }
}
