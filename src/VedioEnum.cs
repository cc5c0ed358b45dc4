/// <summary>
/// Two video watch position enums: ThirdVedioWatchPos has implicit values 0 to 4 plus 101 and 201;
/// VedioWatchPos uses only negative values.
/// </summary>
public enum ThirdVedioWatchPos
{
    HomeEnterVideo,
    PanelMain,
    GamePause,
    PanelSelectRole,
    PanelSelectChapter,
    PanelSuccess = 101,
    PanelFailed = 201
}

public enum VedioWatchPos
{
    ReviveVideo = -101,//额外奖励复活视频
    ShopVideo = -1,//商店免费视频
    SelectAotemanVideo = -2,//选择强力奥特曼是视频
    //砸
    GoldTanChuanVideo = -3,//打开砸金币广告
    DiamondTanChuanVideo = -4,//打开砸钻石广告
    SuccessVideo = -201,//（不启用）通关双倍广告
}
