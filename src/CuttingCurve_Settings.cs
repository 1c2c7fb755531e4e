/*
 * Position, rotation and scale passed to Matrix_Utility.GetMatrix to place the cut, plus a debug
 * drawing switch.
 */
using UnityEngine;

[System.Serializable]
public class CuttingCurve_Settings
{
    [Header("Parameters")]
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;

    [Header("Debug")]
    public bool drawSpline;
}
