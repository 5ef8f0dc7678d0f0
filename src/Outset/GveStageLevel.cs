/*
 * Holds one stage-level row: scene name, stage level id, fragment map position, a boss flag and
 * ten drop package ids, award1 to award10. Fields load by column name and Copy duplicates them.
 */
namespace Outset
{
    public class GveStageLevel : SqlDataBase
    {
        //关卡ID
        public int id;
        //场景名称
        public string scene;
        //关卡等级ID
        public int stage_id;
        //碎片位置X
        public float mapx;
        //碎片位置Y
        public float mapy;
        //是否是BOSS(0 是 1不是)
        public int boss;
        //掉落包ID-0为等级特殊掉落单独处理（该掉落包每波固定掉落一次）
        public int award1;
        /// <summary>
        /// award2 to award10 are further drop package ids, each in its own column, so a stage can
        /// name at most ten packages.
        /// </summary>
        public int award2;
        public int award3;
        public int award4;
        public int award5;
        public int award6;
        public int award7;
        public int award8;
        public int award9;
        public int award10;

        public GveStageLevel()
        {

        }

        /// <summary>
        /// Copies every field, including all ten award slots, into a new object.
        /// </summary>
        public static GveStageLevel Copy(GveStageLevel other)
        {
            return new GveStageLevel
            {
                id = other.id,
                scene = other.scene,
                stage_id = other.stage_id,
                mapx = other.mapx,
                mapy = other.mapy,
                boss = other.boss,
                award1 = other.award1,
                award2 = other.award2,
                award3 = other.award3,
                award4 = other.award4,
                award5 = other.award5,
                award6 = other.award6,
                award7 = other.award7,
                award8 = other.award8,
                award9 = other.award9,
                award10 = other.award10
            };
        }

        /// <summary>
        /// Returns this after filling the fields; any absent column throws before the object is
        /// fully filled.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.scene = System.Convert.ToString(data["scene"]);
            this.stage_id = System.Convert.ToInt32(data["stage_id"]);
            // mapx and mapy go through Convert.ToSingle, so integer map coordinates also load.
            this.mapx = System.Convert.ToSingle(data["mapx"]);
            this.mapy = System.Convert.ToSingle(data["mapy"]);
            this.boss = System.Convert.ToInt32(data["boss"]);
            this.award1 = System.Convert.ToInt32(data["award1"]);
            this.award2 = System.Convert.ToInt32(data["award2"]);
            this.award3 = System.Convert.ToInt32(data["award3"]);
            this.award4 = System.Convert.ToInt32(data["award4"]);
            this.award5 = System.Convert.ToInt32(data["award5"]);
            this.award6 = System.Convert.ToInt32(data["award6"]);
            this.award7 = System.Convert.ToInt32(data["award7"]);
            this.award8 = System.Convert.ToInt32(data["award8"]);
            this.award9 = System.Convert.ToInt32(data["award9"]);
            this.award10 = System.Convert.ToInt32(data["award10"]);
            return this;
        }
    }
}
