/*
 * Tests the main menu by booting the start scene, building panel parts by hand, then driving them
 * with clicks, the back key and stepped frames. Each test checks the shared game state afterwards:
 * DataManager's currencies and its uiPanels stack, UIManager's back handlers in PanelAction, saved
 * PlayerPrefs, SoundManager's sources and the GMGSDK answers and records. The order matters: the
 * game must be booted before any part is added to an open panel, and prefab content such as the
 * award icons must be set before the panel is opened. Promotion data must be in GMGSDK before boot
 * so the menu can load it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Main menu and services: panel navigation and back, the award page, sound, the play button,
// the top bar's shop and cross-promotion.
public class MenuTests : World
{
    // Boots and gives the start scene's SoundManager its UI click clips (scene content).
    static void BootMenu()
    {
        Boot();
        // Nine click clips, ui0 to ui8. The play button is expected to use index 0 and the sound
        // test plays index 1.
        SoundManager.self.uiBtnAudioClip = Enumerable.Range(0, 9).Select(i => new AudioClip { name = "ui" + i, length = 0.2f }).ToArray();
    }

    // A part of an open panel as its prefab holds it: built inactive, given its inspector fields, then woken.
    static T Part<T>(EnumUIType panel, Action<T> fields) where T : MonoBehaviour
    {
        GameObject go = new GameObject(typeof(T).Name);
        // Adding the component while the object is inactive holds back Awake and OnEnable until
        // the fields below are set, as a prefab instance would have them.
        go.SetActive(false);
        // The panel must already be open, because a null from Panel would throw here.
        go.transform.SetParent(Panel(panel).transform, false);
        T part = go.AddComponent<T>();
        fields(part);
        // Activation runs Awake and OnEnable with the fields in place. Start only comes on the
        // next frame, which is why callers step a frame.
        go.SetActive(true);
        return part;
    }

    // The main menu's bottom bar; its promotion button is hidden until promotions load.
    static UnderframePanel BottomBar(Action<GameObject> promotionButton = null)
    {
        UnderframePanel bar = Part<UnderframePanel>(EnumUIType.PanelMain, p =>
        {
            p.playBtn = Child<Button>(p.gameObject, "play");
            p.videoBtn = Child<Button>(p.gameObject, "video");
            p.textMess = Child<Text>(p.gameObject, "mess");
            // Created inactive, so any later showing of the button has to come from the bar's own
            // promotion logic.
            p.gdBtn = Child<Button>(p.gameObject, "promotion", false);
            // Runs inside the field setup, so the button's components exist before the bar wakes
            // and looks for them.
            if (promotionButton != null) promotionButton(p.gdBtn.gameObject);
        });
        Frames(1);
        return bar;
    }

    static void AwardIcons()
    {
        // Set on the loaded prefab, so every award page opened afterwards carries the five
        // textures award0 to award4. The 65000 gold pack and icon 4 both show award4.
        Resources.Load<GameObject>("UIPrefab/AwardPagePanel").GetComponent<AwardPagePanel>().awardsp =
            Enumerable.Range(0, 5).Select(i => new Texture2D(64, 64) { name = "award" + i }).ToArray();
    }

    static AwardPagePanel OpenAwardPage(AwardType type, int num, int icon = 0)
    {
        AwardIcons();
        // The award page reads these pending values when it opens, so they must be set before
        // Open. For example, BuyGold with 500 credits 500 gold and shows "+500".
        DataManager.Instance.awardtype = type;
        DataManager.Instance.awardNum = num;
        DataManager.Instance.gunsp = icon;
        // Open also pushes the panel onto uiPanels and steps one frame for Start.
        return Open<AwardPagePanel>(EnumUIType.AwardPagePanel);
    }

    [Fact]
    public void PanelNavigationAndBack()
    {
        BootMenu();
        LevelSelectPages();
        Click(BottomBar().playBtn);
        GameObject levelSelect = Panel(EnumUIType.ChoiceLevelPanel);
        levelSelect.GetComponent<ChoiceLevelPanel>().ChoiceGun();

        // Holds the live list, so the later asserts see handlers being added and removed.
        List<Action> back = Singleton<UIManager>.mInstance.PanelAction;
        Assert.False(levelSelect.activeSelf);
        Assert.True(Panel(EnumUIType.GunStorePagePanel).activeSelf);
        Assert.Equal(new[] { EnumUIType.PanelMain, EnumUIType.ChoiceLevelPanel, EnumUIType.GunStorePagePanel }, DataManager.Instance.uiPanels);
        // Three panels are stacked here but only one back handler is registered.
        Assert.Single(back);

        // The back key runs the top panel's handler: the store closes and the level select reopens.
        BackKey();
        Assert.False(Panel(EnumUIType.GunStorePagePanel).activeSelf);
        levelSelect = Panel(EnumUIType.ChoiceLevelPanel);
        Assert.True(levelSelect.activeSelf);
        Assert.Equal(new[] { EnumUIType.PanelMain, EnumUIType.ChoiceLevelPanel }, DataManager.Instance.uiPanels);
        Assert.Single(back);

        BackKey();
        Assert.False(levelSelect.activeSelf);
        Assert.True(Panel(EnumUIType.PanelMain).activeSelf);
        Assert.Equal(new[] { EnumUIType.PanelMain }, DataManager.Instance.uiPanels);
        // Once the level select has closed, no handlers remain, which is why the next key press
        // changes nothing.
        Assert.Empty(back);
        // With no panel handler left, the key does nothing.
        BackKey();
        Assert.True(Panel(EnumUIType.PanelMain).activeSelf);
        Assert.Equal(new[] { EnumUIType.PanelMain }, DataManager.Instance.uiPanels);
    }

    // The device's back key, held down for one frame.
    static void BackKey()
    {
        // The key is registered as down, and the following frame is when the panels read it.
        Input.down.Add(KeyCode.Escape);
        Frames(1);
    }

    [Fact]
    public void BuyAPackInTheShop()
    {
        BootMenu();
        // The paid purchase opens the award page, which needs the icons.
        AwardIcons();
        Click(TopBar().goldBtn);
        GoldAndDiamondShopPanel shop = Panel(EnumUIType.GoldAndDiamondShopPanel).GetComponent<GoldAndDiamondShopPanel>();
        // One frame for the shop's Start to choose the page. The gold button picks the gold page.
        Frames(1);
        Assert.True(shop.goldPage.activeSelf);
        Assert.False(shop.diamondPage.activeSelf);

        // Billing answers unpaid: nothing is granted, and the paying flag is cleared.
        Click(shop.gold65000Btn);
        Assert.Equal(0, DataManager.Instance.goldNum);
        Assert.False(DataManager.Instance.isPaying);
        Assert.Null(Panel(EnumUIType.AwardPagePanel));

        // Paid: the award page credits the pack's numGet and saves it.
        GMGSDK.chargeResult = true;
        Click(shop.gold65000Btn);
        AwardPagePanel page = Panel(EnumUIType.AwardPagePanel).GetComponent<AwardPagePanel>();
        Assert.True(page.gameObject.activeSelf);
        Assert.Equal("award4", page.awardImg.texture.name);
        // The credit is saved at once, before the page is closed.
        Assert.Equal(65000, PlayerPrefs.GetInt("GoldNum"));
        Frames(1);
        Click(page.doneBtn);

        // The page's free video pays the shop video's gold; back returns to the main menu.
        Click(shop.videoBtn);
        // 65000 from the pack plus 500 from the shop video gives 65500.
        Assert.Equal(65500, DataManager.Instance.goldNum);
        // The ad is recorded at the shop-video position.
        Assert.Equal((int)VedioWatchPos.ShopVideo, GMGSDK.lastAdPos);
        Frames(1);
        Click(Panel(EnumUIType.AwardPagePanel).GetComponent<AwardPagePanel>().doneBtn);
        Click(shop.backBtn);
        Assert.False(shop.gameObject.activeSelf);
        Assert.True(Panel(EnumUIType.PanelMain).activeSelf);
        Assert.Equal(new[] { EnumUIType.PanelMain }, DataManager.Instance.uiPanels);
    }

    [Fact]
    public void AwardPage()
    {
        BootMenu();
        AwardPagePanel page = OpenAwardPage(AwardType.BuyGold, 500, 4);

        Assert.Equal(500, DataManager.Instance.goldNum);
        Assert.Equal(500, PlayerPrefs.GetInt("GoldNum"));
        Assert.Equal("+500", page.awardText.text);
        Assert.Equal("award4", page.awardImg.texture.name);

        Click(page.doneBtn);
        Assert.False(page.gameObject.activeSelf);
        Assert.True(Panel(EnumUIType.PanelMain).activeSelf);
        Assert.Equal(new[] { EnumUIType.PanelMain }, DataManager.Instance.uiPanels);
        Assert.Empty(Singleton<UIManager>.mInstance.PanelAction);
        Assert.Equal(500, DataManager.Instance.goldNum);
    }

    [Fact]
    public void AwardPage_CreditsEachKindAndSaves()
    {
        BootMenu();
        // SetBack closes each page straight away, so several awards can be credited one after
        // another.
        OpenAwardPage(AwardType.WatchVideoGetDiamond, 30, 1).SetBack();
        Assert.Equal(30, PlayerPrefs.GetInt("DiamondNum"));

        OpenAwardPage(AwardType.AwardEXP, 40).SetBack();
        // EXP is kept as a float, in both the profile and PlayerPrefs.
        Assert.Equal(40f, DataManager.Instance._savePlayers.curEp);
        Assert.Equal(40f, PlayerPrefs.GetFloat("CurEp"));

        // The pack is fixed whatever awardNum says.
        OpenAwardPage(AwardType.GoldAndDiam, 1).SetBack();
        // Diamonds were 30 after the video award, so 280 means the pack adds 250 diamonds along
        // with 5000 gold.
        Assert.Equal(5000, PlayerPrefs.GetInt("GoldNum"));
        Assert.Equal(280, PlayerPrefs.GetInt("DiamondNum"));
        // The next award shows its icon again, and the pack's view goes.
        AwardPagePanel page = OpenAwardPage(AwardType.BuyGold, 10, 4);
        Assert.True(page.awardImg.gameObject.activeSelf);
        Assert.False(page.goldAndDiamond.activeSelf);
        page.SetBack();
        Assert.Equal(new[] { EnumUIType.PanelMain }, DataManager.Instance.uiPanels);
    }

    [Fact]
    public void AwardPage_BackWithoutReturnAndGuideStep()
    {
        BootMenu();
        // Both flags are set before the page closes, because SetBack reads them on the way out.
        DataManager.Instance.isNotBackLastPanel = true;
        DataManager.Instance.guireStep = 5;
        // The main menu is closed first, so that a reopen by SetBack would be visible.
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelMain);

        OpenAwardPage(AwardType.None, 0).SetBack();
        // The panel below is not reopened and the flag is used up; at guide step 5 the guide moves on.
        Assert.False(Panel(EnumUIType.PanelMain).activeSelf);
        Assert.False(DataManager.Instance.isNotBackLastPanel);
        Assert.True(DataManager.Instance.isNext);
        // AwardType.None credits nothing.
        Assert.Equal(0, DataManager.Instance.goldNum);
    }

    [Fact]
    public void Sound()
    {
        // Saved before boot, because the SoundManager applies the saved volume to all four sources
        // as it starts.
        PlayerPrefs.SetFloat("voiceCurSlider", 0.4f);
        BootMenu();
        SoundManager sound = SoundManager.self;
        Assert.All(new[] { sound.bgAS, sound.effectAS, sound.speakAS, sound.playerSpeakAs }, s => Assert.Equal(0.4f, s.volume));
        AudioClip music = new AudioClip { name = "music", length = 90f };
        sound.SetPlayBgAC(music);
        Assert.True(sound.bgAS.isPlaying);
        // The bool overload stops the background music.
        sound.SetPlayBgAC(false);
        Assert.False(sound.bgAS.isPlaying);

        AudioClip shot = new AudioClip { name = "shot", length = 1f };
        AudioClip line = new AudioClip { name = "line", length = 2f };
        sound.SetEffectAC(shot);
        sound.SetPlaySpeakAC(line);
        sound.SetPlayUIBtnSound(sound.uiBtnAudioClip[1]);
        // Effects and UI clicks are played as one-shots, while speech is assigned as the source's
        // clip and played.
        Assert.Same(shot, sound.effectAS.lastOneShot);
        Assert.Same(line, sound.speakAS.clip);
        Assert.True(sound.speakAS.isPlaying);
        Assert.Same(sound.uiBtnAudioClip[1], sound.uiBtnAS.lastOneShot);
    }

    [Fact]
    public void Sound_TemporaryMusicAndSpeechRules()
    {
        BootMenu();
        SoundManager sound = SoundManager.self;
        AudioClip boss = new AudioClip { name = "boss", length = 60f };
        sound.TemporaryBgAc(true, boss);
        Assert.Same(boss, sound.bgAS.clip);
        sound.TemporaryBgAc(false, null);
        // After the temporary track is released, the music returns to ef_UI.
        Assert.Same(sound.ef_UI, sound.bgAS.clip);

        // The player's line is not cut off by a new one; a missing speech clip leaves the speaker as it was.
        AudioClip first = new AudioClip { name = "first", length = 5f };
        sound.SetPlayPlayerSpeak(first);
        sound.SetPlayPlayerSpeak(new AudioClip { name = "second", length = 5f });
        Assert.Same(first, sound.playerSpeakAs.clip);
        sound.SetPlaySpeakAC(first);
        // A null clip does not stop the line that is already playing.
        sound.SetPlaySpeakAC(null);
        Assert.True(sound.speakAS.isPlaying);
    }

    [Fact]
    public void GoToLevelSelect()
    {
        BootMenu();
        LevelSelectPages();
        Click(BottomBar().playBtn);

        Assert.True(Panel(EnumUIType.ChoiceLevelPanel).activeSelf);
        Assert.Equal(new[] { EnumUIType.PanelMain, EnumUIType.ChoiceLevelPanel }, DataManager.Instance.uiPanels);
        // The play button sounds click clip 0 as it opens the level select.
        Assert.Same(SoundManager.self.uiBtnAudioClip[0], SoundManager.self.uiBtnAS.lastOneShot);
    }

    static TopPanel TopBar()
    {
        TopPanel top = Part<TopPanel>(EnumUIType.PanelMain, p =>
        {
            p.goldBtn = Child<Button>(p.gameObject, "goldBtn");
            p.DiamondBtn = Child<Button>(p.gameObject, "diamondBtn");
            p.gold = Child<Text>(p.gameObject, "gold");
            p.diamond = Child<Text>(p.gameObject, "diamond");
            // Tells the bar which panel it sits on, which the shop uses on the way back.
            p.UItype = EnumUIType.PanelMain;
        });
        // One frame for the bar to show the current amounts.
        Frames(1);
        return top;
    }

    [Fact]
    public void ShopFromTheTopBar()
    {
        BootMenu();
        TopPanel top = TopBar();
        DataManager.Instance.goldNum = 120;
        DataManager.Instance.diamondNum = 7;
        // The bar refreshes its text on the next frame, not when the values change.
        Frames(1);
        Assert.Equal("120", top.gold.text);
        Assert.Equal("7", top.diamond.text);

        Click(top.DiamondBtn);
        // The diamond button selects 2 for the shop's page, while the gold button selects 1.
        Assert.Equal(2, DataManager.Instance.goldAndDiamond);
        Assert.False(Panel(EnumUIType.PanelMain).activeSelf);
        Assert.True(Panel(EnumUIType.GoldAndDiamondShopPanel).activeSelf);
        Assert.Equal(new[] { EnumUIType.PanelMain, EnumUIType.GoldAndDiamondShopPanel }, DataManager.Instance.uiPanels);
    }

    [Fact]
    public void TopBar_ShopClickBlocked()
    {
        BootMenu();
        TopPanel top = TopBar();
        DataManager.Instance.isShopClick = false;

        Click(top.goldBtn);
        // The page choice is still recorded, but with isShopClick false no shop is created and the
        // stack is left alone.
        Assert.Equal(1, DataManager.Instance.goldAndDiamond);
        Assert.Null(Panel(EnumUIType.GoldAndDiamondShopPanel));
        Assert.True(Panel(EnumUIType.PanelMain).activeSelf);
        Assert.Equal(new[] { EnumUIType.PanelMain }, DataManager.Instance.uiPanels);
    }

    // A file: URL of a PNG header of the given size (the stand-in's WWW reads only the size).
    static string Png(string name, int size)
    {
        // A 33-byte buffer, with the fixed header copied in at the start.
        byte[] png = new byte[33];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(png, 0);
        // The size is stored as one byte in two places, so only 0 to 255 is kept as given. For
        // example, 300 would be stored as 44.
        png[19] = png[23] = (byte)size;
        // Each name gets its own temp file, so tests can tell the pictures apart by file name.
        string path = Path.Combine(Path.GetTempPath(), "menutests_" + name + ".png");
        File.WriteAllBytes(path, png);
        // An absolute file URI, which the game loads like any other picture URL.
        return new Uri(path).AbsoluteUri;
    }

    static GameShowData Promotion(int id, int size)
    {
        // The icon, banner and image point to separate files named by kind and id, such as
        // menutests_img8.
        return new GameShowData { id = id, downloadUrl = "store/" + id, icon = Png("icon" + id, size), banner = Png("banner" + id, size), img = Png("img" + id, size) };
    }

    static Action<GameObject> PromotionButton(bool hasDetail)
    {
        return go =>
        {
            go.AddComponent<RawImage>();
            go.AddComponent<Button>();
            PromotionBtn btn = go.AddComponent<PromotionBtn>();
            btn.pos = PromotionPos.封面;
            btn.btnType = PromotionType.ICON;
            // When hasDetail is true, a click fills the detail page instead of logging that the
            // store link was opened.
            btn.hasDetail = hasDetail;
        };
    }

    static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // The finally block puts the console back even if the action throws, so later tests are
        // not captured.
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    [Fact]
    public void CrossPromotion()
    {
        // Added before boot, because promotions are read while the menu starts.
        GMGSDK.promotionData.Add(Promotion(7, 64));
        BootMenu();
        Button button = null;
        string shown = Log(() =>
        {
            button = BottomBar(PromotionButton(false)).gdBtn;
            // Four frames for the pictures to load and for the button to show itself.
            Frames(4);
        });

        Assert.True(button.gameObject.activeSelf);
        Assert.Equal(64, button.GetComponent<RawImage>().texture.width);
        Assert.Contains("promotion log: pos 1 game 7", shown);
        // The click opens the entry's downloadUrl at position 1.
        Assert.Contains("open promotion pos:1 id:7 url:store/7", Log(() => button.onClick.Invoke()));

        // Shown again, one click still opens the link once.
        button.gameObject.SetActive(false);
        button.gameObject.SetActive(true);
        // Disabling and re-enabling runs OnEnable again. Exactly one matching log line shows that
        // the click listener was not added twice.
        Assert.Single(Log(() => button.onClick.Invoke()).Split('\n'), l => l.Contains("open promotion"));
    }

    [Fact]
    public void Promotion_ClickOpensDetailPage()
    {
        // With a detail page, the click shows the entry's picture there.
        GMGSDK.promotionData.Add(Promotion(8, 64));
        BootMenu();
        // The detail page exists before the bar, so the promotion button can find it when it
        // wakes.
        PromotionDetailUI detail = Part<PromotionDetailUI>(EnumUIType.PanelMain, p => p.img = Child<RawImage>(p.gameObject, "img"));
        Button button = BottomBar(PromotionButton(true)).gdBtn;
        Frames(4);
        button.onClick.Invoke();
        // The texture keeps the file name it was loaded from, and comparing without the extension
        // ignores the path.
        Assert.Equal("menutests_img8", Path.GetFileNameWithoutExtension(detail.img.texture.name));
    }

    [Fact]
    public void Promotion_HiddenWithoutUsableData()
    {
        // Pictures that never load (1x1 placeholders and no network) leave nothing to show: the button hides.
        GameShowData blank = Promotion(9, 1);
        // The image URL cannot load, and the icon and banner are only 1 by 1.
        blank.img = "http://example.com/img.png";
        GMGSDK.promotionData.Add(blank);
        BootMenu();
        Button button = BottomBar(PromotionButton(false)).gdBtn;
        // Twelve frames give the loads time to finish or fail.
        Frames(12);
        // With no usable entry, no ICON promotion is returned, so the button stays hidden.
        Assert.Null(PromotionManager.instance.GetPromontion(PromotionType.ICON, false));
        Assert.False(button.gameObject.activeSelf);
    }
}
