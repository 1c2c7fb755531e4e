/*
 * Samples, measures and draws the cubic Bézier curves held by BezierCurve. The 2D points are
 * lifted onto the XZ plane and sampled at fixed parameter steps. Length and debug drawing then
 * walk that sample array, mapping each sample through Matrix_Utility.GetPointPos with the caller's
 * matrix.
 */
using UnityEngine;

public static class BezierCurve_Utility
{
    public static Vector3[] ComputeSpline(BezierCurve bezierCurve, float resolution = 0.05f)
    {
        Vector3[] controlPoints = new Vector3[]
        {
            Vec2ToVec3(bezierCurve.startPoint),
            Vec2ToVec3(bezierCurve.controlPointStart),
            Vec2ToVec3(bezierCurve.controlPointEnd),
            Vec2ToVec3(bezierCurve.endPoint)
        };

        // Resolution 0.25, for example, gives 4 steps and 5 points at t = 0, 0.25, 0.5, 0.75 and
        // 1. A resolution that does not divide 1 evenly stops short of t = 1.
        int steps = Mathf.FloorToInt(1f / resolution);
        Vector3[] splinePoints = new Vector3[steps + 1];
        splinePoints[0] = controlPoints[0];

        for (int i = 1; i <= steps; i++)
            splinePoints[i] = BezierAlgorithm(controlPoints, i * resolution);

        return splinePoints;
    }

    // De Casteljau evaluation of a cubic curve
    private static Vector3 BezierAlgorithm(Vector3[] points, float t)
    {
        float invT = 1f - t;

        Vector3 p01 = invT * points[0] + t * points[1];
        Vector3 p12 = invT * points[1] + t * points[2];
        Vector3 p23 = invT * points[2] + t * points[3];

        Vector3 p012 = invT * p01 + t * p12;
        Vector3 p123 = invT * p12 + t * p23;

        return invT * p012 + t * p123;
    }

    public static void DebugDrawSpline(BezierCurve bezierCurve, Matrix4x4 matrix)
    {
        Vector3[] points = bezierCurve.GetPoints();
        Gizmos.color = Color.yellow;

        int length = points.Length;
        for (int i = 1; i < length; i++)
            Gizmos.DrawLine(Matrix_Utility.GetPointPos(points[i - 1], matrix), Matrix_Utility.GetPointPos(points[i], matrix));
    }

    public static void DebugDrawCtrlPoints(BezierCurve bezierCurve, Matrix4x4 matrix)
    {
        Vector3 start = Matrix_Utility.GetPointPos(Vec2ToVec3(bezierCurve.startPoint), matrix);
        Vector3 ctrlStart = Matrix_Utility.GetPointPos(Vec2ToVec3(bezierCurve.controlPointStart), matrix);
        Vector3 end = Matrix_Utility.GetPointPos(Vec2ToVec3(bezierCurve.endPoint), matrix);
        Vector3 ctrlEnd = Matrix_Utility.GetPointPos(Vec2ToVec3(bezierCurve.controlPointEnd), matrix);

        Gizmos.color = Color.green;
        Gizmos.DrawLine(start, ctrlStart);
        Gizmos.DrawLine(end, ctrlEnd);

        // Sphere size grows with curve length: length 0 gives 0.03, length 25 gives 0.39, and from
        // length 50 upward it stays at 0.75 because Lerp clamps.
        float radius = Mathf.Lerp(0.03f, 0.75f, bezierCurve.GetLength() * 0.02f);
        Gizmos.DrawSphere(start, radius);
        Gizmos.DrawSphere(ctrlStart, radius);
        Gizmos.DrawSphere(end, radius);
        Gizmos.DrawSphere(ctrlEnd, radius);
    }

    public static float ComputeLength(BezierCurve bezierCurve, Matrix4x4 matrix)
    {
        float totalLength = 0f;
        Vector3[] points = bezierCurve.GetPoints();

        int length = points.Length;
        // Sums chord lengths between consecutive transformed samples, so the result never exceeds
        // the true arc length and it scales with the matrix.
        for (int i = 1; i < length; i++)
            totalLength += Vector3.Distance(Matrix_Utility.GetPointPos(points[i - 1], matrix), Matrix_Utility.GetPointPos(points[i], matrix));

        return totalLength;
    }

    /// <summary>
    /// Takes a Vector3 so that Vector2 fields convert implicitly. The 2D y becomes world z, and
    /// world y is 0.
    /// </summary>
    private static Vector3 Vec2ToVec3(Vector3 p)
    {
        return new Vector3(p.x, 0f, p.y);
    }
}
