using UnityEngine;

/// <summary>
/// 敌人基类. HP comes from ConfigData's enemy row of curMonsterId at the spawn level (DistanceAttack
/// reads the same row's atk). Holds the hit-site damage rules, the state machine (each EnemyState
/// plays the animator state of its name, indexed states add their clip index, and UpdateInterruptTM
/// ends one-shot clips), locking, freezing, pig heads, spring events and the death bookkeeping.
/// Subclasses move, pick attacks and decide in ReceiveAttack how a hit kills.
/// </summary>
public class Enemy : RoleBase
{
    public Animator animator;
    [Header("怪物编号")]
    public MonsterId curMonsterId;
    [Header("怪物类别")]
    public EnemyType monsterType = EnemyType.Normal;
    public bool isBoss;
    [Header("移动速度")]
    public float moveSpeed = 1;
    [Header("攻击间隔")]
    public float attackCd;
    [Header("攻击距离")]
    public float attackRadius;
    [Header("头盔及其耐久(按枪的护盾伤害扣)")]
    public GameObject helmetObj;
    public float helmetHp = 100;
    [Header("身后撞墙检测点")]
    public Transform colliderWallPoint;

    [System.NonSerialized]
    public EnemyState curState;
    /// <summary>
    /// The walk or run a pause (待机) goes back to; entering 行走 or 跑步 records it.
    /// </summary>
    [System.NonSerialized]
    public EnemyState stopBeforeState;
    [System.NonSerialized]
    public Transform targetTf;
    [System.NonSerialized]
    public Quaternion crawlForward;
    [System.NonSerialized]
    public float curMoveSpeed;
    [System.NonSerialized]
    public float curAttackCd;
    /// <summary>
    /// Cleared when an attack starts, set again when its clip ends, so the cooldown runs between attacks.
    /// </summary>
    [System.NonSerialized]
    public bool isCanReduceAttackCd;
    [System.NonSerialized]
    public bool isCanMoveToPlayer;
    [System.NonSerialized]
    public bool isColliderOnWall;
    [System.NonSerialized]
    public bool isInit;
    [System.NonSerialized]
    public bool isLegBroken;
    [System.NonSerialized]
    public bool isLocked;     // 被狙击技能锁定: subclasses stop updating
    [System.NonSerialized]
    public bool isBeForzen;
    [System.NonSerialized]
    public bool isBecomePig;
    [System.NonSerialized]
    public bool isStopToDoSomething;

    const float DeadDestroyTm = 3f; // 死亡动画后移除

    string curAnimName;
    float curForzenTm;
    float curHelmetHp;
    float legDamage;
    int hitCnt;
    bool isHeadHit;
    GameObject iceObj, lockImaObj, pigHeadObj;

    EventEnemyProperty[] curEventPropertys;
    bool isEventStart;
    int curEventI;
    float eventIntervalTm;

