/// <summary>
/// 玩家事件类型
/// </summary>
public enum EventPlayerType
{
    CreatEnemy,  // 打开一个出怪器
    Relive,      // 继续前进
    Stop,        // 停下(等待解锁怪或镜头事件)
}
