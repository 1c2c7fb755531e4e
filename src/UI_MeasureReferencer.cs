/*
 * Singleton that keeps the current step index in the range -1 to stepCount + 1 and raises the
 * step-select event when Previous or Next changes it; Start raises step 0 so that the measures
 * listening can select themselves. Reaching step 1 for the first time fires the scenario gizmo
 * event once. GetIsValid swaps the step button for the end button when every listed measure is
 * valid.
 */
using UnityEngine;

public class UI_MeasureReferencer : MonoBehaviour
{
    #region Variables Editor
    public static UI_MeasureReferencer instance;
    public UI_Measure[] measures;
    public GameObject stepButtonGo;
    public GameObject endButtonGo;
    public int stepCount = 0;
    #endregion

    #region Variables Privates
    private int stepIndex = 0;

    [ReadOnly] public bool step1Done = false;
    #endregion

    #region Builts
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UI_Measure_Event_StepSelect.StepSelect(0);
    }
    #endregion

    #region Functions Public
    public void SetStepIndex(int value)
    {
        stepIndex = value;
    }

    public void SetStepIndex(UI_PanelStep_Choice choice)
    {
        int stepIndex = this.stepIndex;
        if (choice == UI_PanelStep_Choice.Previous) stepIndex--;
        else if (choice == UI_PanelStep_Choice.Next) stepIndex++;
        // Example: with stepCount 5, Next at 6 clamps back to 6, so nothing is raised.
        if (stepIndex < -1) stepIndex = -1; else if (stepIndex > stepCount + 1) stepIndex = stepCount + 1;
        if (stepIndex != this.stepIndex)
        {
            UI_Measure_Event_StepSelect.StepSelect(stepIndex);
            this.stepIndex = stepIndex;
            if(!step1Done && this.stepIndex == 1) { Scenario_Gizmo_Event.ScenarioGizmo(); step1Done = true; }
        }
    }

    public void GetIsValid()
    {
        bool isValid = true;
        for (int i = measures.Length - 1; i >= 0; i--)
        {
            if (!measures[i].isValid) { isValid = false; break; }
        }
        stepButtonGo.SetActive(!isValid);
        endButtonGo.SetActive(isValid);

    }
    #endregion
}
