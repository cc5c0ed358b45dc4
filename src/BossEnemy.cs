using UnityEngine;

/// <summary>
/// Boss that walks its spring path (or at the player when it has none) and strikes the player in
/// reach. Below half HP it turns violent: faster (also on springs) and harder hitting (DistanceAttack).
/// While it lives the player waits for it (Player.curBoss) and the boss music plays.
/// </summary>
public class BossEnemy : Enemy
{
    [Header("狂暴后伤害倍数")]
    public float violentDamageAdd = 1.5f;
    [Header("狂暴后速度倍数")]
    public float violentSpeedAdd = 1.5f;
    [Header("打中主角后主角停顿时间")]
    public float playerStopTm = 1f;

    [System.NonSerialized]
    public bool isVoilent;

    public override void SpawnInit(EnemyClass enemyClass)
    {
        isBoss = true;
        monsterType = EnemyType.Boss;
        base.SpawnInit(enemyClass);
        isVoilent = false;
        Player.instance.curBoss = this;
        SoundManager.self.TemporaryBgAc(true, SoundManager.self.bg_boss);
        if (GamePanel.instance != null)
        {
            GamePanel.instance.SetBossBlood(HP, curHp);
        }
        ChangerEnemyState(EnemyState.行走);
    }

    private void Update()
    {
        if (GameManager.instance.gamestate != GameState.GameRun || isLocked || isWillDead)
        {
            return;
        }
        animaInfo = animator.GetCurrentAnimatorStateInfo(0);
        UpdateInterruptTM();
        if (isBeForzen)
        {
            return;
        }
        Transform player = Player.instance.curTransform;
        float dis = Vector3.Distance(curTransform.position, player.position);
        bool isMoving = curState == EnemyState.行走 || curState == EnemyState.跑步;

        // 攻击: from walking or a pause, once the cooldown has run out.
        if (dis <= attackRadius && curAttackCd <= 0 && (isMoving || curState == EnemyState.待机))
        {
            LookAtFlat(player.position);
            ChangerEnemyState(EnemyState.攻击);
            curAttackCd = attackCd;
            isCanReduceAttackCd = false;
            return;
        }
        if (isCanReduceAttackCd && curAttackCd > 0)
        {
            curAttackCd -= Time.deltaTime;
        }

        // 移动: a spring stop holds it until a Relive event.
        if (isMoving && !isStopDoEvent && dis > attackRadius)
        {
            Vector3 goal = targetTf != null ? targetTf.position : player.position;
            float speed = curMoveSpeed * (isVoilent ? violentSpeedAdd : 1);
            LookAtFlat(goal);
            curTransform.position = Vector3.MoveTowards(curTransform.position, goal, speed * Time.deltaTime);
        }
    }

    void LookAtFlat(Vector3 pos)
    {
        Vector3 dir = pos - curTransform.position;
        dir.y = 0;
        if (dir.magnitude > 0.01f)
        {
            curTransform.rotation = Quaternion.LookRotation(dir);
        }
    }

    public override void ReceiveAttack(AttackParam ap)
    {
        if (isDead || (isInvincible && !ap.isSpecialDead))
        {
            return;
        }
        if (!isWillDead)
        {
            // While locked on, each hit takes at least a fifth of max HP.
            if (LevelManager.instance.curLockedEnemy == this && ap.damage < HP * 0.2f)
            {
                ap.damage = HP * 0.2f;
            }
            ReduceHp(ap);
            if (curHp <= 0)
            {
                isWillDead = true;
                Player.instance.curBoss = null;
                SoundManager.self.TemporaryBgAc(false, null);
                if (isBeForzen)
                {
                    ResourcePool.Instance.Spawn(GameManager.instance.iceEnemyDeadEffect, ap.hitPoint, Quaternion.identity);
                    ChangerEnemyState(EnemyState.销毁);
                }
                else
                {
                    curDeadI = 0;
                    ChangerEnemyState(EnemyState.死亡);
                }
            }
            else if (!isVoilent && curHp <= HP * 0.5f)
            {
                // 狂暴: roars once when it drops below half HP.
                isVoilent = true;
                if (curState != EnemyState.攻击)
                {
                    ChangerEnemyState(EnemyState.挑衅);
                }
            }
            GamePanel.instance.SetBossBlood(HP, curHp);
            Singleton<UIManager>.mInstance.panelGame.SetCrossPointActive(true);
        }
        base.ReceiveAttack(ap);
    }

    /// <summary>
    /// The boss's blow staggers the player: it stops for playerStopTm.
    /// </summary>
    public void PlayerSetEnemyStop()
    {
        Player.instance.SetPlayerHurtStop(playerStopTm);
    }
}
