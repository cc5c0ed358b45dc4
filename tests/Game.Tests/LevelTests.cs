/*
 * Drives the level scene through Boot and LevelScene.Enter, then steps frames and reads the
 * singleton managers (GameManager, LevelManager, DataManager, Player, CameraManager) to check
 * state after each action. Every test calls Boot before Enter, and some set PlayerPrefs first so
 * the loaded profile starts from known values. LevelTests follows the main loop: entering, a
 * headshot kill, taking damage, dying and reviving, and a win that saves progress and pays gold.
 * LevelRuleTests covers narrower rules: reloading, body hits, a wave that is not yet cleared, a
 * dead player, penetration, where a skill effect spawns, and an enemy path trigger.
 */
using UnityEngine;
using Xunit;

// Entering, shooting, dying and reviving, and winning, in the chapter scene LevelScene builds.
public class LevelTests : World
{
    /// <summary>
    /// Read through CameraManager.instance on each access, so it always returns the gun of the
    /// current boot.
    /// </summary>
    static PlayerGun Gun { get { return CameraManager.instance.playerGun; } }

    static void Until(System.Func<bool> done)
    {
        // Checks done before each frame, so nothing runs if the condition already holds. The
        // 300-frame cap ends a wait that never succeeds, and the caller's next assertion then
        // fails instead of the test hanging.
        for (int i = 0; i < 300 && !done(); i++)
            LevelScene.Frames(1);
    }

    [Fact]
    public void EnterALevel()
    {
        Boot();
        LevelScene.Enter(2);

        Assert.Equal(GameState.GameRun, GameManager.instance.gamestate);
        Assert.False(Panel(EnumUIType.PanelLoading).activeSelf);
        Assert.True(Panel(EnumUIType.GamePanel).activeSelf);
        // Placed at P0, whose spring drew the gun and started the wave, which holds it there.
        Assert.Equal(LevelScene.path.pathPointTFs[0].position, Player.instance.transform.position);
        Assert.Equal(GunState.Idle, Gun.curGunStateType);
        // Assert.Single checks that the wave holds exactly one enemy and returns that enemy.
        Enemy enemy = Assert.Single(LevelManager.instance.LevelEnemys);
        // 300 is the full health that later tests use as the untouched curHp.
        Assert.Equal(300, enemy.HP);
        Assert.Equal(1, LevelManager.instance.curAttackNormalEnemyNum);
    }

    [Fact]
    public void Shoot()
    {
        Boot();
        LevelScene.Enter(2);
        Enemy enemy = LevelManager.instance.LevelEnemys[0];
        configData.GunConfigRow gun = Gun.curGunProperty.gunData;

        LevelScene.Shoot();
        // The unaimed first shot counts as a head hit, so it deals headDamage times damage. The
        // float comparison uses a precision of 3 decimal places.
        Assert.Equal(300 - gun.headDamage * gun.damage, enemy.curHp, 3);
        Assert.Equal(gun.bulletMaxNum - 1, Gun.curBulletNum);

        // ShootDead returns the number of shots after the first. For example, 100 damage per shot
        // gives 300/100 = 3 shots in total.
        int shots = 1 + LevelScene.ShootDead(enemy);
        Assert.Equal(System.Math.Ceiling(300 / (gun.headDamage * gun.damage)), shots);
        Assert.True(enemy.isDead);
        Assert.Equal(1, LevelManager.instance.curKillEnemyNum);
        Assert.Equal(1, LevelManager.instance.curHeadKillNum);
        Assert.Equal(1, DataManager.Instance.headKillNumber);
        // A dead enemy is removed from LevelEnemys.
        Assert.Empty(LevelManager.instance.LevelEnemys);
    }

    [Fact]
    public void TakeDamageDieRevive()
    {
        Boot();
        LevelScene.Enter(2);
        Player player = Player.instance;
        Enemy enemy = LevelManager.instance.LevelEnemys[0];
        // The attack comes from enemyConfigdata[0], indexed by the enemy's level, and one hit
        // lowers the player's HP by exactly this amount.
        float atk = ConfigData.Instance().enemyConfigdata[0][enemy.level].atk;

        // Waits for the enemy's first attack to land.
        Until(() => player.curHp < player.HP);
        Assert.Equal(player.HP - atk, player.curHp);
        Assert.Equal(GameState.GameRun, GameManager.instance.gamestate);

        // Half an attack makes the next hit lethal. The check below shows that curHp stops at 0
        // instead of going to -atk/2.
        player.curHp = atk / 2;
        Until(() => player.isDead);
        Assert.Equal(0, player.curHp);
        Assert.Equal(GameState.Failed, GameManager.instance.gamestate);

        player.SetPlayerRevive();
        Assert.False(player.isDead);
        Assert.Equal(player.HP, player.curHp);
        Assert.Equal(GameState.GameRun, GameManager.instance.gamestate);
        Assert.True(enemy.isDead);   // revival clears the enemies within 10
    }

