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

        public static AssetBundle LoadFromFile(string path, uint crc)
        {
            return LoadFromFile(path);
        }

        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            return LoadFromFile(path);
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundleCreateRequest r = new AssetBundleCreateRequest();
            r._assetBundle = LoadFromFile(path);
            r.Complete();
            return r;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc)
        {
            return LoadFromFileAsync(path);
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return Open("memory" + Object.NextId());
        }

        public static AssetBundle LoadFromMemory(byte[] binary, uint crc)
        {
            return LoadFromMemory(binary);
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            AssetBundleCreateRequest r = new AssetBundleCreateRequest();
            r._assetBundle = LoadFromMemory(binary);
            r.Complete();
            return r;
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (AssetBundle b in _loaded.ToArray())
            {
                b.Unload(unloadAllObjects);
            }
        }

        public bool isStreamedSceneAssetBundle
        {
            get { return false; }
        }

        private static string AssetPath(string name)
        {
            name = Resources.Normalize(name);
            string ext = Path.GetExtension(name);
            return ext.Length > 0 ? name.Substring(0, name.Length - ext.Length) : name;
        }

        public bool Contains(string name)
        {
            return true;
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        public Object LoadAsset(string name, Type type)
        {
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                return null;
            }
            return Placeholders.Load(Prefix, AssetPath(name), type ?? typeof(Object));
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return LoadAssetAsync(name, typeof(Object));
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            return LoadAssetAsync(name, typeof(T));
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            r._asset = LoadAsset(name, type);
            r._allAssets = r._asset == null ? new Object[0] : new[] { r._asset };
            r.Complete();
            return r;
        }

        public Object[] LoadAllAssets()
        {
            return LoadAllAssets(typeof(Object));
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in LoadAllAssets(typeof(T)))
            {
                list.Add((T)o);
            }
            return list.ToArray();
        }

        // the placeholders loaded from this bundle so far
        public Object[] LoadAllAssets(Type type)
        {
            return Placeholders.LoadedUnder(Prefix, "", type).ToArray();
        }

        public AssetBundleRequest LoadAllAssetsAsync()
        {
            AssetBundleRequest r = new AssetBundleRequest();
            r._allAssets = LoadAllAssets();
            r._asset = r._allAssets.Length > 0 ? r._allAssets[0] : null;
            r.Complete();
            return r;
        }

        public string[] GetAllAssetNames()
        {
            return new string[0];
        }

        public string[] GetAllScenePaths()
        {
            return new string[0];
        }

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

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object _asset;
        internal Object[] _allAssets;

        public Object asset
        {
            get { return _asset; }
        }

        public Object[] allAssets
        {
            get { return _allAssets; }
        }
    }
}
