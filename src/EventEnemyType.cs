/// <summary>
/// 敌人事件类型
/// </summary>
public enum EventEnemyType
{
    ChangeState,  // 切换状态
    Relive,       // 继续移动
    Stop,         // 停止移动
}
