// Stand-in for UnityEngine.AssetBundle: a bundle answers blank placeholder assets, whether or not its file exists.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private static readonly List<AssetBundle> _loaded = new List<AssetBundle>();

        private AssetBundle(string name)
        {
            _name = name;
        }

        private string Prefix
        {
            get { return "bundle:" + _name + "/"; }
        }

        private static AssetBundle Open(string name)
        {
            AssetBundle b = new AssetBundle(name);
            _loaded.Add(b);
            return b;
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return Open(Path.GetFileName(path ?? ""));
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundleCreateRequest r = new AssetBundleCreateRequest();
            r._assetBundle = LoadFromFile(path);
            r.Complete();
            return r;
        }

        /// <summary>
        /// The bytes are ignored here, whereas Unity builds the bundle from their contents.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return Open("memory" + Object.NextId());
        }

        internal static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (AssetBundle b in _loaded.ToArray())
            {
                b.Unload(unloadAllObjects);
            }
        }

        private static string AssetPath(string name)
        {
            name = Resources.Normalize(name);
            string ext = Path.GetExtension(name);
            return ext.Length > 0 ? name.Substring(0, name.Length - ext.Length) : name;
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public Object LoadAsset(string name, Type type)
        {
            // Text assets always come back null here, whereas Unity returns one when the bundle
            // holds it.
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                return null;
            }
            return Placeholders.Load(Prefix, AssetPath(name), type ?? typeof(Object));
        }

        // the placeholders loaded from this bundle so far
        public void Unload(bool unloadAllLoadedObjects)
        {
            _loaded.Remove(this);
            _destroyed = true;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle _assetBundle;

        public AssetBundle assetBundle
        {
            get { return _assetBundle; }
        }
    }
}
