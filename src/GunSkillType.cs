/// <summary>
/// 枪店显示的技能说明；顺序与GunStorePagePanel.skillMessage的槽位0..3一致
/// </summary>
public enum GunSkillType
{
    /// <summary>
    /// AutoCollimation is 0, and each later member is one higher.
    /// </summary>
    AutoCollimation,
    ClockBoomSkell,
    ICESKILL,
    SnipeSkill
}
