// Stand-in for the SimplePool object pool: Spawn reuses an inactive copy of a prefab or makes one;
// Despawn puts a pooled copy back and destroys any other object.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies are tracked in two reference-keyed maps; one destroyed while parked is popped and
/// dropped, so Spawn tries the next or instantiates.
/// </summary>
public static class SimplePool
{
    static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>(ReferenceEqualityComparer.Instance);
    static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (pools.TryGetValue(prefab, out Stack<GameObject> pool))
            while (pool.Count > 0)
            {
                GameObject go = pool.Pop();
                if (go)
                {
                    go.transform.position = position;
                    go.transform.rotation = rotation;
                    go.SetActive(true);
                    return go;
                }
            }
        GameObject copy = Object.Instantiate(prefab, position, rotation);
        prefabOf[copy] = prefab;
        return copy;
    }

    public static void Despawn(GameObject obj)
    {
        if (prefabOf.TryGetValue(obj, out GameObject prefab))
        {
            obj.SetActive(false);
            if (!pools.ContainsKey(prefab))
                pools[prefab] = new Stack<GameObject>();
            pools[prefab].Push(obj);
        }
        else
        {
            Object.Destroy(obj);
        }
    }
}
