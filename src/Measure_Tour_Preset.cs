/*
 * Per-genre settings for one circumference measure: the bezier curves that give the perimeter and
 * each edge-detection stage's parameters.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Measure_TourPreset", order = 1)]
public class Measure_Tour_Preset : ScriptableObject
{
    public BezierCurve[] bezierCurves;
    public CuttingPlane_Settings cuttingPlane;
    public CannyFilter_Settings cannyFilter;
    public ArtifactsRemover_Settings artifactsRemover;
    public PolylineReducer_Settings polylineReducer;
    public BSplineSmooth_Settings bSplineSmooth;
}
