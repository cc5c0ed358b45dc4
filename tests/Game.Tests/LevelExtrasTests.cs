using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Level extras: scene items, hostage, boss, story and dialogue, tutorial.
public class LevelExtrasTests : World, System.IDisposable
{
    // The prefab placeholders outlive a test: take this class's panel content off again.
    public void Dispose()
    {
        GamePanel panel = Resources.Load<GameObject>("UIPrefab/GamePanel").GetComponent<GamePanel>();
        foreach (Component c in new Component[] { panel.StoryPage.GetComponent<StoryPage>(), panel.talkPanel.GetComponent<TalkMessage>(), panel.getGoldNum.GetComponent<EnemyHurtMess>(), panel.guidePanel })
            if (c != null) Object.DestroyImmediate(c);
        LevelScene.RemoveSkillGauge();
        panel.guidePanel = null;
        panel.hstageBlood = panel.transform.Find("hstageBlood").gameObject;
        panel.guideFigers = new Guidefiger[0];
        panel.StoryPage.SetActive(true);
        panel.talkPanel.SetActive(true);
        Resources.Load<GameObject>("UIPrefab/ChoiceLevelPanel").GetComponent<ChoiceLevelPanel>().step1 = null;
    }

    [Fact]
    public void MenuTutorialStep()
    {
        Boot();
        // Scene content of the level-select prefab: the guide step on the play button, hidden.
        ChoiceLevelPanel content = LevelSelectPages();
        GameObject prefab = content.gameObject;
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
    public void SceneItems()
    {
        Boot();
        PopUps();
        LevelScene.Enter(2, 2);

        // A gold crate in the line of fire.
        GameObject coins = LevelScene.Prefab("Coins");
        coins.AddComponent<GoldDrop>();
        ShootCrate(SceneItemType.Gold, c => { c.goldCnt = 50; c.goldAddObj = coins; });
        Assert.Equal(50, DataManager.Instance.goldNum);
        Assert.Equal(50, PlayerPrefs.GetInt("GoldNum"));

        // An oil barrel in the line of fire, linked to a second one far off: the blast kills the
        // enemy within its radius and sets off the linked barrel; the enemy out of reach lives.
        Enemy near = LevelManager.instance.LevelEnemys[0], far = LevelManager.instance.LevelEnemys[1];
        far.curTransform.position = new Vector3(10, 0, 3);
        OilBox barrel = Item<OilBox>("Barrel", ConstData.OilBoxTag, InLineOfFire(), Vector3.one * 0.5f);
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

    // The dogs' animator states, played after each frame as the engine would: OnStateEnter on a
    // (re)start, then OnStateUpdate.
    readonly Dictionary<GoodDog, (string state, float time, StateMachineBehaviour b)> dogStates = new Dictionary<GoodDog, (string, float, StateMachineBehaviour)>();
    void DogFrames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            LevelScene.Frames(1);
            foreach (GoodDog d in Object.FindObjectsOfType<GoodDog>())
            {
                AnimatorStateInfo info = d.animator.GetCurrentAnimatorStateInfo(0);
                string s = d.curDogState.ToString();
                dogStates.TryGetValue(d, out var last);
                if (last.state != s || info.normalizedTime < last.time)
                {
                    last.b = s == "Come" ? new AnimatorDogCome() : s == "Attack" ? new AnimatorDogAttack() : s == "Provaction" ? new AnimatorDogProvaction() : (StateMachineBehaviour)new AnimatorDogDead();
                    last.b.OnStateEnter(d.animator, info, 0);
                }
                dogStates[d] = (s, info.normalizedTime, last.b);
                last.b.OnStateUpdate(d.animator, info, 0);
            }
        }
    }

    static Vector3 InLineOfFire()
    {
        Transform cam = CameraManager.instance.mainCameraTf.transform;
        return cam.position + cam.forward * 1.5f;
    }

    // A crate of the given contents in the line of fire, shot.
    static void ShootCrate(SceneItemType type, System.Action<WoodenBox> contents)
    {
        WoodenBox crate = Item<WoodenBox>(type + "Crate", ConstData.BarrelTag, InLineOfFire(), Vector3.one * 0.5f);
        crate.curType = type;
        crate.destroyObj = Fx();
        contents(crate);
        LevelScene.Shoot();
        Assert.False(crate.gameObject.activeSelf);
    }

