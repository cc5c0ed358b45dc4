using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pool: a spawn reuses a hidden instance of the same prefab, or makes a new one.
/// </summary>
public class Pool : MonoBehaviour
{
    private Dictionary<GameObject, List<GameObject>> spawned = new Dictionary<GameObject, List<GameObject>>();

    /// <summary>
    /// Places an instance of prefab under parent (this pool when null) and shows it if isShow.
    /// </summary>
    public GameObject SetSpawn(GameObject prefab, Vector3 pos, Quaternion rot, Transform parent, bool isShow)
    {
        List<GameObject> list;
        if (!spawned.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            spawned[prefab] = list;
        }
        // Instances destroyed with their parent or scene are dropped.
        list.RemoveAll(o => o == null);
        Transform p = parent != null ? parent : transform;
        GameObject go = list.Find(o => !o.activeSelf);
        if (go == null)
        {
            go = Instantiate(prefab, pos, rot, p);
            list.Add(go);
        }
        else
        {
            go.transform.SetParent(p);
            go.transform.position = pos;
            go.transform.rotation = rot;
        }
        go.SetActive(isShow);
        return go;
    }

    public void SetHideAll()
    {
        foreach (List<GameObject> list in spawned.Values)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    list[i].SetActive(false);
                }
            }
        }
    }
}
