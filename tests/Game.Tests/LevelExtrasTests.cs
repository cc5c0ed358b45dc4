using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Level extras: scene items, hostage, boss, story and dialogue, tutorial (jobs 33-35, 37, 38).
public class LevelExtrasTests : World
{
    static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    [Fact]
    public void Job38_MenuTutorialStep()
    {
        Boot();
        // Scene content of the level-select prefab: the guide step on the play button, hidden.
        GameObject prefab = Resources.Load<GameObject>("UIPrefab/ChoiceLevelPanel");
        ChoiceLevelPanel content = prefab.GetComponent<ChoiceLevelPanel>();
        content.PageBtns = new[] { Child<PageInfo>(prefab, "p1"), Child<PageInfo>(prefab, "p2"), Child<PageInfo>(prefab, "p3") };
        content.recommendPage = Child<RecommendPanel>(prefab, "recommend", false);
        content.step1 = Child<TeachStep>(prefab, "step1", false);
        DataManager.Instance.reconmendGun = new[] { new DataManager.ReconmendGuns { gunId = 1 }, new DataManager.ReconmendGuns { gunId = 2 } };
        // Back from the task page after a level, the tutorial moves on.
        DataManager.Instance.isNext = true;

        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.ChoiceLevelPanel);
        Frames(1);

        ChoiceLevelPanel panel = Panel(EnumUIType.ChoiceLevelPanel).GetComponent<ChoiceLevelPanel>();
        Assert.True(Panel(EnumUIType.PanelTutorial).activeSelf);
        Assert.True(panel.step1.gameObject.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("guireStep"));
        Assert.False(DataManager.Instance.isNext);

