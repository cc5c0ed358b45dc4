/*
 * Drives the gun store and level-up reward panels through a booted scene, then checks gold,
 * diamonds, owned guns and PlayerPrefs keys after each click. Each test first writes a profile and
 * boots through Profile, then either opens the store with OpenStore or the level-up panel with
 * OpenLevelUp. OpenStore opens the panel, records it in DataManager.uiPanels, wires the hand-built
 * content from Fill, then steps a frame before and after clicking the starting gun. Fill must run
 * after OpenUI, since it looks up the panel that was just opened.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Guns: browse the store, buy, upgrade, equip, and the level-up reward.
public class GunStoreTests : World
{
    // A saved profile at this player level whose hourly offer was just drawn (by the level select,
    // which the store is reached from); the start scene's gun slots carry gun ids 0..15.
    static void Profile(int level = 1, int gold = 0, int diamonds = 0)
    {
        PlayerPrefs.SetString("LastHoruTime", DateTime.Now.Ticks.ToString());
        PlayerPrefs.SetInt("PlayerLevel", level);
        PlayerPrefs.SetInt("GoldNum", gold);
        PlayerPrefs.SetInt("DiamondNum", diamonds);
        // Boot comes after every PlayerPrefs write, so the profile it loads is the one written
        // above.
        Boot();
    }

    // The store prefab's content, put into the panel just opened: one entry per gun slot; gun 1
    // sells for 500 gold, gun 2 for 60 diamonds, gun 3 needs player level 5; five star images;
    // the tip, upgrade page and effect start hidden.
    static GunStorePagePanel Fill()
    {
        GunStorePagePanel store = Panel(EnumUIType.GunStorePagePanel).GetComponent<GunStorePagePanel>();
        // EquipAGun reads UseBtn's Image sprite, which it expects to become cantUse after
        // equipping.
        store.UpgradeBtn.gameObject.AddComponent<Image>();
        store.UseBtn.gameObject.AddComponent<Image>();
        store.cantUse = new Sprite();
        store.tip.SetActive(false);
        store.upgradePage.SetActive(false);
        store.efffect.SetActive(false);
        // Two star sprites; BrowseTheGunStore expects a shown star to carry starSp[1].
        store.starSp = new[] { new Sprite(), new Sprite() };
        store.stars = new Image[5];
        for (int s = 0; s < 5; s++)
            store.stars[s] = Child<Image>(store.gameObject, "star" + s);
        store.curGunMessages = new[] { Child<Text>(store.gameObject, "message1"), Child<Text>(store.gameObject, "message2") };
        store.guns = new GunItem[16];
        for (int i = 0; i < 16; i++)
        {
            GameObject go = new GameObject("gun" + i);
            go.SetActive(false);
            GunItem gun = go.AddComponent<GunItem>();
            gun.gun = Child<Button>(go, "btn");
            gun.gunModel = Child<Transform>(go, "model").gameObject;
            gun.choiceGunImg = Child<Transform>(go, "choice").gameObject;
            gun.gunImg = new Texture2D(1, 1);
            gun.gunID = i;
            gun.gunName = "Gun" + i;
            // Gun 0 counts as maxed at level 10, which is why the last upgrade test sets gunLevel
            // to 10.
            gun.gunMaskLevel = 10;
            // Every other gun gets -1 for both prices. The discount test gives gun 4 a price of
            // its own by setting payDiamond to 30.
            gun.payGold = i == 1 ? 500 : -1;
            gun.payDiamond = i == 2 ? 60 : -1;
            gun.roleLevelLimit = i == 3 ? 5 : 1;
            gun.gunMessage = new[] { "Gun" + i + " line 1", "Gun" + i + " line 2" };
            go.transform.SetParent(store.transform, false);
            go.SetActive(true);
            store.guns[i] = gun;
        }
        return store;
    }

    // Opened as the level select's gun button does, then on the given gun.
    static GunStorePagePanel OpenStore(int gunId)
    {
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.GunStorePagePanel);
        // Recording the panel keeps the panel stack as the game would have it. Later asserts read
        // the last entry of uiPanels to see the award or shop panel stacked above the store.
        DataManager.Instance.uiPanels.Add(EnumUIType.GunStorePagePanel);
        GunStorePagePanel store = Fill();
        Frames(1);
        // Selecting the starting gun fills the detail labels that each test reads.
        Click(store.guns[gunId].gun);
        Frames(1);
        return store;
    }

    [Fact]
    public void BrowseTheGunStore()
    {
        Profile();
        DataManager.Instance._savePlayers.haveGuns[2].gunStarNum = 4;
        GunStorePagePanel store = OpenStore(0);
        Assert.Equal("Gun0", store.curGunName.text);
        Assert.False(store.BuyBtn.gameObject.activeSelf);

        Click(store.guns[2].gun);
        Frames(1);
        // Gun 2 at level 1: config damage 35 -> 39 next level, ammo 30, upgrade 270 gold.
        Assert.Equal("Gun2", store.curGunName.text);
        Assert.Equal("1", store.curGunLevel.text);
        Assert.Equal("35", store.curGunDemager.text);
        Assert.Equal("39", store.curupGunDemager.text);
        Assert.Equal("30", store.curGunBolliterNum.text);
        Assert.Equal("270", store.upPrice.text);
        Assert.Equal("Gun2 line 2", store.curGunMessages[1].text);
        Assert.Equal("60", store.price.text);
        Assert.True(store.diamondImg.gameObject.activeSelf);
        Assert.False(store.goldImg.gameObject.activeSelf);
        Assert.True(store.BuyBtn.gameObject.activeSelf);
        Assert.False(store.UseBtn.gameObject.activeSelf);
        Assert.False(store.lockobj.activeSelf);
        Assert.True(store.guns[2].choiceGunImg.activeSelf);
        Assert.False(store.guns[0].choiceGunImg.activeSelf);
        Assert.Equal(4, Array.FindAll(store.stars, s => s.gameObject.activeSelf).Length);
        Assert.Same(store.starSp[1], store.stars[0].sprite);

        // A gun above the player's level shows its lock and the level it needs.
        Click(store.guns[3].gun);
        Assert.True(store.lockobj.activeSelf);
        Assert.Equal("Lv.5", store.needLevel.text);
    }

    [Fact]
    public void BuyAGun()
    {
        Profile(gold: 800);
        GunStorePagePanel store = OpenStore(1);

        Click(store.BuyBtn);
        Frames(1);

        // 800 gold minus gun 1's 500 leaves 300, both in memory and in the GoldNum key.
        Assert.Equal(300, DataManager.Instance.goldNum);
        Assert.True(DataManager.Instance._savePlayers.haveGuns[1].isHave);
        Assert.Equal(1, PlayerPrefs.GetInt("SaveGunI1IsHave"));
        Assert.Equal(300, PlayerPrefs.GetInt("GoldNum"));
        GameObject award = Panel(EnumUIType.AwardPagePanel);
        Assert.True(award.activeSelf);
        // The award panel shows the bought gun's own texture.
        Assert.Same(store.guns[1].gunImg, award.GetComponent<AwardPagePanel>().awardImg.texture);
        Assert.Equal(EnumUIType.AwardPagePanel, DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
        Assert.False(store.BuyBtn.gameObject.activeSelf);
        Assert.True(store.UseBtn.gameObject.activeSelf);
    }

    [Fact]
    public void BuyPaysDiamondsHalvesADiscountAndSendsAShortPlayerToTheShop()
    {
        Profile(gold: 400, diamonds: 60);
        // The discount is set before opening, so the price text for gun 1 is already halved when
        // it is selected.
        DataManager.Instance._savePlayers.haveGuns[1].isDiscount = true;
        GunStorePagePanel store = OpenStore(2);
        Click(store.BuyBtn);
        // 60 diamonds minus gun 2's 60 leaves 0, and the 400 gold is untouched.
        Assert.Equal(0, DataManager.Instance.diamondNum);
        Assert.Equal(400, DataManager.Instance.goldNum);
        Assert.True(DataManager.Instance._savePlayers.haveGuns[2].isHave);

        // Gun 1 on discount: 250 gold, not 500; the label shows the half price.
        Click(store.guns[1].gun);
        Assert.Equal("250", store.price.text);
        Assert.Equal("500", store.oldPrice.text);
        Click(store.BuyBtn);
        // 400 minus the discounted 250 leaves 150.
        Assert.Equal(150, DataManager.Instance.goldNum);
        Assert.True(DataManager.Instance._savePlayers.haveGuns[1].isHave);

        // Not enough: the shop opens, nothing is charged or owned.
        DataManager.Instance.diamondNum = 10;
        DataManager.Instance.goldNum = 10;
        // A price of 30 diamonds against a balance of 10 forces the short-of-funds path.
        store.guns[4].payDiamond = 30;
        Click(store.guns[4].gun);
        Click(store.BuyBtn);
        Assert.Equal(10, DataManager.Instance.diamondNum);
        Assert.False(DataManager.Instance._savePlayers.haveGuns[4].isHave);
        Assert.True(Panel(EnumUIType.GoldAndDiamondShopPanel).activeSelf);
        Assert.Equal(EnumUIType.GoldAndDiamondShopPanel, DataManager.Instance.uiPanels[DataManager.Instance.uiPanels.Count - 1]);
    }

    [Fact]
    public void UpgradeAGun()
    {
        Profile(gold: 1000);
        GunStorePagePanel store = OpenStore(0);

        Click(store.UpgradeBtn);

        // Gun 0 level 1 -> 2 costs 160 gold; the next step shows 420.
        Assert.Equal(840, DataManager.Instance.goldNum);
        Assert.Equal(2, DataManager.Instance._savePlayers.haveGuns[0].gunLevel);
        Assert.Equal(2, PlayerPrefs.GetInt("SaveGunI0Level"));
        Assert.True(store.upgradePage.activeSelf);
        Assert.Equal("2", store.level.text);
        Assert.Equal("23", store.dem.text);
        Assert.Equal("2", store.curGunLevel.text);
        Assert.Equal("420", store.upPrice.text);
    }

    [Fact]
    public void UpgradePaysDiamondsWhereConfiguredAndChargesNothingShortOrAtMax()
    {
        Profile(gold: 100, diamonds: 20);
        DataManager.Instance._savePlayers.haveGuns[5].isHave = true;
        GunStorePagePanel store = OpenStore(5);
        // Gun 5 upgrades for diamonds only (15 at level 1), also beside a gold cost of 0.
        store.upgradePayGold = 0;
        Click(store.UpgradeBtn);
        // 20 diamonds minus 15 leaves 5, and the gold stays at 100 even though the gold cost was
        // set to 0.
        Assert.Equal(5, DataManager.Instance.diamondNum);
        Assert.Equal(100, DataManager.Instance.goldNum);
        Assert.Equal(2, DataManager.Instance._savePlayers.haveGuns[5].gunLevel);

        // Short of gold (gun 0 needs 160): the shop opens, the level stays.
        Click(store.guns[0].gun);
        Click(store.UpgradeBtn);
        // 100 gold is below gun 0's 160 upgrade cost, so the balance and the level are both
        // unchanged.
        Assert.Equal(100, DataManager.Instance.goldNum);
        Assert.Equal(1, DataManager.Instance._savePlayers.haveGuns[0].gunLevel);
        Assert.True(Panel(EnumUIType.GoldAndDiamondShopPanel).activeSelf);

        // At the top level nothing is charged.
        DataManager.Instance._savePlayers.haveGuns[0].gunLevel = 10;
        DataManager.Instance.goldNum = 100000;
        Click(store.guns[0].gun);
        Assert.False(store.upMessage.activeSelf);
        Click(store.UpgradeBtn);
        Assert.Equal(100000, DataManager.Instance.goldNum);
        Assert.Equal(10, DataManager.Instance._savePlayers.haveGuns[0].gunLevel);
    }

    [Fact]
    public void EquipAGun()
    {
        Profile();
        // Gun 1 is owned and needs only level 1, so equipping it succeeds.
        DataManager.Instance._savePlayers.haveGuns[1].isHave = true;
        GunStorePagePanel store = OpenStore(1);

        Click(store.UseBtn);

        Assert.Equal(1, DataManager.Instance._savePlayers.selectGunIs);
        Assert.Equal(1, PlayerPrefs.GetInt("SaveSelectGunIs"));
        Assert.Same(store.cantUse, store.UseBtn.GetComponent<Image>().sprite);
        Assert.False(store.tip.activeSelf);
    }

    [Fact]
    public void EquipBelowTheGunsLevelShowsTheTipAndKeepsTheGun()
    {
        Profile();
        // Gun 3 needs level 5 and the profile is level 1, so the equip is refused and gun 0 stays
        // selected.
        DataManager.Instance._savePlayers.haveGuns[3].isHave = true;
        GunStorePagePanel store = OpenStore(3);

        Click(store.UseBtn);

        Assert.True(store.tip.activeSelf);
        Assert.Equal(0, DataManager.Instance._savePlayers.selectGunIs);
        Assert.Equal(0, PlayerPrefs.GetInt("SaveSelectGunIs"));
    }

    // The scene's TaskManager holds the reward icons.
    static UpgradePanel OpenLevelUp()
    {
        LevelUpPrefab();
        TaskManager.instence.gunsImg = new GameObject[16];
        for (int i = 0; i < 16; i++)
            TaskManager.instence.gunsImg[i] = new GameObject("gunImg" + i);
        // Two gold icons and one diamond icon are given for the currency rewards.
        TaskManager.instence.gold = new[] { new GameObject("gold0"), new GameObject("gold1") };
        TaskManager.instence.diamond = new[] { new GameObject("diamond0") };
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.UpdratePanel);
        Frames(1);
        return Panel(EnumUIType.UpdratePanel).GetComponent<UpgradePanel>();
    }

    [Fact]
    public void LevelUpReward()
    {
        Profile(level: 5);
        UpgradePanel up = OpenLevelUp();

        // Level 5 makes gun 2 usable: its picture and a way to the store.
        Assert.Equal("You Can Use!", up.tip.text);
        Assert.Equal("Lv.5", up.Lv.text);
        // The panel's icon is a copy of a TaskManager icon, so "(Clone)" is stripped before the
        // names are compared.
        Assert.Equal("gunImg3", Assert.Single(up.gunImages).name.Replace("(Clone)", ""));
        Assert.True(up.goBtn.gameObject.activeSelf);

        Click(up.goBtn);
        GunStorePagePanel store = Fill();
        Frames(1);

        Assert.False(Panel(EnumUIType.UpdratePanel).activeSelf);
        Assert.Equal(2, store.curGunId);
        Assert.Equal("Gun2", store.curGunName.text);
        Assert.False(DataManager.Instance.UpgradeToGunStore);
        Assert.Equal(new[] { EnumUIType.PanelMain, EnumUIType.GunStorePagePanel }, DataManager.Instance.uiPanels);
    }

    [Fact]
    public void LevelUpCurrencyRewardIsPaidAndSavedWithNoWayToTheStore()
    {
        Profile(level: 3);
        UpgradePanel up = OpenLevelUp();

        // The level 3 reward is 100 gold, added to the profile's starting 0 and already saved.
        Assert.Equal(100, DataManager.Instance.goldNum);
        Assert.Equal(100, PlayerPrefs.GetInt("GoldNum"));
        Assert.False(up.goBtn.gameObject.activeSelf);

        // Back returns to the panel below.
        Click(up.backBtn);
        Assert.False(Panel(EnumUIType.UpdratePanel).activeSelf);
        Assert.True(Panel(EnumUIType.PanelMain).activeSelf);
        Assert.Equal(EnumUIType.PanelMain, Assert.Single(DataManager.Instance.uiPanels));
    }
}
