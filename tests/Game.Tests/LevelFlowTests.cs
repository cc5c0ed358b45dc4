using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The flow of a level: moving on, aiming, the first chapter's
// hints, the fail screen, hostage mode, blasts, the endless counter and the wave crate.
public class LevelFlowTests : World, System.IDisposable
{
    // The prefab placeholders outlive a test: take this class's panel content off again.
    public void Dispose()
    {
        GamePanel panel = Resources.Load<GameObject>("UIPrefab/GamePanel").GetComponent<GamePanel>();
        if (panel.guidePanel != null) Object.DestroyImmediate(panel.guidePanel.gameObject);
        panel.guidePanel = null;
        panel.guideFigers = new Guidefiger[0];
        panel.hstageBlood = panel.transform.Find("hstageBlood").gameObject;
        Input.mouseHeld.Clear();
    }

    static Player Hero { get { return Player.instance; } }

    static void Die() { Hero.ReceiveAttack(new AttackParam { damage = Hero.HP + 1 }); LevelScene.Frames(1); }

    static PanelFailed Failed { get { return Panel(EnumUIType.PanelFailed).GetComponent<PanelFailed>(); } }

    // A finger on the screen at each point in turn, one frame each, then lifted.
    static void Drag(params Vector3[] points)
    {
        Input.mouseHeld.Add(0);
        foreach (Vector3 p in points)
        {
            Input.mousePosition = p;
            LevelScene.Frames(1);
        }
        Input.mouseHeld.Remove(0);
        LevelScene.Frames(1);
    }

    [Fact]
    public void MovesOnOnceTheWaveIsCleared()
    {
        Boot();
        // Scene input: P1 is 6 ahead, and its spring starts the last wave, 3 beyond it.
        Transform p1 = null;
        LevelScene.Enter(2, scene: () =>
        {
            p1 = LevelScene.path.pathPointTFs[1];
            p1.position = new Vector3(0, 0, 6);
            LevelScene.enemyCreat.isLast = false;
            GameObject creator = new GameObject("EnemyCreat1");
            creator.SetActive(false);
            EnemyCreat next = creator.AddComponent<EnemyCreat>();
            next.isLast = true;
            Transform point = new GameObject("EnemyPoint1").transform;
            point.position = new Vector3(0, 0, 9);
            next.EnemyWaves = new[] { new Wave { Enemys = new[] { new EnemyClass { Obj = LevelScene.enemyPrefab, CreatPos = point, NextTime = 0.1f, isAttackPlayer = true } }, BossEnemys = new BossClass[0], creatDelayTm = 0 } };
            p1.GetComponentInChildren<SpringPlayer>().eventPropertys = new[]
            {
                new EventPlayerProperty { eventType = EventPlayerType.CreatEnemy, enemyCreatTf = creator.transform },
                new EventPlayerProperty { eventType = EventPlayerType.Stop, unlockEnemyCreats = new[] { next } },
            };
        });
        Assert.Equal(Vector3.zero, Hero.transform.position);   // held by the wave

        // The wave cleared, the player walks on.
        LevelScene.ShootDead(LevelManager.instance.LevelEnemys[0]);
        LevelScene.Frames(30);
        float z = Hero.transform.position.z;
        Assert.InRange(z, 0.5f, 1.5f);
        // Dead, it stays where it fell; revived, it goes on to P1, whose wave starts.
        Die();
        LevelScene.Frames(30);
        Assert.Equal(z, Hero.transform.position.z);
        Hero.SetPlayerRevive();
        LevelScene.Frames(200);
        Assert.InRange(Hero.transform.position.z, 4.5f, 6f);   // at P1's spring
        LevelScene.ShootDead(Assert.Single(LevelManager.instance.LevelEnemys));
        LevelScene.Frames(3);
        Assert.Equal(GameState.Win, GameManager.instance.gamestate);
    }

