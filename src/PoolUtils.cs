using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pools by EPoolType: Spawn reuses a parked copy of the same prefab (or prefab path)
/// when there is one, else makes a new copy; Despawn parks the object again, at once or after a
/// delay. The pools live across scene loads; DespawnAll parks everything when a game is left.
/// </summary>
public static class PoolUtils
{
    public class SpawnPool : MonoBehaviour
    {
        // Objects handed out and not yet given back.
        public List<Transform> _spawned = new List<Transform>();

        private Dictionary<object, List<GameObject>> _parked = new Dictionary<object, List<GameObject>>();
        private Dictionary<GameObject, object> _prefabOf = new Dictionary<GameObject, object>();

        public GameObject Spawn(object key, GameObject prefab, Vector3 position, Quaternion rotation)
        {
            GameObject go = null;
            List<GameObject> parked;
            if (_parked.TryGetValue(key, out parked))
            {
                // Parked copies that went down with a scene they were moved into are dropped.
                while (go == null && parked.Count > 0)
                {
                    go = parked[parked.Count - 1];
                    parked.RemoveAt(parked.Count - 1);
                }
            }
            if (go == null)
            {
                go = Object.Instantiate(prefab, position, rotation);
                go.name = prefab.name;
                _prefabOf[go] = key;
            }
            go.transform.SetParent(transform, true);
            go.transform.position = position;
            go.transform.rotation = rotation;
            go.SetActive(true);
            _spawned.Add(go.transform);
            return go;
        }

        public void Despawn(GameObject go, float delay)
        {
            if (delay > 0)
            {
                StartCoroutine(DespawnLater(go, delay));
                return;
            }
            object key;
            if (go == null || !_prefabOf.TryGetValue(go, out key))
            {
                // Not made by this pool: it is simply destroyed.
                if (go != null)
                {
                    Object.Destroy(go);
                }
                return;
            }
            if (!_spawned.Remove(go.transform))
            {
                return;
            }
            go.SetActive(false);
            go.transform.SetParent(transform, false);
            List<GameObject> parked;
            if (!_parked.TryGetValue(key, out parked))
            {
                parked = new List<GameObject>();
                _parked.Add(key, parked);
            }
            parked.Add(go);
        }

        public void DespawnAll()
        {
            foreach (Transform t in _spawned.ToArray())
            {
                if (t == null)
                {
                    _spawned.Remove(t);
                }
                else
                {
                    Despawn(t.gameObject, 0);
                }
            }
        }

        private IEnumerator DespawnLater(GameObject go, float delay)
        {
            yield return new WaitForSeconds(delay);
            Despawn(go, 0);
        }
    }

    private static Dictionary<EPoolType, SpawnPool> _pools = new Dictionary<EPoolType, SpawnPool>();

    public static SpawnPool GetPool(EPoolType type)
    {
        SpawnPool pool;
        if (!_pools.TryGetValue(type, out pool) || pool == null)
        {
            GameObject go = new GameObject("Pool_" + type);
            Object.DontDestroyOnLoad(go);
            pool = go.AddComponent<SpawnPool>();
            _pools[type] = pool;
        }
        return pool;
    }

    public static GameObject Spawn(GameObject prefab, EPoolType type)
    {
        return Spawn(prefab, prefab.transform.position, prefab.transform.rotation, type);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, EPoolType type)
    {
        return GetPool(type).Spawn(prefab, prefab, position, rotation);
    }

    /// <summary>
    /// Spawns the prefab at a Resources path.
    /// </summary>
    public static GameObject Spawn(string path, EPoolType type)
    {
        GameObject prefab = ResManager.GetInstance().Load(path) as GameObject;
        if (prefab == null)
        {
            return null;
        }
        return GetPool(type).Spawn(path, prefab, prefab.transform.position, prefab.transform.rotation);
    }

    public static void Despawn(GameObject go, EPoolType type)
    {
        GetPool(type).Despawn(go, 0);
    }

    public static void Despawn(GameObject go, float delay, EPoolType type)
    {
        GetPool(type).Despawn(go, delay);
    }

    public static void DespawnAll()
    {
        foreach (SpawnPool pool in _pools.Values)
        {
            if (pool != null)
            {
                pool.DespawnAll();
            }
        }
    }
}
