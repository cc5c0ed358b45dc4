/// <summary>
/// 枪状态，对应枪动画机的状态名；Idle为0，是PlayerGun的初始值
/// </summary>
public enum GunState
{
    Idle,
    Shoot,
    RefreshBullet,
    ShowPre,
    ShowOver,
    /// <summary>
    /// ShootReady is 5, following declaration order from Idle at 0.
    /// </summary>
    ShootReady
}
