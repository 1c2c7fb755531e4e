/*
 * Routes pointer input from a UI panel that shows a render texture into the 3D scene. Cursor
 * positions are converted to pixel coordinates inside the panel and raycast through the render
 * camera. The hit object receives OnPointerDown, OnPointerUp, OnPointerClick or OnPointerDrag
 * through SendMessage, and drags that hit nothing raise the camera drag event. This class also
 * holds the objectIsMoving and isPointerDown flags that the camera code reads and writes.
 */
using UnityEngine;

public class CanvasRT_Manager : MonoBehaviour
{
    public static CanvasRT_Manager instance;
    public CanvasRT_Render canvasRender;

    /// <summary>
    /// Maximum cursor travel between down and up, in scaled local units, for the release to count
    /// as a click.
    /// </summary>
    public float distancePixelsClick = 20f;
    [ReadOnly]
    public bool objectIsMoving = false;
    [ReadOnly]
    public bool isPointerDown = false;
    [ReadOnly]
    public CanvasRT_Panel canvasRTPanel;

    // Data
    private Transform downTrans;
    private Vector2 downLocalPos;
    private Vector3 lastPoint;

    #region Frame
    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        canvasRender.Update();
    }
    #endregion

    #region Callback
    public void SetNewCanvas(CanvasRT_Panel inputCanvasRTPanel)
    {
        canvasRTPanel = inputCanvasRTPanel;
        canvasRender.SetNewCanvas();
    } 

    public void OnPointerDown()
    {
        // Only a single touch sets isPointerDown, which the camera drag coroutine loops on.
        if (Input.touchCount == 1)
            isPointerDown = true;

        // The down position and hit object are kept so OnPointerUp can tell a click from a drag.
        GetLocalCursor(out downLocalPos);

        Transform resultTrans = GenerateRaycast();
        downTrans = resultTrans;
            
        if (resultTrans != null)
            resultTrans.SendMessage("OnPointerDown", SendMessageOptions.DontRequireReceiver);
    }

    public void OnPointerUp()
    {
        isPointerDown = false;

        GetLocalCursor(out Vector2 upLocalPos);
        float dist = Vector2.Distance(upLocalPos, downLocalPos);

        Transform resultTrans = GenerateRaycast();

        if(resultTrans != null)
        {
            // A click needs the same object under the cursor at down and up, travel below
            // distancePixelsClick, and no camera pan or zoom in progress. Otherwise the object
            // gets OnPointerUp.
            if (resultTrans == downTrans && dist < distancePixelsClick && !objectIsMoving) 
                resultTrans.SendMessage("OnPointerClick", lastPoint, SendMessageOptions.DontRequireReceiver);
            else
                resultTrans.SendMessage("OnPointerUp", SendMessageOptions.DontRequireReceiver);
        }

        // Cleared here so a finished pan or zoom does not block the next click.
        objectIsMoving = false;
    }

    public void OnDrag()
    {
        // While the camera is panning or zooming, drags are not forwarded to scene objects.
        if (objectIsMoving)
            return;

        Transform resultTrans = GenerateRaycast();

        if (resultTrans != null)
            resultTrans.SendMessage("OnPointerDrag", lastPoint, SendMessageOptions.DontRequireReceiver);
        else
            Camera_Event_Drag.Drag();
    }
    #endregion

    #region Utility
    private Transform GenerateRaycast()
    {
        if (!GetLocalCursor(out Vector2 localCursor))
            return null;

        Ray ray = Camera_Referencer.instance.render.ScreenPointToRay(localCursor);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit))
        {
            // lastPoint changes only on a hit; it is the world point sent with click and drag
            // messages.
            lastPoint = hit.point;
            return hit.transform;
        }

        return null;
    }

    public bool GetLocalCursor(out Vector2 localCursor)
    {
        localCursor = Vector2.zero;

        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRTPanel.rectTrans, Input.mousePosition, Camera_Referencer.instance.ui, out localCursor))
            return false;

        // Scaling by the canvas factor and adding half the rect size turns the pivot-relative
        // point into pixels from the panel's bottom-left corner, assuming a centred pivot. This
        // matches the render texture, which is built at the same size. For example, an 800×600
        // rect at factor 1 maps its centre to (400, 300).
        localCursor *= UI_Canvas.instance.canvas.scaleFactor;

        Vector2 rectSize = GetRectTransSize();

        localCursor.x += rectSize.x * 0.5f;
        localCursor.y += rectSize.y * 0.5f;

        return true;
    }

    public bool GetObjectPos(Vector3 trans, Vector3 dir, out Vector3 pos)
    {
        pos = Vector3.zero;

        if (!GetLocalCursor(out Vector2 localCursor))
            return false;

        Plane plane = new Plane(dir, trans);
        // Casts from the cursor onto the plane through trans with normal dir; pos is the
        // world-space intersection.
        Ray ray = Camera_Referencer.instance.render.ScreenPointToRay(new Vector3(localCursor.x, localCursor.y, trans.z - Camera_Referencer.instance.render.transform.position.z));
        float dist;

        if (plane.Raycast(ray, out dist))
        {
            pos = ray.origin + ray.direction * dist;
            return true;
        }

        return false;
    }

    public Vector2 GetRectTransSize()
    {
        return canvasRTPanel.rectTrans.rect.size * UI_Canvas.instance.canvas.scaleFactor;
    }
    #endregion
}
