using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Menu rewards on the level select: seven-day sign-in, Facebook share, hourly
// discounted gun, gun-bag offer, praise prompt and new-mode announcements.
public class MenuRewardsTests : World, IDisposable
{
    // The engine logs a script's exception and goes on, as Unity does; a logged one fails the test.
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    public MenuRewardsTests()
    {
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        // The sign-in track stays on this file's prefab only: other tests' level selects get a blank page.
        Object.Destroy(Resources.Load<GameObject>("UIPrefab/SevenDaySignInPagePanel").GetComponent<SignInEvent>());
        Assert.DoesNotContain("Exception", log.ToString());
    }

    static DataManager Data { get { return DataManager.Instance; } }

    // Prefab content, built from blank placeholder assets so that it wakes only in the opened copy.
    static GameObject Part(GameObject prefab, string path, bool active = true)
    {
        GameObject go = Resources.Load<GameObject>("MenuRewards/" + prefab.name + "/" + path);
        go.transform.SetParent(prefab.transform, false);
        go.SetActive(active);
        return go;
    }

    // The level select's pages, mode buttons, page marks, hidden pop-ups and discount page; the
    // award page's icons; the sign-in page's seven day slots (SignInEvent on its prefab).
    static void Dress()
    {
        GameObject level = Resources.Load<GameObject>("UIPrefab/ChoiceLevelPanel");
        ChoiceLevelPanel c = level.GetComponent<ChoiceLevelPanel>();
        c.PageBtns = Enumerable.Range(0, 3).Select(i => Part(level, "page" + i + "/PageInfo").GetComponent<PageInfo>()).ToArray();
        c.awardBtns = new[] { 3, 12, 23 }.Select(n => Part(level, "award" + n + "/ChoiceAwardLevel").GetComponent<ChoiceAwardLevel>()).ToArray();
        c.endlessBtns = new[] { 6, 17, 24 }.Select(n => Part(level, "endless" + n + "/ChoiceEndLessLevel").GetComponent<ChoiceEndLessLevel>()).ToArray();
        for (int i = 0; i < 3; i++)
        {
            c.awardBtns[i].limitLevelNewImg = new[] { 3, 12, 23 }[i];
            c.endlessBtns[i].limitLevelNewImg = new[] { 6, 17, 24 }[i];
        }
        c.dragIndexImg = Enumerable.Range(0, 3).Select(i => Part(level, "mark" + i)).ToArray();
        c.recommendPage = Part(level, "RecommendPanel", false).GetComponent<RecommendPanel>();
        foreach (GameObject popup in new[] { c.praisepage, c.newLevelModelTipPanel, c.videoPage, c.unlockTip, c.warning })
            popup.SetActive(false);

        AwardPagePanel award = Resources.Load<GameObject>("UIPrefab/AwardPagePanel").GetComponent<AwardPagePanel>();
        award.awardsp = new Texture[5];
        award.gunsprite = new Texture[15];

        GameObject sign = Resources.Load<GameObject>("UIPrefab/SevenDaySignInPagePanel");
        SignInEvent track = sign.GetComponent<SignInEvent>() ?? sign.AddComponent<SignInEvent>();
        track.shadows = Enumerable.Range(0, 7).Select(i => Part(sign, "shadow" + i, false)).ToArray();
        track.lights = Enumerable.Range(0, 7).Select(i => Part(sign, "light" + i)).ToArray();
        track.SinginAwards = Part(sign, "awards");
    }

    static DataManager.ReconmendGuns Offer(int gunId, int gold, int diamonds)
    {
        return new DataManager.ReconmendGuns { gunId = gunId, gunNane = "Gun" + gunId, goldPrice = gold, daimendPrice = diamonds, starNum = 3 };
    }

    // Starts the game (start-scene data: the discount list), then opens the level select as the
    // main menu's play button does.
    static ChoiceLevelPanel OpenLevelSelect(bool start = true)
    {
        if (start)
        {
            Dress();
            Boot();
        }
        Data.reconmendGun = new[] { Offer(3, 1000, 0), Offer(5, 0, 200), Offer(7, 3000, 0) };
        Data.SetLoadData();
        Frames(1);
        return Open<ChoiceLevelPanel>(EnumUIType.ChoiceLevelPanel);
    }

