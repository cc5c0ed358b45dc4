/*
 * Tracks the enemies of the running level and, from that list, decides the win, the camera lock-on
 * and the timed pig-head effect. Enemies enter and leave LevelEnemys through RefeshEnemyList.
 * While the game state is GameRun, Update checks the win condition first and then counts down the
 * lock timer and the pig-head timer. LockAllEnemy fills lockedEnemys with the visible enemies, and
 * CheckEnemyLockTm then takes them one at a time as the camera target through GetCurLockEnemy and
 * GetTheNearEnemy. loadGameLevel opens the loading panel, resets all state through InitData, loads
 * the chapter scene and only then switches the state to GameRun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; OilBox, SceneItem and the methods below all reach the level state through
    /// this field.
    /// </summary>
    public static LevelManager instance;
    public ChapterType curChapterType;
    public List<Enemy> keyEnemys;
    public List<Enemy> LevelEnemys;
    public List<Enemy> lockedEnemys = new List<Enemy>();
    /// <summary>
    /// Lock duration in seconds, copied into curEnemyLockTm by LockAllEnemy and reduced by
    /// Time.deltaTime each frame.
    /// </summary>
    public float enemyLockTm;
    public float curEnemyLockTm;
    public int enemyIndex;
    public int curCreatEnemyWaves;
    public int curAttackNormalEnemyNum;
    public int curAttackBossEnemyNum;
    public int curKillEnemyNum;
    public int curHeadKillNum;
    public bool isGameOver;
    public bool isLastEnemyCreatOver;
    //是否已刷到最后怪
    public bool isLastEnemyCreat;
    public bool isSetLastEnmyDeadTime;
    public bool isLockEnemy;
    public bool isInPigHeadTm;
    public Enemy curLockedEnemy;
    /// <summary>
    /// Anchor for picking the next target by distance; ending a lock does not clear it, only
    /// InitData does, so a new lock session still measures from the previous target.
    /// </summary>
    Enemy lastLockEnemy;
    public CombatMode curCombatMode;
    public LevelInfor[] levelInfors;
    public bool isCameraEvent;
    /// <summary>
    /// Reused by every IsInView raycast.
    /// </summary>
    RaycastHit hitInfo;
    public float curPigHeadTm;

    private void Awake()
    {
        instance = this;
        isGameOver = false;
    }

    /// <summary>
    /// Runs from loadChapterScene before the scene loads; it indexes levelInfors with DataManager's
    /// curSelectChapterI, so that index must be valid by then.
    /// </summary>
    public void InitData()
    {
        LevelEnemys.Clear();
        lockedEnemys.Clear();
        curCreatEnemyWaves = 0;
        curAttackNormalEnemyNum = 0;
        curAttackBossEnemyNum = 0;
        keyEnemys.Clear();
        isLastEnemyCreatOver = false;
        isGameOver = false;
        isLastEnemyCreat = false;
        curKillEnemyNum = 0;
        curHeadKillNum = 0;
        isSetLastEnmyDeadTime = false;
        isLockEnemy = false;
        curEnemyLockTm = 0;
        curLockedEnemy = null;
        lastLockEnemy = null;
        curChapterType = levelInfors[DataManager.Instance.curSelectChapterI].curType;
        curCombatMode = CombatMode.普通模式;
        isCameraEvent = false;

        isInPigHeadTm = false;
        curPigHeadTm = 0;
        // LevelEnemys was cleared above, so this call changes no enemy yet; it only sets
        // isInPigHeadTm and a 999999 s countdown that outlasts any normal level.
        if (curChapterType == ChapterType.金猪关卡)
        {
            SetEnemyBecomePig(999999f);
        }

    }

    /// <summary>
    /// isAdd true counts a spawned enemy; false removes it and counts one kill per call.
    /// </summary>
    public void RefeshEnemyList(bool isAdd, Enemy enemy)
    {
        if (isAdd)
        {
            curAttackNormalEnemyNum++;
            LevelEnemys.Add(enemy);
        }
        else
        {
            curAttackNormalEnemyNum--;
            LevelEnemys.Remove(enemy);
            curKillEnemyNum++;
        }
    }

    private void Update()
    {
        if (GameManager.instance.gamestate != GameState.GameRun)
        {
            return;
        }

        // The win check runs before the timers, so a winning frame still advances the lock and
        // pig-head timers.
        SetGameWin();

        CheckEnemyLockTm();
        UpdatePigHeadTM();
    }


    public void loadGameLevel(int levelid)
    {
        StartCoroutine(goIntoLevel(levelid));
    }

    IEnumerator goIntoLevel(int levelid)
    {
        string chapterName = levelInfors[levelid].chapterName;
        yield return StartCoroutine(loadChapterScene(chapterName));
    }
    IEnumerator loadChapterScene(string levelstr)
    {
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelLoading);
        System.GC.Collect();
        InitData();

        yield return StartCoroutine(Singleton<UIManager>.mInstance.GetUIObject(EnumUIType.PanelLoading).GetComponent<PanelLoading>().StartLoadScene(levelstr));

        // Set only once the scene load finishes, so Update ignores the level while loading.
        GameManager.instance.gamestate = GameState.GameRun;
        SoundManager.self.PlayBgAudioClip();
    }

    /// <summary>
    /// Needs isLastEnemyCreatOver, which nothing here sets to true. isCanStop is cleared once the
    /// condition holds, even for 无尽关卡, which never wins here, and for 教学关卡 before the player
    /// reaches the goal.
    /// </summary>
    public void SetGameWin()
    {
        if (isAllEnemyDead()&& GameManager.instance.gamestate != GameState.Win && isLastEnemyCreatOver)
        {
            GamePanel.instance.isCanStop = false;
            if (levelInfors[DataManager.Instance.curSelectChapterI].curType == ChapterType.教学关卡)
            {
                if (Player.instance != null)
                {
                    if (Player.instance.isArriveGoal)
                    {
                        GameManager.instance.gamestate = GameState.Win;
                        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.WinPanel);
                    }
                }
            }
            else if (levelInfors[DataManager.Instance.curSelectChapterI].curType == ChapterType.无尽关卡)
            {
                return;
            }
            else
            {
                GameManager.instance.gamestate = GameState.Win;
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.WinPanel);
                Player.instance.SetRoleStopMove(RoleMoveState.Stop);
            }
        }
    }

    /// <summary>
    /// Only enemies that are not dying and pass IsInView are locked; the target itself is chosen on
    /// the next CheckEnemyLockTm, when curLockedEnemy is null.
    /// </summary>
    public void LockAllEnemy()
    {
        lockedEnemys.Clear();
        for (int i = 0; i < LevelEnemys.Count; i++)
        {
            if (!LevelEnemys[i].isWillDead)
            {
                if (IsInView(LevelEnemys[i].headPoint.position, LevelEnemys[i]))
                {
                    lockedEnemys.Add(LevelEnemys[i]);
                    LevelEnemys[i].SetBeLock(true);
                }
            }
        }

        // If no enemy is visible, no lock starts and the timer is left unchanged.
        if (lockedEnemys.Count > 0)
        {
            isLockEnemy = true;
            curEnemyLockTm = enemyLockTm;
        }
    }

    /// <summary>
    /// The ray from the camera toward the point must either hit nothing or hit an enemy-layer
    /// collider whose parent Enemy is this enemy; any other hit blocks the view.
    /// </summary>
    public bool IsInView(Vector3 worldPos, Enemy enemy)
    {
        Transform camTransform = CameraManager.instance.curTransform;
        Vector3 dir = (worldPos - camTransform.position).normalized;
        if (Physics.Raycast(camTransform.position, dir, out hitInfo))
        {
            Transform trans = hitInfo.collider.transform;
            if (trans.gameObject.layer != ConstData.EnemyLayer)
            {
                return false;
            }
            else
            {
                if (trans.GetComponentInParent<Enemy>() != enemy)
                {
                    return false;
                }
            }
        }
        // 转换为视口坐标（屏幕归一化坐标）
        Vector2 viewPos = CameraManager.instance.mainCameraTf.WorldToViewportPoint(worldPos);

        // 1. 点在相机前方（深度 > 0）
        float depthFactor = Vector3.Dot(camTransform.forward, dir);

        // 2. 点在视口范围内（x/y ∈ [0,1]）
        if (depthFactor > 0 && viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Retargets whenever the current target is missing or dying; at timeout it clears the target,
    /// unlocks the camera and clears every enemy's lock flag.
    /// </summary>
    void CheckEnemyLockTm()
    {
        if (isLockEnemy)
        {
            if (curEnemyLockTm > 0)
            {
                if (curLockedEnemy == null || curLockedEnemy.isWillDead)
                {
                    GetCurLockEnemy();
                }
                curEnemyLockTm -= Time.deltaTime;
            }
            else
            {
                curEnemyLockTm = 0;
                curLockedEnemy = null;
                CameraManager.instance.SetUnlockCamera();

                isLockEnemy = false;
                for (int i = 0; i < LevelEnemys.Count; i++)
                {
                    LevelEnemys[i].SetBeLock(false);
                }
            }
        }
    }

    /// <summary>
    /// Drops the old target from lockedEnemys so it cannot be picked again. If no candidate
    /// remains, the lock ends early in the same way as a timeout; otherwise the camera aims at the
    /// new target's headPoint.
    /// </summary>
    void GetCurLockEnemy()
    {
        if (curLockedEnemy != null)
        {
            curLockedEnemy.SetBeLock(false);
            lockedEnemys.Remove(curLockedEnemy);
            curLockedEnemy = null;
        }

        GetTheNearEnemy();

        if (curLockedEnemy == null)
        {
            curEnemyLockTm = 0;
            isLockEnemy = false;
            CameraManager.instance.SetUnlockCamera();
            for (int i = 0; i < LevelEnemys.Count; i++)
            {
                LevelEnemys[i].SetBeLock(false);
            }
        }
        else
        {
            CameraManager.instance.LockEnemy(curLockedEnemy.headPoint.position);
        }
    }

    /// <summary>
    /// With no earlier target, the last living candidate in list order wins. Otherwise the
    /// candidate nearest the previous target wins, and on a tie the later one wins because the
    /// check uses &lt;=. Every distance is measured from where the previous target was.
    /// </summary>
    void GetTheNearEnemy()
    {
        if (lastLockEnemy == null)
        {
            for (int i = 0; i < lockedEnemys.Count; i++)
            {
                if (lockedEnemys[i] != null)
                {
                    if (!lockedEnemys[i].isWillDead)
                    {
                        curLockedEnemy = lockedEnemys[i];
                        lastLockEnemy = curLockedEnemy;
                    }
                }
            }
        }
        else
        {
            float minDistance = float.MaxValue;
            Vector3 lastPos = lastLockEnemy.curTransform.position;
            for (int i = 0; i < lockedEnemys.Count; i++)
            {
                if (lockedEnemys[i] != null)
                {
                    if (!lockedEnemys[i].isWillDead)
                    {
                        // Example: distances 4, 2, 2 from the previous target give minDistance 4,
                        // then 2, and the third candidate wins the tie.
                        if (Vector3.Distance(lockedEnemys[i].curTransform.position, lastPos) <= minDistance)
                        {
                            minDistance = Vector3.Distance(lockedEnemys[i].curTransform.position, lastPos);
                            curLockedEnemy = lockedEnemys[i];
                            lastLockEnemy = curLockedEnemy;
                        }
                    }
                }
            }
        }

        // If no candidate is left, curLockedEnemy stays null, because GetCurLockEnemy cleared it
        // before this call.
        if (curLockedEnemy != null)
        {
            curLockedEnemy.SetLockIma();
        }
    }

    public void ForzenAllEnemy(float tm)
    {
        for (int i = 0; i < LevelEnemys.Count; i++)
        {
            if (!LevelEnemys[i].isWillDead)
            {
                // The reduce percent comes from roleConfigData, indexed by the current player and
                // that player's saved level.
                LevelEnemys[i].ForzenEnemy(true, tm, ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers.level].iceSkillReducePercent);
            }
        }
    }

    /// <summary>
    /// Living enemies recompute their target after the mode changes.
    /// </summary>
    public void SetCombatMode(CombatMode cm)
    {
        curCombatMode = cm;
        for (int i = 0; i < instance.LevelEnemys.Count; i++)
        {
            if (!instance.LevelEnemys[i].isWillDead)
            {
                instance.LevelEnemys[i].SetEnemytarget();
            }
        }
    }

    /// <summary>
    /// Only enemies flagged isAttackPlay and not yet isDead block a win, so an empty list counts as
    /// all dead.
    /// </summary>
    public bool isAllEnemyDead()
    {
        for (int i = 0; i < LevelEnemys.Count; i++)
        {
            if (LevelEnemys[i].isAttackPlay && !LevelEnemys[i].isDead)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// A positive tm gives pig heads to the living enemies that are not Boss, 小丑怪J or 小丑怪K; zero or
    /// less reverts only those marked isBecomePig. Enemies added later are not changed here.
    /// </summary>
    public void SetEnemyBecomePig(float tm)
    {
        isInPigHeadTm = tm > 0;
        curPigHeadTm = tm;
        for (int i = 0; i < instance.LevelEnemys.Count; i++)
        {
            if (!instance.LevelEnemys[i].isWillDead)
            {
                if (instance.LevelEnemys[i].monsterType != EnemyType.Boss && instance.LevelEnemys[i].monsterType != EnemyType.小丑怪J && instance.LevelEnemys[i].monsterType != EnemyType.小丑怪K)
                {
                    if (isInPigHeadTm)
                    {
                        instance.LevelEnemys[i].SetEnemyPigHead(curPigHeadTm);
                    }
                    else
                    {
                        if (instance.LevelEnemys[i].isBecomePig)
                        {
                            instance.LevelEnemys[i].SetEnemyPigHead(0);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Example: SceneItem passes 13, and about 13 s of GameRun frames later SetEnemyBecomePig(0)
    /// reverts the enemies; the countdown pauses while Update returns early.
    /// </summary>
    public void UpdatePigHeadTM()
    {
        if (isInPigHeadTm)
        {
            if (curPigHeadTm <= 0)
            {
                SetEnemyBecomePig(0);
            }
            else
            {
                curPigHeadTm -= Time.deltaTime;
            }
        }
    }


    /// <summary>
    /// One entry per chapter, indexed by DataManager's curSelectChapterI.
    /// </summary>
    [System.Serializable]
    public class LevelInfor
    {
        public string chapterName;
        public AudioClip level_bgfight;
        public ChapterType curType;
        public float flyChapterHigh;
    }
}
