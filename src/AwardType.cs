/// <summary>
/// Kind of the pending award that AwardPagePanel shows (and, for currencies and EXP, credits).
/// </summary>
public enum AwardType
{
    BuyDiamond,
    BuyGold,
    WatchVideoGetGold,
    WatchVideoGetDiamond,
    AwardInTurntable,
    GetGun,
    buyGun,
    GetSkin,
    GoldAndDiam,
    MoneyBag,
    AwardEXP,
    DoubleExp,
    vip,
    None,
    GunsBag
}
