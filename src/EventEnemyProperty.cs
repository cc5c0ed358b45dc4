/// <summary>
/// 敌人事件: run in order, each waiting the previous one's nextTm.
/// </summary>
[System.Serializable]
public class EventEnemyProperty
{
    public EventEnemyType eventType;
    [VisibilityWithEnum("eventType", true, (int)EventEnemyType.ChangeState)]
    public EnemyState state;
    public float nextTm;
}