    [Fact]
    public void WinALevel()
    {
        // Set before Boot so the loaded profile has chapter 2 unlocked and chapter 1 passed; the
        // win then raises each by one.
        PlayerPrefs.SetInt("saveUnclockChapterI", 2);
        PlayerPrefs.SetInt("savePassChapterI", 1);
        Boot();
        LevelScene.Enter(2);
        int gold = DataManager.Instance.goldNum;

        LevelScene.ShootDead(LevelManager.instance.LevelEnemys[0]);
        // Gives the win a few frames to be processed after the last enemy dies.
        LevelScene.Frames(3);

        Assert.True(LevelManager.instance.isLastEnemyCreatOver);
        Assert.Equal(GameState.Win, GameManager.instance.gamestate);
        Assert.True(Panel(EnumUIType.WinPanel).activeSelf);
        Assert.Equal(3, DataManager.Instance.saveUnclockChapterI);
        Assert.Equal(2, DataManager.Instance.savePassChapterI);
        Assert.Equal(3, PlayerPrefs.GetInt("saveUnclockChapterI"));
        Assert.Equal(gold + DataManager.Instance.awardgoldNum, DataManager.Instance.goldNum);
    }
}

// Rules under them: reloads, hit sites, the win condition, a dead player.
public class LevelRuleTests : World
{
    static PlayerGun Gun { get { return CameraManager.instance.playerGun; } }

    [Fact]
    public void Reload_FullMagazineIgnored_EmptyMagazineReloadsOnFire()
    {
        Boot();
        LevelScene.Enter(2);
        int max = Gun.curGunProperty.gunData.bulletMaxNum;

        // Asking to reload with a full magazine changes nothing: the gun stays Idle and keeps
        // every bullet.
        GamePanel.instance.RefreshBullet();
        LevelScene.Frames(2);
        Assert.Equal(GunState.Idle, Gun.curGunStateType);
        Assert.Equal(max, Gun.curBulletNum);

        // Empties the magazine, so the next shot starts a reload instead of firing.
        Gun.SetBulletNum(false, -max);
        LevelScene.Shoot();
        Assert.Equal(GunState.RefreshBullet, Gun.curGunStateType);
        Assert.Equal(300, LevelManager.instance.LevelEnemys[0].curHp);   // no shot went out
        // 35 frames are enough for the reload to finish and return the gun to Idle.
        LevelScene.Frames(35);
        Assert.Equal(GunState.Idle, Gun.curGunStateType);
        Assert.Equal(max, Gun.curBulletNum);
    }

    [Fact]
    public void BodyShots_PlainDamage_KillIsNoHeadshot()
    {
        Boot();
        LevelScene.Enter(2);
        Enemy enemy = LevelManager.instance.LevelEnemys[0];
        int damage = Gun.curGunProperty.gunData.damage;
        Transform rig = CameraManager.instance.curTransform;
        // Aimed at the body before each shot (a rifle's body hit knocks the enemy back).
        System.Action aimAndShoot = () =>
        {
            // The rig is re-aimed at the Body child before every shot because knockback moves the
            // enemy.
            rig.rotation = Quaternion.LookRotation(enemy.transform.Find("Body").position - rig.position);
            LevelScene.Shoot();
        };

        aimAndShoot();
        // A body hit deals damage alone, without the headDamage factor.
        Assert.Equal(300 - damage, enemy.curHp, 3);
        // At most 20 more shots, so a miss cannot loop forever.
        for (int i = 0; i < 20 && !enemy.isDead; i++)
            aimAndShoot();
        Assert.Equal(1, LevelManager.instance.curKillEnemyNum);
        Assert.Equal(0, LevelManager.instance.curHeadKillNum);
        Assert.Equal(1, DataManager.Instance.nomoreKillNumber);
        Assert.Equal(0, DataManager.Instance.headKillNumber);
    }

    [Fact]
    public void NoWinWhileTheWaveLives()
    {
        Boot();
        // The enemies argument puts two enemies in the same wave.
        LevelScene.Enter(2, enemies: 2);
        Assert.Equal(2, LevelManager.instance.LevelEnemys.Count);
        Enemy first = LevelManager.instance.LevelEnemys[0];

        LevelScene.ShootDead(first);
        LevelScene.Frames(3);

        Assert.True(first.isDead);
        // With one enemy still alive, the wave is not over and no win is raised.
        Assert.False(LevelManager.instance.isLastEnemyCreatOver);
        Assert.Equal(GameState.GameRun, GameManager.instance.gamestate);
        // Panel returns null here because the win panel was never created.
        Assert.Null(Panel(EnumUIType.WinPanel));
    }

