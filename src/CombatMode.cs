/// <summary>
/// 关卡内战斗模式；LevelManager进关时设为普通模式，即正常守住（人质区只在此时放出人质）
/// </summary>
public enum CombatMode
{
    普通模式,
    正常守住 = 普通模式,
    人质模式,
    定时模式,
    闹铃炸弹
}
