using UnityEngine;

/// <summary>
/// 敌人专用触发
/// </summary>
public class SpringEnemy : Spring {
    public EnemyEvent[] eventPropertys;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer != ConstData.EnemyLayer || !other.gameObject.CompareTag("Enemy") || other.GetComponent<RoleBase>() == null)
            return;
        roleBase = other.GetComponent<RoleBase>();
        if (!isCanSetActive())
            return;
        SetPathPointActive(other.gameObject);
        Enemy enemy = roleBase as Enemy;
            // The next waypoint is read only when the role has not arrived and there is one; a boss
            // never arrives, so at the last point it keeps its target.
            if (!enemy.isArriveGoal && curPointI + 1 < springPath.pathPointTFs.Length)
                enemy.targetTf = springPath.pathPointTFs[curPointI + 1];
        enemy.crawlForward = transform.rotation;

        //敌人事件决定
        if (eventPropertys.Length > 0)
        {
            for (int i = 0; i < eventPropertys.Length; i++)
            {
                // Only the first entry that matches this enemy's type applies; AllEnemy matches
                // every type.
                if (eventPropertys[i].curEnemyType == EnemyType.AllEnemy || eventPropertys[i].curEnemyType == enemy.monsterType)
                {
                    enemy.SetEnemyEvent(eventPropertys[i].eventPropertys);
                    break;
                }
            }
        }
    }
}
