/*
 * Drives the level-select screen through its public members and checks the state each step leaves
 * behind. Every test starts from OpenLevelSelect, which fills the start-scene data and the panel's
 * pages before the panel opens. Tests that go on into a level then call EnterLevelScene for the
 * level scene's own setup, and Spawn for its enemies. Time passes only through Frames, and the
 * tests count Frames(n, 1f) as n seconds. Several helpers edit prefabs loaded from Resources, so
 * those edits are already in place when the UI opens them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

// Level select: choosing and starting a chapter, the award level (32), the endless
// level (33) and the online-time reward.
public class LevelSelectTests : World
{
    static T Copy<T>(GameObject parent) where T : Component
    {
        // Loads the prefab named after T's type name, instantiates it under parent and returns its
        // T component. OpenLevelSelect uses it to make three copies each of the award and endless
        // buttons.
        return Object.Instantiate(Resources.Load<GameObject>(typeof(T).Name), parent.transform).GetComponent<T>();
    }

    // Boots with chapters up to `unlocked` open, gives the start scene its chapter list and the
    // level-select prefab its pages (levels 0-9, 10-19, 20-31), mode buttons and page marks, then
    // opens the level select as the main menu's play button does.
    static ChoiceLevelPanel OpenLevelSelect(int unlocked)
    {
        // Stored before Boot() so the boot starts from this unlock count. The tests then find the
        // newest unlocked chapter selected: 12 here gives curLevelID 12.
        PlayerPrefs.SetInt("saveUnclockChapterI", unlocked);
        Boot();
        DataManager.Instance.reconmendGun = new[] { new DataManager.ReconmendGuns { gunId = 1, goldPrice = 500 } };
        // There are 34 entries, indexes 0 to 33. Index 32 gets the award type, 33 the endless type
        // and all others the normal type. Each chapterName is "Chapter" plus the index, which the
        // tests later compare with the loaded scene's name.
        LevelManager.instance.levelInfors = Enumerable.Range(0, 34).Select(i => new LevelManager.LevelInfor
        {
            chapterName = "Chapter" + i,
            curType = i == 32 ? ChapterType.金猪关卡 : i == 33 ? ChapterType.无尽关卡 : ChapterType.普通关卡
        }).ToArray();

        ChoiceLevelPanel content = LevelSelectPages();
        GameObject prefab = content.gameObject;
        for (int p = 0; p < 3; p++)
        {
            PageInfo page = content.PageBtns[p];
            // Page p starts at id p*10 and holds ten ids, except the third, which takes 12 so that
            // ids 20 to 31 fit. Ids 32 and 33 are reached only through the mode buttons.
            page.levelBtns = Enumerable.Range(p * 10, p == 2 ? 12 : 10).Select(id =>
            {
                LevelBtnInfo level = Child<LevelBtnInfo>(page.gameObject, "level" + id);
                level.levelID = id;
                level.pageID = p + 1;
                // This is the one-based position on the page. Id 12 on page 2 gives 12 - 10 + 1 =
                // 3, which the panel shows as "3/10".
                level.levelIndex = id - p * 10 + 1;
                // The rewards are derived from the id so that each selection can be checked. Id 9
                // pays 109 gold, 9 diamonds and 90 exp.
                level.goldCount = 100 + id;
                level.diamondCount = id;
                level.expCount = 10 * id;
                // Levels 12 and up ask for gun level 3. ChapterChoiceStaysWithinUnlockedChapters
                // relies on this to see the warning at chapter 12.
                level.gunNeedLv = id >= 12 ? 3 : 1;
                return level;
            }).ToArray();
        }
        // The mode buttons are instantiated under the panel itself. The tests click only index 0
        // of each.
        content.awardBtns = Enumerable.Range(0, 3).Select(i => Copy<ChoiceAwardLevel>(prefab)).ToArray();
        content.endlessBtns = Enumerable.Range(0, 3).Select(i => Copy<ChoiceEndLessLevel>(prefab)).ToArray();
        content.recommendPage = Child<RecommendPanel>(prefab, "recommend");
        content.dragIndexImg = Enumerable.Range(0, 3).Select(i => Child<Transform>(prefab, "mark" + i).gameObject).ToArray();

        return Open<ChoiceLevelPanel>(EnumUIType.ChoiceLevelPanel);
    }

    [Fact]
    public void ChooseAChapterAndStartIt()
    {
        ChoiceLevelPanel panel = OpenLevelSelect(12);
        Assert.Equal(12, panel.curLevelID);
        Assert.Equal("3/10", panel.curLevel.text);

        // A swipe to the right goes back to page 1, on its last level.
        Input.mousePosition = new Vector3(100, 300, 0);
        panel.SetStartDrag();
        Input.mousePosition = new Vector3(400, 300, 0);
        panel.SetEndDrag();
        Assert.Equal(9, panel.curLevelID);
        // These are the id-9 values set by OpenLevelSelect: 100 + 9 gold, 9 diamonds and 10 * 9
        // exp.
        Assert.Equal(109, DataManager.Instance.awardgoldNum);
        Assert.Equal(9, DataManager.Instance.awarddiamondNum);
        Assert.Equal(90, DataManager.Instance.awardExp);

        Click(panel.playgameBtn);
        Assert.Equal(9, DataManager.Instance.curSelectChapterI);
        Assert.False(Panel(EnumUIType.ChoiceLevelPanel).activeSelf);
        Assert.True(Panel(EnumUIType.PanelLoading).activeSelf);
        // Three frames are enough for the chapter scene to load, the loading panel to close and
        // the game to reach GameRun.
        Frames(3);
        Assert.Equal("Chapter9", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.False(Panel(EnumUIType.PanelLoading).activeSelf);
        Assert.Equal(GameState.GameRun, GameManager.instance.gamestate);
    }

    // The level scene's part, as its PlayerManager does: the player is there and the HUD opens.
    // The HUD prefab's countdown starts hidden and counts 3 seconds.
    static void EnterLevelScene()
    {
        // Edits the HUD prefab asset rather than an opened copy, so the GamePanel that OpenUI
        // builds below already has these parts.
        GameObject hud = Resources.Load<GameObject>("UIPrefab/GamePanel");
        // The score counter: four digit columns.
        NumberController score = hud.GetComponent<GamePanel>().ScorePanel = Child<NumberController>(hud, "ScorePanel");
        score.numberPanel = score.gameObject;
        score.numberParents = Enumerable.Range(0, 4).Select(i => Child<Transform>(score.gameObject, "column" + i)).ToArray();
        score.numberObjs = score.numberParents.Select(t => t.gameObject).ToArray();
        GameObject countdown = hud.GetComponent<GamePanel>().CutTimeShow;
        countdown.SetActive(false);
        CutTimeShow cut = countdown.GetComponent<CutTimeShow>() ?? countdown.AddComponent<CutTimeShow>();
        cut.cutTime = 3;
        cut.timeImg = Enumerable.Range(0, 3).Select(i => Child<Image>(countdown, "digit" + i)).ToArray();
        // Provides ten sprites, one per digit from 0 to 9, each named by its digit, for the three
        // digit images to draw from.
        cut.sprites = Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToArray();
        // The camera rig, its gun not drawn yet.
        GameObject gun = new GameObject("PlayerGun");
        gun.SetActive(false);
        Object.Instantiate(Resources.Load<GameObject>("CameraManager")).GetComponent<CameraManager>().playerGun = gun.AddComponent<PlayerGun>();
        GameObject player = new GameObject("Player");
        player.AddComponent<Player>();
        player.SetActive(false);
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelLoading);
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.GamePanel);
        // The frame after OpenUI lets the HUD run once before the test reads it.
        Frames(1);
    }

    // An enemy of the level's waves, spawned as EnemyCreat spawns it.
    static Enemy Spawn()
    {
        GameObject prefab = Resources.Load<GameObject>("RemoteEnemy");
        // The check keeps repeated spawns in one test run from adding a second agent and obstacle
        // to the shared prefab asset.
        if (prefab.GetComponent<NavMeshAgent>() == null)
        {
            prefab.AddComponent<NavMeshAgent>();
            prefab.AddComponent<NavMeshObstacle>();
        }
        Enemy enemy = Object.Instantiate(prefab).GetComponent<Enemy>();
        enemy.SpawnInit(new EnemyClass { isAttackPlayer = true });
        return enemy;
    }

    [Fact]
    public void AwardLevel()
    {
        ChoiceLevelPanel panel = OpenLevelSelect(4);
        GameManager.instance.pigHeadShowObj = Resources.Load<GameObject>("PigHead");
        Click(panel.awardBtns[0].awardBtn);
        Assert.Equal(32, panel.curLevelID);
        Click(panel.playgameBtn);
        Frames(3);
        Assert.Equal("Chapter32", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(32, DataManager.Instance.curSelectChapterI);
        EnterLevelScene();

        // Enemies come as pigs. Shooting them leaves the HUD's kill counts: 3 head
        // shots and 4 other kills.
        Assert.True(LevelManager.instance.isInPigHeadTm);
        Assert.True(Spawn().isBecomePig);
        // A kill rolls the HUD's four-column counter to 10, and the counter settles back to size.
        GamePanel.instance.ShowScoreAndHead(false, false);
        Frames(24);
        Assert.Equal(50, GamePanel.instance.ScorePanel.numberParents[2].localPosition.y);
        Assert.Equal(Vector3.one, GamePanel.instance.ScorePanel.numberPanel.transform.localScale);
        // These are set directly after the shot. 3 + 4 = 7 kills, at 10 gold a kill, gives the 70
        // gold checked below.
        DataManager.Instance.headKillNumber = 3;
        DataManager.Instance.nomoreKillNumber = 4;

        // The countdown runs out: the level is won and pays 10 gold a kill.
        Frames(3, 1f);
        Assert.Null(Panel(EnumUIType.WinPanel));
        Frames(2, 1f);
        Assert.Equal(GameState.Win, GameManager.instance.gamestate);
        Assert.True(Panel(EnumUIType.WinPanel).activeSelf);
        Assert.Equal(70, DataManager.Instance.goldNum);
        Assert.Equal(70, PlayerPrefs.GetInt("GoldNum"));

        // The video adds twice this win's gold here too.
        WinPanel win = Panel(EnumUIType.WinPanel).GetComponent<WinPanel>();
        Frames(3, 1f);
        // Watching the video adds twice the 70 gold won, so 70 + 140 = 210.
        Click(win.watchVideo);
        Assert.Equal(210, DataManager.Instance.goldNum);
    }

    [Fact]
    public void EndlessLevel()
    {
        // Seven unlocked chapters are enough for the first endless button to select level 33. In
        // LockedModeButtonsOnlyShowTheUnlockHint, three are not.
        ChoiceLevelPanel panel = OpenLevelSelect(7);
        Click(panel.endlessBtns[0].endlessBtn);
        Assert.Equal(33, panel.curLevelID);
        Click(panel.playgameBtn);
        Frames(3);
        Assert.Equal("Chapter33", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        EnterLevelScene();
        GamePanel hud = Panel(EnumUIType.GamePanel).GetComponent<GamePanel>();
        Assert.True(hud.Bochi.activeSelf);
        Assert.Equal("1", hud.bochiNum.text);

        // The last wave has spawned and every enemy is dead: still no win.
        LevelManager.instance.isLastEnemyCreatOver = true;
        Frames(10);
        Assert.Equal(GameState.GameRun, GameManager.instance.gamestate);
        Assert.Null(Panel(EnumUIType.WinPanel));
    }

    [Fact]
    public void OnlineTimeReward()
    {
        ChoiceLevelPanel panel = OpenLevelSelect(0);
        Resources.Load<GameObject>("UIPrefab/AwardPagePanel").GetComponent<AwardPagePanel>().awardsp = new Texture[5];
        // A click before the 3 minutes are up is ignored.
        Frames(170, 1f);
        Click(panel.onLineReward);
        Assert.Null(Panel(EnumUIType.AwardPagePanel));

        // These are running totals after each stage, not gifts per stage. Stage 0 gives 300 gold,
        // stage 1 adds 400 exp and stage 2 adds 25 diamonds.
        int[] gold = { 300, 300, 300 }, exp = { 0, 400, 400 }, diamonds = { 0, 0, 25 };
        for (int stage = 0; stage < 3; stage++)
        {
            // The first stage needs 11 more seconds on top of the 170 already passed, reaching
            // 181. Each later stage waits a full 181 seconds after the previous claim.
            Frames(stage == 0 ? 11 : 181, 1f);
            Assert.True(panel.onlineRedPoint.activeSelf);
            Click(panel.onLineReward);
            Assert.True(Panel(EnumUIType.AwardPagePanel).activeSelf);
            Assert.Equal(gold[stage], DataManager.Instance.goldNum);
            Assert.Equal(exp[stage], DataManager.Instance._savePlayers.curEp);
            Assert.Equal(diamonds[stage], DataManager.Instance.diamondNum);
            Assert.Equal(180f, DataManager.Instance.onLineTime);
            Frames(1);
            Click(Panel(EnumUIType.AwardPagePanel).GetComponent<AwardPagePanel>().doneBtn);
        }
        // After the third claim, the reward button hides and the stored count is back at 0.
        Assert.False(panel.onLineReward.gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("OnlineAwardCount"));
    }

    [Fact]
    public void ChapterChoiceStaysWithinUnlockedChapters()
    {
        ChoiceLevelPanel panel = OpenLevelSelect(12);
        // Chapter 12 wants gun level 3; gun 0 is level 1.
        Assert.True(panel.warning.activeSelf);
        // leftBtn does not move past the newest unlocked chapter, 12.
        Click(panel.leftBtn);
        Assert.Equal(12, panel.curLevelID);
        // A swipe on to page 3 still lands on the newest unlocked chapter.
        Input.mousePosition = new Vector3(400, 300, 0);
        panel.SetStartDrag();
        Input.mousePosition = new Vector3(100, 300, 0);
        panel.SetEndDrag();
        Assert.Equal(12, panel.curLevelID);
        // rightBtn steps back one chapter, to 11. Its gun level need of 1 clears the warning, and
        // its gold is 100 + 11 = 111.
        Click(panel.rightBtn);
        Assert.Equal(11, panel.curLevelID);
        Assert.False(panel.warning.activeSelf);
        Assert.Equal(111, DataManager.Instance.awardgoldNum);
    }

    [Fact]
    public void LockedModeButtonsOnlyShowTheUnlockHint()
    {
        ChoiceLevelPanel panel = OpenLevelSelect(3);
        // With only 3 chapters unlocked, neither mode button changes the selection. Both only show
        // unlockTip, and play still starts chapter 3.
        Click(panel.awardBtns[0].awardBtn);
        Click(panel.endlessBtns[0].endlessBtn);
        Assert.Equal(3, panel.curLevelID);
        Assert.True(panel.unlockTip.activeSelf);
        Click(panel.playgameBtn);
        Frames(3);
        Assert.Equal("Chapter3", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AwardLevelWaitsFourMinutesBetweenStarts()
    {
        ChoiceLevelPanel panel = OpenLevelSelect(4);
        // The last start is stored as tick text one minute back. With a four-minute wait, about 3
        // minutes remain, which the timer shows as "2:59" once any time has passed.
        DataManager.Instance.laetInEndlessTime = System.DateTime.Now.AddMinutes(-1).Ticks.ToString();
        Click(panel.awardBtns[0].awardBtn);
        Click(panel.playgameBtn);
        Assert.True(Panel(EnumUIType.ChoiceLevelPanel).activeSelf);
        Assert.Null(Panel(EnumUIType.PanelLoading));
        Assert.True(panel.timeCutText.gameObject.activeSelf);
        Assert.StartsWith("2:", panel.timeCutText.text);

        // Five minutes back is past the wait, so the same play click now loads Chapter32.
        DataManager.Instance.laetInEndlessTime = System.DateTime.Now.AddMinutes(-5).Ticks.ToString();
        Click(panel.playgameBtn);
        Frames(3);
        Assert.Equal("Chapter32", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