    // A pickup prefab a crate drops: a scene item on the ground layer.
    static GameObject Pickup(string name, SceneItemType type)
    {
        GameObject go = LevelScene.Prefab(name);
        go.layer = ConstData.GroundLayer;
        go.tag = ConstData.SceneItemTag;
        go.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
        go.AddComponent<Rigidbody>();
        SceneItem item = go.AddComponent<SceneItem>();
        item.curType = type;
        item.deadEffectObj = Fx();
        return go;
    }

    [Fact]
    public void CrateContents_HpPigHeadAndDogs()
    {
        Boot();
        PopUps();
        LevelScene.Enter(2, 2);
        GameManager gm = GameManager.instance;
        gm.hpAddEffect = gm.pigHeadShowObj = Fx();
        Player player = Player.instance;
        player.isInvincible = true;   // the enemies' blows don't count here
        player.curHp = player.HP - 30;

        // An HP crate drops a health pack; shooting the pack heals, up to full health.
        ShootCrate(SceneItemType.Hp, c => { c.hpAdd = 50; c.hpAddObj = Pickup("HpPack", SceneItemType.Hp); });
        Assert.Equal(player.HP - 30, player.curHp);
        LevelScene.Shoot();
        Assert.Equal(player.HP, player.curHp);
        Assert.Equal(1, TaskManager.instence.curFullBloodPassNum);

        // A dog crate: the dog comes, runs at the nearest enemy that is no boss and bites it dead, then goes.
        Enemy prey = LevelManager.instance.LevelEnemys[0], boss = LevelManager.instance.LevelEnemys[1];
        boss.isBoss = true;
        GameObject dog = gm.dogObj = LevelScene.Prefab("Dog");
        dog.AddComponent<Animator>();
        GameObject bite = Child<Transform>(dog, "Bite", false).gameObject;
        DistanceAttack hit = Child<DistanceAttack>(bite, "Hit", false);
        hit.selfType = SelfType.GoodDog;
        NormalSkill skill = bite.AddComponent<NormalSkill>();
        skill.SkillSteps = new[] { new NormalSkill.SkillStep { StartWithAnim = 0.4f, skillStepTF = hit.transform } };
        dog.AddComponent<GoodDog>().Attacks = new[] { skill };
        System.Action<WoodenBox> dogs = c => { c.dogCnt = 1; c.hp = 10; c.moveSpeed = 2; c.stayTm = 1; c.boomRadius = 3; };
        ShootCrate(SceneItemType.Dog, dogs);
        GoodDog goodDog = Object.FindObjectOfType<GoodDog>();
        Assert.Equal(GoodDog.DogState.Come, goodDog.curDogState);
        DogFrames(35);
        Assert.Same(prey.curTransform, goodDog.target);
        DogFrames(70);
        Assert.True(prey.isDead);
        Assert.False(goodDog);
        Assert.False(boss.isDead);

        // With only the boss left the next dog taunts after its wait and blows up: the boss loses a fifth of its HP.
        ShootCrate(SceneItemType.Dog, dogs);
        goodDog = Object.FindObjectOfType<GoodDog>();
        DogFrames(60);
        Assert.Equal(GoodDog.DogState.Provaction, goodDog.curDogState);
        DogFrames(60);
        Assert.False(goodDog);
        Assert.Equal(boss.HP * 0.8f, boss.curHp, 3);

        // A pig-head crate drops a pig head that shrugs off shots for a second, then turns the enemies into pigs.
        ShootCrate(SceneItemType.PigHead, c => c.pigHeadObj = Pickup("PigHead", SceneItemType.PigHead));
        SceneItem pig = Object.FindObjectsOfType<SceneItem>()[0];
        LevelScene.Shoot();
        Assert.True(pig.gameObject.activeSelf);
        LevelScene.Frames(30);
        LevelScene.Shoot();
        Assert.False(pig.gameObject.activeSelf);
        Assert.True(boss.isBecomePig);
        Assert.Equal(1, TaskManager.instence.curShotBoxNum);
    }

