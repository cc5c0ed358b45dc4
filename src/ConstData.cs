/// <summary>
/// Tags and layers set on the scene objects and prefabs.
/// </summary>
public static class ConstData
{
    // 标签
    public const string HeadTag = "Head";
    public const string HelmetTag = "Helmet";
    public const string LeftArmTag = "LeftArm";
    public const string RightArmTag = "RightArm";
    public const string LeftLegTag = "LeftLeg";
    public const string RightLegTag = "RightLeg";
    public const string GroundTag = "Ground";
    public const string OilBoxTag = "OilBox";
    public const string IronTag = "Iron";
    public const string BarrelTag = "Barrel";
    public const string BookTag = "Book";
    public const string GlassTag = "Glass";
    public const string BoLiTag = "BoLi";
    public const string SceneItemTag = "SceneItem";
    public const string FlyBullet = "FlyBullet";

    // 层
    public const int PlayerLayer = 8;
    /// <summary>
    /// The masks below are built from these layer numbers, so these numbers must match the layers
    /// set on the objects.
    /// </summary>
    public const int EnemyLayer = 9;
    public const int GroundLayer = 10;

    // 射线层遮罩
    public const int DefaultLayerMask = 1 << 0;     // Default 层
    /// <summary>
    /// Each mask sets only its layer's bit: PlayerLayer 8 gives 1 &lt;&lt; 8 = 256, and GroundLayer
    /// 10 gives 1024. Masks combine with |.
    /// </summary>
    public const int PlayerLayerMask = 1 << PlayerLayer;
    public const int GroundLayerMask = 1 << GroundLayer;
    /// <summary>
    /// Layer 11 has no constant of its own, so its mask uses the number directly: 1 &lt;&lt; 11 =
    /// 2048.
    /// </summary>
    public const int TriggerLayerMask = 1 << 11;    // Trigger 层(路径触发器)
}