    // A profile signed in today, owning gun 5.
    static void SignedInToday()
    {
        PlayerPrefs.SetString("FirstSignTime", DateTime.Now.Ticks.ToString());
        PlayerPrefs.SetInt("isShowSevenSign", 1);
        PlayerPrefs.SetInt("SaveGunI5IsHave", 1);
    }

    static string HoursAgo(double hours)
    {
        return (DateTime.Now.Ticks - (long)(hours * TimeSpan.TicksPerHour)).ToString();
    }

    [Fact]
    public void SevenDaySignIn()
    {
        // Never signed in: the level select opens the sign-in page, which gives day 1's 50 gold.
        OpenLevelSelect();
        Frames(1);
        Assert.True(Panel(EnumUIType.SevenDaySignInPagePanel).activeSelf);
        Assert.True(Panel(EnumUIType.AwardPagePanel).activeSelf);
        Assert.Equal(50, Data.goldNum);
        Assert.Equal(1, PlayerPrefs.GetInt("Days"));
        Assert.True(Panel(EnumUIType.SevenDaySignInPagePanel).GetComponent<SignInEvent>().shadows[0].activeSelf);

        // Later the same day: the page doesn't open by itself, and opened by hand it gives nothing.
        NewStart();
        ChoiceLevelPanel panel = OpenLevelSelect();
        Assert.Null(Panel(EnumUIType.SevenDaySignInPagePanel));
        Click(panel.sevensDayBtn);
        Frames(1);
        Assert.Null(Panel(EnumUIType.AwardPagePanel));
        Assert.Equal(50, Data.goldNum);
        Assert.Equal(1, PlayerPrefs.GetInt("Days"));

        // A day later: day 2's 10 diamonds.
        PlayerPrefs.SetString("FirstSignTime", HoursAgo(25));
        NewStart();
        OpenLevelSelect();
        Frames(1);
        Assert.Equal(10, Data.diamondNum);
        Assert.Equal(2, PlayerPrefs.GetInt("Days"));
    }

    [Fact]
    public void FacebookShare()
    {
        SignedInToday();
        ChoiceLevelPanel panel = OpenLevelSelect();
        Click(panel.faceBookBtn);
        Assert.Equal(30, Data.diamondNum);
        Assert.False(panel.faceBookBtn.gameObject.activeSelf);
        Assert.Equal(EnumUIType.AwardPagePanel, Data.uiPanels.Last());
        Assert.Equal(1, PlayerPrefs.GetInt("shareFacebook"));

        // The button stays away at the next start.
        NewStart();
        panel = OpenLevelSelect();
        Assert.False(panel.faceBookBtn.gameObject.activeSelf);
        Assert.Equal(30, Data.diamondNum);
    }

    [Fact]
    public void HourlyDiscountedGun()
    {
        // Offers: gun 3 (1000 gold), gun 5 (owned), gun 7 (3000 gold); index 0 counts as the
        // current offer, so the first hour's pick can only be gun 7.
        SignedInToday();
        ChoiceLevelPanel panel = OpenLevelSelect();
        Assert.Equal(2, Data.disCountGunIndex);
        Assert.Equal(7, panel.recommendPage.gunID);
        Assert.Equal(3000, panel.recommendPage.gunPrice);
        Assert.True(panel.recommendPage.isGold);
        Assert.Equal("Gun7", panel.recommendGunName.text);
        Assert.Equal(new[] { 7 }, Data._savePlayers.haveGuns.Where(g => g.isDiscount).Select(g => g.gunId));
        Assert.StartsWith("59:", panel.discountTimeStr.text);
        Click(panel.recommendBtn);
        Assert.True(panel.recommendPage.gameObject.activeSelf);

        // Within the hour the offer stays; just over an hour later another unowned gun is offered.
        NewStart();
        panel = OpenLevelSelect();
        Assert.Equal(7, panel.recommendPage.gunID);
        PlayerPrefs.SetString("LastHoruTime", HoursAgo(1.1));
        NewStart();
        panel = OpenLevelSelect();
        Assert.Equal(3, panel.recommendPage.gunID);
        Assert.Equal(1000, panel.recommendPage.gunPrice);
        Assert.True(Data._savePlayers.haveGuns[3].isDiscount);
        Assert.False(Data._savePlayers.haveGuns[7].isDiscount);
        Assert.Equal(0, PlayerPrefs.GetInt("disCountGunIndex"));
    }

