using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The lucky turntable, daily tasks, boxes after a win and videos for an award.
public class RewardTests : World
{
    public RewardTests()
    {
        Boot();
        // Prefab content: the award page's icons, and the wheel that the TurntablePanel carries.
        AwardPagePanel award = Resources.Load<GameObject>("UIPrefab/AwardPagePanel").GetComponent<AwardPagePanel>();
        award.awardsp = new Texture[5];
        GameObject turntable = Resources.Load<GameObject>("UIPrefab/TurntablePanel");
        if (turntable.GetComponentInChildren<TurntableEvent>() == null)
        {
            GameObject wheel = new GameObject("Wheel");
            wheel.transform.SetParent(turntable.transform);
            wheel.AddComponent<TurntableEvent>();
        }
    }

    static AwardPagePanel Award()
    {
        GameObject go = Panel(EnumUIType.AwardPagePanel);
        return go != null && go.activeSelf ? go.GetComponent<AwardPagePanel>() : null;
    }

    static void CloseAward()
    {
        Frames(1);
        Click(Award().doneBtn.gameObject);
    }

    // Gold, diamonds and EXP now, to compare with what a reward added.
    static int[] Wallet()
    {
        DataManager d = DataManager.Instance;
        return new[] { d.goldNum, d.diamondNum, (int)d._savePlayers.curEp };
    }

    // What the award page credited since `before`, checked against the pending award.
    static int[] Gain(int[] before)
    {
        int[] now = Wallet();
        return now.Select((v, i) => v - before[i]).ToArray();
    }

    static int[] Expected(AwardType type, int num)
    {
        return new[] { type == AwardType.WatchVideoGetGold ? num : 0, type == AwardType.WatchVideoGetDiamond ? num : 0, type == AwardType.AwardEXP ? num : 0 };
    }

    [Fact]
    public void LuckyTurntable()
    {
        TurntablePanel panel = Open<TurntablePanel>(EnumUIType.TurntablePanel);
        int[] before = Wallet();

        Click(panel.freeGetBtn);
        Assert.True(TurntableEvent.self.spinning);
        Assert.Equal(2, DataManager.Instance.getAawardCount);
        // No exit mid-spin.
        Click(panel.backBtn);
        Assert.True(panel.gameObject.activeSelf);

        Frames(130);
        Assert.False(TurntableEvent.self.spinning);
        Assert.NotNull(Award());
        Assert.Equal(Expected(DataManager.Instance.awardtype, DataManager.Instance.awardNum), Gain(before));

        CloseAward();
        Assert.True(panel.gameObject.activeSelf);
        Click(panel.backBtn);
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(Panel(EnumUIType.PanelMain).activeSelf);
    }

    [Fact]
    public void TurntableSpinsNeedDiamondsAVideoOrAFreeTurn()
    {
        TurntablePanel panel = Open<TurntablePanel>(EnumUIType.TurntablePanel);
        panel.payDiamond = 10;
        DataManager.Instance.diamondNum = 5;

        // Too few diamonds: the diamond shop opens and nothing is charged.
        Click(panel.diamondGetBtn);
        Assert.False(TurntableEvent.self.spinning);
        Assert.Equal(5, DataManager.Instance.diamondNum);
        Assert.Equal(2, DataManager.Instance.goldAndDiamond);
        Assert.True(Panel(EnumUIType.GoldAndDiamondShopPanel).activeSelf);

        // A failed video spins nothing; a watched one uses a video turn.
        GMGSDK.adResult = false;
        Click(panel.videoGetBtn);
        Assert.False(TurntableEvent.self.spinning);
        Assert.Equal(5, DataManager.Instance.watchVideoTurnTableNum);
        GMGSDK.adResult = true;
        Click(panel.videoGetBtn);
        Assert.True(TurntableEvent.self.spinning);
        Assert.Equal(4, DataManager.Instance.watchVideoTurnTableNum);
        Assert.Equal(1, TaskManager.instence.curFinishLuckAwardNum);
        Frames(130);
        CloseAward();

        // Enough diamonds: they pay the spin.
        DataManager.Instance.diamondNum = 10;
        Click(panel.diamondGetBtn);
        Assert.True(TurntableEvent.self.spinning);
        Assert.Equal(0, DataManager.Instance.diamondNum);
        Frames(130);
        CloseAward();

        // The free turn is taken, and the next one waits 5 minutes.
        Click(panel.freeGetBtn);
        Assert.True(TurntableEvent.self.spinning);
        Frames(130);
        CloseAward();
        Click(panel.freeGetBtn);
        Assert.False(TurntableEvent.self.spinning);
        Assert.Equal(2, DataManager.Instance.getAawardCount);

        // With no video turns left the video button hides.
        DataManager.Instance.watchVideoTurnTableNum = 0;
        Frames(1);
        Assert.False(panel.videoGetBtn.gameObject.activeSelf);
    }

