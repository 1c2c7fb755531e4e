/*
 * A draggable handle that looks at the photo around itself to find where the body edge crosses its
 * line. When moved, Process crops the photo for its view and runs a Canny filter. It then turns
 * the result into a smoothed edge polyline, checks that the polyline spans the measuring window
 * and computes testPoint. The skin and arrow meshes are then rebuilt, and the handle is drawn
 * every call. measureInfos carries the data from stage to stage and is read by Measure_Tour_Side
 * and Measure_Tour.
 */
using UnityEngine;

public class Measure_Tour_Target : MonoBehaviour
{
    public Measure_Target_Side side;
    public float angle;
    [ReadOnly] public bool isHorizontal;

    [Header("Result")]
    public Measure_Infos measureInfos;
    public Move_Info moveInfo;

    private Transform neighborsTrans;
    private SphereCollider sphereCollider;

    private Mesh skinMesh;
    private Mesh arrowMesh;

    void Awake()
    {
        // The neighbor is the other child of the same parent: index 0 takes child 1 and any other
        // index takes child 0.
        neighborsTrans = transform.parent.GetChild(transform.GetSiblingIndex() == 0 ? 1 : 0);
        sphereCollider = gameObject.GetComponent<SphereCollider>();

        // InitPosition repeats these steps when neighborsTrans is still unset, so it works whether
        // or not Awake has run.
        isHorizontal = side == Measure_Target_Side.Left || side == Measure_Target_Side.Right;
    }
    void OnValidate()
    {
        if (!Application.isPlaying)
        {
            this.gameObject.name = side.ToString();
        }
    }

    //=========================================================================

    public void Switch(bool value)
    {
        sphereCollider.enabled = value;
    }

    //=========================================================================

    void OnPointerDrag()
    {
        if (moveInfo.dragCoroutine == null)
        {
            // Unlike the height handle, the target's angle is passed in, so the neighbor follows a
            // tilted line while dragging.
            moveInfo.dragCoroutine = Move_Utility.OnDrag(transform, neighborsTrans, isHorizontal, angle, (i) => {
                moveInfo.dragCoroutine = i;
            });
            StartCoroutine(moveInfo.dragCoroutine);
        }
    }

    //=========================================================================

    public void InitPosition()
    {
        if (neighborsTrans == null) neighborsTrans = transform.parent.GetChild(transform.GetSiblingIndex() == 0 ? 1 : 0);
        isHorizontal = side == Measure_Target_Side.Left || side == Measure_Target_Side.Right;

        Vector3 neighborsPos = neighborsTrans.position;
        Vector3 pos = transform.position;
        // The neighbor is shifted by tan(angle) times the distance: 10 degrees at a distance of
        // 100 gives about 17.6. An angle of 0 aligns the pair.
        float offset = Mathf.Tan(angle * Mathf.Deg2Rad) * Vector2.Distance(pos, neighborsPos);
        // Horizontal targets move the neighbor only in y and vertical targets only in x; both take
        // this target's z.
        neighborsTrans.position = isHorizontal ?
            new Vector3(neighborsPos.x, pos.y + offset, pos.z) :
            new Vector3(pos.x + offset, neighborsPos.y, pos.z);
    }

