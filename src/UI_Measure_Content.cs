/*
 * Slides this panel's top edge (offsetMax.y) to offsetAnim times a sibling index when opened and
 * to 0 when closed, over animTime frames. Measures call Open with their siblingIndex, while the
 * group-select event and OnEnable pass index 0, which makes the target 0 whether opening or
 * closing. A new request stops the running animation and starts from the current edge.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UI_Measure_Content : MonoBehaviour
{
    #region Variables Private
    private RectTransform rectTransform;

    public int offsetAnim = 120;
    private int animTime = 10;
    #endregion

    #region Coroutines Variables
    private IEnumerator panelCoroutine;
    #endregion

    #region Builts
    void Awake()
    {
        rectTransform = gameObject.GetComponent<RectTransform>();
    }

    void OnEnable()
    {
        UI_Measure_Group_Event_Select.OnSelect += GroupSelect;

        GroupSelect(false);
    }

    void OnDisable()
    {
        UI_Measure_Group_Event_Select.OnSelect -= GroupSelect;

    }
    #endregion

    #region Functions Private
    public void Open(bool value, int siblingIndex = 0)
    {
        if (panelCoroutine != null) StopCoroutine(panelCoroutine);
        panelCoroutine = OpenPanelCoroutine(value, siblingIndex);
        StartCoroutine(panelCoroutine);
    }
    #endregion

    #region Events
    private void GroupSelect(bool value)
    {
        if (panelCoroutine != null) StopCoroutine(panelCoroutine);
        panelCoroutine = OpenPanelCoroutine(value,0);
        StartCoroutine(panelCoroutine);
    }
    #endregion

    #region Coroutines
    private IEnumerator OpenPanelCoroutine(bool value, int siblingIndex)
    {
        Vector2 offsetMax = rectTransform.offsetMax;
        int offsetValue = offsetAnim * siblingIndex;
        // Example: offsetAnim 120 and siblingIndex 3 give a target of 360; from 0 that is 36 per
        // frame for ten frames.
        int offset = (value) ? offsetValue - (int)offsetMax.y : -(int)offsetMax.y;
        offset /= animTime;
        for (int i = 0; i < animTime; i++)
        {
            offsetMax = rectTransform.offsetMax; offsetMax.y += offset; rectTransform.offsetMax = offsetMax;
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            yield return null;
        }
        // Snaps to the exact target, covering any remainder lost by the integer division.
        offsetMax = rectTransform.offsetMax; offsetMax.y = (value) ? offsetValue : 0; rectTransform.offsetMax = offsetMax;
        LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        panelCoroutine = null;
    }
    #endregion
}
