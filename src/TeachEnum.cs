/// <summary>
/// Lists ten teach entries, numbered implicitly from 0 in declaration order.
/// </summary>
public enum TeachEnum
{
    滑动,
    开火,
    换子弹,
    放技能,
    开始,
    商店,
    购买,
    使用,
    选枪,
    奖励关
}
