/*
 * Moves the measure step backward or forward through the referencer according to choice; Process
 * is public so the same move can be triggered without a click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Measure_Step : MonoBehaviour,IPointerClickHandler
{
    #region Variables Editor
    public UI_PanelStep_Choice choice;
    #endregion





    #region MouseEvents
    public void OnPointerClick(PointerEventData eventData)
    {
        Process();
    }
    #endregion

    #region Functions Public
    public void Process()
    {
        UI_MeasureReferencer.instance.SetStepIndex(choice);
    }
    #endregion
}
