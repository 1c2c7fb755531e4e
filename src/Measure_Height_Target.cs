/*
 * A draggable height handle that, on each Process call, rebuilds its two line meshes only when it
 * has moved and then draws them, together with a grip quad and an arrow quad, through
 * Graphics.DrawMesh. Start links the handle to the other child of the same parent and decides from
 * side whether it moves horizontally. OnPointerDrag starts a Move_Utility drag with a zero angle,
 * so the neighbor is kept level with this handle. The running coroutine is stored in moveInfo, and
 * it is cleared when the drag ends.
 */
using UnityEngine;

public class Measure_Height_Target : MonoBehaviour
{
    public Measure_Target_Side side;
    public Move_Info moveInfo;

    private Transform neighborsTrans;
    private SphereCollider sphereCollider;

    private Mesh arrowMesh;
    private Mesh measureMesh;
    private bool isHorizontal;

    void Start()
    {
        // The neighbor is the other child: index 0 takes child 1 and any other index takes child
        // 0, so the parent is expected to hold exactly this pair.
        neighborsTrans = transform.parent.GetChild(transform.GetSiblingIndex() == 0 ? 1 : 0);
        sphereCollider = gameObject.GetComponent<SphereCollider>();

        // Left and Right handles count as horizontal, which sets the drag axis, the grip rotation
        // and the direction of the cut line.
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
        // A drag that is already running blocks a second one; Move_Utility passes null to the
        // callback when the pointer is released, which allows the next drag.
        if (moveInfo.dragCoroutine == null)
        {
            moveInfo.dragCoroutine = Move_Utility.OnDrag(transform, neighborsTrans, isHorizontal, 0.0f, (i) => {
                moveInfo.dragCoroutine = i;
            });
            StartCoroutine(moveInfo.dragCoroutine);
        }
    }

    //=========================================================================

    public void Process(Measure_Height_Preset preset)
    {
        // AsMoved compares against the position seen at the previous call, so the meshes are
        // rebuilt only after a move. The old meshes are destroyed first so that replaced meshes do
        // not pile up.
        if (moveInfo.AsMoved(transform))
        {
            Destroy(arrowMesh);
            Destroy(measureMesh);
            arrowMesh = GetArrowMesh(preset);
            measureMesh = GetCutMesh(preset);
        }

        Draw3D(preset);
    }

    //=========================================================================

    Mesh GetArrowMesh(Measure_Height_Preset preset)
    {
        Vector2 pos = transform.position;
        Vector2[] points = new Vector2[]
        {
            pos,
            pos + (Vector2)(transform.right * preset.arrowDistX)
        };

        return Line_Utility.Generate(points, Line_DB.instance.arrow);
    }
    Mesh GetCutMesh(Measure_Height_Preset preset)
    {
        Vector2 pos = transform.position;
        // The cut line starts 2 units past the arrow's end (17 units along right with the default
        // arrowDistX of 15). It runs to the photo's bbox[0] edge, reaching its y for horizontal
        // handles and its x otherwise.
        Vector2 offset = transform.right * (preset.arrowDistX + 2);
        Vector2[] points = new Vector2[]
        {
            pos + offset,
            isHorizontal ? new Vector2(pos.x, Photo.instance.bbox[0].y) : new Vector2(Photo.instance.bbox[0].x, pos.y)
        };

        return Line_Utility.Generate(points, Line_DB.instance.emptyCut);
    }

    void Draw3D(Measure_Height_Preset preset)
    {
        Vector3 pos = transform.position;
        // The line meshes are built from world-space points, so they are drawn at the origin with
        // no rotation.
        Graphics.DrawMesh(arrowMesh, Vector3.zero, Quaternion.identity, Line_DB.instance.arrow.mat, 0);
        Graphics.DrawMesh(measureMesh, Vector3.zero, Quaternion.identity, Line_DB.instance.emptyCut.mat, 0);

        // The grip sits at z -1 and is turned 90 degrees for horizontal handles.
        Graphics.DrawMesh(R3D_Primitive.instance.quad, Matrix_Utility.GetMatrix(new Vector3(pos.x, pos.y, -1), isHorizontal ? new Vector3(0, 0, 90) : Vector3.zero, new Vector2(preset.gripScale, preset.gripScale)), UI_Render.instance.gripMat02, 0);

        Vector3 offset = pos + transform.right * preset.arrowDistX;
        Vector3 rotation = Vector3.zero;
        // The arrow quad moves arrowDistX along right and then arrowDistY outward for its side.
        // With the defaults, a Top handle goes 15 along right and 5 up and is rotated 180. A
        // Bottom handle keeps rotation 0.
        if (side == Measure_Target_Side.Top)
        {
            offset.y += preset.arrowDistY;
            rotation.z = 180;
        }
        else if (side == Measure_Target_Side.Bottom)
        {
            offset.y -= preset.arrowDistY;
        }
        else if (side == Measure_Target_Side.Left)
        {
            offset.x -= preset.arrowDistY;
            rotation.z = -90;
        }
        else if (side == Measure_Target_Side.Right)
        {
            offset.x += preset.arrowDistY;
            rotation.z = 90;
        }
        // The quad is half as tall as it is wide, so the defaults give 15 by 7.5.
        Graphics.DrawMesh(R3D_Primitive.instance.quad, Matrix_Utility.GetMatrix(offset, rotation, new Vector2(preset.arrowScale, preset.arrowScale * 0.5f)), UI_Render.instance.arrowMat, 0);
    }
}