    // Scene content of the daily tasks: 19 task rows (row i counts TaskAwrdType i, target 1, 15 EXP),
    // the reward icons, and every target 1.
    static void TaskInput()
    {
        TaskManager tm = TaskManager.instence;
        foreach (FieldInfo f in typeof(TaskManager).GetFields().Where(f => f.FieldType == typeof(int) && !f.IsNotSerialized))
            f.SetValue(tm, 1);
        tm.gunsImg = Enumerable.Range(0, 15).Select(i => new GameObject("gun" + i)).ToArray();
        tm.gold = new[] { new GameObject("gold0"), new GameObject("gold1") };
        tm.diamond = new[] { new GameObject("diamond0") };
        DataManager.Instance.myTaskMess.Clear();
        for (int i = 0; i < 19; i++)
        {
            GameObject row = Resources.Load<GameObject>("Task" + i + "/TaskIt");
            TaskIt it = row.GetComponent<TaskIt>();
            it.taskAwatdType = (TaskAwrdType)i;
            it.taskId = i;
            it.awardCount.EpCount = 15;
            DataManager.Instance.myTaskMess.Add(new TaskMess { index = i, taskObj = row });
        }
    }

    [Fact]
    public void ExpEarnedRaisesTheLevel()
    {
        // 290 of level 3's 300 EXP: the bar shows it and no level is gained.
        TaskInput();
        LevelUpPrefab();
        DataManager.Instance._savePlayers.level = 3;
        DataManager.Instance._savePlayers.curEp = 290;
        TaskManager.instence.curFinishLuckAwardNum = 1;
        TaskPanel panel = Open<TaskPanel>(EnumUIType.TaskPanel);
        Assert.Equal("290/300", panel.expText.text);
        Assert.Null(Panel(EnumUIType.UpdratePanel));

        // A task's 15 EXP, once its award page closes: level 4 with 5 carried, saved, and the
        // level-up page gives level 4's 300 gold.
        Frames(40);
        Click(panel.tf.GetComponentsInChildren<TaskIt>().Single(t => t.taskId == 14).getBtn);
        Frames(1);
        Assert.Equal(3, DataManager.Instance._savePlayers.level);
        CloseAward();
        Frames(2);
        Assert.Equal(4, PlayerPrefs.GetInt("PlayerLevel"));
        Assert.Equal(5, PlayerPrefs.GetFloat("CurEp"));
        Assert.True(DataManager.Instance.isLevelUp);
        Assert.Equal("5/430", panel.expText.text);
        UpgradePanel up = Panel(EnumUIType.UpdratePanel).GetComponent<UpgradePanel>();
        Assert.Equal("Lv.4", up.Lv.text);
        Assert.Equal(300, DataManager.Instance.goldNum);

        // The top level gains none.
        Click(up.backBtn);
        DataManager.Instance._savePlayers.level = DataManager.Instance.maxLevel;
        DataManager.Instance._savePlayers.curEp = 5000;
        Frames(1);
        Assert.Equal(15, DataManager.Instance._savePlayers.level);
        Assert.False(Panel(EnumUIType.UpdratePanel).activeSelf);
    }