    [Fact]
    public void HourlyDrawWithNothingNewKeepsTheOffer()
    {
        // Gun 7 is drawn; then guns 3 and 5 are owned and 7 is the offer, so an hour later it stays.
        SignedInToday();
        PlayerPrefs.SetInt("SaveGunI3IsHave", 1);
        OpenLevelSelect();
        Assert.Equal(2, Data.disCountGunIndex);
        PlayerPrefs.SetString("LastHoruTime", HoursAgo(1.1));
        NewStart();
        ChoiceLevelPanel panel = OpenLevelSelect();
        Assert.Equal(7, panel.recommendPage.gunID);
        Assert.StartsWith("59:", panel.discountTimeStr.text);
    }

    [Fact]
    public void GunBagOffer()
    {
        SignedInToday();
        ChoiceLevelPanel panel = OpenLevelSelect();
        Click(panel.gunsBag);
        Assert.True(Panel(EnumUIType.GunsBag).activeSelf);
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal(EnumUIType.GunsBag, Data.uiPanels.Last());
        GunsBag bag = Panel(EnumUIType.GunsBag).GetComponent<GunsBag>();
        Frames(1);

        // Unpaid: nothing changes.
        Click(bag.buyBtn);
        Assert.False(Data.isBuyGunsBag);
        Assert.False(Data.isPaying);
        Assert.True(bag.gameObject.activeSelf);

        // Paid: the bag's guns (4, 8, 12 in the start scene) are owned and saved, the award page
        // shows the bag, and the button goes, also after a new start.
        GMGSDK.chargeResult = true;
        Click(bag.buyBtn);
        Assert.Equal(new[] { 4, 5, 8, 12 }, Data._savePlayers.haveGuns.Where(g => g.gunId > 0 && g.isHave).Select(g => g.gunId));
        Assert.Equal(1, PlayerPrefs.GetInt("SaveGunI8IsHave"));
        Assert.Equal(1, PlayerPrefs.GetInt("isBuyGunsBag"));
        Assert.False(bag.gameObject.activeSelf);
        Assert.Equal(new[] { EnumUIType.PanelMain, EnumUIType.ChoiceLevelPanel, EnumUIType.AwardPagePanel }, Data.uiPanels);
        Frames(1);
        Assert.False(panel.gunsBag.gameObject.activeSelf);
        NewStart();
        panel = OpenLevelSelect();
        Assert.False(panel.gunsBag.gameObject.activeSelf);
    }

    [Fact]
    public void PraisePromptAndNewModeAnnouncements()
    {
        // Chapters 3 and 4 just won: their win pages raise the award-mode and praise flags.
        PlayerPrefs.SetInt("saveUnclockChapterI", 5);
        SignedInToday();
        Dress();
        Boot();
        WinPanel win = Resources.Load<GameObject>("UIPrefab/WinPanel").GetComponent<WinPanel>();
        Data.curSelectChapterI = 3;
        win.SetADPos();
        Data.curSelectChapterI = 4;
        win.SetADPos();
        Assert.True(Data.isShowPrase);

        ChoiceLevelPanel panel = OpenLevelSelect(false);
        Assert.True(panel.praisepage.activeSelf);
        Assert.False(Data.isShowPrase);
        Assert.True(panel.awardBtns[0].newImg.activeSelf);
        Assert.False(panel.endlessBtns[0].newImg.activeSelf);
        Assert.True(panel.newLevelModelTipPanel.activeSelf);
        Assert.True(panel.AwardLevelModelTip.activeSelf);
        Assert.False(panel.EndlessLevelModelTip.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("awardModelShowTipNum"));
        Assert.Equal(1, PlayerPrefs.GetInt("isShowNewAwardLevelImg"));
        // The announcement slides in and goes after 3 seconds; the award-mode guide may follow.
        Frames(120);
        Assert.False(panel.newLevelModelTipPanel.activeSelf);
        Assert.True(Data.isShowAwardlevelGuird);

        // Next start, back from chapter 4 again: the new mark stays, neither pop-up comes back.
        NewStart();
        Boot();
        Data.curSelectChapterI = 4;
        panel = OpenLevelSelect(false);
        Assert.True(panel.awardBtns[0].newImg.activeSelf);
        Assert.False(panel.newLevelModelTipPanel.activeSelf);
        Assert.False(panel.praisepage.activeSelf);
    }

