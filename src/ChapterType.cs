/// <summary>
/// 关卡类型，LevelManager.levelInfors每章设置
/// </summary>
public enum ChapterType
{
    /// <summary>
    /// 普通关卡（0，未设置时的默认值），没有特殊规则
    /// </summary>
    普通关卡,
    教学关卡,
    Boss关卡,
    飞机关卡,
    金猪关卡,
    无尽关卡
}
