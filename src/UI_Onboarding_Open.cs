/*
 * Help button that stays grey and unclickable until a measure is selected. A selection picks the
 * matching onboarding page and starts a pulse, and a click opens the panel and stops the pulse. A
 * deselection greys the button out again. Awake needs UI_Render.instance to be set already.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Onboarding_Open : MonoBehaviour,IPointerClickHandler
{
    public float animSpeed = 3;
    public float animScale = 0.1f;

    private bool isAnim = false;
    private Image image;
    #region Builts
    void Awake()
    {
        image = gameObject.GetComponent<Image>();

        image.color = UI_Render.instance.buttonInactive;
        image.raycastTarget = false;
    }

    void Update()
    {
        if (!isAnim) return;

        // Cosine swings between -1 and 1, so with animScale 0.1 the scale runs from 0.9 to 1.1 and
        // the color blend from 0 to 1; animSpeed 3 gives a period of about 2.1 seconds.
        float cosAlpha = Mathf.Cos(Time.time * animSpeed);
        float scale = 1 + cosAlpha * animScale;
        transform.localScale = new Vector3(scale, scale, scale);
        image.color = Color.Lerp(UI_Render.instance.buttonBase, UI_Render.instance.buttonSelect, cosAlpha * 0.5f + 0.5f);
    }

    void OnEnable()
    {
        Measure_Event_Select.OnSelect += Select;
    }

    void OnDisable()
    {
        Measure_Event_Select.OnSelect -= Select;
    }
    #endregion

    #region Events
    private void Select(bool status, string measureName)
    {
        if (status)
        {
            image.color = UI_Render.instance.buttonBase;
            image.raycastTarget = isAnim = true;
            UI_Onboarding.instance.Select(measureName);
        }
        else
        {
            image.color = UI_Render.instance.buttonInactive;
            image.raycastTarget = isAnim = false;
            transform.localScale = Vector3.one;
        }
    }
    #endregion

    #region MouseEvents
    public void OnPointerClick(PointerEventData eventData)
    {
        if (image.raycastTarget)
        {
            UI_Onboarding.instance.Open(true);
            // The button stays clickable after the pulse stops, so the panel can be reopened.
            isAnim = false;
            transform.localScale = Vector3.one;
            image.color = UI_Render.instance.buttonBase;            
        }
    }
    #endregion
}
