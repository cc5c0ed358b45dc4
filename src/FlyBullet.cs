using UnityEngine;

/// <summary>
/// 敌人毒弹 (spawned by an enemy's ShowSkillEffect, damage from its config row). It flies at the
/// player's view (or the hostage) and hits on arrival; shot down first (SetDead) it bursts harmlessly.
/// </summary>
public class FlyBullet : MonoBehaviour
{
    public float moveSpeed = 5;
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
        RoleBase target = GetTarget();
        // The player is hit at its view.
        Vector3 goal = target == Player.instance ? CameraManager.instance.curTransform.position : target.curTransform.position;
        curTransform.LookAt(goal);
        curTransform.position = Vector3.MoveTowards(curTransform.position, goal, moveSpeed * Time.deltaTime);
        if (Vector3.Distance(curTransform.position, goal) <= 0.3f)
        {
            AttackParam ap = new AttackParam();
            ap.damage = damage;
            ap.enemySite = EnemySite.Body;
            ap.hitPoint = goal;
            target.ReceiveAttack(ap);
            OnHit();
            isDead = true;
            gameObject.SetActive(false);
        }
    }

    // Poison goes for the hostage when there is one.
    protected virtual RoleBase GetTarget()
    {
        return Hostage.Instance != null ? (RoleBase)Hostage.Instance : Player.instance;
    }

    protected virtual void OnHit()
    {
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
