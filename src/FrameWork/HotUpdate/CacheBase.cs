using UnityEngine;

namespace FrameWork.HotUpdate
{
    /// <summary>
    /// How long ResMgr keeps a cached asset: Temp entries go at DisposeTempCache, Self entries
    /// stay until disposed by name.
    /// </summary>
    public enum CacheType
    {
        Temp,
        Self
    }

    /// <summary>
    /// One cached asset of ResMgr: an asset or a loaded asset bundle, under its name.
    /// </summary>
    public class CacheBase
    {
        public string name;
        public CacheType type;
        public Object obj;

        public CacheBase(string name, CacheType type, Object obj)
        {
            this.name = name;
            this.type = type;
            this.obj = obj;
        }

        /// <summary>
        /// Releases the entry: a bundle is unloaded with the assets loaded from it.
        /// </summary>
        public void Dispose()
        {
            AssetBundle bundle = obj as AssetBundle;
            if (bundle != null)
            {
                bundle.Unload(true);
            }
            obj = null;
        }

        /// <summary>
        /// Frees a bundle's own memory but keeps the assets already loaded from it.
        /// </summary>
        public void DisposeABMirrorMemory()
        {
            AssetBundle bundle = obj as AssetBundle;
            if (bundle != null)
            {
                bundle.Unload(false);
            }
        }
    }
}
