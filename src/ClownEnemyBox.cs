using UnityEngine;

/// <summary>
/// 小丑的惊吓盒: burst from a hit decoy (damage from the real clown's config row), it flies at the
/// player and strikes on arrival unless shot first (SetDead).
/// </summary>
public class ClownEnemyBox : MonoBehaviour
{
    public float moveSpeed = 4;
    public GameObject deadEffect;
    [System.NonSerialized]
    public float damage;

    Transform curTransform;
    bool isDead;

    void Awake()
    {
        curTransform = transform;
    }

    void OnEnable()
    {
        isDead = false;
    }

    void Update()
    {
        if (isDead || GameManager.instance.gamestate != GameState.GameRun)
        {
            return;
        }
        Vector3 goal = CameraManager.instance.curTransform.position;
        curTransform.LookAt(goal);
        curTransform.position = Vector3.MoveTowards(curTransform.position, goal, moveSpeed * Time.deltaTime);
        if (Vector3.Distance(curTransform.position, goal) <= 0.3f)
        {
            AttackParam ap = new AttackParam();
            ap.damage = damage;
            ap.enemySite = EnemySite.Body;
            ap.hitPoint = goal;
            Player.instance.ReceiveAttack(ap);
            if (SoundManager.self.xiaochouBoxHit != null)
            {
                SoundManager.self.SetEffectAC(SoundManager.self.xiaochouBoxHit);
            }
            isDead = true;
            gameObject.SetActive(false);
        }
    }

    public void SetDead()
    {
        if (isDead)
        {
            return;
        }
        isDead = true;
        if (deadEffect != null)
        {
            ResourcePool.Instance.Spawn(deadEffect, curTransform.position, Quaternion.identity);
        }
        gameObject.SetActive(false);
    }
}
