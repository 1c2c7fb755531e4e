/*
 * Geometry helpers: a line intersection that CuttingPlane uses to find where a polyline crosses
 * its test lines, an angle sort around the centroid used to order crop corners, and a midpoint.
 */
using System;
using UnityEngine;

public static class Math_Utility {

    /// <summary>
    /// Intersects two infinite lines. Returns false and zero when they are parallel or not coplanar
    /// within 0.0001. The vectors need not be unit length.
    /// </summary>
    public static bool LineLineIntersection(out Vector3 intersection, Vector3 linePoint1, Vector3 lineVec1, Vector3 linePoint2, Vector3 lineVec2) {
        Vector3 lineVec3 = linePoint2 - linePoint1;
        Vector3 crossVec1and2 = Vector3.Cross(lineVec1, lineVec2);
        Vector3 crossVec3and2 = Vector3.Cross(lineVec3, lineVec2);

        float planarFactor = Vector3.Dot(lineVec3, crossVec1and2);

        //is coplanar, and not parrallel
        if (Mathf.Abs(planarFactor) < 0.0001f && crossVec1and2.sqrMagnitude > Mathf.Epsilon) {
            float s = Vector3.Dot(crossVec3and2, crossVec1and2) / crossVec1and2.sqrMagnitude;
            intersection = linePoint1 + (lineVec1 * s);
            return true;
        }
        else {
            intersection = Vector3.zero;
            return false;
        }
    }

    /// <summary>
    /// Sorts the given array in place and returns it. Atan2(x, y) measures angles from +y toward
    /// +x, so ascending order goes left (-90), up (0), right (90): clockwise in a y-up frame.
    /// </summary>
    public static Vector3[] GetClockwiseOrder(Vector3[] points) {
        int nbPoints = points.Length;

        Vector3 center = Vector3.zero;
        for (int i = 0; i < nbPoints; i++) {
            center += points[i];
        }
        center /= nbPoints;

        float[] angles = new float[nbPoints];
        for (int i = 0; i < nbPoints; i++) {
            Vector3 dir = (points[i] - center).normalized;
            angles[i] = Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg;
        }

        // Using angles as keys reorders points to match.
        Array.Sort(angles, points);

        return points;
    }

    /// <summary>
    /// Midpoint of a and b, e.g. Center(2, 6) is 4.
    /// </summary>
    public static float Center(float a, float b) {
        return a + (b - a) * 0.5f;
    }
}
