using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads assets from the engine's Resources by path. Loads asked to cache are kept by path, so a
/// second load of the same path answers from memory.
/// </summary>
public class ResManager
{
    private static ResManager _instance;

    private Dictionary<string, Object> _cache = new Dictionary<string, Object>();

    public static ResManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ResManager();
        }
        return _instance;
    }

    public Object Load(string path, bool cache = true)
    {
        Object asset;
        if (_cache.TryGetValue(path, out asset) && asset != null)
        {
            return asset;
        }
        asset = Resources.Load(path);
        if (asset == null)
        {
            Debug.LogError("[ResManager] no asset at " + path);
        }
        else if (cache)
        {
            _cache[path] = asset;
        }
        return asset;
    }

    public T Load<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }

    public T[] LoadAll<T>(string path) where T : Object
    {
        return Resources.LoadAll<T>(path);
    }
}