        // Choosing a gun ends the shown step.
        panel.ChoiceGun();
        Assert.False(panel.step1.gameObject.activeSelf);
        Assert.False(Panel(EnumUIType.PanelTutorial).activeSelf);
    }

    // A scene object on the ground layer with a box collider, tag and component T.
    static T Item<T>(string name, string tag, Vector3 pos, Vector3 size) where T : Component
    {
        GameObject go = new GameObject(name);
        go.layer = ConstData.GroundLayer;
        go.tag = tag;
        go.transform.position = pos;
        go.AddComponent<BoxCollider>().size = size;
        return go.AddComponent<T>();
    }

    // Panel prefab content the pop-ups need, and the UI camera of the start scene.
    static void PopUps()
    {
        GamePanel panel = Resources.Load<GameObject>("UIPrefab/GamePanel").GetComponent<GamePanel>();
        if (panel.getGoldNum.GetComponent<EnemyHurtMess>() == null) panel.getGoldNum.AddComponent<EnemyHurtMess>();
        GameManager.instance.UICamera = new GameObject("UICamera").AddComponent<Camera>();
    }

    // Effect prefabs (start scene and item inspector values): blank objects.
    static GameObject Fx()
    {
        GameObject fx = GameManager.instance.barrelHitEffect = LevelScene.Prefab("Fx");
        return fx;
    }

    [Fact]
    public void Job33_SceneItems()
    {
        Boot();
        PopUps();
        LevelScene.Enter(2, 2);
        Transform cam = CameraManager.instance.mainCameraTf.transform;
        System.Console.WriteLine("CAM " + cam.position + " fwd " + cam.forward + " enemies " + LevelManager.instance.LevelEnemys.Count);
        foreach (Enemy e in LevelManager.instance.LevelEnemys) System.Console.WriteLine("EN " + e.curTransform.position);

        // A gold crate in the line of fire.
        GameObject coins = LevelScene.Prefab("Coins");
        coins.AddComponent<GoldDrop>();
        WoodenBox crate = Item<WoodenBox>("GoldCrate", ConstData.BarrelTag, cam.position + cam.forward * 1.5f, Vector3.one * 0.5f);
        crate.curType = SceneItemType.Gold;
        crate.goldCnt = 50;
        crate.goldAddObj = coins;
        crate.destroyObj = Fx();
        LevelScene.Shoot();
        Assert.False(crate.gameObject.activeSelf);
        Assert.Equal(50, DataManager.Instance.goldNum);
        Assert.Equal(50, PlayerPrefs.GetInt("GoldNum"));

        // An oil barrel in the line of fire, linked to a second one far off: the blast kills the
        // enemy within its radius and sets off the linked barrel; the enemy out of reach lives.
        Enemy near = LevelManager.instance.LevelEnemys[0], far = LevelManager.instance.LevelEnemys[1];
        far.curTransform.position = new Vector3(10, 0, 3);
        OilBox barrel = Item<OilBox>("Barrel", ConstData.OilBoxTag, cam.position + cam.forward * 1.5f, Vector3.one * 0.5f);
        OilBox linked = Item<OilBox>("Linked", ConstData.OilBoxTag, new Vector3(-10, 0, 0), Vector3.one);
        barrel.damageRadius = linked.damageRadius = 2.5f;
        barrel.relationOilBox = new[] { linked };
        barrel.DeadEffect = linked.DeadEffect = Fx();
        LevelScene.Shoot();
        Assert.False(barrel.gameObject.activeSelf);
        Assert.False(linked.gameObject.activeSelf);
        Assert.True(near.isDead);
        Assert.False(far.isDead);
        Assert.Equal(1, TaskManager.instence.curShotOildrumNum);
    }

    [Fact]
    public void Job37_StoryAndDialogue()
    {
        Boot();
        // GamePanel prefab content: the chapter story page and the talk panel, both hidden.
        GameObject prefab = Resources.Load<GameObject>("UIPrefab/GamePanel");
        GamePanel content = prefab.GetComponent<GamePanel>();
        content.StoryPage.SetActive(false);
        StoryPage story = content.StoryPage.GetComponent<StoryPage>() ?? content.StoryPage.AddComponent<StoryPage>();
        story.BGImg = Child<Image>(content.StoryPage, "BG");
        story.story1 = Child<RawImage>(content.StoryPage, "Story1", false);
        story.storyText = Child<Text>(content.StoryPage, "StoryText");
        story.storyStrs = new[] { "Chapter three.", "Six", "Nine" };
        content.talkPanel.SetActive(false);
        TalkMessage talk = content.talkPanel.GetComponent<TalkMessage>() ?? content.talkPanel.AddComponent<TalkMessage>();
        talk.talkMes = Child<Text>(content.talkPanel, "Text");
        talk.arrows = Child<Image>(content.talkPanel, "Arrow").gameObject;
        talk.TalkCD = 5;

        // Chapter 3 opens with its story: the game pauses while the text types and the picture fades.
        LevelScene.Enter(3);
        GamePanel panel = GamePanel.instance;
        StoryPage page = panel.StoryPage.GetComponent<StoryPage>();
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Chapter three.", page.storyText.text);
        Assert.True(page.story1.gameObject.activeSelf);
        LevelScene.Frames(180);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(page.story1.gameObject.activeSelf);
        Assert.False(page.BGImg.gameObject.activeSelf);

        // The player walks into a talk trigger: its lines show one at a time, the game paused.
        GameObject trigger = new GameObject("Talk");
        trigger.transform.position = Player.instance.curTransform.position;
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        trigger.AddComponent<TalkItem>().tasks = new[] { "Hold on.", "Go!" };
        LevelScene.Frames(15);
        TalkMessage message = panel.talkPanel.GetComponent<TalkMessage>();
        Assert.False(trigger);
        Assert.True(panel.talkPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Hold on.", message.talkMes.text);
        // The line advances when its time runs out.
        LevelScene.Frames(150);
        Assert.Equal(1, message.talkIndex);
        Assert.Equal("Go!", message.talkMes.text);
        // After the last line the panel hides and the game runs again.
        message.NextTalk();
        Assert.False(panel.talkPanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }
}