    [Fact]
    public void DailyTasks()
    {
        TaskInput();
        // The first look of the day draws ten tasks, 13 and 14 always among them.
        TaskPanel panel = Open<TaskPanel>(EnumUIType.TaskPanel);
        var chosen = DataManager.Instance.choiseTasks;
        Assert.Equal(10, chosen.Select(t => t.index).Distinct().Count());
        Assert.Equal(new[] { 13, 14 }, chosen.Take(2).Select(t => t.index));
        Assert.Equal(10, panel.tf.childCount);
        int[] day = chosen.Select(t => t.index).ToArray();
        Click(panel.backBtn);

        // Play: a turntable spin counts toward the lucky-wheel task (row 14).
        TurntablePanel wheel = Open<TurntablePanel>(EnumUIType.TurntablePanel);
        Click(wheel.diamondGetBtn);
        Frames(130);
        CloseAward();
        Click(wheel.backBtn);
        Assert.Equal(1, TaskManager.instence.curFinishLuckAwardNum);

        // Later the same day the same tasks show.
        panel = Open<TaskPanel>(EnumUIType.TaskPanel);
        Assert.Equal(day, chosen.Select(t => t.index));

        // TaskManager marks the task finished; the row's bar fills, then its claim button shows;
        // claiming gives its EXP on the award page.
        Frames(40);
        Assert.True(chosen[1].isFinishi);
        Assert.False(chosen[0].isFinishi);
        TaskIt luck = panel.tf.GetComponentsInChildren<TaskIt>().Single(t => t.taskId == 14);
        Assert.True(luck.getBtn.gameObject.activeSelf);
        Assert.False(luck.countBtn.gameObject.activeSelf);
        float ep = DataManager.Instance._savePlayers.curEp;
        Click(luck.getBtn);
        Assert.Equal(ep + 15, DataManager.Instance._savePlayers.curEp);
        Assert.True(chosen[1].isGetAward);
        Assert.False(luck.gameObject.activeSelf);

        // A claimed task is not marked finished again.
        Frames(2);
        Assert.False(chosen[1].isFinishi);
        CloseAward();
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal(9, panel.tf.GetComponentsInChildren<TaskIt>().Length);
    }

    [Fact]
    public void BoxesAfterAWin()
    {
        BoxPanel panel = Open<BoxPanel>(EnumUIType.BoxPanel);
        int[] before = Wallet();
        Click(panel.woodBut);
        Assert.NotNull(Award());
        int[] gain = Gain(before);
        Assert.Contains(gain, new[] { new[] { 30, 0, 0 }, new[] { 0, 2, 0 }, new[] { 0, 0, 20 } });
        Assert.Equal(Expected(DataManager.Instance.awardtype, DataManager.Instance.awardNum), gain);
        CloseAward();
        Assert.True(panel.gameObject.activeSelf);
    }

    [Fact]
    public void BoxesOpenOnceCopperAfterAVideoGoldFromLevelTen()
    {
        BoxPanel panel = Open<BoxPanel>(EnumUIType.BoxPanel);
        Click(panel.woodBut);
        CloseAward();

        // The wood box opens once.
        int[] before = Wallet();
        Click(panel.woodBut);
        Assert.Null(Award());
        Assert.Equal(before, Wallet());

        // Copper: a failed video gives nothing and may be tried again; a watched one gives a roll.
        GMGSDK.adResult = false;
        Click(panel.cuprumBut);
        Assert.Null(Award());
        Assert.Equal(DataManager.Instance.ADPos, GMGSDK.lastAdPos);
        GMGSDK.adResult = true;
        Click(panel.cuprumBut);
        Assert.Contains(Gain(before), new[] { new[] { 65, 0, 0 }, new[] { 0, 4, 0 }, new[] { 0, 0, 78 } });
        CloseAward();

        // Gold below level 10: nothing, and the box is used up.
        before = Wallet();
        Click(panel.goldBut);
        Assert.Null(Award());
        Assert.Equal(before, Wallet());

        // Back always goes to the tasks.
        TaskInput();
        Click(panel.backBtn);
        Assert.True(Panel(EnumUIType.TaskPanel).activeSelf);

        // At level 10 the next win's gold box gives a roll.
        DataManager.Instance._savePlayers.level = 10;
        panel = Open<BoxPanel>(EnumUIType.BoxPanel);
        Click(panel.goldBut);
        Assert.Contains(Gain(before), new[] { new[] { 88, 0, 0 }, new[] { 0, 6, 0 }, new[] { 0, 0, 100 } });
    }

