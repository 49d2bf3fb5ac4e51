/*
 * Keeps inactive GameObjects in per-type stacks so they can be reused instead of created again. To
 * parks an object under the pool and deactivates it. Get hands back the most recently parked one,
 * reactivated, or null when that type has none, which leaves the caller to create a new one. The
 * single instance is published in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QPool : MonoBehaviour {
    private static QPool _instance;
    Dictionary<string, Stack> poolDic = new Dictionary<string, Stack>();
    public static QPool instance
    {
        get
        {
            return _instance;
        }
    }
    void Awake()
    {
        _instance = this;
    }

    public void To(GameObject item, EItem itemType)
    {
        string key = itemType.ToString();
        if (!poolDic.ContainsKey(key))
        {
            poolDic.Add(key, new Stack());
        }

        poolDic[key].Push(item);
        item.transform.SetParent(transform);
        item.SetActive(false);
    }

    public GameObject Get(EItem itemType)
    {
        string key = itemType.ToString();
        if (!poolDic.ContainsKey(key))
        {
            return null;
        }
        
        GameObject go = null;

        if (poolDic[key].Count > 0)
        {
            go = poolDic[key].Pop() as GameObject;
            go.SetActive(true);
            return go;
        }
        
        return null;
    }

    public int GetNum(EItem itemType)
    {
        string key = itemType.ToString();
        if (!poolDic.ContainsKey(key))
        {
            return 0;
        }
        return poolDic[key].Count;
    }
}
