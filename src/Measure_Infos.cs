/*
 * Serializable crop result: a pixel block with its size and the validity flag set by
 * CuttingPlane.Crop, plus fields for edge data and a test point.
 */
using UnityEngine;

[System.Serializable]
public class Measure_Infos {

    [ReadOnly]
    public Color[] pixels;

    [ReadOnly]
    public int width;

    [ReadOnly]
    public int height;

    [ReadOnly]
    public Texture2D cannyTexture;

    [ReadOnly]
    public bool[,] cannyEdges;

    [ReadOnly]
    public Vector2[] vectorEdges;

    [ReadOnly]
    public bool isValid;

    [ReadOnly]
    public Vector2 testPoint;
}
