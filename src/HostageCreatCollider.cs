/*
 * Spawns one hostage at hostageCreatPoint when the player enters while the combat mode is 正常守住,
 * and creates its blood bar on GamePanel. The flag is set only when a spawn happens, so entries in
 * other modes do not use it up.
 */
using UnityEngine;

public class HostageCreatCollider : MonoBehaviour
{
    public Transform hostageCreatPoint;

    private bool isOntrigger = false;
    void OnTriggerEnter(Collider other)
    {
        if (!isOntrigger && LevelManager.instance.curCombatMode == CombatMode.正常守住)
        {
            if (other.gameObject.layer == ConstData.PlayerLayer)
            {
                isOntrigger = true;
                GameObject hostage = GameObject.Instantiate(GameManager.instance.hostageObj, hostageCreatPoint.position, hostageCreatPoint.rotation);
                GamePanel.instance.CreathHstageBlood(hostage.transform);
            }
        }
    }
}
