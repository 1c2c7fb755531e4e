/// <summary>
/// Serializable inspector settings for CuttingPlane: zone length, height and offset, the measure
/// band size, the number of test lines, and which gizmos to draw.
/// </summary>
[System.Serializable]
public class CuttingPlane_Settings {

    [UnityEngine.Header("Parameters")]
    public float planeLength = 10f;
    public float planeHeight = 25f;
    public float measureSize = 4f;
    public int testsCount = 10;
    public float offset = 10f;

    [UnityEngine.Header("Debug")]
    public bool drawCutLine = true;
    public bool drawCropZone = true;
    public bool drawMeasureZone = true;
}
