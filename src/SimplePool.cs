using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses copies of prefabs: a despawned copy is only deactivated, and the next Spawn of its prefab
/// hands it out again.
/// </summary>
public static class SimplePool
{
    static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (!pools.TryGetValue(prefab, out List<GameObject> pool))
        {
            pool = new List<GameObject>();
            pools[prefab] = pool;
        }
        GameObject obj = pool.Find(copy => !copy.activeSelf);
        if (obj == null)
        {
            obj = Object.Instantiate(prefab, position, rotation);
            pool.Add(obj);
        }
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        obj.SetActive(true);
        return obj;
    }

    public static void Despawn(GameObject obj)
    {
        obj.SetActive(false);
    }
}
