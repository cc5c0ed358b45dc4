/// <summary>
/// 敌人类别; AllEnemy matches every type in EnemyEvent.
/// </summary>
public enum EnemyType
{
    Normal,
    Boss,
    小丑怪J,
    小丑怪K,
    AllEnemy,
}
