using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PolylineReducer_Settings
{
    public bool  isActive = true;
    public float tolerance = 0.5f;
}

// Ramer-Douglas-Peucker algorithm
public static class PolylineReducer
{
    public static Vector2[] Process(Vector2[] points, PolylineReducer_Settings settings)
    {
        if (!settings.isActive || points.Length < 3) return points;

        // The first and last points are always kept.
        bool[] keep = new bool[points.Length];
        keep[0] = keep[points.Length - 1] = true;
        Algorithm(points, 0, points.Length - 1, settings.tolerance, keep);

        List<Vector2> resultPoints = new List<Vector2>();
        for (int i = 0; i < points.Length; i++)
        {
            if (keep[i]) resultPoints.Add(points[i]);
        }

        return resultPoints.ToArray();
    }

    private static void Algorithm(Vector2[] points, int first, int last, float tolerance, bool[] keep)
    {
        // Keep the farthest point from the line first-last when it lies beyond the tolerance, then
        // reduce each half the same way.
        float maxDistance = 0f;
        int farthest = first;
        for (int i = first + 1; i < last; i++)
        {
            float distance = GetLineDistance(points[i], points[first], points[last]);
            if (distance > maxDistance)
            {
                maxDistance = distance;
                farthest = i;
            }
        }

        if (maxDistance > tolerance)
        {
            keep[farthest] = true;
            Algorithm(points, first, farthest, tolerance, keep);
            Algorithm(points, farthest, last, tolerance, keep);
        }
    }

    private static float GetLineDistance(Vector2 point, Vector2 lineStart, Vector2 lineEnd)
    {
        Vector2 line = lineEnd - lineStart;
        if (line.magnitude < Mathf.Epsilon) return Vector2.Distance(point, lineStart);

        // Cross product of the line and the offset, over the line length.
        Vector2 offset = point - lineStart;
        return Mathf.Abs(line.x * offset.y - line.y * offset.x) / line.magnitude;
    }
}
