/// <summary>
/// 受击部位
/// </summary>
public enum EnemySite
{
    Body,
    Head,
    LeftArm,
    RightArm,
    LeftLeg,
    RightLeg,
    Helmet,
}