    [Fact]
    public void Triggers_GunSwitchCameraEventEnemyStopAndBlackHole()
    {
        Boot();
        PopUps();
        LevelScene.Enter(2, 2);
        Player player = Player.instance;
        player.isInvincible = true;
        CameraManager cm = CameraManager.instance;
        Enemy near = LevelManager.instance.LevelEnemys[0], far = LevelManager.instance.LevelEnemys[1];

        // A gun-switch trigger on the path: a rifle in near view goes back to far view, then gun 3 is drawn.
        cm.ChangeView();
        Assert.True(cm.isViewNear);
        GunSwitchTrigger gunTrigger = LevelScene.Zone<GunSwitchTrigger>(player.curTransform.position);
        gunTrigger.GunI = 3;
        LevelScene.Frames(70);
        Assert.False(gunTrigger);
        Assert.False(cm.isViewNear);
        Assert.Equal("Gun3(Clone)", cm.playerGun.curGunProperty.name);

        // A stop event with a camera event: its clip plays with the shake rig hidden, then the player's view comes back.
        GameObject camEvent = new GameObject("CameraEvent");
        camEvent.SetActive(false);
        camEvent.AddComponent<GameCameraEvent>().curAnimator = camEvent.AddComponent<Animator>();
        player.SetPlayerEvent(new[] { new EventPlayerProperty { eventType = EventPlayerType.Stop, curCameraEvent = camEvent.GetComponent<GameCameraEvent>() } });
        LevelScene.Frames(2);
        Assert.True(LevelManager.instance.isCameraEvent);
        Assert.False(cm.tremblingTf.gameObject.activeSelf);
        LevelScene.Frames(31);
        Assert.False(camEvent.activeSelf || LevelManager.instance.isCameraEvent || player.isStopDoEvent);
        Assert.True(cm.tremblingTf.gameObject.activeSelf);

        // An enemy walking into a stop zone gets up (rise clip 1) in place, hittable, then goes on.
        near.curTransform.gameObject.AddComponent<CapsuleCollider>();
        SetEnemyStopToDoSomething stop = LevelScene.Zone<SetEnemyStopToDoSomething>(near.curTransform.position);
        stop.enemyState = EnemyState.起身;
        stop.enemyComeStateI = 1;
        LevelScene.Frames(1);
        Assert.Equal(EnemyState.起身, near.curState);
        Assert.True(near.isStopToDoSomething);
        Assert.Equal(1, near.curComeStateI);
        LevelScene.Frames(32);
        Assert.False(near.isStopToDoSomething);
        Assert.NotEqual(EnemyState.起身, near.curState);

        // A black hole: enemies head for it, and when it blows the ones in its reach die; slow motion, then the mode and speed come back.
        GameManager.instance.enemyWenHaoObj = Fx();
        far.curTransform.position = new Vector3(10, 0, 3);
        GameObject hole = new GameObject("BlackHole");
        hole.SetActive(false);
        hole.transform.position = near.curTransform.position;
        hole.AddComponent<Rigidbody>();
        BlackHole bh = hole.AddComponent<BlackHole>();
        bh.attractRadius = 2;
        bh.delayBoomTm = 1;
        bh.fireBall = Child<Transform>(hole, "FireBall");
        bh.boomEffectObj = Fx();
        CombatMode mode = LevelManager.instance.curCombatMode;
        hole.SetActive(true);
        Assert.Equal(CombatMode.闹铃炸弹, LevelManager.instance.curCombatMode);
        Assert.Same(bh.curTransform, ((RemoteEnemy)far).target);
        LevelScene.Frames(33);
        Assert.True(near.isDead);
        Assert.False(far.isDead);
        Assert.Equal(mode, LevelManager.instance.curCombatMode);
        Assert.Equal(0.2f, Time.timeScale);
        LevelScene.Frames(70);
        Assert.False(hole);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void StoryAndDialogue()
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
        TalkItem trigger = LevelScene.Zone<TalkItem>(Player.instance.curTransform.position);
        trigger.tasks = new[] { "Hold on.", "Go!" };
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

        // Shown again, the story's text and mask come back.
        page.gameObject.SetActive(false);
        page.gameObject.SetActive(true);
        Assert.Equal(1f, page.storyText.color.a);
        Assert.True(page.BGImg.gameObject.activeSelf);
    }

