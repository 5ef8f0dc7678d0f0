/*
 * Collects named request fields in a dictionary, exposed with its count through Length and
 * Paramaters.
 */
using System.Collections.Generic;

namespace FrameWork.Net.Http
{
    /// <summary>
    /// 字段列表
    /// </summary>
    public class HttpArgs
    {
        private Dictionary<string, object> args = new Dictionary<string, object>();
        public int Length
        {
            get { return args.Count; }
        }
        public Dictionary<string, object> Paramaters
        {
            get
            {
                // Returns the live dictionary, so edits made through it change this object.
                return args;
            }
        }
        /// <summary>
        /// 添加请求接口
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void AddArgs(string name, object value)
        {
            // A repeated name is ignored, so the first value added under a name is kept.
            if (!args.ContainsKey(name))
            {
                args.Add(name, value);
            }
        }

        /// <summary>
        /// 删除请求接口
        /// </summary>
        /// <param name="name"></param>
        public void RemoveArgs(string name)
        {
            if (args.ContainsKey(name))
                args.Remove(name);
        }
    }
}
