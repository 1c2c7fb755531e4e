/*
 * Pans and zooms the orthographic camera on the same GameObject. A drag event starts a coroutine
 * that pans while the shared isPointerDown flag holds, and two touches start a pinch-zoom
 * coroutine. Each coroutine sets CanvasRT_Manager's objectIsMoving while it runs and nulls its own
 * field when it ends, so only one of each runs at a time. Selecting a profile view restores the
 * size and position saved in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Camera_Controller : MonoBehaviour
{
    public float scrollSpeed = 5f;
    public float pinchSpeed = 0.5f;
    /// <summary>
    /// Bounds for orthographicSize during pinch zoom. Center restores the saved start size
    /// regardless of these bounds.
    /// </summary>
    [Header("Scroll Camera")]
    public int orthoSizeMin;
    public int orthoSizeMax;

    // SAVE
    private Camera cam;

    /// <summary>
    /// Starting size and position captured in Awake and restored by Center.
    /// </summary>
    private float orthoBase;
    private Vector3 posBase;

    // COROUTINE REFERENCE
    private IEnumerator dragCoroutine;
    private IEnumerator pinchZoomCoroutine;

    #region Frame
    private void Awake()
    {
        cam = this.gameObject.GetComponent<Camera>();

        orthoBase = cam.orthographicSize;
        posBase = cam.transform.position;
    }

    private void OnEnable()
    {
        Camera_Event_Drag.OnDrag += Drag;
        UI_ProfilView_Event_Select.OnSelect += Center;
    }

    private void OnDisable()
    {
        Camera_Event_Drag.OnDrag -= Drag;
        UI_ProfilView_Event_Select.OnSelect -= Center;
    }

    private void Update()
    {
        // The null check keeps a single pinch coroutine; that coroutine clears the field itself
        // once there are no longer two touches.
        if (Input.touchCount == 2 && pinchZoomCoroutine == null)
        {
            pinchZoomCoroutine = PinchZoom();
            StartCoroutine(pinchZoomCoroutine);
        }
    }
    #endregion

    #region Event
    private void Drag()
    {
        if (dragCoroutine == null)
        {
            dragCoroutine = Dragging();
            StartCoroutine(dragCoroutine);
        }
    }

    private void Center(ProfilView_Type view)
    {
        cam.orthographicSize = orthoBase;
        cam.transform.position = posBase;
    }
    #endregion

    #region Coroutine
    // Drag & Drop camera
    private IEnumerator Dragging()
    {
        CanvasRT_Manager.instance.objectIsMoving = true;

        Vector3 mouseOrigin = cam.ScreenToWorldPoint(Input.mousePosition);
        Transform renderTrans = cam.transform;

        while (CanvasRT_Manager.instance.isPointerDown)
        {
            // Offset of the cursor from the camera in world space. Placing the camera at
            // mouseOrigin minus this offset keeps the world point that was under the cursor still
            // under it, so the view follows the finger.
            Vector3 diff = cam.ScreenToWorldPoint(Input.mousePosition) - renderTrans.position;
            Vector3 newPos = mouseOrigin - diff;

            // Keeps the camera centre between 0 and Photo.instance.scale on both x and y.
            newPos.x = Mathf.Clamp(newPos.x, 0f, Photo.instance.scale);
            newPos.y = Mathf.Clamp(newPos.y, 0f, Photo.instance.scale);

            renderTrans.position = newPos;

            mouseOrigin = cam.ScreenToWorldPoint(Input.mousePosition);

            yield return null;
        }

        CanvasRT_Manager.instance.objectIsMoving = false;
        dragCoroutine = null;
    }

    // Pinch camera zoom
    private IEnumerator PinchZoom()
    {
        CanvasRT_Manager.instance.objectIsMoving = true;

        while (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Positive when the fingers move closer, which grows orthographicSize and zooms out.
            // For example, fingers 300 px apart moving to 280 with pinchSpeed 0.5 add 10 to the
            // size before clamping.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            cam.orthographicSize += deltaMagnitudeDiff * pinchSpeed;
            cam.orthographicSize = Mathf.Clamp(cam.orthographicSize, orthoSizeMin, orthoSizeMax);

            yield return null;
        }

        CanvasRT_Manager.instance.objectIsMoving = false;
        pinchZoomCoroutine = null;
    }
    #endregion
}
