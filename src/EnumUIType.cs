/// <summary>
/// One value per UI panel; the name is also the panel's prefab name under Resources/UIPrefab.
/// </summary>
public enum EnumUIType
{
    AwardPagePanel,
    BoxPanel,
    TaskPanel,
    GunsBag,
    ChoiceLevelPanel,
    PanelMain,
    SevenDaySignInPagePanel,
    TurntablePanel,
    GunStorePagePanel,
    WinPanel,
    PanelFailed,
    PanelTutorial,
    PanelLoading,
    GoldAndDiamondShopPanel,
    GunUpgradePanel,
    GunSkinPanel,
    GamePanel,
    TextPanel,
    SelectGunPanel,
    UpdratePanel
}
