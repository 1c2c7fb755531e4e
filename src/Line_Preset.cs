/*
 * Asset describing a line style: material, thickness, end caps and whether UVs keep the texture's
 * proportions.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "LinePreset", order = 1)]
public class Line_Preset : ScriptableObject {

    public bool preserveAspectRatio;
    public Material mat;
    public float thickness = 0.5f;
    public bool endCap = true;
}
