/// <summary>
/// 准星类型；数值是GamePanel.gunCrossTypes的下标
/// </summary>
public enum CrossType
{
    圆
}
