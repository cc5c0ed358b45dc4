/*
 * Spawns the enemies set up in EnemyWaves, one wave after another. OnEnable resets the run, and
 * StartSpawnEnemy sets isModeStart after FirstEnemyCreatTm plus the first wave's creatDelayTm.
 * From then on, each Update ticks WaitTime down through createEnemyWithWaves while the enemy count
 * is under GameManager.maxEnemyCount and the game has not failed, and calls CreatEnemy when the
 * timer reaches zero. CreatEnemy either starts a wave's bosses, spawns its next EnemyClass entry,
 * or moves to the next wave. Once the waves run out, or the level is over or won, Update waits
 * until every enemy and boss it spawned is dead, then sets isAllOver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


//怪物类
[System.Serializable]
public class EnemyClass
{
    [Header("要产生的僵尸预制体")]
    public GameObject Obj;

    [Header("生成下一个僵尸的时间间隔")]
    public float NextTime;

    [Header("生成的位置")]
    public Transform CreatPos;

    [Header("是否攻击主角")]
    public bool isAttackPlayer;

    [Header("出场状态")]
    public EnemyState enemyComeState = EnemyState.Normal;

    [VisibilityWithEnum("enemyComeState", true, (int)EnemyState.出场)]
    public int enemyComeStateI;

    [VisibilityWithBoolAndEnum("isAttackPlayer", true, "enemyComeState", true, (int)EnemyState.出场)]
    public float enemyComeStateTm;

    [Header("是否是关键怪")]
    public bool isKeyEnemy;
    /// <summary>
    /// Overwritten at each spawn with LevelManager.curCreatEnemyWaves before SpawnInit reads the
    /// entry.
    /// </summary>
    [System.NonSerialized]
    public int curWaveI = 0;

    [Header("僵尸等级")]
    public int enemyLevel = 1;

    [Header("是否是远程怪")]
    public bool isRemoteEnemy = false;
    [VisibilityWithBool("isRemoteEnemy")]
    public Transform remoteEnemyTarget;

    [Header("是否有头盔")]
    public bool isHaveHelmet = false;

    [Header("是否轨迹怪")]
    public bool isSpringEnemy = false;
    [VisibilityWithBool("isSpringEnemy")]
    public int pathPointI = 0;//怪物轨迹索引

    [Header("小丑移动的点，注意第一个参数必须是中间点，第二个参数是释放滚球技能移动的目标点，切记！")]
    public Transform[] clownEnemyPathPoints = null;
}

[System.Serializable]
public class BossClass
{
    public GameObject Obj;
    public Transform CreatPos;
    public int enemyLevel;
    public bool isKeyEnemy = false;
    public int curPathPoint = 0;
    [Tooltip("与boss同一波怪物的第一次生成时间")]
    public float firstWaveDelay = 5f;
    [Tooltip("与boss同一波怪物第一次生成之后的每波生成时间")]
    public float waveDelay = 10f;
}

//浪潮类
[System.Serializable]
public class Wave
{
    public EnemyClass[] Enemys;
    public BossClass[] BossEnemys;
    /// <summary>
    /// Seconds to wait before this wave starts; for the first wave it is added to
    /// FirstEnemyCreatTm. Once every regular enemy spawned so far is dead, createEnemyWithWaves
    /// zeroes the timer each frame, which cuts this delay short.
    /// </summary>
    public float creatDelayTm = 1000000;
}


//怪物生成器类
public class EnemyCreat : MonoBehaviour
{

    //初始生成时间
    public float FirstEnemyCreatTm;

    //设定所有的怪物波次
    public Wave[] EnemyWaves;
    Enemy LastBiontOfWave;

    Enemy keyEnemy;
    /// <summary>
    /// isModeStart blocks Update until the start delay ends, and isSpawnOver marks the waves as
    /// used up. isCreatingBoss stays true from the start of a wave's boss coroutine until the wave
    /// ends, which keeps the boss branch from firing twice.
    /// </summary>
    bool isModeStart = false;
    bool isSpawnOver = false;
    bool isCreatBoss = false;
    bool isCreatingBoss = false;

    //设定东西出现的时间
    float WaitTime = 0;

    //表示现在刷多少波怪兽
    public int CurWaveI = 0;

    //生成怪兽机器怪兽的数量
    int CurBiontCreatI = 0;
    /// <summary>
    /// Large enough that the timer never runs out by itself; it parks a boss wave after its last
    /// regular enemy.
    /// </summary>
    const float MAX_WAIT_TIME = 1000000;//防止出现负数等

    //开始
    void OnEnable()
    {
        CurWaveI = 0;
        CurBiontCreatI = 0;
        // Starts true so the boss-wave delay is applied only after the last regular enemy of a
        // boss wave clears it.
        isSetDelay = true;
        // A creator enabled again starts a new run.
        isModeStart = isSpawnOver = isAllOver = isCreatBoss = isCreatingBoss = false;
        // StartSpawnEnemy reads EnemyWaves[0], so at least one wave must be configured.
        StartSpawnEnemy();
        isWaveCreatOver = false;
        curEnemyCreatlist.Clear();
        curBossCreatlist.Clear();
    }

    //生成怪兽
    List<Enemy> curEnemyCreatlist = new List<Enemy>();
    // Every boss spawned in this run.
    List<Enemy> curBossCreatlist = new List<Enemy>();

    void CreatEnemy()
    {
        if (CurWaveI < EnemyWaves.Length)
        {
            //生成boss
            if (EnemyWaves[CurWaveI].BossEnemys.Length > 0 && !isCreatingBoss)
            {
                // StartCoroutine runs StartSetBoss up to its first yield at once, so
                // isCreatingBoss is already true when this call returns.
                StartCoroutine(StartSetBoss(EnemyWaves[CurWaveI].BossEnemys));

                bossEnemyCreatLoopI = CurWaveI;

                // Only the first boss entry's delays are read: firstWaveDelay becomes the wait
                // before the wave's regular enemies, and waveDelay is kept for when they are all
                // dead.
                waveDelayTmWhenBossStay = EnemyWaves[CurWaveI].BossEnemys[0].waveDelay;
                WaitTime = EnemyWaves[CurWaveI].BossEnemys[0].firstWaveDelay;
            }
            //当未生成的数量小于总数的时候
            else if (CurBiontCreatI < EnemyWaves[CurWaveI].Enemys.Length)
            {
                creatPos = GetSpawnPoint(EnemyWaves[CurWaveI].Enemys[CurBiontCreatI]);
                //生成怪兽
                Enemy enemyObj = Instantiate(EnemyWaves[CurWaveI].Enemys[CurBiontCreatI].Obj, creatPos, EnemyWaves[CurWaveI].Enemys[CurBiontCreatI].CreatPos.rotation).transform.GetComponent<Enemy>();
                // The level-wide wave counter is written into the shared config entry before
                // SpawnInit receives it.
                EnemyWaves[CurWaveI].Enemys[CurBiontCreatI].curWaveI = LevelManager.instance.curCreatEnemyWaves;
                // The list is never cleared between waves, so it holds every regular enemy of the
                // run.
                curEnemyCreatlist.Add(enemyObj);

                if (enemyObj != null)
                {
                    enemyObj.SpawnInit(EnemyWaves[CurWaveI].Enemys[CurBiontCreatI]);
                }
                //设定生成怪兽的间隔时间
                if (CurBiontCreatI <= EnemyWaves[CurWaveI].Enemys.Length)
                {
                    // The entry just spawned sets the gap before the next step: NextTime 2 means
                    // the next spawn or wave change comes 2 seconds later unless the timer is
                    // zeroed first.
                    WaitTime = EnemyWaves[CurWaveI].Enemys[CurBiontCreatI].NextTime;
                }

                CurBiontCreatI++;

                // In a boss wave, the last regular enemy parks the timer and clears isSetDelay, so
                // the wave ends only after createEnemyWithWaves sees every regular enemy dead and
                // loads waveDelay.
                if (isCreatingBoss && CurBiontCreatI >= EnemyWaves[CurWaveI].Enemys.Length)
                {
                    isSetDelay = false;

                    WaitTime = MAX_WAIT_TIME;
                    LastBiontOfWave = enemyObj;
                }
                else
                if (CurBiontCreatI >= EnemyWaves[CurWaveI].Enemys.Length && CurWaveI >= EnemyWaves.Length - 1 && isLast)
                {
                    LevelManager.instance.isLastEnemyCreat = isLast;
                }

            }
            else
            {
                CurWaveI++;
                CurBiontCreatI = 0;
                // The next wave spawns its own bosses.
                isCreatingBoss = false;
                if (CurWaveI < EnemyWaves.Length)
                {
                    WaitTime = EnemyWaves[CurWaveI].creatDelayTm;
                }
                else
                {
                    // isSpawnOver switches Update from spawning to waiting for every death.
                    isSpawnOver = true;
                }
                LevelManager.instance.curCreatEnemyWaves++;
                // Lets Update push the new wave count to GamePanel once every spawned enemy is
                // dead; the next CreatEnemy call clears it.
                isWaveCreatOver = true;
            }
        }

    }

    public bool isLast = false;
    [System.NonSerialized]
    public bool isAllOver = false;
    /// <summary>
    /// Waits one frame, then instantiates each boss of the wave at its CreatPos and stops if the
    /// game has failed or been won. Each boss gets a fresh EnemyClass carrying only its level and
    /// key flag, so the other fields keep their defaults.
    /// </summary>
    IEnumerator StartSetBoss(BossClass[] BossEnemys)
    {
        isCreatingBoss = true;
        yield return new WaitForSeconds(0);
        for (int i = 0; i < BossEnemys.Length; i++)
        {
            creatPos = BossEnemys[i].CreatPos.position;
            boss = Instantiate(BossEnemys[i].Obj, creatPos, BossEnemys[i].CreatPos.rotation).GetComponent<Enemy>();
           
            if (boss != null)
            {
                if(GameManager.instance.gamestate==GameState.Failed||GameManager.instance.gamestate==GameState.Win)
                {
                    break;
                }                

                boss.gameObject.SetActive(true);
                EnemyClass bossClass = new EnemyClass();
                bossClass.enemyLevel = BossEnemys[i].enemyLevel;
                bossClass.isKeyEnemy = BossEnemys[i].isKeyEnemy;
                boss.SpawnInit(bossClass);
                curBossCreatlist.Add(boss);
            }
        }
        isCreatBoss = true;
        if (isLast)
        {
            LevelManager.instance.isLastEnemyCreat = isLast;
        }
    }
    Vector3 creatPos;

    bool isSetDelay = false;
    Enemy boss;
    /// <summary>
    /// Sets the wait first, then ticks it. With all regular enemies dead, a wave without a running
    /// boss coroutine spawns at once, while a boss wave loads waveDelayTmWhenBossStay once;
    /// otherwise a key enemy about to die zeroes the wait.
    /// </summary>
    void createEnemyWithWaves()
    {
        if (isThieWaveEnemyAllDead())
        {
            if (!isCreatingBoss)
            {
                WaitTime = 0;
            }
            else if (!isSetDelay)
            {
                isSetDelay = true;
                WaitTime = waveDelayTmWhenBossStay;
            }
        }
        else
        {
            if (CheckKeyEnemyDead())
            {
                WaitTime = 0;
            }
        }


        //生成间隔
        WaitTime -= Time.deltaTime;

        //如果时间到了的话
        if (WaitTime <= 0)
        {
            // Cleared before CreatEnemy, so it is true only right after a wave change.
            isWaveCreatOver = false;
            CreatEnemy();
        }
    }

    /// <summary>
    /// True if any listed key enemy has isWillDead set; null slots are skipped, and a hit clears
    /// LevelManager.keyEnemys so it fires once per batch of key enemies.
    /// </summary>
    bool CheckKeyEnemyDead()
    {
        bool result = false;

        for (int i = 0; i < LevelManager.instance.keyEnemys.Count; i++)
        {
            if (LevelManager.instance.keyEnemys[i] != null && LevelManager.instance.keyEnemys[i].isWillDead)
            {
                result = true;
                break;
            }
        }
        if (result)
        {
            LevelManager.instance.keyEnemys.Clear();
        }
        return result;
    }

    int bossEnemyCreatLoopI = 0;
    float waveDelayTmWhenBossStay = 0;
    bool isWaveCreatOver = false;
    //更新控制怪兽出现
    void Update()
    {
        // Runs before the guard below, so the wave count is sent every frame while this holds.
        if (isThieWaveEnemyAllDead() && isWaveCreatOver)
        {
            GamePanel.instance.SetEndlessLevel(LevelManager.instance.curCreatEnemyWaves);
        }

        // While the level is at its enemy limit, WaitTime does not tick, so spawning pauses
        // instead of skipping entries.
        if (!isModeStart || isAllOver || LevelManager.instance.LevelEnemys.Count >= GameManager.instance.maxEnemyCount || GameManager.instance.gamestate == GameState.Failed)
        {
            return;
        }

        // The end check also runs on a win or game over, so isAllOver can be set before the waves
        // are used up.
        if (isSpawnOver || LevelManager.instance.isGameOver || GameManager.instance.gamestate == GameState.Win)
        {
            //用for循环遍历是否全部杀死所有怪兽
            for (int i = 0; i < curEnemyCreatlist.Count; i++)
            {
                //如果还未死亡
                if (!curEnemyCreatlist[i].isDead)
                {
                    return;
                }
            }
            // Every boss spawned counts too.
            for (int i = 0; i < curBossCreatlist.Count; i++)
            {
                if (!curBossCreatlist[i].isDead)
                {
                    return;
                }
            }
            //全部死亡
            isAllOver = true;
            if (isLast)
            {
                LevelManager.instance.isLastEnemyCreatOver = true;
            }
        }
        else
        {
            createEnemyWithWaves();
        }
    }

    void SetAttackUnLock()
    {
        isAllOver = true;
    }

    void StartSpawnEnemy()
    {
        MyTool.SetCoroutine(this, delegate ()
        {
            isModeStart = true;
        }, FirstEnemyCreatTm + EnemyWaves[0].creatDelayTm);
        LastBiontOfWave = null;
    }

    Vector3 getPosition(Vector3 Point)
    {
        RaycastHit hit;
        // The ray starts 50 units above the point and reaches 100 units down against the ground
        // mask, so ground up to 50 above or below is found; on a miss the point comes back
        // unchanged.
        if (Physics.Raycast(Point + Vector3.up * 50, -Vector3.up, out hit, 100, ConstData.GroundLayerMask))
        {
            return hit.point;
        }
        else
        {
            return Point;
        }
    }

    // 获取生成点
    Vector3 GetSpawnPoint(EnemyClass enemyClass)
    {
        return enemyClass.CreatPos.position;
    }

    bool isThieWaveEnemyAllDead()
    {
        // An empty list counts as not all dead, so the timer is not zeroed before the first
        // regular enemy exists.
        if (curEnemyCreatlist == null || curEnemyCreatlist.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < curEnemyCreatlist.Count; i++)
        {
            if (!curEnemyCreatlist[i].isDead)
            {
                return false;
            }
        }
        return true;
    }
}