    [Fact]
    public void DeadPlayer_CannotShoot_AndWinIgnoresHits()
    {
        Boot();
        LevelScene.Enter(2);
        Player player = Player.instance;
        int bullets = Gun.curBulletNum;

        // HP plus one kills the player in a single hit.
        player.ReceiveAttack(new AttackParam { damage = player.HP + 1 });
        // Shooting while dead spends no bullet and leaves the enemy at full health.
        LevelScene.Shoot();
        Assert.Equal(GameState.Failed, GameManager.instance.gamestate);
        Assert.Equal(bullets, Gun.curBulletNum);
        Assert.Equal(300, LevelManager.instance.LevelEnemys[0].curHp);

        player.SetPlayerRevive();
        // With the state forced to Win, the next hit is ignored and the player keeps full HP.
        GameManager.instance.gamestate = GameState.Win;
        player.ReceiveAttack(new AttackParam { damage = 10 });
        Assert.Equal(player.HP, player.curHp);
    }

    [Fact]
    public void Penetration_ReachesASecondEnemyOfTheSamePrefab()
    {
        PlayerPrefs.SetInt("SaveGunI0Level", 6);   // gun 0 goes through one enemy from level 6
        Boot();
        LevelScene.Enter(2, enemies: 2);
        Enemy a = LevelManager.instance.LevelEnemys[0], b = LevelManager.instance.LevelEnemys[1];
        // Puts the second enemy 1 unit from the first along z, so a shot through the first can
        // reach it.
        b.curTransform.position = a.curTransform.position + new Vector3(0, 0, 1);

        LevelScene.Shoot();
        Assert.True(a.curHp < a.HP);
        Assert.True(b.curHp < b.HP);
    }

    [Fact]
    public void EnemySkillEffect_StartsAtThePlayer()
    {
        Boot();
        LevelScene.Enter(2);
        Enemy enemy = LevelManager.instance.LevelEnemys[0];
        // A skill step object of the enemy (as NormalSkill shows it) whose effect starts at its target.
        GameObject step = new GameObject("SkillStep");
        // The object is inactive while it is assembled, so the effect's Awake and OnEnable run
        // only at activation, after spawns is set.
        step.SetActive(false);
        step.transform.SetParent(enemy.transform, false);
        ShowSkillEffect effect = step.AddComponent<ShowSkillEffect>();
        GameObject fx = LevelScene.Prefab("SkillFx");
        effect.spawns = new[] { new ShowSkillEffect.Spawn { startPoint = ShowSkillEffect.CreatPoint.Target, EffectNeedShows = new[] { new ShowSkillEffect.EffectNeedShow { Obj = fx } } } };
        step.SetActive(true);

        // Finds the spawned copy, leaving out the fx prefab itself by reference.
        GameObject shown = System.Array.Find(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("SkillFx") && t.gameObject != fx).gameObject;
        // A Target start point places the effect at the player.
        Assert.Equal(Player.instance.curTransform.position, shown.transform.position);
    }

    [Fact]
    public void EnemyPath_ABossAtTheLastPointStillTakesItsTrigger()
    {
        Boot();
        LevelScene.Enter(2);
        Enemy boss = LevelManager.instance.LevelEnemys[0];
        boss.isBoss = true;
        // Gives the boss a collider so it can enter the trigger.
        boss.gameObject.AddComponent<BoxCollider>();
        // An enemy path of two points; the trigger at the last one faces sideways.
        GameObject pathGo = new GameObject("EnemyPath");
        // Kept inactive until the points and the trigger are in place.
        pathGo.SetActive(false);
        PathBase path = pathGo.AddComponent<PathBase>();
        path.curRoleType = RoleType.Enemy;
        Transform p0 = new GameObject("E0").transform, p1 = new GameObject("E1").transform;
        p0.SetParent(pathGo.transform, false);
        p1.SetParent(pathGo.transform, false);
        p1.localPosition = new Vector3(5, 0, 3);
        path.pathPointTFs = new[] { p0, p1 };
        GameObject trigger = new GameObject("SpringEnemy");
        trigger.transform.SetParent(p1, false);
        // The trigger's 90-degree turn about y is what the boss's crawlForward should copy.
        trigger.transform.rotation = Quaternion.Euler(0, 90, 0);
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        // A kinematic rigidbody lets the trigger raise events without physics moving it.
        trigger.AddComponent<Rigidbody>().isKinematic = true;
        trigger.AddComponent<SpringEnemy>();
        pathGo.SetActive(true);

        // Walking the path from its first point, not at the wave's goal.
        boss.curStayPathPoint = 0;
        boss.isArriveGoal = false;
        // Puts the boss on the last point; two frames let the trigger fire.
        boss.curTransform.position = p1.position;
        LevelScene.Frames(2);
        // The point index advances to 1, but because the boss is a boss on the last point, it does
        // not count as arriving at the goal.
        Assert.Equal(1, boss.curStayPathPoint);
        Assert.False(boss.isArriveGoal);
        Assert.Equal(trigger.transform.rotation, boss.crawlForward);
    }
}
