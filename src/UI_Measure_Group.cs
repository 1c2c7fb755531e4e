/*
 * Header button for the measure list: clicking toggles its highlight, broadcasts the group
 * selection, clears any measure selection, resets the profile view to Front and stores step -1 in
 * the referencer. Any measure selection turns it back to the base color. A step index below 0 or
 * above stepCount deselects it and repeats the same broadcasts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Measure_Group : MonoBehaviour,IPointerClickHandler
{
    #region Variables Editor
    public Image verticalImage;
    #endregion

    #region Variables Private
    private Image image;
    private bool isActive = false;
    #endregion

    #region Builts
    void Awake()
    {
        image = gameObject.GetComponent<Image>();
    }

    void OnEnable()
    {
        UI_Measure_Event_Select.OnSelect += SwitchSelect;
        UI_Measure_Event_StepSelect.OnStepSelect += StepSelect;

        SwitchSelect(false);
        // On enable it also broadcasts an empty measure selection and resets the view to Front.
        Measure_Event_Select.Select(false, string.Empty);
        UI_ProfilView_Event_Select.Select(ProfilView_Type.Front); ProfilView.instance.Switch(ProfilView_Type.Front);
    }

    void OnDisable()
    {
        UI_Measure_Event_Select.OnSelect -= SwitchSelect;
        UI_Measure_Event_StepSelect.OnStepSelect -= StepSelect;
    }

    #endregion

    #region MouseEvents
    public void OnPointerClick(PointerEventData eventData)
    {
        SwitchSelect(!isActive);
        UI_Measure_Group_Event_Select.Select(isActive);
        Measure_Event_Select.Select(false,string.Empty);
        UI_ProfilView_Event_Select.Select(ProfilView_Type.Front); ProfilView.instance.Switch(ProfilView_Type.Front);
        // The step is stored directly, so this click raises no step event.
        UI_MeasureReferencer.instance.SetStepIndex(-1);
    }
    #endregion

    #region Events
    private void StepSelect(int index)
    {
        // Example: with stepCount 5, steps 0 to 5 leave the group alone, while -1 or 6 deselect
        // it.
        if(index <= -1 || index > UI_MeasureReferencer.instance.stepCount)
        {
            SwitchSelect(false);
            UI_Measure_Group_Event_Select.Select(false);
            Measure_Event_Select.Select(false, string.Empty);
            UI_ProfilView_Event_Select.Select(ProfilView_Type.Front); ProfilView.instance.Switch(ProfilView_Type.Front);
        }
    }

    #endregion

    #region Functions Private
    /// <summary>
    /// Takes a measure only to match the event signature; the argument is not read.
    /// </summary>
    private void SwitchSelect(UI_Measure measure)
    {
        Color selectColor = UI_Render.instance.buttonBase;
        image.color = selectColor;
        verticalImage.color = selectColor;
        isActive = false;
    }

    private void SwitchSelect(bool value)
    {
        Color selectColor = (value) ? UI_Render.instance.buttonSelect : UI_Render.instance.buttonBase;
        image.color = selectColor;
        verticalImage.color = selectColor;
        isActive = value;
    }
    #endregion
}
