// Stand-in for UnityEngine.Resources and TextAsset: text files are read from the Resources folder beside the program;
// every other asset is a blank placeholder (see Placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private string _text;
        private byte[] _bytes;

        public TextAsset()
        {
        }

        internal TextAsset(string name, byte[] bytes)
        {
            _name = name;
            _bytes = bytes;
        }

        public string text
        {
            get
            {
                if (_text == null)
                {
                    _text = _bytes == null ? "" : DecodeText(_bytes);
                }
                return _text;
            }
        }

        private static string DecodeText(byte[] b)
        {
            // a UTF-8 byte order mark is dropped, as Unity does
            if (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF)
            {
                return Encoding.UTF8.GetString(b, 3, b.Length - 3);
            }
            return Encoding.UTF8.GetString(b);
        }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt" };
        private static readonly Dictionary<string, TextAsset> _texts = new Dictionary<string, TextAsset>();

        internal static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        internal static void Reset()
        {
            _texts.Clear();
            Placeholders.Clear();
        }

        internal static string Normalize(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim('/');
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            path = Normalize(path);
            if (type == typeof(Object) || typeof(TextAsset).IsAssignableFrom(type))
            {
                TextAsset ta = LoadText(path);
                if (ta != null || type != typeof(Object))
                {
                    return ta;
                }
            }
            // A path with no asset behind it still yields a blank placeholder object of the asked
            // type, where Unity's Resources.Load gives null.
            return Placeholders.Load("", path, type);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in LoadAll(path, typeof(T)))
            {
                list.Add((T)o);
            }
            return list.ToArray();
        }

        // what can be found under the folder: its text files and the placeholders loaded so far
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            path = Normalize(path);
            List<Object> list = new List<Object>();
            if (type == typeof(Object) || typeof(TextAsset).IsAssignableFrom(type))
            {
                string dir = Path.Combine(Folder, path);
                if (Directory.Exists(dir))
                {
                    foreach (string file in Directory.GetFiles(dir))
                    {
                        if (Array.IndexOf(TextExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                        {
                            string rel = (path.Length == 0 ? "" : path + "/") + Path.GetFileNameWithoutExtension(file);
                            TextAsset ta = LoadText(rel);
                            if (ta != null && !list.Contains(ta))
                            {
                                list.Add(ta);
                            }
                        }
                    }
                }
            }
            list.AddRange(Placeholders.LoadedUnder("", path, type));
            return list.ToArray();
        }

        internal static TextAsset LoadText(string path)
        {
            TextAsset ta;
            if (_texts.TryGetValue(path, out ta))
            {
                return ta;
            }
            foreach (string ext in TextExtensions)
            {
                string file = Path.Combine(Folder, path + ext);
                if (File.Exists(file))
                {
                    ta = new TextAsset(LastPart(path), File.ReadAllBytes(file));
                    _texts[path] = ta;
                    return ta;
                }
            }
            return null;
        }

        internal static string LastPart(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded here and the operation is already complete when returned, unlike
            // Unity, which frees unused assets over the operation's course.
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
