/*
 * Computes the total length of a symmetric cut built from Bézier curves. A single matrix from the
 * settings places every curve, with its origin moved back by half the z scale. Each curve's
 * sampled length is summed and the total doubled for the mirrored half. When drawSpline is set,
 * each curve and its control points are drawn both as placed and mirrored in x.
 */
using UnityEngine;

public static class CuttingCurve
{
    public static float ComputeBeziers(BezierCurve[] bezierCurves, CuttingCurve_Settings cuttingCurve)
    {
        float totalLength = 0;

        Vector3 pos = new Vector3(cuttingCurve.position.x, cuttingCurve.position.y, cuttingCurve.position.z - cuttingCurve.scale.z * 0.5f);
        Matrix4x4 matrix = Matrix_Utility.GetMatrix(pos, cuttingCurve.rotation, cuttingCurve.scale);

        int arrayLength = bezierCurves.Length;
        for (int i = 0; i < arrayLength; i++)
        {
            bezierCurves[i].ComputeSpline(matrix);
            totalLength += bezierCurves[i].GetLength();
        }

        if (cuttingCurve.drawSpline)
        {
            Matrix4x4 mirroredMatrix = Matrix_Utility.GetMatrix(pos, cuttingCurve.rotation, new Vector3(cuttingCurve.scale.x * -1f, cuttingCurve.scale.y, cuttingCurve.scale.z));

            for (int i = 0; i < arrayLength; i++)
            {
                bezierCurves[i].DebugDraw(matrix);
                bezierCurves[i].DebugDraw(mirroredMatrix);

                bezierCurves[i].DebugDrawCtrlPoints(matrix);
                bezierCurves[i].DebugDrawCtrlPoints(mirroredMatrix);
            }
        }

        return totalLength * 2f;
    }
}
