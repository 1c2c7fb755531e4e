/*
 * One view, front or side, of a circumference measure, made of two Measure_Tour_Target children.
 * Process runs both targets' edge detection. When either target moved, it recomputes validity, the
 * distance between their test points and the cut line mesh, then draws the line. Switch enables
 * the target colliders only for the current ProfilView while the parent measure is active; it runs
 * on ProfilView.OnSwitch and on every Process.
 */
using UnityEngine;

public class Measure_Tour_Side : MonoBehaviour
{
    [Header("Parameters")]
    public ProfilView_Type view;

    [ReadOnly] public Measure_Tour_Target[] targets;

    [Header("Result")]
    [ReadOnly] public float length;
    [ReadOnly] public bool isValid;

    private Measure_Tour measure;
    private Mesh cutMesh;

    private bool firstEnable = true;

    void Awake()
    {
        measure = gameObject.GetComponentInParent<Measure_Tour>();
        // Later code indexes targets 0 and 1, so at least two targets are expected among the
        // children.
        targets = gameObject.GetComponentsInChildren<Measure_Tour_Target>();
    }
    void Start()
    {
        Switch();
    }
    void OnValidate()
    {
        if (!Application.isPlaying)
        {
            this.gameObject.name = view.ToString();
        }
    }

    void OnEnable()
    {
        ProfilView.OnSwitch += Switch;

        // Only the first enable places the neighbor of targets[0] according to its angle; later
        // re-enables keep the positions the user dragged to.
        if (firstEnable)
        {
            targets[0].InitPosition();
            firstEnable = false;
        }
    }
    void OnDisable()
    {
        ProfilView.OnSwitch -= Switch;
    }

    //=========================================================================

    public void Switch()
    {
        bool value = ProfilView.instance.view == view && measure.isActive;
        targets[0].Switch(value);
        targets[1].Switch(value);
    }

    //=========================================================================

    /// <summary>
    /// Detect the edges between the two measure targets
    /// </summary>
    public void Process(Measure_Tour_Preset preset)
    {
        Switch();

        // A side for the other view is neither processed nor drawn, so its length keeps the last
        // value computed.
        if (view != ProfilView.instance.view) return;

        targets[0].Process(preset, view);
        targets[1].Process(preset, view);

        // asMove is set by each target's AsMoved inside its Process just above, so it reflects
        // this frame's movement.
        if (targets[0].moveInfo.asMove || targets[1].moveInfo.asMove)
        {
            Destroy(cutMesh);
            isValid = targets[0].measureInfos.isValid && targets[1].measureInfos.isValid;
            if (isValid)
            {
                length = GetAverageLength(preset);
                cutMesh = GetCutMesh();
            }
            else
            {
                cutMesh = GetEmptyCutMesh();
            }
        }

        Draw3D();
    }
    float GetAverageLength(Measure_Tour_Preset preset)
    {
        return Vector2.Distance(targets[0].measureInfos.testPoint, targets[1].measureInfos.testPoint);
    }
    
    //=========================================================================

    public float GetRatioLength()
    {
        // The view's integer value indexes heightRatio, so it must be 0 for Front or 1 for Side.
        return length * Measure_Referencer.instance.heightRatio[(int)view];
    }
    Mesh GetCutMesh()
    {
        // Each end is shifted by twice the cut line thickness along its own target's right axis.
        float offset = Line_DB.instance.cut.thickness * 2.0f;
        Vector2[] points = new Vector2[] { targets[0].measureInfos.testPoint + (Vector2)(targets[0].transform.right * offset), targets[1].measureInfos.testPoint + (Vector2)(targets[1].transform.right * offset) };

        return Line_Utility.Generate(points, Line_DB.instance.cut);
    }
    Mesh GetEmptyCutMesh()
    {
        float offset = measure.GetActivePreset().cuttingPlane.offset;

        Vector2[] points = new Vector2[2];
        // A target without a valid test point contributes its position moved cuttingPlane.offset
        // along its right axis.
        points[0] = targets[0].measureInfos.isValid ? targets[0].measureInfos.testPoint : (Vector2)(targets[0].transform.position + targets[0].transform.right * offset);
        points[1] = targets[1].measureInfos.isValid ? targets[1].measureInfos.testPoint : (Vector2)(targets[1].transform.position + targets[1].transform.right * offset);

        return Line_Utility.Generate(points, Line_DB.instance.emptyCut);
    }

    void Draw3D()
    {
        Graphics.DrawMesh(cutMesh, Vector3.zero, Quaternion.identity, !isValid ? Line_DB.instance.emptyCut.mat : Line_DB.instance.cut.mat, 0);
    }
}
