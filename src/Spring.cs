/*
 * A trigger marker placed as a child of a path waypoint. Awake finds its PathBase and the index of
 * its own waypoint. A subclass sets roleBase when something enters the trigger, checks
 * isCanSetActive, and calls SetPathPointActive to record the arrival. SetRoleMove starts the role
 * on its next segment.
 */
using UnityEngine;
using System;
using DG.Tweening;

/// <summary>
/// 到达路径
/// </summary>
public class Spring : MonoBehaviour
{
    [NonSerialized]
    public int curPointI;
    [NonSerialized]
    public PathBase springPath;
    protected RoleBase roleBase;
    public float moveSpeed;
    Transform thisTF;
    Enemy curEnemy;
    void Awake()
    {
        thisTF = transform;
        if (springPath == null)
        {
            // The parent search runs only when springPath has not already been set.
            springPath = thisTF.GetComponentInParent<PathBase>();
        }
        for (int i = 0; i < springPath.pathPointTFs.Length; i++)
        {
            // The index is that of the waypoint that is this trigger's direct parent. If no
            // waypoint matches, it stays 0.
            if (thisTF.parent == springPath.pathPointTFs[i])
            {
                curPointI = i;
                break;
            }
        }
    }
    /// <summary>
    /// 路径到达点
    /// </summary>
    /// <param name="obj"></param>
    protected void SetPathPointActive(GameObject obj)
    {
        roleBase.curSpring = this;
        // Stops any running segment so the role halts at this point.
        if (roleBase.moveTween != null)
            roleBase.moveTween.Kill();
        roleBase.curStayPathPoint = curPointI;
        if (curPointI == springPath.pathPointTFs.Length - 1)
        {
            if (springPath.curRoleType == RoleType.Enemy)
            {
                // A boss is never marked as arrived, even at the final point.
                if (!(roleBase as Enemy).isBoss)
                    roleBase.isArriveGoal = true;
            }
            else
            {
                roleBase.isArriveGoal = true;
            }
        }
        roleBase.isStopDoEvent = true;
    }

    /// <summary>
    /// 设置角色移动
    /// </summary>
    public void SetRoleMove(RoleBase role)
    {
        float speed = moveSpeed;
        if(role is BossEnemy boss)
        {
            if(boss.isVoilent)
            {
                // Only this move is faster; the trigger's moveSpeed stays for later roles.
                speed *= boss.violentSpeedAdd;
            }
        }
        role.moveTween = springPath.SetPathMove(role.curTransform, speed, role.curStayPathPoint);
        // Hands the role the two-point path that SetPathMove has just built.
        role.PathPoints(springPath.pathPoints);
    }

    /// <summary>
    /// 判断是否可以设置
    /// </summary>
    public bool isCanSetActive()
    {
        // Rejects the role if it is on a different path index or is already at this point.
        // Otherwise only the next point counts: with curStayPathPoint 2, point 3 passes and point
        // 4 fails. On a closed spring path, a role at the last point is accepted by any point,
        // which lets the loop start again.
        if (roleBase.curPathPoint != springPath.curPathPoint || roleBase.curStayPathPoint == curPointI)
        {
            return false;
		}
        else if (roleBase.isDead)
        {
            return false;
        }
        else if (springPath.isCloseSpringPath)
        {
            if (roleBase.curStayPathPoint < springPath.pathPointTFs.Length-1)
                return roleBase.curStayPathPoint+1 == curPointI;
            else
                return true;
        }
        else
            return roleBase.curStayPathPoint + 1 == curPointI;
    }
}