    [Fact]
    public void LevelGuideStep()
    {
        Boot();
        // GamePanel prefab content: the skill gauge (full after a second), the guide panel with its
        // finger, and the finger's place for the skill hint, over the skill button.
        GamePanel content = Resources.Load<GameObject>("UIPrefab/GamePanel").GetComponent<GamePanel>();
        LevelScene.SkillGauge(1);
        GameObject guide = new GameObject("Guide");
        guide.transform.SetParent(content.transform, false);
        guide.SetActive(false);
        content.guidePanel = guide.AddComponent<GuidePanel>();
        content.guidePanel.DragObj = Child<Image>(guide, "Drag").gameObject;
        content.guidePanel.figer = Child<Image>(guide, "Finger").transform;
        content.guidePanel.talkMes = Child<Text>(guide, "Talk");
        content.guideFigers = new[] { new Guidefiger { guideType = TeachEnum.放技能, figerParentTf = content.transform, figerTopTf = content.skillBtn.transform, FigerPos = new Vector3(0, 50, 0), talk = "Use your skill!" } };

        // Chapter 1 with the tutorial pending: once the gauge is full the skill hint shows.
        LevelScene.Enter(1);
        GamePanel panel = GamePanel.instance;
        panel.flashEffect.SetActive(false);
        LevelManager.instance.enemyLockTm = 3;
        Transform finger = panel.guidePanel.figer;
        Assert.True(panel.guidePanel.gameObject.activeSelf);
        Assert.Same(panel.transform, finger.parent);
        Assert.Equal(panel.skillBtn.transform.GetSiblingIndex() + 1, finger.GetSiblingIndex());
        Assert.Equal("Use your skill!", panel.guidePanel.talkMes.text);
        Assert.Equal(0f, Time.timeScale);
        // Only the taught button works: fire is ignored.
        Assert.True(panel.isCanClickSkill);
        Assert.False(panel.isCanClickFight || panel.isCanClickReSetBullte);
        panel.SetAttack();
        Assert.False(panel.isEnterAttack);

        // Using the skill closes the hint: the finger goes back, the game runs, every button works.
        Click(panel.skillBtn);
        Assert.False(panel.guidePanel.gameObject.activeSelf);
        Assert.Same(panel.guidePanel.transform, finger.parent);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(panel.isCanClickFight && panel.isCanClickReSetBullte);
        Assert.True(LevelManager.instance.isLockEnemy);
        // The tutorial is over: a later hint call is ignored.
        panel.ShowGuide(TeachEnum.开火);
        Assert.False(panel.guidePanel.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void HostageMode()
    {
        Boot();
        PopUps();
        // The hostage's health bar prefab, with its two help bubbles.
        HostageBlood bar = Resources.Load<GameObject>("HostageBlood").GetComponent<HostageBlood>();
        bar.helpTalk = new[] { Child<Image>(bar.gameObject, "Help0").gameObject, Child<Image>(bar.gameObject, "Help1").gameObject };
        bar.time = 1;
        Resources.Load<GameObject>("UIPrefab/GamePanel").GetComponent<GamePanel>().hstageBlood = bar.gameObject;
        LevelScene.Enter(2);
        // In hostage mode the wave's enemies make for their own spot.
        LevelScene.enemyCreat.EnemyWaves[0].Enemys[0].remoteEnemyTarget = LevelScene.enemyGoal;
        GameObject hostage = LevelScene.Prefab("Hostage");
        hostage.AddComponent<Hostage>().HP = 100;
        GameManager.instance.hostageObj = hostage;
        // The chapter's defend stretch, where the player walks into the hostage trigger.
        LevelManager.instance.SetCombatMode(CombatMode.正常守住);
        HostageCreatCollider creat = LevelScene.Zone<HostageCreatCollider>(Player.instance.curTransform.position);
        creat.hostageCreatPoint = new GameObject("HostagePoint").transform;
        creat.hostageCreatPoint.position = new Vector3(0, 0, 2);
        LevelScene.Frames(2);

        Hostage h = Hostage.Instance;
        Assert.NotNull(h);
        Assert.Equal(new Vector3(0, 0, 2), h.curTransform.position);
        Assert.Equal(CombatMode.人质模式, LevelManager.instance.curCombatMode);
        HostageBlood shown = GamePanel.instance.getGoldNumPar.GetComponentInChildren<HostageBlood>();
        Assert.Equal(70f, shown.blood.GetComponent<RectTransform>().sizeDelta.x);

        // The enemy's blows land on the hostage, not the player, and the bar falls; its death fails the level.
        for (int i = 0; i < 600 && !h.isDead; i++) LevelScene.Frames(1);
        Assert.True(h.isDead);
        Assert.Equal(GameState.Failed, GameManager.instance.gamestate);
        Assert.Equal(Player.instance.HP, Player.instance.curHp);
        LevelScene.Frames(1);
        Assert.Equal(0f, shown.blood.GetComponent<RectTransform>().sizeDelta.x);

        // Revive brings the hostage back at full health, clears the enemies near it, and play resumes.
        Player.instance.SetPlayerRevive();
        Assert.Equal(100f, h.curHp);
        Assert.Equal(GameState.GameRun, GameManager.instance.gamestate);
        Assert.True(LevelManager.instance.LevelEnemys.TrueForAll(e => e.isWillDead));
    }

    static ClownEnemyK Clown(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.layer = ConstData.EnemyLayer;
        go.AddComponent<Animator>();
        ClownEnemyK k = go.AddComponent<ClownEnemyK>();
        k.curMonsterId = MonsterId.小丑怪K;
        k.monsterType = EnemyType.小丑怪K;
        k.moveSpeed = 0;
        k.attackCd = 100;
        k.FirstHead = Child<Transform>(go, "Head1");
        k.SecondHead = Child<Transform>(go, "Head2");
        Transform body = Child<Transform>(go, "Body");
        body.gameObject.layer = ConstData.EnemyLayer;
        body.localPosition = new Vector3(0, 0.9f, 0);
        body.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1.8f, 0.4f);
        k.bodyTfs = new[] { body };
        return k;
    }

    [Fact]
    public void BossFight()
    {
        Boot();
        LevelScene.chapterType = ChapterType.Boss关卡;
        try { LevelScene.Enter(2); }
        finally { LevelScene.chapterType = ChapterType.普通关卡; }
        GamePanel panel = GamePanel.instance;
        // The boss intro: its head at once, its name a second later.
        Assert.True(panel.BossHeadImg.activeSelf);
        Assert.True(panel.bossBg.gameObject.activeSelf);

        // The clown boss on its path (scene input), spawned as EnemyCreat does, in the line of fire.
        LevelManager.instance.LevelEnemys[0].curTransform.position = new Vector3(10, 0, 3);
        Transform[] points = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            points[i] = new GameObject("ClownPoint" + i).transform;
            points[i].position = new Vector3(i * 3 - 6, 0, 8);
        }
        points[2].position = new Vector3(0, 0, 5);
        ClownEnemyK boss = Clown("ClownK", null);
        boss.transform.position = points[2].position;
        boss.clownEnemyHideEffectObj = Fx();
        boss.fakeClownEnemyK = Clown("FakeClownK", LevelScene.prefabs).gameObject;
        boss.fakeClownEnemyK.SetActive(true);
        boss.fakeClownEnemyK.GetComponent<ClownEnemyK>().clownEnemyHideEffectObj = boss.clownEnemyHideEffectObj;
        boss.clownEnemyBoxObj = LevelScene.Prefab("ClownBox");
        boss.clownEnemyBoxObj.AddComponent<ClownEnemyBox>();
        boss.fakeClownEnemyK.GetComponent<ClownEnemyK>().clownEnemyBoxObj = boss.clownEnemyBoxObj;
        boss.gameObject.SetActive(true);
        boss.SpawnInit(new EnemyClass { CreatPos = points[2], clownEnemyPathPoints = points, enemyLevel = 1 });
        boss.transform.position = points[2].position;

        // The intro leaves the game paused (nothing in src ends it: the prefab's close does); the
        // player resumes, the gun finishes drawing, and a shot at the boss's body shortens the
        // boss bar (590 wide when full).
        TimeScale.SetPause(false);
        LevelScene.Frames(2);
        LevelScene.Shoot();
        Assert.Equal(boss.HP - CameraManager.instance.playerGun.curGunProperty.gunData.damage, boss.curHp);
        Assert.Equal(boss.curHp / boss.HP * 590, panel.bossBlood.GetComponent<RectTransform>().sizeDelta.x, 3);

        // Decoys: four copies on the path; a hit decoy bursts into a scare box with the real boss's attack.
        boss.SetSkill(1);
        ClownEnemyK[] decoys = System.Array.FindAll(Object.FindObjectsOfType<ClownEnemyK>(), k => k.isFake);
        Assert.Equal(4, decoys.Length);
        decoys[0].ReceiveAttack(new AttackParam { damage = 10, enemySite = EnemySite.Body });
        ClownEnemyBox box = Object.FindObjectOfType<ClownEnemyBox>();
        Assert.Equal(ConfigData.Instance().enemyConfigdata[(int)MonsterId.小丑怪K][1].atk, box.damage);
        LevelScene.Frames(1);
        Assert.False(decoys[0]);
        // Hitting the real boss ends the trick: the other decoys vanish.
        boss.ReceiveAttack(new AttackParam { damage = 10, enemySite = EnemySite.Body });
        LevelScene.Frames(1);
        Assert.False(decoys[1] || decoys[2] || decoys[3]);
    }
}