    [Fact]
    public void VideoForAnAward()
    {
        // Main menu video button: the diamonds set for the shop video.
        UnderframePanel under = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UnderframePanel")).GetComponent<UnderframePanel>();
        Frames(1);
        Click(under.videoBtn);
        Assert.Equal(5, DataManager.Instance.diamondNum);
        CloseAward();

        // The slide-in offer: 3 diamonds and a watched video counted, then it closes by itself.
        VideoAwardPage page = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("VideoAwardPage")).GetComponent<VideoAwardPage>();
        page.SetWatchVideoGetAward();
        Assert.Equal(8, DataManager.Instance.diamondNum);
        Assert.Equal(1, TaskManager.instence.curWatchVideoNum);
        CloseAward();
        Frames(160);
        Assert.False(page.gameObject.activeSelf);

        // The win screen's video: the double-reward message and twice the win's gold.
        DataManager.Instance.awardgoldNum = 50;
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.WinPanel);
        WinPanel win = Panel(EnumUIType.WinPanel).GetComponent<WinPanel>();
        Frames(70);
        int gold = DataManager.Instance.goldNum;
        Click(win.watchVideo);
        Assert.Equal("Congratulations! Double reward", win.textMess.text);
        Assert.Equal(gold + 100, DataManager.Instance.goldNum);

        // The gift-pack helper runs the reward on success.
        bool rewarded = false;
        Assert.True(DataManager.Instance.OnVideoGiftPackgeClick(-1, null, () => rewarded = true));
        Assert.True(rewarded);
    }

    [Fact]
    public void FailedVideosGiveNothing()
    {
        GMGSDK.adResult = false;
        GMGSDK.adType = PushType.VideoFailed;
        GMGSDK.adCdTime = 30;
        UnderframePanel under = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UnderframePanel")).GetComponent<UnderframePanel>();
        Frames(1);
        Click(under.videoBtn);
        Assert.Equal(0, DataManager.Instance.diamondNum);
        Assert.Null(Panel(EnumUIType.AwardPagePanel));
        Assert.Contains("30 seconds", under.textMess.text);

        VideoAwardPage page = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("VideoAwardPage")).GetComponent<VideoAwardPage>();
        page.SetWatchVideoGetAward();
        Assert.Equal(0, DataManager.Instance.diamondNum);
        Assert.Equal(0, TaskManager.instence.curWatchVideoNum);

        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.WinPanel);
        WinPanel win = Panel(EnumUIType.WinPanel).GetComponent<WinPanel>();
        Frames(70);
        int gold = DataManager.Instance.goldNum;
        GMGSDK.adType = PushType.PushVideo;
        Click(win.watchVideo);
        Assert.Equal(gold, DataManager.Instance.goldNum);
        Assert.Contains("30 seconds", win.textMess.text);

        // Each failure code runs the failure action, not the reward.
        GMGSDK.adType = PushType.Video;
        foreach (AdPlayResultCode code in Enum.GetValues(typeof(AdPlayResultCode)).Cast<AdPlayResultCode>().Where(c => c != AdPlayResultCode.VIDEO_SUCCESS))
        {
            GMGSDK.adCode = code;
            bool rewarded = false, failed = false;
            Assert.False(DataManager.Instance.OnVideoGiftPackgeClick(-1, null, () => rewarded = true, () => failed = true));
            Assert.False(rewarded);
            Assert.True(failed);
        }
    }

    [Fact]
    public void InterstitialsSkipVipPlayers()
    {
        GMGSDK.lastAdPos = 0;
        DataManager.Instance.isBuyVip = true;
        DataManager.Instance.OpenScreenAdvertisement(35);
        Assert.Equal(0, GMGSDK.lastAdPos);
        DataManager.Instance.isBuyVip = false;
        DataManager.Instance.OpenScreenAdvertisement(35);
        Assert.Equal(35, GMGSDK.lastAdPos);
    }
}