    [Fact]
    public void DragTurnsTheView()
    {
        Boot();
        GameManager.instance.mouseMoveSpeed = 0.2f;   // start scene value: 0.1° a pixel by default
        LevelScene.Enter(2);
        Enemy enemy = LevelManager.instance.LevelEnemys[0];
        enemy.curTransform.position = Quaternion.Euler(0, 30, 0) * new Vector3(0, 0, 3);
        Transform view = CameraManager.instance.curTransform;

        // A press, held still, turns nothing (nor does it count from the last drag's point).
        Drag(new Vector3(900, 0, 0), new Vector3(900, 0, 0));
        Assert.Equal(0, view.eulerAngles.y, 3);
        // 300 pixels to the right turn the view 30°, onto the enemy off to the side.
        Drag(new Vector3(100, 0, 0), new Vector3(400, 0, 0));
        Assert.Equal(30, view.eulerAngles.y, 3);
        LevelScene.Shoot();
        Assert.True(enemy.curHp < enemy.HP);
    }

    [Fact]
    public void FirstChapterHints()
    {
        Boot();
        GameManager.instance.mouseMoveSpeed = 0.2f;
        // GamePanel prefab content: the guide panel and the three hints' finger places.
        GamePanel content = Resources.Load<GameObject>("UIPrefab/GamePanel").GetComponent<GamePanel>();
        GameObject guide = new GameObject("Guide");
        guide.transform.SetParent(content.transform, false);
        guide.SetActive(false);
        content.guidePanel = guide.AddComponent<GuidePanel>();
        content.guidePanel.DragObj = Child<Image>(guide, "Drag").gameObject;
        content.guidePanel.figer = Child<Image>(guide, "Finger").transform;
        content.guidePanel.talkMes = Child<Text>(guide, "Talk");
        content.guideFigers = new[]
        {
            new Guidefiger { guideType = TeachEnum.滑动, talk = "Swipe" },
            new Guidefiger { guideType = TeachEnum.开火, figerParentTf = content.transform, figerTopTf = content.FightBtn.transform, talk = "Fire" },
            new Guidefiger { guideType = TeachEnum.换子弹, figerParentTf = content.transform, figerTopTf = content.ChangeBullit.transform, talk = "Reload" },
        };
        LevelScene.Enter(0);
        GamePanel panel = GamePanel.instance;
        Vector3 at = LevelManager.instance.LevelEnemys[0].curTransform.position;
        System.Func<string> hint = () =>
        {
            // The enemy's head and body enter a new zone at once: one hint.
            LevelScene.Zone<TeachCollider>(at).GetComponent<BoxCollider>().size = new Vector3(1, 4, 1);
            LevelScene.Frames(1);
            return panel.guidePanel.gameObject.activeSelf ? panel.guidePanel.talkMes.text : null;
        };

        Assert.Equal("Swipe", hint());
        Assert.Equal(0f, Time.timeScale);
        panel.SetAttack();
        Assert.False(panel.isEnterAttack);   // the buttons are off
        Drag(new Vector3(100, 0, 0), new Vector3(150, 0, 0));
        Assert.False(panel.guidePanel.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        Assert.Equal("Fire", hint());
        Drag(new Vector3(100, 0, 0), new Vector3(150, 0, 0));   // not the drag hint: it stays
        Assert.True(panel.guidePanel.gameObject.activeSelf);
        LevelScene.Shoot();
        Assert.False(panel.guidePanel.gameObject.activeSelf);

        Assert.Equal("Reload", hint());
        panel.RefreshBullet();
        Assert.False(panel.guidePanel.gameObject.activeSelf);
        // Each hint shows once: a further zone shows nothing.
        Assert.Null(hint());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void FailScreenAndRevive()
    {
        Boot();
        LevelScene.Enter(2, 2);
        LevelScene.enemyCreat.isLast = false;   // no win once revival clears the wave
        Die();
        Assert.Equal(GameState.Failed, GameManager.instance.gamestate);
        Assert.True(Failed.gameObject.activeSelf);

        // No Relive item and a failed video: nothing happens.
        GMGSDK.adResult = false;
        Click(Failed.reviveBtn);
        Assert.True(Hero.isDead);
        Assert.True(Failed.gameObject.activeSelf);
        Assert.Equal((int)VedioWatchPos.ReviveVideo, GMGSDK.lastAdPos);
        // The revive video watched through: revived, every enemy within 10 cleared, the panel shut.
        GMGSDK.adResult = true;
        Click(Failed.reviveBtn);
        Assert.False(Hero.isDead);
        Assert.Equal(GameState.GameRun, GameManager.instance.gamestate);
        Assert.Empty(LevelManager.instance.LevelEnemys);
        Assert.False(Failed.gameObject.activeSelf);

        // With a Relive item, the item is used and no video shows.
        Payment.Instance.AddItem(ItemIdEnum.Relive, 1);
        Die();
        GMGSDK.lastAdPos = 0;
        Click(Failed.reviveBtn);
        Assert.False(Hero.isDead);
        Assert.Equal(0, Payment.Instance.GetItem(ItemIdEnum.Relive));
        Assert.Equal(0, GMGSDK.lastAdPos);
    }

    [Fact]
    public void EndlessLevel_CountsWavesAndEndsOnTheFailScreen()
    {
        Boot();
        LevelScene.chapterType = ChapterType.无尽关卡;
        try { LevelScene.Enter(2); }
        finally { LevelScene.chapterType = ChapterType.普通关卡; }
        Text counter = GamePanel.instance.bochiNum;
        Assert.Equal("1", counter.text);

        LevelScene.ShootDead(LevelManager.instance.LevelEnemys[0]);
        LevelScene.Frames(30);
        Assert.Equal("2", counter.text);   // once per wave, not once per frame
        Assert.Equal(GameState.GameRun, GameManager.instance.gamestate);

        // Giving up on the fail screen leaves to the menu.
        Die();
        Click(Failed.giveUpBtn);
        LevelScene.Frames(10);
        Assert.False(Panel(EnumUIType.GamePanel).activeSelf);
        Assert.False(Panel(EnumUIType.PanelFailed).activeSelf);
        Assert.True(Panel(EnumUIType.PanelMain).activeSelf);
        Assert.Null(Object.FindObjectOfType<Player>());
    }

    [Fact]
    public void HostageZone_InAnOrdinaryLevel()
    {
        Boot();
        // The hostage's bar prefab, the UI camera and the hostage prefab.
        HostageBlood bar = Resources.Load<GameObject>("HostageBlood").GetComponent<HostageBlood>();
        bar.helpTalk = new[] { Child<Image>(bar.gameObject, "Help0").gameObject, Child<Image>(bar.gameObject, "Help1").gameObject };
        Resources.Load<GameObject>("UIPrefab/GamePanel").GetComponent<GamePanel>().hstageBlood = bar.gameObject;
        GameManager.instance.UICamera = new GameObject("UICamera").AddComponent<Camera>();
        LevelScene.Enter(2);
        // In hostage mode the wave's enemies make for their own spot.
        LevelScene.enemyCreat.EnemyWaves[0].Enemys[0].remoteEnemyTarget = LevelScene.enemyGoal;
        GameObject hostage = GameManager.instance.hostageObj = LevelScene.Prefab("Hostage");
        hostage.AddComponent<Hostage>().HP = 100;
        System.Func<int> zone = () =>
        {
            LevelScene.Zone<HostageCreatCollider>(Hero.curTransform.position).hostageCreatPoint = LevelScene.enemyGoal;
            LevelScene.Frames(2);
            return GamePanel.instance.getGoldNumPar.GetComponentsInChildren<HostageBlood>().Length;
        };

        // During the alarm bomb (the mode a thrown black hole sets) the zone does nothing.
        LevelManager.instance.curCombatMode = CombatMode.闹铃炸弹;
        Assert.Equal(0, zone());
        // Back in the level's ordinary state, as the blast leaves it, the hostage comes.
        LevelManager.instance.SetCombatMode(CombatMode.普通模式);
        Assert.Equal(1, zone());
        Assert.Equal(CombatMode.人质模式, LevelManager.instance.curCombatMode);
        // During that hostage another zone does nothing.
        Assert.Equal(1, zone());
    }

    // Effect prefabs: blank objects.
    static GameObject Fx() { return GameManager.instance.barrelHitEffect = LevelScene.Prefab("Fx"); }

    [Fact]
    public void OilBarrel_ReachesEveryEnemyInItsRadius()
    {
        Boot();
        LevelScene.Enter(2, 3);
        Enemy a = LevelManager.instance.LevelEnemys[0], b = LevelManager.instance.LevelEnemys[1], far = LevelManager.instance.LevelEnemys[2];
        far.curTransform.position = new Vector3(10, 0, 3);
        Transform cam = CameraManager.instance.mainCameraTf.transform;
        GameObject go = new GameObject("Barrel");
        go.layer = ConstData.GroundLayer;
        go.tag = ConstData.OilBoxTag;
        go.transform.position = cam.position + cam.forward * 1.5f;
        go.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
        OilBox barrel = go.AddComponent<OilBox>();
        barrel.damageRadius = 2.5f;
        barrel.DeadEffect = Fx();

        LevelScene.Shoot();
        Assert.True(a.isDead && b.isDead);
        Assert.False(far.isDead);   // out of reach
    }

    [Fact]
    public void BlackHole_FullDamageAfterABoss()
    {
        Boot();
        LevelScene.Enter(2, 2);
        Enemy plain = LevelManager.instance.LevelEnemys[0], boss = LevelManager.instance.LevelEnemys[1];
        boss.isBoss = true;   // the blast reaches it first
        GameManager.instance.enemyWenHaoObj = Fx();
        GameObject hole = new GameObject("BlackHole");
        hole.SetActive(false);
        hole.transform.position = plain.curTransform.position;
        hole.AddComponent<Rigidbody>();
        BlackHole bh = hole.AddComponent<BlackHole>();
        bh.attractRadius = 2;
        bh.delayBoomTm = 1;
        bh.fireBall = Child<Transform>(hole, "FireBall");
        bh.boomEffectObj = Fx();
        hole.SetActive(true);
        LevelScene.Frames(33);

        Assert.True(plain.isDead);
        Assert.Equal(boss.HP * 0.8f, boss.curHp, 3);   // a boss loses only a fifth
    }

    [Fact]
    public void WaveCrate()
    {
        Boot();
        LevelScene.Enter(2);
        WoodenBox crate = LevelScene.playerManager.playerCreats[0].awardBoxCreatPoints[0].GetComponent<WoodenBox>();
        Assert.False(crate.gameObject.activeSelf);

        LevelScene.ShootDead(LevelManager.instance.LevelEnemys[0]);
        LevelScene.Frames(3);
        Assert.True(crate.gameObject.activeSelf);
        Assert.True(crate.isAwardBox);
    }

    static void Kill(Enemy e) { e.ReceiveAttack(new AttackParam { damage = e.HP, enemySite = EnemySite.Body }); LevelScene.Frames(10); }

    [Fact]
    public void BossWaves_EachBringsItsBossAndTheLastBossHoldsTheEnd()
    {
        Boot();
        LevelScene.Enter(2, scene: () =>
        {
            GameObject bossPrefab = LevelScene.Enemy();
            bossPrefab.GetComponent<Enemy>().isBoss = true;
            BossClass boss = new BossClass { Obj = bossPrefab, CreatPos = LevelScene.enemyPoint, firstWaveDelay = 0.1f, waveDelay = 0.1f };
            Wave first = LevelScene.enemyCreat.EnemyWaves[0];
            first.BossEnemys = new[] { boss };
            LevelScene.enemyCreat.EnemyWaves = new[] { first, new Wave { Enemys = first.Enemys, BossEnemys = new[] { boss }, creatDelayTm = 0 } };
            LevelScene.enemyCreat.isLast = false;
        });
        System.Func<Enemy[]> bosses = () => LevelManager.instance.LevelEnemys.FindAll(e => e.isBoss).ToArray();
        Assert.Single(bosses());
        Kill(LevelManager.instance.LevelEnemys.Find(e => !e.isBoss));
        Assert.Equal(2, bosses().Length);
        Kill(LevelManager.instance.LevelEnemys.Find(e => !e.isBoss));

        // The waves are spawned, but the run is over only once the bosses are dead too.
        LevelScene.Frames(10);
        Assert.False(LevelScene.enemyCreat.isAllOver);
        // The first wave's boss outlives the second's.
        Enemy firstBoss = bosses()[0];
        Kill(bosses()[1]);
        Assert.False(LevelScene.enemyCreat.isAllOver);
        Kill(firstBoss);
        Assert.True(LevelScene.enemyCreat.isAllOver);

        // Enabled again, the creator runs its waves anew.
        LevelScene.enemyCreat.gameObject.SetActive(false);
        LevelScene.enemyCreat.gameObject.SetActive(true);
        LevelScene.Frames(10);
        Assert.False(LevelScene.enemyCreat.isAllOver);
        Assert.Single(bosses());
    }
}
