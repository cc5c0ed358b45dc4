/*
 * Handles the player entering a path point. It records the arrival and sets the next target,
 * speed, gun creation, look-at mode and camera shake from this point's settings, then runs its
 * player events.
 */
using UnityEngine;

/// <summary>
/// 玩家专用触发
/// </summary>
public class SpringPlayer : Spring {
    public EventPlayerProperty[] eventPropertys;
    public bool isCameraCanTrembling;
    public bool isNotCreatGun;
    //不需要查看目标
	public bool unneceassaryLookTarget;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer != ConstData.PlayerLayer)
            return;
        roleBase = other.GetComponent<RoleBase>();
        if (!isCanSetActive())
            return;
        SetPathPointActive(other.gameObject);
        if (!Player.instance.isArriveGoal)
            Player.instance.targetTf = springPath.pathPointTFs[curPointI + 1];
        else if (springPath.isCloseSpringPath)
        {
            Player.instance.isArriveGoal = false;
            Player.instance.targetTf = springPath.closePoint;
        }
        // The speed is taken from this point's moveSpeed and replaces the previous value each time
        // a point is reached.
        Player.instance.curMoveSpeed = moveSpeed;
        if (!isNotCreatGun)
            Player.instance.CreatGun();
        Player.instance.isUnnecessaryLookTarget=unneceassaryLookTarget;
        CameraManager.instance.isCameraCanTrembling = isCameraCanTrembling;

        //玩家事件决定
        if (eventPropertys.Length > 0)
        {
                    Player.instance.SetPlayerEvent(eventPropertys);
        }
    }
}
