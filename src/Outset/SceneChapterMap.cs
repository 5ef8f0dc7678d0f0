/*
 * Pairs a scene name with a chapter name. This row has no numeric id field, only the two strings.
 */
namespace Outset
{
    public class SceneChapterMap : SqlDataBase
    {
        public string sceneName;
        public string chapterName;

        public SceneChapterMap()
        {

        }
    public static SceneChapterMap Copy(SceneChapterMap other)
        {
            return new SceneChapterMap
            {
                sceneName = other.sceneName,
                chapterName = other.chapterName
            };
        }

        /// <summary>
        /// Both keys must be present; returns this.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.sceneName = System.Convert.ToString(data["sceneName"]);
            this.chapterName = System.Convert.ToString(data["chapterName"]);
            return this;
        }
    }
}
