/*
 * Turns a polyline into a smoother one by evaluating one uniform cubic B-spline segment per input
 * point. Each segment uses the two points before it and the one after it as control points, with
 * indices clamped so the endpoints repeat. The segments are joined into one list, points within
 * 0.1 of their successor are thinned out, and the first and last points of the joined list are
 * kept.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BSplineSmooth_Settings
{
    public bool isActive = true;

    /// <summary>
    /// Subdivisions per segment. Each segment yields smoothValue + 1 points, so 4 input points with
    /// value 4 give 20 raw points before thinning.
    /// </summary>
    public int smoothValue = 4;
}

// B-Spline algorithm
public static class BSplineSmooth
{
    public static Vector2[] Process(Vector2[] points, BSplineSmooth_Settings settings)
    {
        if (!settings.isActive) return points;

        List<Vector2> resultPoints = new List<Vector2>();
        int pointsLength = points.Length;

        for (int i = 0; i < pointsLength; i++)
            resultPoints.AddRange(Algorithm(points[ClampIndex(i - 2, pointsLength)], points[ClampIndex(i - 1, pointsLength)], points[i], points[ClampIndex(i + 1, pointsLength)], settings.smoothValue));

        if (resultPoints.Count == 0)
            return resultPoints.ToArray();

        // Remove alignement artefacts
        Vector2[] result = resultPoints.ToArray();
        resultPoints.Clear();
        resultPoints.Add(result[0]);

        // Index of the last point. The loop covers interior points only and keeps each one lying
        // more than 0.1 from the next, so points bunched where segments meet collapse.
        int length = result.Length - 1;
        for (int i = 1; i < length; i++)
        {
            if (Vector2.Distance(result[i], result[i + 1]) > 0.1f)
                resultPoints.Add(result[i]);
        }
        resultPoints.Add(result[length]);

        return resultPoints.ToArray();
    }

    /// <summary>
    /// The coefficients are the uniform cubic B-spline basis in power form. At u = 0 the value is
    /// (p1 + 4·p2 + p3)/6 and at u = 1 it is (p2 + 4·p3 + p4)/6, so consecutive segments meet.
    /// Points are evaluated with Horner's rule.
    /// </summary>
    private static Vector2[] Algorithm(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, int divisions)
    {
        float[] cx = new float[5];
        float[] cy = new float[5];

        cx[0] = (-p1.x + 3f * p2.x - 3f * p3.x + p4.x) / 6f;
        cx[1] = (3f * p1.x - 6f * p2.x + 3f * p3.x) / 6f;
        cx[2] = (-3f * p1.x + 3f * p3.x) / 6f;
        cx[3] = (p1.x + 4f * p2.x + p3.x) / 6f;

        cy[0] = (-p1.y + 3f * p2.y - 3f * p3.y + p4.y) / 6f;
        cy[1] = (3f * p1.y - 6f * p2.y + 3f * p3.y) / 6f;
        cy[2] = (-3f * p1.y + 3f * p3.y) / 6f;
        cy[3] = (p1.y + 4f * p2.y + p3.y) / 6f;

        Vector2[] splinePoints = new Vector2[divisions + 1];
        splinePoints[0] = new Vector2(cx[3], cy[3]);

        for (int i = 1; i <= divisions; i++)
        {
            float u = i / (float)divisions;
            splinePoints[i] = new Vector2((((cx[0] * u) + cx[1]) * u + cx[2]) * u + cx[3],
                                          (((cy[0] * u) + cy[1]) * u + cy[2]) * u + cy[3]);
        }

        return splinePoints;
    }

    /// <summary>
    /// Clamps to the range 0 to length - 1, so at i = 0 the control points are p0, p0, p0, p1.
    /// </summary>
    private static int ClampIndex(int index, int length)
    {
        if (index < 0) return 0;
        if (index >= length) return length - 1;
        return index;
    }
}
