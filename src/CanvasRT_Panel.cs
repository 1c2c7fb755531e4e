/*
 * Sits on the raw-image panel that shows the render texture. On Start it caches its RectTransform
 * and RawImage and registers with CanvasRT_Manager, which then builds the texture; this relies on
 * the manager's instance having been set in Awake. It forwards EventSystem down, up and drag
 * callbacks to the manager without their event data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CanvasRT_Panel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    [ReadOnly]
    public RectTransform rectTrans;
    [ReadOnly]
    public RawImage rawImage;

    private void Start()
    {
        rectTrans = this.gameObject.GetComponent<RectTransform>();
        rawImage = this.gameObject.GetComponent<RawImage>();

        CanvasRT_Manager.instance.SetNewCanvas(this);
    }

    // Public
    public void OnPointerDown(PointerEventData eventData)
    {
        CanvasRT_Manager.instance.OnPointerDown();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        CanvasRT_Manager.instance.OnPointerUp();
    }

    public void OnDrag(PointerEventData eventData)
    {
      CanvasRT_Manager.instance.OnDrag();
    }
}
