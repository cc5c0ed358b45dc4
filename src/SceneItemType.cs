public enum SceneItemType
{
    /// <summary>
    /// None is 0, the default for an unassigned field.
    /// </summary>
    None,
    Gold,//金币
    Hp,//血包
    PigHead,//金猪头
    Dog//好狗
}
