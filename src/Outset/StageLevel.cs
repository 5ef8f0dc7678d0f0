/*
 * Holds one StageLevel row of thirty-one columns. Ids, requirements, timing and scores are
 * integers; distance, delay, guardtime and three discounts are floats; the scene name and the
 * three hitheadnum columns are strings. InitWithAttributes copies every column by its exact name,
 * converting each to the field's type, and returns the same object. A row lacking any column
 * throws before the method returns, so a half-filled row is seen only by code that catches the
 * exception.
 */
namespace Outset
{
    /// <summary>
    /// Stage level table row (table StageLevel).
    /// </summary>
    public class StageLevel : SqlDataBase
    {
        public int id;
        public int chapter_id;
        public int stage_no;
        public int level;
        public int level_id;
        public int req_lv;
        public int req_stage_level_id;
        public int is_elite;
        public int ep;
        public int fire;
        public string scene_name;
        public int music;
        public int wind_direction;
        public float distance;
        public int time_min;
        public int time_max;
        public int score_time;
        public float delay;
        public float guardtime;
        public int gold_base;
        public int score_base;
        public int score_base_mk;
        public int score_hs;
        public int score_mk;
        /// <summary>
        /// The three hitheadnum columns are read as text, not numbers, so whatever format they
        /// carry is left for their readers to interpret.
        /// </summary>
        public string hitheadnum1;
        public string hitheadnum2;
        public string hitheadnum3;
        /// <summary>
        /// The discounts are floats, so a stored 0.75 stays 0.75; read with ToInt32, that value
        /// would round to 1.
        /// </summary>
        public float discount1;
        public float discount2;
        public float discount3;
        public int lv_bunker;

        public StageLevel()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.chapter_id = System.Convert.ToInt32(data["chapter_id"]);
            this.stage_no = System.Convert.ToInt32(data["stage_no"]);
            this.level = System.Convert.ToInt32(data["level"]);
            this.level_id = System.Convert.ToInt32(data["level_id"]);
            this.req_lv = System.Convert.ToInt32(data["req_lv"]);
            // req_stage_level_id is stored as a raw id, and no lookup of that row happens during
            // the copy.
            this.req_stage_level_id = System.Convert.ToInt32(data["req_stage_level_id"]);
            this.is_elite = System.Convert.ToInt32(data["is_elite"]);
            this.ep = System.Convert.ToInt32(data["ep"]);
            this.fire = System.Convert.ToInt32(data["fire"]);
            this.scene_name = System.Convert.ToString(data["scene_name"]);
            this.music = System.Convert.ToInt32(data["music"]);
            this.wind_direction = System.Convert.ToInt32(data["wind_direction"]);
            // When a cell holds a string, ToSingle parses it with the current culture, so how
            // "1.5" is read depends on the machine's decimal separator.
            this.distance = System.Convert.ToSingle(data["distance"]);
            this.time_min = System.Convert.ToInt32(data["time_min"]);
            this.time_max = System.Convert.ToInt32(data["time_max"]);
            this.score_time = System.Convert.ToInt32(data["score_time"]);
            this.delay = System.Convert.ToSingle(data["delay"]);
            this.guardtime = System.Convert.ToSingle(data["guardtime"]);
            this.gold_base = System.Convert.ToInt32(data["gold_base"]);
            this.score_base = System.Convert.ToInt32(data["score_base"]);
            this.score_base_mk = System.Convert.ToInt32(data["score_base_mk"]);
            this.score_hs = System.Convert.ToInt32(data["score_hs"]);
            this.score_mk = System.Convert.ToInt32(data["score_mk"]);
            this.hitheadnum1 = System.Convert.ToString(data["hitheadnum1"]);
            this.hitheadnum2 = System.Convert.ToString(data["hitheadnum2"]);
            this.hitheadnum3 = System.Convert.ToString(data["hitheadnum3"]);
            this.discount1 = System.Convert.ToSingle(data["discount1"]);
            this.discount2 = System.Convert.ToSingle(data["discount2"]);
            this.discount3 = System.Convert.ToSingle(data["discount3"]);
            this.lv_bunker = System.Convert.ToInt32(data["lv_bunker"]);
            return this;
        }
    }
}
