/*
 * Slides this RectTransform upward by offsetY over animTime frames, once on Start, in equal
 * integer steps.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UI_OpenAnim : MonoBehaviour
{
    #region Variables Editor
    public int offsetY = 1200;
    public int animTime = 10;
    #endregion

    #region Variables Private
    private RectTransform rectTransform;
    #endregion

    #region Coroutines Variables
    private IEnumerator panelCoroutine;
    #endregion

    #region Builts
    void Start()
    {
        rectTransform = gameObject.GetComponent<RectTransform>();

            if (panelCoroutine == null)
            {
                panelCoroutine = OpenPanelCoroutine();
                StartCoroutine(panelCoroutine);
            }


    }
    #endregion

    #region Coroutines
    private IEnumerator OpenPanelCoroutine()
    {
        int offset = offsetY;
        // Example: 1200 / 10 = 120 per frame; the total moved is the step times animTime, so 1205
        // would still move 1200, and an animTime of 0 throws on the division.
        offset /= animTime;
        for (int i = 0; i < animTime; i++)
        {
            Vector3 pos = rectTransform.localPosition; pos.y += offset; rectTransform.localPosition = pos;
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            yield return null;
        }
        panelCoroutine = null;
    }
    #endregion
}
