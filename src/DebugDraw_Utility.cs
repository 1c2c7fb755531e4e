/*
 * Draws a polyline with Gizmos in one colour, joining consecutive points and, when loop is set,
 * the last point back to the first; one overload takes 2D points, the other 3D.
 */
using UnityEngine;

public static class DebugDraw_Utility {

    public static void Spline(Vector2[] points, Color color, bool loop = false) {
        Gizmos.color = color;
        // end is the last index, so the loop draws end segments between neighbours.
        int end = points.Length - 1;
        for (int i = 0; i < end; i++) {
            Gizmos.DrawLine(points[i], points[i + 1]);
        }
        if (loop) {
            Gizmos.DrawLine(points[end], points[0]);
        }
    }

    public static void Spline(Vector3[] points, Color color, bool loop = false) {
        Gizmos.color = color;
        int end = points.Length - 1;
        for (int i = 0; i < end; i++) {
            Gizmos.DrawLine(points[i], points[i + 1]);
        }
        if (loop) {
            Gizmos.DrawLine(points[end], points[0]);
        }
    }
}
