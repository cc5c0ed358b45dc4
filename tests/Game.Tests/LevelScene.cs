/*
 * Builds, in the test process, the objects of a chapter scene and drives its frames. Enter sets
 * the start-scene values, has LevelManager load the chapter, and steps until the menu marker is
 * gone. It then calls Build, runs any extra scene content from the caller, and plays 45 frames.
 * Build overwrites the public static fields on every call, so a test reads the latest scene
 * through them. Frames steps the engine and, after each step, calls PlayGunStates. PlayGunStates
 * keeps the last animator, state and normalized time in static fields to decide when a gun state
 * counts as entered.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// A chapter's scene, the test's input: PlayerManager's player on a two-point path whose first
// SpringPlayer starts an EnemyCreat wave of RemoteEnemy prefabs (Head/Body colliders, an attack
// hitting through DistanceAttack), the camera rig with PlayerGun, and the start scene's values a
// level reads. Boot, then Enter. Frames also plays the gun's animator states as the engine would.
public static class LevelScene
{
    public static GameObject prefabs;                 // inactive holder: its children are prefabs
    public static GameObject enemyPrefab, playerPrefab;
    public static PlayerManager playerManager;
    public static CameraManager cameraManager;
    public static PathBase path;
    public static SpringPlayer spring;                // at the path's start, where the player appears
    public static EnemyCreat enemyCreat;
    public static Transform enemyPoint;               // the wave's spawn point, 3 ahead of the player
    public static Transform enemyGoal;                // where the enemies stand to attack
    public static ChapterType chapterType = ChapterType.普通关卡;

    /// <summary>
    /// Makes one entry per chapter up to ChapterMaxNum + 3, all of the current chapterType; with
    /// ChapterMaxNum 5 that is eight entries, Chapter0 to Chapter7. chapterType is read at the
    /// moment of the call, so a test that changes it must do so before Enter and reset it
    /// afterwards.
    /// </summary>
    public static LevelManager.LevelInfor[] Infos()
    {
        LevelManager.LevelInfor[] infos = new LevelManager.LevelInfor[DataManager.Instance.ChapterMaxNum + 3];
        for (int i = 0; i < infos.Length; i++)
            infos[i] = new LevelManager.LevelInfor { chapterName = "Chapter" + i, curType = chapterType };
        return infos;
    }

    // Loads the chapter through LevelManager.loadGameLevel, builds its scene (plus the test's own
    // scene content, if given), runs 1.5 s.
    public static void Enter(int chapter = 2, int enemies = 1, System.Action scene = null)
    {
        // Runs before the load so the level finds its pool, gun templates, clips and panel values
        // when it starts.
        StartSceneValues();
        DataManager.Instance.curSelectChapterI = chapter;
        GameObject menuObject = new GameObject("MenuSceneObject");   // gone once the chapter loads
        LevelManager.instance.loadGameLevel(chapter);
        // Unity reports a destroyed object as null, so the loop ends once the load has removed the
        // marker, or after at most 10 steps of 1/30 s.
        for (int i = 0; i < 10 && menuObject != null; i++)
            Frame.Step(1f / 30f);
        Build(chapter, enemies);
        // Caller content runs after Build has woken the scene but before any frame is played, so
        // moved path points, extra creators or new spring events are in place before the spring
        // fires the wave.
        if (scene != null) scene();
        Frames(45);
    }

    // What the start scene's objects and the panel prefabs hold for a level.
    public static void StartSceneValues()
    {
        LevelManager.instance.levelInfors = Infos();
        GameManager gm = GameManager.instance;
        // A new inactive holder on every call: templates made under it stay inactive in the
        // hierarchy, so their components don't run as scene objects.
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        prefabs.transform.SetParent(gm.transform);
        gm.maxEnemyCount = 10;
        // An existing pool is kept across calls; the holder, the gun templates and the clips are
        // rebuilt each time.
        if (gm.UIPool == null)
        {
            GameObject pool = new GameObject("UIPool");
            pool.transform.SetParent(gm.transform);
            gm.UIPool = pool.AddComponent<Pool>();
        }
        // Makes 16 rifle templates named Gun0 to Gun15; switching to index 3 gives the clone
        // "Gun3(Clone)".
        gm.playerGunPre = new GameObject[16];
        for (int i = 0; i < gm.playerGunPre.Length; i++)
            gm.playerGunPre[i] = Gun("Gun" + i, GameGunType.步枪);
        SoundManager s = SoundManager.self;
        s.gameStartAc = Clips("start");
        s.enemyWaveUnlockAc = Clips("unlock");

        GamePanel panel = Resources.Load<GameObject>("UIPrefab/GamePanel").GetComponent<GamePanel>();
        // All four digit arrays share one array of ten sprites.
        panel.bulletSprite = panel.headKillNums = panel.scoreNums = panel.skillSprit = Digits();
        // Adds an Image only where none exists yet, because the prefab keeps its components from
        // one test to the next.
        foreach (GameObject go in new[] { panel.bullteNum, panel.numberObj })
            if (go.GetComponent<Image>() == null) go.AddComponent<Image>();
        ShowHeadKillImg headKill = panel.HeadKillEffect.GetComponent<ShowHeadKillImg>() ?? panel.HeadKillEffect.AddComponent<ShowHeadKillImg>();
        headKill.headKilliMg = headKill.killNumberObjTranPra = panel.HeadKillEffect.transform;
    }

    // The GamePanel prefab's skill gauge, full after `steps` one-second steps, and the skill's clip.
    public static SkillSlider SkillGauge(float steps)
    {
        // totalFuryPath is steps and addPath is 1; with steps 3 the gauge gains a third each
        // second. The components go onto the shared prefab, so RemoveSkillGauge has to run after
        // each test that calls this.
        GameObject skill = Resources.Load<GameObject>("UIPrefab/GamePanel").GetComponent<GamePanel>().skill;
        SkillSlider slider = skill.AddComponent<SkillSlider>();
        slider.skillSliderImg = skill.AddComponent<Image>();
        slider.totalFuryPath = steps;
        slider.addPath = 1;
        SoundManager.self.playerSkillAc = Clips("skill");
        return slider;
    }

    // The prefab placeholders outlive a test: take the gauge off again.
    public static void RemoveSkillGauge()
    {
        GameObject skill = Resources.Load<GameObject>("UIPrefab/GamePanel").GetComponent<GamePanel>().skill;
        // The null check lets this run even when SkillGauge was never called.
        foreach (Component c in new Component[] { skill.GetComponent<SkillSlider>(), skill.GetComponent<Image>() })
            if (c != null) Object.DestroyImmediate(c);
    }

    /// <summary>
    /// Makes a one-clip array, with the clip's name telling which sound it stands for.
    /// </summary>
    static AudioClip[] Clips(string name) { return new[] { new AudioClip { name = name } }; }

    static Sprite[] Digits()
    {
        // Sprite i is the digit i, for i from 0 to 9.
        Sprite[] digits = new Sprite[10];
        for (int i = 0; i < 10; i++) digits[i] = new Sprite { name = "digit" + i };
        return digits;
    }

    // The chapter scene's objects, woken together as a loaded scene is.
    public static void Build(int chapter, int enemies)
    {
        // Every top-level object goes into this list inactive through Node, so none of them wakes
        // before all the others exist.
        List<GameObject> scene = new List<GameObject>();

        // Builds the camera chain CameraRig > Trembling > MainCamera > PlayerGun; the gun follows
        // the camera's turn and shake.
        GameObject rig = Node("CameraRig", null, Vector3.zero, scene);
        cameraManager = rig.AddComponent<CameraManager>();
        cameraManager.tremblingTf = Node("Trembling", rig, Vector3.zero).transform;
        GameObject cam = Node("MainCamera", cameraManager.tremblingTf.gameObject, Vector3.zero);
        cameraManager.mainCameraTf = cam.AddComponent<Camera>();
        cam.AddComponent<Animator>();
        GameObject gunRoot = Node("PlayerGun", cam, Vector3.zero);
        PlayerGun playerGun = gunRoot.AddComponent<PlayerGun>();
        cameraManager.playerGun = playerGun;
        // Both throw objects start inactive, until a skill shows one of them.
        playerGun.throwBullet = Throw("ThrowBullet", gunRoot, false);
        playerGun.iceCreatBullet = Throw("IceCreat", gunRoot, true);

        // Path P0 (spring, start) -> P1.
        GameObject pathGo = Node("PlayerPath", null, Vector3.zero, scene);
        path = pathGo.AddComponent<PathBase>();
        path.curRoleType = RoleType.Player;
        Transform p0 = Node("P0", pathGo, Vector3.zero).transform;
        // P1 is one unit ahead by default; a test's scene content can move it, as the walking test
        // does to z 6.
        Transform p1 = Node("P1", pathGo, new Vector3(0, 0, 1)).transform;
        path.pathPointTFs = new[] { p0, p1 };
        spring = Trigger<SpringPlayer>("Spring0", p0.gameObject);
        spring.moveSpeed = 1;
        Trigger<SpringPlayer>("Spring1", p1.gameObject).moveSpeed = 1;

        // The spawn point is 3 ahead of P0, and the goal is 0.4 short of it at 2.6.
        enemyPoint = Node("EnemyPoint", null, new Vector3(0, 0, 3), scene).transform;
        enemyGoal = Node("EnemyGoal", null, new Vector3(0, 0, 2.6f), scene).transform;
        enemyPrefab = Enemy();
        // The creator starts inactive; the spring's CreatEnemy event refers to it by its
        // transform.
        GameObject creator = Node("EnemyCreat", null, Vector3.zero, scene);
        creator.SetActive(false);
        enemyCreat = creator.AddComponent<EnemyCreat>();
        // Tests set isLast to false where clearing this wave must not win the level.
        enemyCreat.isLast = true;
        // Makes one entry per requested enemy, all from the same template and spawn point, each
        // with NextTime 0.1.
        EnemyClass[] wave = new EnemyClass[enemies];
        for (int i = 0; i < enemies; i++)
            wave[i] = new EnemyClass { Obj = enemyPrefab, CreatPos = enemyPoint, NextTime = 0.1f, isAttackPlayer = true, enemyComeState = EnemyState.行走 };
        enemyCreat.EnemyWaves = new[] { new Wave { Enemys = wave, BossEnemys = new BossClass[0], creatDelayTm = 0 } };
        // The events run in this order: CreatEnemy first, then Stop, which unlocks this creator.
        spring.eventPropertys = new[]
        {
            new EventPlayerProperty { eventType = EventPlayerType.CreatEnemy, enemyCreatTf = creator.transform },
            new EventPlayerProperty { eventType = EventPlayerType.Stop, unlockEnemyCreats = new[] { enemyCreat } },
        };

        // The player template lives under the prefab holder; PlayerManager receives it as
        // playerPre.
        playerPrefab = Prefab("Player");
        playerPrefab.layer = ConstData.PlayerLayer;
        playerPrefab.AddComponent<CharacterController>();
        Player player = playerPrefab.AddComponent<Player>();
        player.headPoint = Node("Head", playerPrefab, Vector3.zero).transform;
        player.planeObj = Node("Plane", playerPrefab, Vector3.zero);
        player.normalChapterHigh = 1.7f;
        GameObject pm = Node("PlayerManager", null, Vector3.zero, scene);
        playerManager = pm.AddComponent<PlayerManager>();
        playerManager.playerPre = playerPrefab;
        // The chapter's one wave crate point, hidden.
        GameObject cratePoint = Node("CratePoint", null, new Vector3(3, 0, 8));
        cratePoint.SetActive(false);
        cratePoint.AddComponent<WoodenBox>().destroyObj = Prefab("Fx");
        playerManager.playerCreats = new[] { new PlayerManager.PlayerCreat { pathBase = pathGo.transform, creatPoint = p0, chapterI = chapter, awardBoxCreatPoints = new[] { cratePoint } } };

        // Wakes the objects in the order they were made: the rig, the path, the spawn point, the
        // goal, the creator, then PlayerManager.
        foreach (GameObject go in scene)
            go.SetActive(true);
        // The creator was in the list and was just woken; it goes back to sleep until the spring's
        // event enables it.
        creator.SetActive(false);
    }

    /// <summary>
    /// Each gun template has one default bullet property and a fire interval of 0.1 s.
    /// </summary>
    public static GameObject Gun(string name, GameGunType type)
    {
        GameObject go = Prefab(name);
        GunProperty gun = go.AddComponent<GunProperty>();
        gun.curGuntype = type;
        gun.gunAnimator = go.AddComponent<Animator>();
        gun.gunTf = Node("Model", go, Vector3.zero).transform;
        gun.fireInterValTm = 0.1f;
        gun.shootSkill = Node("Shoot", go, Vector3.zero).AddComponent<BulletCreat>();
        gun.shootSkill.bulletCreatPropertys = new[] { new BulletCreat.bulletCreatProperty() };
        return go;
    }

    // Its attack's hit (DistanceAttack) lands half way through the attack clip.
    public static GameObject Enemy()
    {
        // Only the Head hitbox carries HeadTag; both hitboxes sit on EnemyLayer.
        GameObject go = Prefab("Enemy");
        go.layer = ConstData.EnemyLayer;
        go.tag = "Enemy";
        go.AddComponent<Animator>();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<NavMeshObstacle>();
        RemoteEnemy enemy = go.AddComponent<RemoteEnemy>();
        enemy.curMonsterId = MonsterId.瘦普通怪;
        enemy.attackCd = 3;
        enemy.attackRadius = 2;
        enemy.provactionCd = 100;
        // Reads enemyGoal as it is now; Build assigns the goal before it calls this.
        enemy.target = enemyGoal;
        enemy.headPoint = Node("HeadPoint", go, new Vector3(0, 1.7f, 0)).transform;
        Hitbox("Head", go, new Vector3(0, 1.7f, 0), new Vector3(0.4f, 0.4f, 0.4f)).tag = ConstData.HeadTag;
        Hitbox("Body", go, new Vector3(0, 0.9f, 0), new Vector3(0.6f, 1.2f, 0.4f));
        // Attack0 and Hit both start inactive. The skill step shows Hit at 0.5 of the clip and
        // hides it at 0.9.
        GameObject attack = Node("Attack0", go, Vector3.zero);
        attack.SetActive(false);
        GameObject hit = Node("Hit", attack, Vector3.zero);
        hit.SetActive(false);
        hit.AddComponent<DistanceAttack>().selfType = SelfType.Enemy;
        NormalSkill skill = attack.AddComponent<NormalSkill>();
        skill.SkillSteps = new[] { new NormalSkill.SkillStep { StartWithAnim = 0.5f, skillStepTF = hit.transform, isAutoHide = true, HideWithAnim = 0.9f } };
        enemy.Attacks = new[] { skill };
        return go;
    }

    /// <summary>
    /// Parents the object under the current holder. Before StartSceneValues has run, prefabs is
    /// null and the object is made as a scene root.
    /// </summary>
    public static GameObject Prefab(string name)
    {
        return Node(name, prefabs, Vector3.zero);
    }

    // A trigger zone of component T at pos (a kinematic body, so the engine reports who enters).
    public static T Zone<T>(Vector3 pos) where T : Component
    {
        // Each call makes a fresh zone, so a second call in the same place counts as a new zone
        // that can be entered again.
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.position = pos;
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.AddComponent<Rigidbody>().isKinematic = true;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// With a scene list, the object is set inactive before it is parented and positioned. Without
    /// a list, it takes its parent's active state.
    /// </summary>
    static GameObject Node(string name, GameObject parent, Vector3 localPos, List<GameObject> scene = null)
    {
        GameObject go = new GameObject(name);
        if (scene != null)
        {
            go.SetActive(false);
            scene.Add(go);
        }
        // Passing false to SetParent keeps the local values, so localPos is measured from the
        // parent.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = localPos;
        return go;
    }

    static GameObject Hitbox(string name, GameObject parent, Vector3 localPos, Vector3 size)
    {
        GameObject go = Node(name, parent, localPos);
        go.layer = ConstData.EnemyLayer;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    static T Trigger<T>(string name, GameObject parent) where T : Spring
    {
        GameObject go = Node(name, parent, Vector3.zero);
        go.layer = 11;
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go.AddComponent<T>();
    }

    static ThrowBoomBullet Throw(string name, GameObject parent, bool ice)
    {
        // Starts inactive; a skill shows it.
        GameObject go = Node(name, parent, Vector3.zero);
        go.SetActive(false);
        go.AddComponent<Animator>();
        ThrowBoomBullet t = go.AddComponent<ThrowBoomBullet>();
        t.isIceCreat = ice;
        t.boomBulletTf = Node("Bullet", go, Vector3.zero).transform;
        return t;
    }

    // After each frame the gun's state behaviour gets OnStateEnter on a (re)start, then OnStateUpdate.
    public static void Frames(int count, float seconds = 1f / 30f)
    {
        // Plays count steps of the given length each; 30 frames of 1/30 s make one game second.
        for (int i = 0; i < count; i++)
        {
            Frame.Step(seconds);
            PlayGunStates();
        }
    }

    /// <summary>
    /// These values persist between tests, so the first frame after a new animator always counts as
    /// entering a state.
    /// </summary>
    static Animator lastAnimator;
    static string lastState;
    static float lastTime;
    static StateMachineBehaviour behaviour;

    public static void PlayGunStates()
    {
        CameraManager cm = CameraManager.instance;
        // Returns at once while no gun is drawn, for example while a gun is put away.
        if (cm == null || cm.playerGun == null || cm.playerGun.curGunProperty == null) return;
        Animator animator = cm.playerGun.curGunProperty.gunAnimator;
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        string state = cm.playerGun.curGunStateType.ToString();
        // Skips the frame until the animator has actually reached the state named after
        // curGunStateType.
        if (!info.IsName(state)) return;
        // A state counts as entered when the animator or state changes, or when the normalized
        // time falls back; going from 0.9 to 0.1 means the clip restarted.
        if (animator != lastAnimator || state != lastState || info.normalizedTime < lastTime)
        {
            lastAnimator = animator;
            lastState = state;
            // Makes a fresh behaviour for each entry, so nothing carries over from the last run of
            // a state.
            behaviour = Behaviour(cm.playerGun.curGunStateType);
            behaviour.OnStateEnter(animator, info, 0);
        }
        // Reads the state again after OnStateEnter, so the stored time and the update see any
        // change that entering made.
        info = animator.GetCurrentAnimatorStateInfo(0);
        lastTime = info.normalizedTime;
        behaviour.OnStateUpdate(animator, info, 0);
    }

    static StateMachineBehaviour Behaviour(GunState state)
    {
        switch (state)
        {
            case GunState.Shoot: return new AnimatorGunShowShoot();
            case GunState.ShowPre: return new AnimatorGunShowPre();
            case GunState.ShowOver: return new AnimatorGunShowOver();
            case GunState.RefreshBullet: return new AnimatorGunShowRefreshBullet();
            case GunState.ShootReady: return new AnimatorGunShowShootReady();
            // Any state not listed plays as Idle.
            default: return new AnimatorGunShowIdle();
        }
    }

    // Shots until the enemy is dead (at most 20); returns how many.
    public static int ShootDead(Enemy enemy)
    {
        // Shoots at most 20 times; a result of 20 can mean the enemy is still alive.
        int shots = 0;
        for (; shots < 20 && !enemy.isDead; shots++)
            Shoot();
        return shots;
    }

    // The fire button pressed and released, then frames for the shot.
    public static void Shoot(int frames = 4)
    {
        // Presses and then releases the fire button, then plays 4 frames by default so the shot
        // lands.
        GamePanel.instance.SetAttack();
        GamePanel.instance.OnClickButtonUp();
        Frames(frames);
    }
}
