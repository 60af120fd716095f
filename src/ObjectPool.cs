using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps recycled instances by prefab GameObject, so an instance spawned as one component type can be
/// recycled as another.
/// </summary>
public static class ObjectPool
{
    //prefab -> instances waiting
    static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
    //instance -> its prefab
    static Dictionary<GameObject, GameObject> spawned = new Dictionary<GameObject, GameObject>();

    public static void CreatePool<T>(T prefab) where T : Component
    {
        if (!pools.ContainsKey(prefab.gameObject))
        {
            pools[prefab.gameObject] = new List<GameObject>();
        }
    }

    public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        List<GameObject> waiting;
        if (!pools.TryGetValue(prefab.gameObject, out waiting))
        {
            return (T)Object.Instantiate(prefab, position, rotation);
        }
        GameObject obj;
        if (waiting.Count > 0)
        {
            obj = waiting[waiting.Count - 1];
            waiting.RemoveAt(waiting.Count - 1);
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            obj.SetActive(true);
        }
        else
        {
            obj = (GameObject)Object.Instantiate(prefab.gameObject, position, rotation);
            spawned[obj] = prefab.gameObject;
        }
        return obj.GetComponent<T>();
    }

    public static void Recycle<T>(T obj) where T : Component
    {
        GameObject prefab;
        if (!spawned.TryGetValue(obj.gameObject, out prefab))
        {
            //no pool spawned it
            Object.Destroy(obj.gameObject);
            return;
        }
        obj.gameObject.SetActive(false);
        if (!pools[prefab].Contains(obj.gameObject))
        {
            pools[prefab].Add(obj.gameObject);
        }
    }

    public static int Count<T>(T prefab) where T : Component
    {
        List<GameObject> waiting;
        return pools.TryGetValue(prefab.gameObject, out waiting) ? waiting.Count : 0;
    }
}
