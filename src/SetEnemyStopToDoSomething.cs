/*
 * A trigger zone that forces an entering enemy into a set state, stops its navigation and clears
 * its invincibility.
 */
using UnityEngine;

/// <summary>
/// 让敌人停下来做其他事情
/// </summary>
public class SetEnemyStopToDoSomething : MonoBehaviour
{
    public EnemyState enemyState;
    [VisibilityWithEnum("enemyState", true, (int)EnemyState.起身)]
    public int enemyComeStateI;

    private bool isOntrigger;

    private void OnTriggerEnter(Collider other)
    {
        if (isOntrigger == false && other.GetComponent<Enemy>() != null)
        {
            var enemy = other.GetComponent<Enemy>();
            // Enemies already in that state, or about to die, are left alone, so entering again
            // doesn't restart the state.
            if(enemy.curState != enemyState && enemy.isWillDead == false)
            {
                enemy.isStopToDoSomething = true;
                // The index is set before the state change that uses it.
                enemy.curComeStateI = enemyComeStateI;
                enemy.ChangerEnemyState(enemyState);
                enemy.SetEnemyStop(true);
                enemy.isInvincible = false;
            }

        }
    }


}