    [Fact]
    public void SignIn_SeventhDayIsTheLastReward()
    {
        PlayerPrefs.SetInt("Days", 6);
        PlayerPrefs.SetString("FirstSignTime", HoursAgo(30));
        ChoiceLevelPanel panel = OpenLevelSelect();
        Frames(1);
        Assert.Equal(100, Data.diamondNum);
        Assert.Equal(7, PlayerPrefs.GetInt("Days"));
        Assert.False(panel.sevensDayBtn.gameObject.activeSelf);

        // Later days open the page with all seven slots claimed and give nothing more.
        for (int day = 8; day <= 9; day++)
        {
            PlayerPrefs.SetString("FirstSignTime", HoursAgo(30));
            NewStart();
            OpenLevelSelect();
            Frames(1);
            Assert.Equal(day, PlayerPrefs.GetInt("Days"));
        }
        Assert.True(Panel(EnumUIType.SevenDaySignInPagePanel).GetComponent<SignInEvent>().shadows[6].activeSelf);
        Assert.Equal(100, Data.diamondNum);
    }

    [Fact]
    public void Share_FailedShareGivesNothing()
    {
        SignedInToday();
        ChoiceLevelPanel panel = OpenLevelSelect();
        GMGSDK.shareResult = false;
        Click(panel.faceBookBtn);
        Assert.Equal(0, Data.diamondNum);
        Assert.True(panel.faceBookBtn.gameObject.activeSelf);
        Assert.Null(Panel(EnumUIType.AwardPagePanel));
        Assert.Equal(0, PlayerPrefs.GetInt("shareFacebook"));
    }

    [Fact]
    public void Discount_BuyingTheOfferedGunBringsAnotherOffer()
    {
        SignedInToday();
        ChoiceLevelPanel panel = OpenLevelSelect();
        Assert.Equal(7, panel.recommendPage.gunID);
        Data._savePlayers.haveGuns[7].isHave = true;
        // The next frame draws the one gun left.
        Frames(1);
        Assert.Equal(3, panel.recommendPage.gunID);
        Assert.Equal(0, PlayerPrefs.GetInt("disCountGunIndex"));
        Assert.True(Data._savePlayers.haveGuns[3].isDiscount);

        // Once every gun is owned, the offer and its hour stay.
        Data._savePlayers.haveGuns[3].isHave = true;
        Data.lastHourTime = HoursAgo(0.5);
        Frames(3);
        Assert.Equal(3, panel.recommendPage.gunID);
        Assert.StartsWith("29:", panel.discountTimeStr.text);
    }

    [Fact]
    public void GunBag_AfterTheTutorialOpensByItselfOncePerStart()
    {
        SignedInToday();
        PlayerPrefs.SetInt("guireStep", 6);
        ChoiceLevelPanel panel = OpenLevelSelect();
        Assert.True(Panel(EnumUIType.GunsBag).activeSelf);
        Assert.False(Data.isEveryTimeShowGunBag);

        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.GunsBag);
        panel.SetBack();
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.ChoiceLevelPanel);
        Assert.False(Panel(EnumUIType.GunsBag).activeSelf);
    }
}
