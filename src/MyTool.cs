using System;
using System.Collections;
using UnityEngine;

public static class MyTool
{
    /// <summary>
    /// Runs action on mono after time seconds: scaled game time when enable, real time otherwise.
    /// </summary>
    public static void SetCoroutine(this MonoBehaviour mono, Action action, float time, bool enable = true)
    {
        mono.StartCoroutine(RunLater(action, time, enable));
    }

    private static IEnumerator RunLater(Action action, float time, bool enable)
    {
        if (enable)
        {
            yield return new WaitForSeconds(time);
        }
        else
        {
            yield return new WaitForSecondsRealtime(time);
        }
        action();
    }

    /// <summary>
    /// Gizmo lines from point to point.
    /// </summary>
    public static void SetDrawGizmosStraight(Vector3[] points)
    {
        for (int i = 0; i < points.Length - 1; i++)
        {
            Gizmos.DrawLine(points[i], points[i + 1]);
        }
    }

    /// <summary>
    /// A Catmull-Rom curve through the points (as DOTween's CatmullRom path), in gizmo lines.
    /// </summary>
    public static void SetDrawGizmosCurved(Vector3[] points)
    {
        const int steps = 10;
        for (int i = 0; i < points.Length - 1; i++)
        {
            Vector3 p0 = points[i > 0 ? i - 1 : i];
            Vector3 p1 = points[i];
            Vector3 p2 = points[i + 1];
            Vector3 p3 = points[i + 2 < points.Length ? i + 2 : i + 1];
            Vector3 last = p1;
            for (int s = 1; s <= steps; s++)
            {
                float t = (float)s / steps;
                Vector3 next = 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (3 * p1 - p0 - 3 * p2 + p3) * (t * t * t));
                Gizmos.DrawLine(last, next);
                last = next;
            }
        }
    }

    public static void SetLocalPositionY(Transform tf, float y)
    {
        Vector3 pos = tf.localPosition;
        pos.y = y;
        tf.localPosition = pos;
    }
}
