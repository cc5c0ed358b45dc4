using UnityEngine;

/// <summary>
/// 好队友狗 from a crate. After its entrance (Come) it runs at the nearest enemy and bites it
/// (Attack, whose Attacks[0] kills the target), then leaves (Dead). With no enemy for stayTm it
/// taunts (Provaction) and blows up, hitting every enemy within boomRadius. The animator states'
/// behaviours (AnimatorRuntimeDog) drive the steps.
/// </summary>
public class GoodDog : RoleBase
{
    public enum DogState
    {
        Come,
        Provaction,
        Attack,
        Dead,
    }

    public Animator animator;
    [Header("咬人距离")]
    public float attackDistance = 1.5f;

    [System.NonSerialized]
    public DogState curDogState;
    [System.NonSerialized]
    public Transform target;
    [System.NonSerialized]
    public bool isCanMoveToTarget;

    float moveSpeed;
    float curStayTm;
    float boomRadius;
    bool isBoom;

    void Awake()
    {
        curTransform = transform;
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }
    }

    public void SetInit(float hp, float moveSpeed, float stayTm, float boomRadius)
    {
        HP = hp;
        curHp = hp;
        this.moveSpeed = moveSpeed;
        curStayTm = stayTm;
        this.boomRadius = boomRadius;
        isDead = false;
        isBoom = false;
        isCanMoveToTarget = false;
        target = null;
        SetAnimation(DogState.Come);
        if (SoundManager.self.goodDogComeAudioClip != null)
        {
            SoundManager.self.SetEffectAC(SoundManager.self.goodDogComeAudioClip);
        }
    }

    void Update()
    {
        // Its bite (Attacks[0], a NormalSkill) times its steps by this state's time.
        animaInfo = animator.GetCurrentAnimatorStateInfo(0);
        if (isDead || !isCanMoveToTarget || GameManager.instance.gamestate != GameState.GameRun)
        {
            return;
        }
        Enemy enemy = target != null ? target.GetComponentInParent<Enemy>() : null;
        if (enemy == null || enemy.isWillDead)
        {
            GetTarget();
        }
        if (target == null)
        {
            curStayTm -= Time.deltaTime;
            if (curStayTm <= 0)
            {
                isCanMoveToTarget = false;
                SetAnimation(DogState.Provaction);
            }
            return;
        }
        Vector3 dir = target.position - curTransform.position;
        dir.y = 0;
        if (dir.magnitude <= attackDistance)
        {
            isCanMoveToTarget = false;
            SetAnimation(DogState.Attack);
            return;
        }
        curTransform.rotation = Quaternion.LookRotation(dir);
        curTransform.position = Vector3.MoveTowards(curTransform.position, curTransform.position + dir, moveSpeed * Time.deltaTime);
    }

    /// <summary>
    /// The nearest living enemy that is not a boss, or null.
    /// </summary>
    public void GetTarget()
    {
        target = null;
        float minDis = float.MaxValue;
        for (int i = 0; i < LevelManager.instance.LevelEnemys.Count; i++)
        {
            Enemy e = LevelManager.instance.LevelEnemys[i];
            if (e == null || e.isWillDead || e.isBoss)
            {
                continue;
            }
            float dis = Vector3.Distance(e.curTransform.position, curTransform.position);
            if (dis < minDis)
            {
                minDis = dis;
                target = e.curTransform;
            }
        }
    }

    public void SetAnimation(DogState state)
    {
        curDogState = state;
        animator.Play(state.ToString(), -1, 0);
    }

    /// <summary>
    /// The taunt's blast, once: enemies within boomRadius die (bosses lose a fifth of max HP); then
    /// the dog goes.
    /// </summary>
    public void SetDamageToEnemy()
    {
        if (isBoom)
        {
            return;
        }
        isBoom = true;
        // Backwards: a killed enemy leaves LevelEnemys.
        for (int i = LevelManager.instance.LevelEnemys.Count - 1; i >= 0; i--)
        {
            Enemy e = LevelManager.instance.LevelEnemys[i];
            if (e.isDead || Vector3.Distance(e.curTransform.position, curTransform.position) > boomRadius)
            {
                continue;
            }
            AttackParam ap = new AttackParam();
            ap.damage = e.isBoss ? e.HP * 0.2f : int.MaxValue;
            ap.enemySite = EnemySite.Body;
            ap.hitPoint = e.curTransform.position;
            ap.isSpecialDead = true;
            e.ReceiveAttack(ap);
        }
        SetAnimation(DogState.Dead);
    }

    public void SetDead()
    {
        isDead = true;
        Destroy(gameObject);
    }
}
