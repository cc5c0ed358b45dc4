/*
 * Moves a Transform along a waypoint path with DOTween, one segment at a time. SetPathMove builds
 * a two-point path from the waypoint the role stands on to the next one and starts a DOPath tween
 * on it. On a closed spring path it wraps to the point given by the Spring under closePoint.
 * ChangeSpeed rescales the running tween. OnDrawGizmos draws the path in the editor.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class PathBase : MonoBehaviour
{
    /// <summary>
    /// Rebuilt by GetPathPoints on every SetPathMove. Spring.SetRoleMove reads it straight
    /// afterward.
    /// </summary>
    public Vector3[] pathPoints;
    [NonSerialized]
    public bool isClosePath;
    public Transform[] pathPointTFs = new Transform[0];
    bool isMoveToPath;
    [NonSerialized]
    public Transform thisTF;
    public AxisConstraint lockPosition = AxisConstraint.None;
    public AxisConstraint lockRotation = AxisConstraint.X;
    public PathMode pathMode = PathMode.Full3D;
    public PathType pathType = PathType.Linear;
    public TimeValue timeValue = TimeValue.speed;
    public Tweener curTween;
    [NonSerialized]
    public float curMoveSpeed;
    public RoleType curRoleType;
    public int curPathPoint;

    public bool isCloseSpringPath;
    [VisibilityWithBool("isCloseSpringPath", true)]
    public Transform closePoint;

    void Awake()
    {
        thisTF = transform;
    }

    /// <summary>
    /// 设置路径移动
    /// </summary>
    /// <param name="moveTF">移动目标</param>
    /// <param name="moveSpeed">移动速度</param>
    public Tween SetPathMove(Transform moveTF, float moveSpeed, int curStayPathPoint)
    {
        // At the last waypoint there is no next segment, so null is returned unless the path wraps
        // through closePoint.
        if (curStayPathPoint >= pathPointTFs.Length - 1&&!isCloseSpringPath)
            return null;
        curMoveSpeed = moveSpeed;
        GetPathPoints(curStayPathPoint);
        TweenParams tp = new TweenParams();
        // With speed-based tweening, the DOPath duration argument is read as speed in units per
        // second; in time mode it is the duration.
        if (timeValue == TimeValue.speed)
            tp.SetSpeedBased();
        //curStayPathPoint代表已经在那个脚标点上，如果是没到终点就继续下一个点  
        curTween = moveTF.DOPath(pathPoints, moveSpeed, pathType, pathMode, 10).SetAs(tp).SetEase(Ease.Linear).SetOptions(isClosePath, lockPosition, lockRotation).SetLookAt(0f);
        // Stored so that ChangeSpeed can rescale this tween later.
        return curTween;
    }
    //改变速度
    public void ChangeSpeed(float value)
    {
        float speedRatio;
        if (timeValue == TimeValue.speed)
        {
            // speedRatio is the ratio to the current speed, e.g. 6 / 3 gives 2×; timeScale takes it
            // on, so it stays the ratio to the tween's own speed. This assumes curMoveSpeed is not
            // zero.
            speedRatio = value / curMoveSpeed;
        }
        else
        {
            // In time mode the value is a duration, so the ratio is inverted. Going from duration
            // 4 to 2 gives 4 / 2 = 2, which doubles timeScale.
            speedRatio = curMoveSpeed / value;
        }
        curMoveSpeed = value;
        if (curTween != null)
            curTween.timeScale *= speedRatio;
    }

    //获得pathpoints
    void GetPathPoints(int stayPoint)
    {
        // Always a single segment: the stay point and the next point.
        pathPoints = new Vector3[2];
        for (int i = 0; i < pathPoints.Length; i++)
        {
            int pointI = stayPoint + i;
            if (pointI >= pathPointTFs.Length)
            {
                // An index past the end wraps to the waypoint index of the Spring under
                // closePoint. With 5 waypoints and stayPoint 4, the segment runs from waypoint 4
                // to that Spring's point.
                pointI = closePoint.GetComponentInChildren<Spring>().curPointI;
            }
            // A null waypoint leaves that entry at its default of Vector3.zero.
            if (pathPointTFs[pointI] != null)
                pathPoints[i] = pathPointTFs[pointI].position;
        }

    }

    void OnDrawGizmos()
    {
        if (pathPointTFs.Length <= 1)
            return;
        for (int i = 0; i < pathPointTFs.Length; i++)
        {
            // Any null waypoint stops the drawing completely.
            if (pathPointTFs[i] == null)
                return;
        }
        // One extra slot repeats the first point so that a closed path draws its closing segment.
        Vector3[] v3s = new Vector3[pathPointTFs.Length + (isClosePath ? 1 : 0)];
        for (int i = 0; i < pathPointTFs.Length; i++)
        {
            v3s[i] = pathPointTFs[i].position;
        }
        if (isClosePath)
        {
            v3s[v3s.Length - 1] = v3s[0];
        }
        if (curRoleType == RoleType.Player)
        { Gizmos.color = Color.red; }
        else
        { Gizmos.color = Color.green; }
        if (pathType == PathType.Linear)
            MyTool.SetDrawGizmosStraight(v3s);
        else
            MyTool.SetDrawGizmosCurved(v3s);
    }
}
