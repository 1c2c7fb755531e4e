/*
 * One view of a height measurement, with two child Measure_Height_Target objects whose positions
 * define a length. When the current ProfilView matches this side and a target has moved, it
 * rebuilds a cut-line mesh beside the targets, recomputes the distance, and converts it with
 * Measure_Referencer's height ratio for the view; for Taille it first hands the raw values to the
 * referencer. The parent Measure_Height calls Switch and Process, and ProfilView's switch event
 * also calls Switch.
 */
using UnityEngine;

public class Measure_Height_Side : MonoBehaviour
{
    #region Inlets

    public ProfilView_Type view;

    [ReadOnly]
    public float length;

    [ReadOnly]
    public Measure_Height_Target[] targets;
    /// <summary>
    /// Parent measure, read in Switch for its active flag.
    /// </summary>
    private Measure_Height measure;

    Mesh cutMesh;

    #endregion



    #region Methods

    private void Start() {
        measure = gameObject.GetComponentInParent<Measure_Height>();
        // Switch and Process use the first two targets found, so at least two child targets are
        // needed.
        targets = gameObject.GetComponentsInChildren<Measure_Height_Target>();
    }

    private void OnValidate() {
        if (!Application.isPlaying) {
            gameObject.name = view.ToString();
        }
    }

    private void OnEnable() {
        ProfilView.OnSwitch += Switch;
    }

    private void OnDisable() {
        ProfilView.OnSwitch -= Switch;
    }

    public void Switch() {
        // Targets show only when this side's view is current and the parent measure is active.
        bool isActive = (ProfilView.instance.view == view && measure.isActive);
        targets[0].Switch(isActive);
        targets[1].Switch(isActive);
    }

    public void Process(Measure_Height_Preset preset, string eventName) {
        // Sides for other views keep their length and mesh unchanged.
        if (view != ProfilView.instance.view) { return; }

        targets[0].Process(preset);
        targets[1].Process(preset);
        
        // Check if move measure length or not
        if (targets[0].moveInfo.asMove || targets[1].moveInfo.asMove) {
            // Each rebuild creates a new Mesh, so the old one is destroyed first.
            Destroy(cutMesh);
            cutMesh = GetCutMesh(preset);

            // Vector2.Distance drops z, so only the x and y offsets count.
            length = Vector2.Distance(targets[0].transform.position, targets[1].transform.position);

            if (eventName == Measure_Names.Taille.ToString()) {
                if (view == ProfilView_Type.Front) {
                    // The raw world length and both target heights go to the referencer before the
                    // ratio is applied.
                    Measure_Referencer.instance.SetTailleFront(length, targets[0].transform.position.y, targets[1].transform.position.y);
                }
                else {
                    Measure_Referencer.instance.SetTailleSide(length, targets[0].transform.position.y, targets[1].transform.position.y);
                }
            }

            if (eventName == Measure_Names.EntreJambes.ToString()) {
                // The per-view ratio is indexed by the view's enum value; EntreJambes then goes
                // through a further conversion by the referencer.
                length *= Measure_Referencer.instance.heightRatio[(int)view];
                length = Measure_Referencer.instance.GetEntreJambes(length);
            }
            else {
                length *= Measure_Referencer.instance.heightRatio[(int)view];
            }
        }

        // Drawn even when nothing moved, because Graphics.DrawMesh renders only for the current
        // frame.
        Draw3D();
    }

    /// <summary>
    /// Each point sits arrowDistX along its target's right axis; Top targets are moved down and
    /// Bottom targets up by 2, shortening the line at both ends.
    /// </summary>
    private Mesh GetCutMesh(Measure_Height_Preset preset) {
        float cutLine = 2f;
        Vector2[] points = new Vector2[2];
        for (int i = 0; i < 2; i++) {
            points[i] = targets[i].transform.position + targets[i].transform.right * preset.arrowDistX;
            if (targets[i].side == Measure_Target_Side.Top) { points[i].y -= cutLine; } else if (targets[i].side == Measure_Target_Side.Bottom) { points[i].y += cutLine; }
        }

        return Line_Utility.Generate(points, Line_DB.instance.cut);
    }

    private void Draw3D() {
        // Placed at the origin with no rotation, because the vertices are already world positions.
        Graphics.DrawMesh(cutMesh, Vector3.zero, Quaternion.identity, Line_DB.instance.cut.mat, 0);
    }
    #endregion
}
