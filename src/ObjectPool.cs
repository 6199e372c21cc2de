using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of prefab copies. Spawn takes the pooled copy that has waited longest, or makes one
/// when none is left; Recycle puts a spawned copy back, inactive, under the pool's object. The
/// pool's object belongs to the scene, so every pool goes with the scene and is made again by
/// the next one.
/// </summary>
public sealed class ObjectPool : MonoBehaviour
{
    private static ObjectPool _instance;

    /// <summary>
    /// Inactive copies waiting to be spawned, by prefab.
    /// </summary>
    private Dictionary<GameObject, List<GameObject>> pooledObjects = new Dictionary<GameObject, List<GameObject>>();

    /// <summary>
    /// The prefab of each spawned copy.
    /// </summary>
    private Dictionary<GameObject, GameObject> spawnedObjects = new Dictionary<GameObject, GameObject>();

    private static ObjectPool instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("_ObjectPool").AddComponent<ObjectPool>();
            }
            return _instance;
        }
    }

    /* Create */

    /// <summary>
    /// A prefab already pooled keeps its pool as it is.
    /// </summary>
    public static void CreatePool(GameObject prefab, int initialPoolSize)
    {
        if (prefab == null || instance.pooledObjects.ContainsKey(prefab))
        {
            return;
        }

        List<GameObject> list = new List<GameObject>();
        instance.pooledObjects.Add(prefab, list);

        for (int i = 0; i < initialPoolSize; ++i)
        {
            GameObject obj = Make(prefab);
            obj.SetActive(false);
            obj.transform.parent = instance.transform;
            list.Add(obj);
        }
    }

    public static void CreatePool<T>(T prefab, int initialPoolSize) where T : Component
    {
        CreatePool(prefab.gameObject, initialPoolSize);
    }

    /// <summary>
    /// Sound prefabs are pooled by the same rules as any other prefab.
    /// </summary>
    public static void CreatePool_Sound(GameObject prefab, int initialPoolSize)
    {
        CreatePool(prefab, initialPoolSize);
    }

    public static ObjectPoolInstance<T> CreateObjectPoolInstance<T>(GameObject prefab, int initialPoolSize) where T : MonoBehaviour
    {
        CreatePool(prefab, initialPoolSize);
        return new ObjectPoolInstance<T>(prefab);
    }

    /* Spawn */

    /// <summary>
    /// Position and rotation are local to the parent, or world values without one. A prefab with
    /// no pool gives a plain copy that Recycle destroys.
    /// </summary>
    public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        List<GameObject> list;
        if (!instance.pooledObjects.TryGetValue(prefab, out list))
        {
            GameObject copy = Make(prefab);
            Place(copy, parent, position, rotation);
            return copy;
        }

        GameObject obj = null;
        // Copies destroyed with their parent are dropped on the way.
        while (obj == null && list.Count > 0)
        {
            obj = list[0];
            list.RemoveAt(0);
        }
        if (obj == null)
        {
            obj = Make(prefab);
        }

        Place(obj, parent, position, rotation);
        obj.SetActive(true);
        instance.spawnedObjects[obj] = prefab;
        return obj;
    }

    public static T Spawn<T>(T prefab, Transform parent, Vector3 position, Quaternion rotation) where T : Component
    {
        return Spawn(prefab.gameObject, parent, position, rotation).GetComponent<T>();
    }

    /* Recycle */

    /// <summary>
    /// An object that was not spawned from a pool is destroyed instead.
    /// </summary>
    public static void Recycle(GameObject obj)
    {
        GameObject prefab;
        if (instance.spawnedObjects.TryGetValue(obj, out prefab))
        {
            instance.spawnedObjects.Remove(obj);
            instance.pooledObjects[prefab].Add(obj);
            obj.transform.parent = instance.transform;
            obj.SetActive(false);
        }
        else
        {
            Object.Destroy(obj);
        }
    }

    public static void Recycle<T>(T obj) where T : Component
    {
        Recycle(obj.gameObject);
    }

    public static void RecycleAll(GameObject prefab)
    {
        List<GameObject> spawned = GetSpawned(prefab, null, false);
        for (int i = 0; i < spawned.Count; ++i)
        {
            Recycle(spawned[i]);
        }
    }

    public static void RecycleAll<T>(T prefab) where T : Component
    {
        RecycleAll(prefab.gameObject);
    }

    /* Count */

    public static int CountPooled(GameObject prefab)
    {
        return GetPooled(prefab, null, false).Count;
    }

    public static int CountPooled<T>(T prefab) where T : Component
    {
        return CountPooled(prefab.gameObject);
    }

    public static int CountSpawned(GameObject prefab)
    {
        return GetSpawned(prefab, null, false).Count;
    }

    public static int CountSpawned<T>(T prefab) where T : Component
    {
        return CountSpawned(prefab.gameObject);
    }

    /* Get */

    /// <summary>
    /// Fills the given list, or a new one; without appendList the list is cleared first.
    /// Destroyed copies are left out.
    /// </summary>
    public static List<GameObject> GetPooled(GameObject prefab, List<GameObject> list, bool appendList)
    {
        list = PrepareList(list, appendList);
        List<GameObject> pooled;
        if (instance.pooledObjects.TryGetValue(prefab, out pooled))
        {
            for (int i = 0; i < pooled.Count; ++i)
            {
                if (pooled[i] != null)
                {
                    list.Add(pooled[i]);
                }
            }
        }
        return list;
    }

    public static List<T> GetPooled<T>(T prefab, List<T> list, bool appendList) where T : Component
    {
        return ToComponents(GetPooled(prefab.gameObject, null, false), list, appendList);
    }

    public static List<GameObject> GetSpawned(GameObject prefab, List<GameObject> list, bool appendList)
    {
        list = PrepareList(list, appendList);
        foreach (KeyValuePair<GameObject, GameObject> pair in instance.spawnedObjects)
        {
            if (pair.Value == prefab && pair.Key != null)
            {
                list.Add(pair.Key);
            }
        }
        return list;
    }

    public static List<T> GetSpawned<T>(T prefab, List<T> list, bool appendList) where T : Component
    {
        return ToComponents(GetSpawned(prefab.gameObject, null, false), list, appendList);
    }

    /* Inner */

    private static GameObject Make(GameObject prefab)
    {
        return GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
    }

    private static void Place(GameObject obj, Transform parent, Vector3 position, Quaternion rotation)
    {
        obj.transform.parent = parent;
        obj.transform.localPosition = position;
        obj.transform.localRotation = rotation;
    }

    private static List<T> PrepareList<T>(List<T> list, bool appendList)
    {
        if (list == null)
        {
            list = new List<T>();
        }
        if (!appendList)
        {
            list.Clear();
        }
        return list;
    }

    private static List<T> ToComponents<T>(List<GameObject> objects, List<T> list, bool appendList) where T : Component
    {
        list = PrepareList(list, appendList);
        for (int i = 0; i < objects.Count; ++i)
        {
            list.Add(objects[i].GetComponent<T>());
        }
        return list;
    }
}
