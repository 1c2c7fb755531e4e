/*
 * Holds a cubic Bézier curve's four 2D points and caches its sampled points and length.
 * ComputeSpline must run before GetPoints, GetLength or either debug draw, since they read the
 * cache it fills; the length is measured after the given matrix transforms the samples.
 */
using UnityEngine;

[System.Serializable]
public class BezierCurve
{
    public Vector2 startPoint;
    public Vector2 endPoint;

    public Vector2 controlPointStart;
    public Vector2 controlPointEnd;

    // Public
    public void ComputeSpline(Matrix4x4 matrix)
    {
        bezierPoints = BezierCurve_Utility.ComputeSpline(this);
        length = BezierCurve_Utility.ComputeLength(this, matrix);
    }

    public void DebugDraw(Matrix4x4 matrix)
    {
        BezierCurve_Utility.DebugDrawSpline(this, matrix);
    }

    public void DebugDrawCtrlPoints(Matrix4x4 matrix)
    {
        BezierCurve_Utility.DebugDrawCtrlPoints(this, matrix);
    }

    // Private
    private Vector3[] bezierPoints;
    private float length;

    // Getter & Setter
    public float GetLength()
    {
        return length;
    }

    public Vector3[] GetPoints()
    {
        return bezierPoints;
    }
}
