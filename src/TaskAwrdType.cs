public enum TaskAwrdType
{
    /// <summary>
    /// No explicit values; reordering members changes their numbers.
    /// </summary>
    HeadKillNum,//爆头次数
    ShotArmsNum,//打手次数
    ShotLegsNum,//打脚次数
    ShotVenomNum,//打毒次数
    GetDiamondNum,//获得宝石数量
    FullBloodPassNum,//满血通关关卡数
    KillNomoreEnemyNum,//一刀了结k小怪数
    KillBigEnemyNum,//打死大怪数
    KillCrawEnemylNum,//爬行怪击杀数
    ShotOildrumNum,//射击油桶数
    ShotPigNum, //射击黄金猪数
    SaveHostageNum, //拯救人质数
    UseSkillNum,//使用次技能次数
    UpgradeGunNum,//升级枪械次数
    FinishLuckAwardNum, //完成幸运奖励关数量
    ContinuousHeadKillNum,//标记爆头次数
    WatchVideoNum,//观看视频次数
    FinishAwardLevelNum,//通关奖励关数量
    GetOnlineAwardNum,
}
