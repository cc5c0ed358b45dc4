using UnityEngine;

/// <summary>
/// Start-scene switches read while the profile loads; its Awake must run before DataManager's.
/// </summary>
public class InitData : MonoBehaviour
{
    public static InitData self;

    [Header("解锁所有关卡")]
    public bool isUnclockEveryLeve = false;

    private void Awake()
    {
        self = this;
    }
}
