/// <summary>
/// 某类敌人的事件组 (SpringEnemy)
/// </summary>
[System.Serializable]
public class EnemyEvent
{
    public EnemyType curEnemyType;
    public EventEnemyProperty[] eventPropertys;
}
