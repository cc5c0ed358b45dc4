/*
 * A ranged enemy that walks toward a target chosen by combat mode, stops and attacks once it
 * arrives, and reacts to hits with hurt, knockback or death states. SpawnInit sets up the
 * navigation parts and the entry state, then calls SetEnemytarget; after that, Update runs each
 * frame in GameRun to check arrival, run the attack and provocation timers, apply knockback and
 * steer the NavMeshAgent. On arrival the agent is switched off and the NavMeshObstacle on, and
 * HurtOverDoThing swaps them back if a hit pushed the enemy off its goal. The freeze, slow and
 * stop overrides touch the agent mostly while the enemy has not arrived.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 遠程敵人。
/// </summary>
public class RemoteEnemy : Enemy
{
    // 導航組件
    private NavMeshAgent agent;
    /// <summary>
    /// The agent and the obstacle take turns: the agent while moving and the obstacle once arrived,
    /// so other navmesh agents treat a parked enemy as something to avoid.
    /// </summary>
    private NavMeshObstacle obstacle;

    // 目標 (玉兔)
    public Transform target;

    // 挑衅间隔
    public float provactionCd;
    /// <summary>
    /// Counts down in CheckAttack while the attack cooldown runs; at zero in 行走 it triggers 挑衅 and
    /// restarts from provactionCd.
    /// </summary>
    private float curProvactionCd;

    private EnemyClass curEnemyClass;
    private bool isStayForFirebalBoom;

    // 击飞的距离
    private bool isForceMove;
    /// <summary>
    /// Knockback starts at 3 in CheckHurtType and loses 10 per second in SetEnemyAddForce, so it
    /// ends after 0.3 s and moves about 3 × 0.3 / 2 = 0.45 units back.
    /// </summary>
    private float forceSpeed;


    public override void SpawnInit(EnemyClass enemyClass)
    {
        base.SpawnInit(enemyClass);
        isStayForFirebalBoom = false;
        agent = GetComponent<NavMeshAgent>();
        obstacle = GetComponent<NavMeshObstacle>();
        curComeStateI = enemyClass.enemyComeStateI;
        ChangerEnemyState(enemyClass.enemyComeState);

        // 导航开启
        agent.enabled = true;
        // In the moving phase the agent drives and the obstacle stays off until CheckIsArriveGoal
        // swaps them.
        obstacle.enabled = false;
        // Must be stored before SetEnemytarget, which reads curEnemyClass.remoteEnemyTarget in
        // 定时模式 and 人质模式.
        curEnemyClass = enemyClass;
        SetEnemytarget();
        // Without isAttackPlay, Update never calls SetDestination, so the enemy is not steered
        // toward the target.
        if (isAttackPlay)
        {
            // For a 出场 entry, the callback passed with enemyComeStateTm goes straight to 行走 and
            // allows moving for index 3, and for any other index goes to 起身 without allowing
            // moving here.
            if (enemyClass.enemyComeState == EnemyState.出场)
            {
                stopBeforeState = EnemyState.行走;
                MyTool.SetCoroutine(this, () => {
                    if(curComeStateI == 3)
                    {
                        isCanMoveToPlayer = true;
                        ChangerEnemyState(EnemyState.行走);
                    }else
                    ChangerEnemyState(EnemyState.起身);
                }, enemyClass.enemyComeStateTm);
            }
            else
            {
                // Any other entry state lets the enemy move at once, and stopBeforeState keeps
                // that entry state.
                stopBeforeState = enemyClass.enemyComeState;
                isCanMoveToPlayer = true;
            }
        }
    }

    public override void SetEnemytarget()
    {
        // 定时模式
        // 人质模式
        if (LevelManager.instance.curCombatMode == CombatMode.定时模式 ||
            LevelManager.instance.curCombatMode == CombatMode.人质模式)
        {
            // These two modes use the target set in this spawn's EnemyClass.
            target = curEnemyClass.remoteEnemyTarget;
        }
        else if (LevelManager.instance.curCombatMode == CombatMode.闹铃炸弹)
        {
            // The marker is parented to headPoint with zero local position and rotation, so it
            // sits exactly on the head and follows it.
            target = BlackHole.Instance.curTransform;
            var WenHaoEffect = Instantiate(GameManager.instance.enemyWenHaoObj, headPoint.position, Quaternion.identity).transform;
            WenHaoEffect.SetParent(headPoint);
            WenHaoEffect.localPosition = Vector3.zero;
            WenHaoEffect.localEulerAngles = Vector3.zero;
            // Only an enemy already allowed to move pauses: an arrived one is marked not arrived
            // so it moves again, and a moving one has navigation turned off; a 受伤 state is left as
            // it is in both cases.
            if(isCanMoveToPlayer)
            {
                isStayForFirebalBoom = true;
                if (isArriveGoal == true)
                {
                    isArriveGoal = false;
                    if (curState != EnemyState.受伤)
                    {
                        ChangerEnemyState(EnemyState.待机);
                    }
                }
                else
                {
                    if(curState != EnemyState.受伤)
                    {
                        SetEnemyStop(true);
                        ChangerEnemyState(EnemyState.待机);
                    }
                }
                MyTool.SetCoroutine(this, () =>
                {
                    // The obstacle goes off before SetEnemyStop(false) turns the agent back on;
                    // that call works because isArriveGoal is already false. After the pause a
                    // leg-broken enemy walks, others run.
                    obstacle.enabled = false;
                    SetEnemyStop(false);
                    isStayForFirebalBoom = false;
                    if (isLegBroken == true)
                    {
                        ChangerEnemyState(EnemyState.行走);
                    }
                    else
                    {
                        ChangerEnemyState(EnemyState.跑步);
                    }
                }, 2);
            }
        }


    }

    private void Update()
    {
        if (GameManager.instance.gamestate == GameState.GameRun && isLocked == false && isWillDead == false)
        {
            animaInfo = animator.GetCurrentAnimatorStateInfo(0);
            // Each frame: arrival check, interrupt timer, knockback and attack timers; then, if
            // all movement flags allow it and the agent is on, SetDestination re-aims at the
            // target's current position so a moving target is followed.
            CheckIsArriveGoal();
            UpdateInterruptTM();
            SetEnemyAddForce();
            CheckAttack();

            // 寻路
            if (isAttackPlay == true && 
                isCanMoveToPlayer && 
                agent != null && 
                isArriveGoal == false 
                && isLocked == false 
                && isBeForzen == false
                && agent.enabled)
                agent.SetDestination(target.position);
           


            // Without a colliderWallPoint, isColliderOnWall keeps its last value.
            if(colliderWallPoint != null)
            {
                // A 1-unit ray backward (along the enemy's own back, as knockback moves) from the
                // wall point decides if knockback is blocked by a wall behind the enemy.
                if(Physics.Raycast(colliderWallPoint.position, -curTransform.forward, 1, ConstData.GroundLayerMask | ConstData.DefaultLayerMask))
                {
                    isColliderOnWall = true;
                }
                else
                {
                    isColliderOnWall = false;
                }
            }
        }
    }

    /// <summary>
    /// 检测攻击
    /// </summary>
    private void CheckAttack()
    {
        // Attacks happen only after arrival, while not locked or frozen, and never in 闹铃炸弹 mode.
        if (isArriveGoal == true &&
            isLocked == false &&
            isBeForzen == false &&
            LevelManager.instance.curCombatMode != CombatMode.闹铃炸弹
            )
        {
            // When the cooldown is over and the state is 行走, the enemy attacks and the cooldown
            // restarts; isCanReduceAttackCd goes false, so the countdown below waits until that
            // flag is set true again.
            if (curAttackCd <= 0)
            {
                if (curState == EnemyState.行走)
                {
                    ChangerEnemyState(EnemyState.攻击);
                    curAttackCd = attackCd;
                    isCanReduceAttackCd = false;
                }
            }
            else
            {
                if (isCanReduceAttackCd)
                    curAttackCd -= Time.deltaTime;

                // With provactionCd = 3, 挑衅 plays on the first cooldown frame in 行走, because
                // curProvactionCd starts at 0, and then again after every 3 s spent in the
                // cooldown branch.
                if (curProvactionCd <= 0 && curState == EnemyState.行走)
                {
                    ChangerEnemyState(EnemyState.挑衅);// 挑衅后再攻击
                    curProvactionCd = provactionCd;
                }
                else
                {
					curProvactionCd -= Time.deltaTime;
                }
            }
            
           
        }
    }

    /// <summary>
    /// 检测是否到达目的地
    /// </summary>
    private void CheckIsArriveGoal()
    {
        // Arrival means within 0.5 units once moving is allowed. The first such frame marks
        // arrival, sets 待机 and swaps agent for obstacle; later frames turn the enemy to face the
        // Player (定时模式), the Hostage (人质模式) or the target.
        if(Vector3.Distance(target.position, curTransform.position) <= 0.5f && isCanMoveToPlayer == true)
        {
            if (isArriveGoal == false)
            {
                isArriveGoal = true;
                ChangerEnemyState(EnemyState.待机);
                
                // 到达目的地，开启障碍物组件。关闭导航
                agent.enabled = false;
                obstacle.enabled = true;
            }
            else
            {
                if (LevelManager.instance.curCombatMode == CombatMode.定时模式)
                {
                    curTransform.rotation = Quaternion.LookRotation(Player.instance.curTransform.position - curTransform.position);
                    // Keeping only the yaw holds the enemy upright; for a target 1 unit higher,
                    // LookRotation would tilt it, and zeroing x and z removes that tilt.
                    curTransform.eulerAngles = new Vector3(0, curTransform.eulerAngles.y, 0);
                }
                else if (LevelManager.instance.curCombatMode == CombatMode.人质模式)
                {
                    curTransform.rotation = Quaternion.LookRotation(Hostage.Instance.curTransform.position - curTransform.position);
                    curTransform.eulerAngles = new Vector3(0, curTransform.eulerAngles.y, 0);
                }
                else
                {
                    curTransform.rotation = Quaternion.LookRotation(target.position - curTransform.position);
                    curTransform.eulerAngles = new Vector3(0, curTransform.eulerAngles.y, 0);
                }
               
            }
        }

    }

    /// <summary>
    /// Locking an enemy also slows it to 20% through SetEnemySlowly.
    /// </summary>
    public override void SetBeLock(bool isLock)
    {
        base.SetBeLock(isLock);
        SetEnemySlowly(isLock);
    }

    public override void SetEnemyStop(bool isStop)
    {
        // 异常情况
        if(isArriveGoal == true)
        {
            // An arrived enemy keeps its agent off while its obstacle is on, so a caller that
            // wants it moving must clear isArriveGoal first.
            return;
        }

        if(isStop)
        {
            agent.enabled = false; // 关闭导航
        }
        else
        {
            agent.enabled = true; // 开启导航
        }
    }

    public override void SetEnemySlowly(bool isSlow)
    {
        base.SetEnemySlowly(isSlow);

        if (isSlow)
        {
            if(isArriveGoal == false)
            {
                // Slowing multiplies, so speed 5 becomes 1; restoring sets curMoveSpeed and 1
                // outright rather than dividing.
                agent.speed *= 0.2f;
            }
            animator.speed *= 0.2f;
        }
        else
        {
            if (isArriveGoal == false)
            {
                agent.speed = curMoveSpeed;
            }
            animator.speed = 1;
        }
    }


    public override void ForzenEnemy(bool isForzen, float forzeTm, float hpReducePer = 0)
    {
        base.ForzenEnemy(isForzen, forzeTm, hpReducePer);
        // As with SetEnemyStop, the agent is touched only while the enemy has not arrived.
        if (isArriveGoal == false)
        {
            if (isForzen)
            {
                agent.enabled = false; // 关闭导航
            }
            else
            {
                agent.enabled = true; // 开启导航
            }
        }
    }

    public override void ReceiveAttack(AttackParam ap)
    {
        // A dead enemy, or an invincible one hit without isSpecialDead, ignores the hit
        // completely, including the base handler.
        if (isDead || (isInvincible && !ap.isSpecialDead))
        {
            return;
        }
        // After a lethal hit, isWillDead is true, so later hits skip damage and go straight to the
        // base handler.
        if (isWillDead == false)
        {

            // 扣血
            ReduceHp(ap);

            // A leg-broken enemy, or the level's locked enemy, dies from any hit whatever its hp.
            if (curHp <= 0 || isLegBroken || LevelManager.instance.curLockedEnemy == this)
            {
                // For example, 10 hp hit for 25 gives -15, which is set to 0.
                curHp = 0; // 防止扣血溢出
                isWillDead = true;
                SetDeadType(ap);
            }
            // 允许進入受傷狀態
            else if (curState != EnemyState.技能 && curState != EnemyState.死亡 && curState != EnemyState.出场)
            {
                // No hurt reaction is played during 技能, 死亡 or 出场.
                CheckHurtType(ap);
            }
            Singleton<UIManager>.mInstance.panelGame.SetCrossPointActive(true);

        }
        base.ReceiveAttack(ap);

    }

    /// <summary>
    /// 检测受伤类型
    /// </summary>
    /// <param name="ap"></param>
    private void CheckHurtType(AttackParam ap)
    {
        
        // Random.Range with ints excludes the upper bound, so this gives 1 to 3, which is kept for
        // sites other than Head and Body.
        curHurtI = Random.Range(1, 4);
        switch (ap.enemySite)
        {
            case EnemySite.Head:
                curHurtI = 1; // 爆头
                break;
            case EnemySite.Body:
                {
                    if (ap.gunType == GameGunType.普通手枪 || ap.gunType == GameGunType.机关枪)
                    {
                        curHurtI = Random.Range(1, 4);
                    }
                    else
                    {
                        // Heavier guns use hurt indices 5 to 7 and start a knockback at speed 3,
                        // unless one is already running or the enemy is against a wall.
                        curHurtI = Random.Range(5, 8);
                        if (isForceMove == false && isColliderOnWall == false)
                        {
                            isForceMove = true;
                            forceSpeed = 3;
                        }
                    }

                   
                }
                break;
        }

        ChangerEnemyState(EnemyState.受伤);
    }

    /// <summary>
    /// 设置死亡类型
    /// </summary>
    private void SetDeadType(AttackParam ap)
    {
        // A frozen or leg-broken enemy skips the death animation and goes straight to 销毁, with the
        // ice effect only if frozen.
        if (isBeForzen || isLegBroken)
        {
            if (isBeForzen)
            {
			    ResourcePool.Instance.Spawn(GameManager.instance.iceEnemyDeadEffect, ap.hitPoint, Quaternion.identity);
            }
           
            ChangerEnemyState(EnemyState.销毁);
        }
        else
        {
            // Death animation index by gun: 普通手枪 0–3, 步枪 and 散弹枪 4–6, 机关枪 0–6; other gun types
            // keep the previous curDeadI.
            switch (ap.gunType)
            {
                case GameGunType.普通手枪:
                    curDeadI = Random.Range(0, 4);
                    break;
                case GameGunType.步枪:
                case GameGunType.散弹枪:
                    curDeadI = Random.Range(4, 7);
                    break;
                case GameGunType.机关枪:
                    curDeadI = Random.Range(0, 7);
                    break;
            }
            ChangerEnemyState(EnemyState.死亡);
        }
    }

    private void SetEnemyAddForce()
    {
        if(isForceMove)
        {
            // 墙上不允许传送
            if (isColliderOnWall == false)
            {
                // Translate works in local space, so a negative forward moves the enemy backward
                // along its own facing.
                curTransform.Translate(Vector3.forward * -forceSpeed * Time.deltaTime);
                forceSpeed -= 10 * Time.deltaTime;
                if (forceSpeed <= 0)
                {
                    isForceMove = false;
                    forceSpeed = 0;
                }
            }
            else
            {
                // Touching a wall ends the knockback at once.
                isForceMove = false;
                forceSpeed = 0;
            }
        }
    }

    public override void HurtOverDoThing()
    {
        base.HurtOverDoThing();
        // 受伤结束如果没有到达目的地设置行走
        if (Vector3.Distance(target.position, curTransform.position) > 0.1f && isArriveGoal == true)
        {
            // Arrival uses 0.5 but this uses 0.1, so an enemy left 0.3 units away walks again and
            // CheckIsArriveGoal marks it arrived on the next frame.
            isArriveGoal = false;
            ChangerEnemyState(EnemyState.行走);
            if (obstacle.enabled)
            {
                // The obstacle is turned off before the agent is turned on, the reverse of the
                // arrival swap.
                obstacle.enabled = false;
            }
            if (!agent.enabled)
            {
                agent.enabled = true;
            }
        }
        if (isInvincible == true)
        {
            // Invincibility is cleared at the end of every hurt.
            isInvincible = false;
        }

    }

    public override void SetMoveSpeed(float speed)
    {
        base.SetMoveSpeed(speed);
        agent.speed = curMoveSpeed;
        // Acceleration equals speed, so at speed 4 the agent reaches full speed in about 1 s from
        // rest.
        agent.acceleration = curMoveSpeed;
    }

}
