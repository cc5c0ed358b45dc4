using UnityEngine;

/// <summary>
/// Pool of the level's effects and shells, kept under this object. It lives in the start scene and
/// persists, so its instances are hidden (SetHideAll) before a level is left.
/// </summary>
public class ResourcePool : Pool
{
    public static ResourcePool Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Readied at boot by GameManager: the pool is kept across scene loads.
    /// </summary>
    public void init()
    {
        DontDestroyOnLoad(gameObject);
    }

    public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
    {
        return SetSpawn(prefab, pos, rot, null, true).transform;
    }
}
