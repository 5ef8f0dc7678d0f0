/*
 * Holds one named constant: an integer id and its float value.
 */
namespace Outset
{
    /// <summary>
    /// 静态数值表
    /// </summary>
    public class StaticValue : SqlDataBase
    {
        /// <summary>
        /// 静态数值的ID
        /// </summary>
        public int id;
        /// <summary>
        /// 静态数值的值
        /// </summary>
        public float value;

        public StaticValue()
        {

        }
        

        /// <summary>
        /// Both keys must be present; value goes through Convert.ToSingle.
        /// </summary>
        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.value = System.Convert.ToSingle(data["value"]);
            return this;
        }

        public static StaticValue Copy(StaticValue other)
        {
            return new StaticValue
            {
                id = other.id,
                value = other.value
            };
        }
    }
}
