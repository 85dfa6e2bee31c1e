/*
 * InitAllPool has to run before GetObject, since pools stays null until then. It makes initNum
 * inactive copies of each prefab under this object, keyed by prefab name. GetObject hands out the
 * first inactive copy or makes a new one, activates it and starts Recycle, which deactivates it
 * after lifeTime. An object counts as free just by being inactive. With initNum 3, a fourth
 * request within lifeTime makes a fourth copy, and the pool keeps it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pools of effects by prefab name. A taken object comes back to its pool after lifeTime.
/// </summary>
public class PoolManager : MonoBehaviour
{
    public static PoolManager Instance;

    public GameObject[] prefabs;
    public int initNum = 3;
    public float lifeTime = 1f;

    private Dictionary<string, List<GameObject>> pools;

    void Awake()
    {
        Instance = this;
    }

    public void InitAllPool()
    {
        pools = new Dictionary<string, List<GameObject>>();
        for (int i = 0; i < prefabs.Length; i++)
        {
            List<GameObject> pool = new List<GameObject>();
            for (int j = 0; j < initNum; j++)
            {
                pool.Add(Create(prefabs[i]));
            }
            // Two prefabs with the same name make Dictionary.Add throw here.
            pools.Add(prefabs[i].name, pool);
        }
    }

    GameObject Create(GameObject prefab)
    {
        GameObject go = Instantiate(prefab, transform);
        go.name = prefab.name;
        go.SetActive(false);
        return go;
    }

    public GameObject GetObject(string name)
    {
        // A name with no pool makes this lookup throw KeyNotFoundException.
        List<GameObject> pool = pools[name];
        GameObject go = null;
        for (int i = 0; i < pool.Count; i++)
        {
            if (!pool[i].activeSelf)
            {
                go = pool[i];
                break;
            }
        }
        if (go == null)
        {
            // The copy is made from the prefab that has the requested name.
            go = Create(System.Array.Find(prefabs, p => p.name == name));
            pool.Add(go);
        }
        go.SetActive(true);
        StartCoroutine(Recycle(go));
        return go;
    }

    IEnumerator Recycle(GameObject go)
    {
        // WaitForSeconds uses scaled time, so at a timeScale of 0 the object stays active.
        yield return new WaitForSeconds(lifeTime);
        go.SetActive(false);
    }
}
