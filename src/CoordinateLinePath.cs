/*
 * Holds the ordered points of a coordinate path and draws them in white in the scene view through
 * MyTool.SetDrawGizmosStraight. Drawing is skipped when there are fewer than two points or any
 * slot is null.
 */
using UnityEngine;

public class CoordinateLinePath : MonoBehaviour
{

    public Transform[] pathPointTFs = new Transform[0];

    void OnDrawGizmos()
    {
        if (pathPointTFs.Length <= 1)
        {
            return;
        }
        for (int i = 0; i < pathPointTFs.Length; i++)
        {
            if (pathPointTFs[i] == null)
            {
                return;
            }
        }

        Vector3[] pointPosis = new Vector3[pathPointTFs.Length];
        for (int i = 0; i < pathPointTFs.Length; i++)
        {
            pointPosis[i] = pathPointTFs[i].position;
        }
        Gizmos.color = Color.white;
        MyTool.SetDrawGizmosStraight(pointPosis);
    }
}
