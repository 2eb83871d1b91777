/*
 * Reuses deactivated MonoBehaviour instances instead of creating new ones. destroy deactivates an
 * instance and parks it under a shared holder object, and instantiate hands back the most recently
 * freed one first.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool<T> where T : MonoBehaviour
{
    List<T> freeList = new List<T>();

    public T instantiate(T prefab, Transform parent = null)
    {
        T newInstance = null;
        // A reused instance comes from whatever was freed, whatever prefab is passed, so each pool
        // should hold one prefab.
        if (freeList.Count > 0)
        {
            newInstance = freeList[freeList.Count - 1];
            freeList.RemoveAt(freeList.Count - 1);
            newInstance.gameObject.SetActive(true);
        }
        else
        {
            newInstance = Object.Instantiate(prefab);
        }
        newInstance.transform.SetParent(parent);
        return newInstance;
    }

    public void destroy(T obj)
    {
        obj.gameObject.SetActive(false);
        freeList.Add(obj);
        obj.transform.parent = PiperMain.p.game.freeListObject.transform;
    }
}
