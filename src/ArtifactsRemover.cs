/*
 * Thins a polyline by keeping only the points whose outgoing segment runs nearly parallel to the
 * polyline's mean direction, in either sense, so off-axis jitter points drop out. Process can run
 * this filter twice; the second pass measures against the mean direction of the points that
 * survived the first.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ArtifactsRemover_Settings
{
    /// <summary>
    /// When false, Process returns the input array itself, unchanged.
    /// </summary>
    public bool  isActive = true;
    public bool  doublePass = true;
    public float tolerance = 0.8f;
}

public static class ArtifactsRemover
{
    // Remove alignement points for creating more straight lines
    public static Vector2[] Process(Vector2[] points, ArtifactsRemover_Settings settings)
    {
        if (!settings.isActive) return points;

        Vector2[] resultPoints = Algorithm(points, settings);

        if (settings.doublePass)
            resultPoints = Algorithm(resultPoints, settings);

        return resultPoints;
    }

    private static Vector2[] Algorithm(Vector2[] points, ArtifactsRemover_Settings settings)
    {
        int pointsLength = points.Length;

        // get avg direction between all points
        Vector2 avgDir = Vector2.zero;
        Vector2[] directions = new Vector2[pointsLength];

        for (int i = 0; i < pointsLength - 1; i++)
        {
            directions[i] = (points[i + 1] - points[i]).normalized;
            avgDir += directions[i];
        }

        avgDir /= pointsLength;
        avgDir = avgDir.normalized;

        List<Vector2> resultPoints = new List<Vector2>();
        for (int i = 0; i < pointsLength; i++)
        {
            // Abs makes opposite directions count alike. With tolerance 0.8, a segment at 30° to
            // the mean (cos ≈ 0.87) is kept and one at 45° (≈ 0.71) is dropped.
            float dot = Mathf.Abs(Vector2.Dot(directions[i], avgDir));

            if (dot > settings.tolerance)
                resultPoints.Add(points[i]);
        }

        return resultPoints.ToArray();
    }
}
