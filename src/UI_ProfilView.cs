/*
 * Front or side view button for one measure; its sibling index picks its step from
 * measure.viewSteps, so the button order must match the array. Clicking highlights it, broadcasts
 * the view, switches ProfilView and stores the step, and the broadcast highlights each button
 * whose view matches.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_ProfilView : MonoBehaviour,IPointerClickHandler
{
    #region Variables Editor
    public ProfilView_Type view;
    public UI_Measure measure;
    #endregion

    #region Variables Privates
    private Image image;
    private int stepIndex;
    #endregion

    #region Builts
    void Awake()
    {
        image = gameObject.GetComponent<Image>();
        // Example: the second button has sibling index 1 and uses viewSteps[1], the step that
        // UI_Measure maps to the Side view.
        stepIndex = measure.viewSteps[transform.GetSiblingIndex()];
    }

    void OnEnable()
    {
        SwitchSelect(ProfilView.instance.view == view);
        UI_ProfilView_Event_Select.OnSelect += OtherSelect;
        
    }

    void OnDisable()
    {
        UI_ProfilView_Event_Select.OnSelect -= OtherSelect;

    }
    #endregion

    #region MouseEvents
    public void OnPointerClick(PointerEventData eventData)
    {
        SwitchSelect(true);
        UI_ProfilView_Event_Select.Select(view);
        ProfilView.instance.Switch(view);
        UI_MeasureReferencer.instance.SetStepIndex(stepIndex);
    }
    #endregion

    #region Events
    public void OtherSelect(ProfilView_Type otherView)
    {
        SwitchSelect(otherView == view);
    }
    #endregion

    #region Coroutines
    private void SwitchSelect(bool value)
    {
        image.color = value ? UI_Render.instance.buttonSelect : UI_Render.instance.buttonBase;
    }
    #endregion
}
