using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// Base of every table record. A record fills itself from one row keyed by column name.
    /// </summary>
    public class SqlDataBase
    {
        public SqlDataBase()
        {

        }

        /// <summary>
        /// Each record overrides this to read its own columns; the base reads nothing.
        /// </summary>
        public virtual SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            return this;
        }
    }
}
