using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// One row of the LocalizationText table: a text key and its text in each language column
    /// (content_en, content_ch_s, content_ch_t, content_fr, content_de, content_jp, content_es,
    /// content_pt, content_be).
    /// </summary>
    public class LocalizationText : SqlDataBase
    {
        public int id;
        public string key;
        // Text by language column name.
        public Dictionary<string, string> contents = new Dictionary<string, string>();

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            this.id = Convert.ToInt32(data["id"]);
            this.key = Convert.ToString(data["key"]);
            foreach (KeyValuePair<string, object> pair in data)
            {
                if (pair.Key.StartsWith("content_") && pair.Value != null && !(pair.Value is DBNull))
                {
                    this.contents[pair.Key] = Convert.ToString(pair.Value);
                }
            }
            return this;
        }

        /// <summary>
        /// The text in the given column, or null when that language has none.
        /// </summary>
        public string GetContent(string column)
        {
            string text;
            if (contents.TryGetValue(column, out text) && !string.IsNullOrEmpty(text))
            {
                return text;
            }
            return null;
        }
    }
}
