/*
 * Pools objects by name. GetItem reuses a despawned object of that name, or else clones the prefab
 * of that name under this object. Despawn hides an object and queues it for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class ContentMgr : SingletonMonoBehaviour<ContentMgr>
{
    [SerializeField]
    private List<GameObject> prefabs;

    private readonly List<GameObject> pool = new List<GameObject>();

    public GameObject GetItem(string id)
    {
        GameObject item = pool.Find(x => x.name == id);
        if (item != null)
            pool.Remove(item);
        else
        {
            item = Instantiate(prefabs.Find(x => x.name == id), transform);
            item.name = id;
        }
        item.SetActive(true);
        return item;
    }

    public void Despawn(GameObject obj)
    {
        obj.SetActive(false);
        pool.Add(obj);
    }
}
