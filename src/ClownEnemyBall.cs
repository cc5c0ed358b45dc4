/*
 * Rolls along the ground toward the player each frame while the level runs. On reaching
 * hitDistance it deals its damage once as a body hit and hides itself. Shots through ReceiveAttack
 * also hide it once curHp reaches zero. OnEnable refills HP and clears isDead, so a re-enabled
 * ball starts whole.
 */
using UnityEngine;

/// <summary>
/// 小丑的滚球: rolls along the ground at the player and hits on arrival; enough shots (ReceiveAttack
/// with the gun's damage) break it first.
/// </summary>
public class ClownEnemyBall : MonoBehaviour
{
    public float hp = 100;
    public float damage = 10;
    public float moveSpeed = 3;
    public float hitDistance = 1;
    public GameObject deadEffect;

    Transform curTransform;
    float curHp;
    bool isDead;

    void Awake()
    {
        curTransform = transform;
    }

    void OnEnable()
    {
        curHp = hp;
        isDead = false;
        if (SoundManager.self.xiaochouUpBall != null)
        {
            SoundManager.self.SetEffectAC(SoundManager.self.xiaochouUpBall);
        }
    }

    void Update()
    {
        if (isDead || GameManager.instance.gamestate != GameState.GameRun)
        {
            return;
        }
        Vector3 goal = Player.instance.curTransform.position;
        // Keeping the ball's own height makes it roll flat, and the hit distance ignores height.
        goal.y = curTransform.position.y;
        curTransform.position = Vector3.MoveTowards(curTransform.position, goal, moveSpeed * Time.deltaTime);
        if (Vector3.Distance(curTransform.position, goal) <= hitDistance)
        {
            AttackParam ap = new AttackParam();
            ap.damage = damage;
            ap.enemySite = EnemySite.Body;
            ap.hitPoint = goal;
            Player.instance.ReceiveAttack(ap);
            // Dying right after the hit means one ball strikes at most once.
            SetDead();
        }
    }

    public void ReceiveAttack(float hurt)
    {
        if (isDead)
        {
            return;
        }
        curHp -= hurt;
        if (curHp <= 0)
        {
            SetDead();
        }
    }

    void SetDead()
    {
        isDead = true;
        if (deadEffect != null)
        {
            ResourcePool.Instance.Spawn(deadEffect, curTransform.position, Quaternion.identity);
        }
        // Hidden, it stops updating; isDead also blocks later hits.
        gameObject.SetActive(false);
    }
}