    void Awake()
    {
        curTransform = transform;
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }
    }

    /// <summary>
    /// Runs after SpawnInit, once subclasses have found their movers (Remote's agent).
    /// </summary>
    void Start()
    {
        if (isInit)
        {
            SetMoveSpeed(moveSpeed);
        }
    }

    public virtual void SpawnInit(EnemyClass enemyClass)
    {
        curTransform = transform;
        level = enemyClass.enemyLevel;
        HP = ConfigData.Instance().enemyConfigdata[(int)curMonsterId][level].hp;
        curHp = HP;
        isDead = isWillDead = isInHurt = isArriveGoal = false;
        isLegBroken = isBeForzen = isLocked = isBecomePig = isStopToDoSomething = isCanMoveToPlayer = false;
        // Bosses are spawned without the attack flag but always count for the win check.
        isAttackPlay = enemyClass.isAttackPlayer || isBoss;
        isInit = true;
        curAttackCd = 0;
        isCanReduceAttackCd = true;
        hitCnt = 0;
        legDamage = 0;
        curHelmetHp = helmetHp;
        if (helmetObj != null)
        {
            helmetObj.SetActive(enemyClass.isHaveHelmet);
        }
        // Springs accept the path's first point only from stay point -1.
        curPathPoint = enemyClass.isSpringEnemy ? enemyClass.pathPointI : 0;
        curStayPathPoint = -1;
        CoordinateLinePointI = -1;
        crawlForward = curTransform.rotation;
        stopBeforeState = enemyClass.enemyComeState;
        curMoveSpeed = moveSpeed;

        LevelManager.instance.RefeshEnemyList(true, this);
        if (isBoss)
        {
            LevelManager.instance.curAttackBossEnemyNum++;
        }
        if (enemyClass.isKeyEnemy)
        {
            LevelManager.instance.keyEnemys.Add(this);
        }
        // Pig time started before this spawn still applies to it.
        if (LevelManager.instance.isInPigHeadTm && !isBoss && monsterType != EnemyType.小丑怪J && monsterType != EnemyType.小丑怪K)
        {
            SetEnemyPigHead(LevelManager.instance.curPigHeadTm);
        }
        PlayEffectAC(SoundManager.self.enemyBornAudioClip);
    }

    #region 状态

    /// <summary>
    /// Plays the state's animator state from its start. A dead enemy no longer changes.
    /// </summary>
    public void ChangerEnemyState(EnemyState state)
    {
        if (isDead)
        {
            return;
        }
        // Hurt and death cut off a running attack or skill.
        if (state == EnemyState.受伤 || state == EnemyState.死亡 || state == EnemyState.销毁)
        {
            HideSkills();
        }
        curState = state;
        isInHurt = state == EnemyState.受伤;
        switch (state)
        {
            case EnemyState.行走:
            case EnemyState.跑步:
                stopBeforeState = state;
                break;
            case EnemyState.攻击:
                ShowSkill(Attacks, curAttackI);
                break;
            case EnemyState.技能:
                ShowSkill(Skills, curSkillI);
                break;
            case EnemyState.死亡:
                SetDeadCount();
                Destroy(gameObject, DeadDestroyTm);
                break;
            case EnemyState.销毁:
                SetDeadCount();
                Destroy(gameObject);
                return;
        }
        curAnimName = GetAnimName(state);
        animator.Play(curAnimName, -1, 0);
    }

    string GetAnimName(EnemyState state)
    {
        switch (state)
        {
            case EnemyState.攻击: return state.ToString() + curAttackI;
            case EnemyState.技能: return state.ToString() + curSkillI;
            case EnemyState.受伤: return state.ToString() + curHurtI;
            case EnemyState.死亡: return state.ToString() + curDeadI;
            case EnemyState.出场:
            case EnemyState.起身: return state.ToString() + curComeStateI;
            default: return state.ToString();
        }
    }

    /// <summary>
    /// NormalSkill follows the clip only while it is the current state's clip.
    /// </summary>
    public override bool isNameWithCurStateStype()
    {
        return curAnimName != null && animaInfo.IsName(curAnimName);
    }

    /// <summary>
    /// Called each frame by subclasses after they refresh animaInfo: counts down the freeze, runs
    /// the spring events, and ends one-shot clips. 出场, 行走, 跑步 and Normal hold until code
    /// changes them; attack, skill, taunt, catch-head, get-up and hurt end in a pause (待机); a
    /// pause ends back in stopBeforeState, but stays while an attack sequence runs (cooldown
    /// frozen) or when the enemy stands at its goal without pathing (crawlers attack from there).
    /// </summary>
    public void UpdateInterruptTM()
    {
        if (isDead)
        {
            return;
        }
        if (isBeForzen)
        {
            curForzenTm -= Time.deltaTime;
            if (curForzenTm <= 0)
            {
                ForzenEnemy(false, 0);
            }
            return;
        }
        CheckEventIntervalTm();

        if (curAnimName == null || !animaInfo.IsName(curAnimName) || animaInfo.normalizedTime < 1)
        {
            return;
        }
        switch (curState)
        {
            case EnemyState.待机:
                EndStopToDoSomething();
                if (isCanReduceAttackCd && (stopBeforeState == EnemyState.行走 || stopBeforeState == EnemyState.跑步) && (!isArriveGoal || isCanMoveToPlayer))
                {
                    ChangerEnemyState(stopBeforeState);
                }
                else
                {
                    ChangerEnemyState(EnemyState.待机);
                }
                break;
            case EnemyState.攻击:
            case EnemyState.技能:
                isCanReduceAttackCd = true;
                EndAction();
                break;
            case EnemyState.受伤:
                isInHurt = false;
                HurtOverDoThing();
                break;
            case EnemyState.起身:
                isCanMoveToPlayer = true;
                EndAction();
                break;
            case EnemyState.挑衅:
            case EnemyState.接头:
                EndAction();
                break;
        }
    }

    /// <summary>
    /// 受伤结束: back to a pause.
    /// </summary>
    public virtual void HurtOverDoThing()
    {
        EndAction();
    }

    void EndAction()
    {
        EndStopToDoSomething();
        ChangerEnemyState(EnemyState.待机);
    }

    // The state SetEnemyStopToDoSomething asked for is over: the enemy may move again.
    void EndStopToDoSomething()
    {
        if (isStopToDoSomething)
        {
            isStopToDoSomething = false;
            SetEnemyStop(false);
        }
    }

    void ShowSkill(NormalSkill[] skills, int i)
    {
        if (skills == null || i < 0 || i >= skills.Length || skills[i] == null)
        {
            return;
        }
        // Off and on again so its OnEnable restarts the steps.
        skills[i].gameObject.SetActive(false);
        skills[i].gameObject.SetActive(true);
    }

    void HideSkills()
    {
        NormalSkill[][] all = { Attacks, Skills };
        foreach (NormalSkill[] skills in all)
        {
            if (skills == null)
            {
                continue;
            }
            for (int i = 0; i < skills.Length; i++)
            {
                if (skills[i] != null)
                {
                    skills[i].gameObject.SetActive(false);
                }
            }
        }
    }

    #endregion

    #region 受击与死亡

    /// <summary>
    /// Applies a hit by site. Head damage is used as given (BulletCreat already multiplied it); a
    /// helmet takes the shot's shieldDamage instead of the enemy taking damage, and once worn out it
    /// drops; arm and leg hits count for the tasks, and legs break after half of max HP in leg
    /// damage. A pig dies to any hit.
    /// </summary>
    public void ReduceHp(AttackParam ap)
    {
        float damage = ap.damage;
        Vector3 pos = ap.hitPoint == Vector3.zero ? curTransform.position : ap.hitPoint;
        hitCnt++;
        isHeadHit = ap.enemySite == EnemySite.Head && !ap.isSpecialDead;
        switch (ap.enemySite)
        {
            case EnemySite.Head:
                SpawnEffect(GameManager.instance.headbloodEffect, pos);
                break;
            case EnemySite.Helmet:
                damage = 0;
                if (helmetObj != null && helmetObj.activeSelf)
                {
                    curHelmetHp -= ap.shieldDamage;
                    if (curHelmetHp <= 0)
                    {
                        helmetObj.SetActive(false);
                    }
                }
                break;
            case EnemySite.LeftArm:
            case EnemySite.RightArm:
                TaskManager.instence.curShotArmsNum++;
                SpawnEffect(GameManager.instance.bloodEffect, pos);
                break;
            case EnemySite.LeftLeg:
            case EnemySite.RightLeg:
                TaskManager.instence.curShotLegsNum++;
                SpawnEffect(GameManager.instance.bloodEffect, pos);
                legDamage += damage;
                if (!isLegBroken && legDamage >= HP * 0.5f)
                {
                    isLegBroken = true;
                    SpawnEffect(GameManager.instance.legArmBrokenEffect, pos);
                }
                break;
            default:
                SpawnEffect(GameManager.instance.bloodEffect, pos);
                break;
        }
        if (isBecomePig)
        {
            damage = curHp;
        }
        curHp -= damage;
        if (curHp < 0)
        {
            curHp = 0;
        }
    }

    /// <summary>
    /// Entering 死亡 or 销毁: the enemy leaves the level's list and the kill is scored.
    /// </summary>
    void SetDeadCount()
    {
        isDead = true;
        isWillDead = true;
        curHp = 0;
        isLocked = false;
        if (lockImaObj != null)
        {
            lockImaObj.SetActive(false);
        }
        LevelManager.instance.RefeshEnemyList(false, this);
        if (isBoss)
        {
            LevelManager.instance.curAttackBossEnemyNum--;
        }
        if (isHeadHit)
        {
            LevelManager.instance.curHeadKillNum++;
        }

        // 任务计数
        if (curMonsterId == MonsterId.爬行怪)
        {
            TaskManager.instence.curKillCrawEnemylNum++;
        }
        if (isBoss || curMonsterId == MonsterId.胖普通怪)
        {
            TaskManager.instence.curKillBigEnemyNum++;
        }
        else if (hitCnt <= 1)
        {
            // 一枪了结小怪 (saved as curKillNomoreEnemyNum)
            TaskManager.instence.curKillFarEnemyNum++;
        }

        // 爆头/非爆头分数
        if (GamePanel.instance != null)
        {
            GamePanel.instance.ShowScoreAndHead(isHeadHit, true);
            if (isHeadHit)
            {
                GamePanel.instance.CreatHeadKill(DataManager.Instance.headKillScor);
            }
            else
            {
                GamePanel.instance.CreatNomoreKill(DataManager.Instance.score);
            }
        }

        if (isHeadHit)
        {
            PlayEffectAC(SoundManager.self.headShootAudioClip);
            AudioClip[] speaks = SoundManager.self.headShootPlayerAc;
            if (speaks != null && speaks.Length > 0)
            {
                SoundManager.self.SetPlayPlayerSpeak(speaks[Random.Range(0, speaks.Length)]);
            }
        }
        switch (curMonsterId)
        {
            case MonsterId.胖普通怪:
                PlayEffectAC(SoundManager.self.butchEnemyDead);
                break;
            case MonsterId.女普通怪:
                PlayEffectAC(SoundManager.self.nurseEnemyDead);
                break;
            default:
                PlayEffectAC(SoundManager.self.normalEnemyDead);
                break;
        }
        SpawnEffect(curMonsterId == MonsterId.爬行怪 ? GameManager.instance.crawlEnemyDeadEffectObj : GameManager.instance.enemyDeadGroundEffect, curTransform.position);
    }

    #endregion

    #region 锁定 冰冻 减速 停止 猪头 目标

    /// <summary>
    /// A locked enemy is held (subclasses skip their update); unlocking drops the lock mark.
    /// </summary>
    public virtual void SetBeLock(bool isLock)
    {
        isLocked = isLock;
        if (!isLock && lockImaObj != null)
        {
            lockImaObj.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the lock mark on the head of the enemy the camera is locked on.
    /// </summary>
    public void SetLockIma()
    {
        if (lockImaObj == null)
        {
            lockImaObj = Attach(GameManager.instance.enemyLockedIma, headPoint);
        }
        if (lockImaObj != null)
        {
            lockImaObj.SetActive(true);
        }
    }

    /// <summary>
    /// Freezing stops the animator for forzeTm seconds (UpdateInterruptTM thaws it) and takes
    /// hpReducePer of max HP, never the last point.
    /// </summary>
    public virtual void ForzenEnemy(bool isForzen, float forzeTm, float hpReducePer = 0)
    {
        if (isDead)
        {
            return;
        }
        isBeForzen = isForzen;
        if (isForzen)
        {
            curForzenTm = forzeTm;
            animator.speed = 0;
            if (iceObj == null)
            {
                iceObj = Attach(GameManager.instance.enemyIceGasObj, curTransform);
            }
            if (iceObj != null)
            {
                iceObj.SetActive(true);
            }
            curHp = Mathf.Max(1, curHp - HP * hpReducePer);
        }
        else
        {
            curForzenTm = 0;
            animator.speed = 1;
            if (iceObj != null)
            {
                iceObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Nothing to slow here; subclasses with their own mover scale its speed.
    /// </summary>
    public virtual void SetEnemySlowly(bool isSlow)
    {
    }

    /// <summary>
    /// Holds or frees the enemy's movement; subclasses with a NavMeshAgent switch it.
    /// </summary>
    public virtual void SetEnemyStop(bool isStop)
    {
        isStopDoEvent = isStop;
        curRoleMoveState = isStop ? RoleMoveState.Stop : RoleMoveState.Move;
    }

    public virtual void SetMoveSpeed(float speed)
    {
        curMoveSpeed = speed;
    }

    /// <summary>
    /// tm above 0 puts the pig head on; LevelManager times it and calls again with 0.
    /// </summary>
    public void SetEnemyPigHead(float tm)
    {
        isBecomePig = tm > 0;
        if (isBecomePig && pigHeadObj == null)
        {
            pigHeadObj = Attach(GameManager.instance.pigHeadShowObj, headPoint);
        }
        if (pigHeadObj != null)
        {
            pigHeadObj.SetActive(isBecomePig);
        }
    }

    /// <summary>
    /// Called when the combat mode changes. Path followers keep the target their springs gave
    /// them; enemies that choose their own target override this.
    /// </summary>
    public virtual void SetEnemytarget()
    {
    }

    #endregion

    #region 事件

    /// <summary>
    /// Starts a spring's event list: each event runs after the previous one's nextTm.
    /// </summary>
    public virtual void SetEnemyEvent(EventEnemyProperty[] Propertys)
    {
        isEventStart = true;
        curEventI = 0;
        eventIntervalTm = 0;
        curEventPropertys = Propertys;
    }

    void CheckEventIntervalTm()
    {
        if (!isEventStart)
        {
            return;
        }
        if (eventIntervalTm > 0)
        {
            eventIntervalTm -= Time.deltaTime;
            return;
        }
        if (curEventI >= curEventPropertys.Length)
        {
            isEventStart = false;
            return;
        }
        EventEnemyProperty p = curEventPropertys[curEventI];
        switch (p.eventType)
        {
            case EventEnemyType.ChangeState:
                ChangerEnemyState(p.state);
                break;
            case EventEnemyType.Relive:
                SetEnemyStop(false);
                break;
            case EventEnemyType.Stop:
                SetEnemyStop(true);
                break;
        }
        curEventI++;
        eventIntervalTm = p.nextTm;
    }

    #endregion

    #region 工具

    // Missing art (a null effect) is skipped.
    void SpawnEffect(GameObject prefab, Vector3 pos)
    {
        if (prefab != null)
        {
            ResourcePool.Instance.Spawn(prefab, pos, Quaternion.identity);
        }
    }

    // A mark that stays on the enemy (lock, ice, pig head) and goes with it.
    GameObject Attach(GameObject prefab, Transform parent)
    {
        if (prefab == null || parent == null)
        {
            return null;
        }
        GameObject go = Instantiate(prefab, parent.position, parent.rotation);
        go.transform.SetParent(parent);
        return go;
    }

    static void PlayEffectAC(AudioClip[] clips)
    {
        if (clips != null && clips.Length > 0)
        {
            SoundManager.self.SetEffectAC(clips[Random.Range(0, clips.Length)]);
        }
    }

    #endregion
}
