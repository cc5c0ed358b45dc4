/*
 * Sits as a trigger under one point of a CoordinateLinePath and finds its own index among the
 * path's points on Awake. When a collider on the player or enemy layer enters, the role's
 * CoordinateLinePointI moves to this index only if it is the next point, or if the role is on the
 * last point and this is point 0. Roles therefore advance around the loop one point at a time, and
 * GetDistance counts forward steps around that loop.
 */
using UnityEngine;


public class CoordinateLine : MonoBehaviour
{
    RoleBase roleBase;

    Transform thisTF;
    int curPointI = 0;
    int maxPoints = 0;

    int dis = 0;
    void Awake()
    {
        thisTF = transform;
        CoordinateLinePath clp = GetComponentInParent<CoordinateLinePath>();
        // If the parent is not one of the path's points, curPointI stays 0.
        maxPoints = clp.pathPointTFs.Length;
        for (int i = 0; i < maxPoints; i++)
        {
            if (thisTF.parent == clp.pathPointTFs[i])
            {
                curPointI = i;
                break;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == ConstData.PlayerLayer
            || other.gameObject.layer == ConstData.EnemyLayer)
        {
            roleBase = other.GetComponent<RoleBase>();
            if (roleBase == null) roleBase = other.GetComponentInParent<RoleBase>();

            // The first line a role touches is kept, and its maxPoints decides the wrap from the
            // last point back to 0.
            if (roleBase.curCoordinateLine == null) roleBase.curCoordinateLine = this;

            if (roleBase.CoordinateLinePointI + 1 == curPointI || (roleBase.CoordinateLinePointI == roleBase.curCoordinateLine.maxPoints - 1 && curPointI == 0))
            {
                roleBase.CoordinateLinePointI = curPointI;
            }

        }
    }

    //得到点与点之间的距离
    public int GetDistance(int pa, int pb)
    {
        // Counts steps forward from pb to pa with wrap: maxPoints 8, pa 1, pb 6 gives 8 + 1 - 6 =
        // 3, and equal points give 0.
        if (pa >= pb)
        {
            dis = pa - pb;
        }
        else
        {
            dis = maxPoints + pa - pb;
        }
        return dis;
    }
}