    public void Process(Measure_Tour_Preset preset, ProfilView_Type view)
    {
        if (moveInfo.AsMoved(transform))
        {
            // The view's integer value selects the photo, so Front and Side read different images.
            measureInfos = CuttingPlane.Crop(transform, preset.cuttingPlane, Photo.instance.photosLR[(int)view]);

            if (measureInfos.isValid)
            {
                measureInfos = CannyFilter.Process(measureInfos, preset.cannyFilter);
                // The pixel buffer is cleared after Canny; DetectEdges receives measureInfos
                // without it.
                measureInfos.pixels = null;
                measureInfos.vectorEdges = DetectEdges(preset);
                measureInfos.isValid = EdgesAreValid(measureInfos.vectorEdges, preset);
                if (measureInfos.isValid)
                {
                    // testPoint changes only for valid edges, and the skin mesh is rebuilt only
                    // then; Draw3D shows both only while valid.
                    measureInfos.testPoint = CuttingPlane.GetCuttingPoints(transform, preset, measureInfos.vectorEdges, isHorizontal);
                    Destroy(skinMesh);
                    skinMesh = Line_Utility.Generate(measureInfos.vectorEdges, Line_DB.instance.skin);
                }
            }

            Destroy(arrowMesh);
            arrowMesh = GetArrowMesh(preset);
        }

        Draw3D();
    }
    Vector2[] DetectEdges(Measure_Tour_Preset preset)
    {
        // The stages run in a fixed order, each taking the previous polyline: vectorize, remove
        // artifacts, reduce, smooth.
        Vector2[] edges = CannyToVector.Process(transform, preset.cuttingPlane, measureInfos, side);
        edges = ArtifactsRemover.Process(edges, preset.artifactsRemover);
        edges = PolylineReducer.Process(edges, preset.polylineReducer);
        edges = BSplineSmooth.Process(edges, preset.bSplineSmooth);

        return edges;
    }

    bool EdgesAreValid(Vector2[] points, Measure_Tour_Preset preset)
    {
        // A null result or fewer than two points cannot cross the window.
        if (points == null || points.Length < 2) return false;

        Vector3 pos = transform.position;
        float offset = preset.cuttingPlane.measureSize * 0.5f;
        if (isHorizontal)
        {
            // The polyline must start before and end after the measuring window: with pos.y 100
            // and measureSize 20, the first y must be below 90 and the last above 110.
            return points[0].y < pos.y - offset && points[points.Length - 1].y > pos.y + offset;
        }

        return points[0].x < pos.x - offset && points[points.Length - 1].x > pos.x + offset;
    }

    Mesh GetArrowMesh(Measure_Tour_Preset preset)
    {
        Vector2 pos = transform.position;
        Vector2[] points = new Vector2[2];
        points[0] = pos;
        // When valid, the arrow ends at testPoint projected onto the handle's line; otherwise, it
        // ends cuttingPlane.offset along right.
        points[1] = measureInfos.isValid ? (isHorizontal ? new Vector2(measureInfos.testPoint.x, pos.y) : new Vector2(pos.x, measureInfos.testPoint.y)) : pos + (Vector2)(transform.right * preset.cuttingPlane.offset);

        return Line_Utility.Generate(points, Line_DB.instance.arrow);
    }

    void Draw3D()
    {
        Vector2 pos = transform.position;
        // Layering uses z: arrow at -1, grip and skin at -2, the test point at -3.
        Graphics.DrawMesh(arrowMesh, new Vector3(0, 0, -1), Quaternion.identity, Line_DB.instance.arrow.mat, 0);

        float gripScale = 15;
        Graphics.DrawMesh(R3D_Primitive.instance.quad, Matrix_Utility.GetMatrix(new Vector3(pos.x, pos.y, -2), Vector3.zero, new Vector2(gripScale, gripScale)), UI_Render.instance.gripMat01, 0);

        if (measureInfos.isValid)
        {
            Graphics.DrawMesh(skinMesh, new Vector3(0, 0, -2), Quaternion.identity, Line_DB.instance.skin.mat, 0);

            Vector3 pointPos = isHorizontal ? new Vector3(measureInfos.testPoint.x, pos.y, -3) : new Vector3(pos.x, measureInfos.testPoint.y, -3);
            float pointScale = 2;
            Graphics.DrawMesh(R3D_Primitive.instance.quad, Matrix_Utility.GetMatrix(pointPos, Vector3.zero, new Vector2(pointScale, pointScale)), UI_Render.instance.pointMat, 0);
        }
    }

    //=========================================================================

    void OnDrawGizmos()
    {
        // Debug drawing happens only in play mode and only for the view currently shown.
        if (!Application.isPlaying || gameObject.GetComponentInParent<Measure_Tour_Side>().view != ProfilView.instance.view) return;

        CuttingPlane.DebugDraw(transform, gameObject.GetComponentInParent<Measure_Tour>().GetActivePreset().cuttingPlane);

        DebugDraw_Utility.Spline(measureInfos.vectorEdges, measureInfos.isValid ? Color.green : Color.red, false);
    }
}
