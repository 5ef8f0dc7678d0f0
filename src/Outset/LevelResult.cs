/*
 * Maps one level goal record onto int fields and two text fields and returns the same instance. A
 * missing column throws KeyNotFoundException and leaves the fields after it at their defaults.
 */
namespace Outset
{
    /// <summary>
    /// Level goal table row (table LevelResult).
    /// </summary>
    public class LevelResult : SqlDataBase
    {
        public int id;
        public int level_id;
        public int type;
        public int ctype;
        public int task_phase;
        public int param1;
        public int param2;
        public string desc;
        public string desc_prompt;
        public int exp;
        public int score;

        public LevelResult()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.level_id = System.Convert.ToInt32(data["level_id"]);
            this.type = System.Convert.ToInt32(data["type"]);
            this.ctype = System.Convert.ToInt32(data["ctype"]);
            this.task_phase = System.Convert.ToInt32(data["task_phase"]);
            this.param1 = System.Convert.ToInt32(data["param1"]);
            this.param2 = System.Convert.ToInt32(data["param2"]);
            // desc and desc_prompt go through Convert.ToString, so a numeric value is kept as its
            // text form and a null one does not throw.
            this.desc = System.Convert.ToString(data["desc"]);
            this.desc_prompt = System.Convert.ToString(data["desc_prompt"]);
            this.exp = System.Convert.ToInt32(data["exp"]);
            this.score = System.Convert.ToInt32(data["score"]);
            return this;
        }
    }
}
