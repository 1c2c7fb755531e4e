/*
 * Selects one measurement button when it is clicked or when the step index matches one of its
 * viewSteps. Selecting it highlights the button, shows viewGo, slides the parent content panel,
 * broadcasts the choice and switches the profile view. Static events keep it in sync: another
 * measure's selection deselects it, a group selection collapses it, a validity event carrying its
 * name updates its check mark, and the scenario gizmo event makes it clickable. Indentation
 * animates the left padding of the VerticalLayoutGroup on it or a parent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Measure : MonoBehaviour, IPointerClickHandler
{
    #region Variables Editor
    public GameObject viewGo;
    public GameObject checkGo;
    public Measure_Names measureName;
    public bool isFirst;
    /// <summary>
    /// Element 0 selects the Front view and any later element the Side view; a click uses element
    /// 0, so the array must not be empty.
    /// </summary>
    public int[] viewSteps;
    #endregion

    #region Variables Private
    [ReadOnly] public bool isValid = false;

    private int animTime = 10;
    /// <summary>
    /// Resting indent read in Awake; animations move the padding between this value and 0.
    /// </summary>
    private int offsetValue;
    private VerticalLayoutGroup verticalLayoutGroup;
    private RectTransform    rectTransform;

    private Image image;
    private bool isActive = false;
    private UI_Measure_Content measureContent;
    public int siblingIndex;
    #endregion

    #region Coroutines Variables
    private IEnumerator panelCoroutine;
    #endregion

    #region Builts
    void Awake()
    {
        rectTransform = gameObject.GetComponent<RectTransform>();
        verticalLayoutGroup = gameObject.GetComponentInParent<VerticalLayoutGroup>();
        offsetValue = verticalLayoutGroup.padding.left;

        image = gameObject.GetComponent<Image>();

        measureContent = gameObject.GetComponentInParent<UI_Measure_Content>();
    }

    void OnEnable()
    {
        UI_Measure_Event_Select.OnSelect += OtherSelect;      
        UI_Measure_Event_StepSelect.OnStepSelect += OnStepSelect;
        UI_Measure_Group_Event_Select.OnSelect += GroupSelect;
        Measure_Event_IsValid.OnValid += IsValid;
        Scenario_Gizmo_Event.OnScenarioGizmo += ScenarioValid;

        SwitchSelect(false);
    }

    void OnDisable()
    {

        UI_Measure_Event_Select.OnSelect -= OtherSelect;
        UI_Measure_Event_StepSelect.OnStepSelect -= OnStepSelect;
        UI_Measure_Group_Event_Select.OnSelect -= GroupSelect;
        Measure_Event_IsValid.OnValid -= IsValid;
        Scenario_Gizmo_Event.OnScenarioGizmo -= ScenarioValid;
    }
    #endregion

    #region Functions Private
    private void SwitchSelect(bool value)
    {
        // An image that is not a raycast target marks the button as disabled until ScenarioValid
        // enables it.
        if (!image.raycastTarget) return;

        // Any running animation is stopped first so two coroutines do not move the padding at
        // once; the argument is inverted, so selecting slides to 0 and deselecting slides back to
        // offsetValue.
        if(panelCoroutine != null) StopCoroutine(panelCoroutine);
        panelCoroutine = OpenPanelCoroutine(!value);
        StartCoroutine(panelCoroutine);

        isActive = value;
        viewGo.SetActive(value);

        image.color = value ? UI_Render.instance.buttonSelect : (isValid) ? UI_Render.instance.measureValid : (image.raycastTarget) ? UI_Render.instance.buttonBase : UI_Render.instance.buttonInactive;
        
    }

    private void OtherSelect(UI_Measure measure)
    {
        // Each measure hears its own broadcast too, so the self check keeps the new selection
        // open.
        if (measure != this) SwitchSelect(false);
    }

    private void OnStepSelect(int index)
    {
        // Example: with viewSteps {3, 4}, step 4 gives position 1 and a Side view; step 5 gives -1
        // and is ignored.
        int position = System.Array.IndexOf(viewSteps, index);
        if (position != -1)
        {
            SwitchSelect(true);         
            measureContent.Open(isActive,siblingIndex);
            UI_Measure_Event_Select.Select(this);
            Measure_Event_Select.Select(isActive, measureName.ToString());
            if(position == 0)
            {
                UI_ProfilView_Event_Select.Select(ProfilView_Type.Front);
                ProfilView.instance.Switch(ProfilView_Type.Front);
            }
            else
            {
                UI_ProfilView_Event_Select.Select(ProfilView_Type.Side);
                ProfilView.instance.Switch(ProfilView_Type.Side);
            }
        }
    }
    #endregion

    #region Events
    private void GroupSelect(bool value)
    {
        if (!image.raycastTarget) return;

        // A selected group slides the padding to 0 and a deselected one slides it back to
        // offsetValue; either way the measure ends up deselected.
        if (panelCoroutine != null) StopCoroutine(panelCoroutine);
        panelCoroutine = OpenPanelCoroutine(!value);
        StartCoroutine(panelCoroutine);

        isActive = false;

        image.color = (isValid) ? UI_Render.instance.measureValid : (image.raycastTarget) ? UI_Render.instance.buttonBase : UI_Render.instance.buttonInactive;
        viewGo.SetActive(false);
    }

    private void IsValid(Measure_IsValidInfo isValidInfo)
    {
        // After updating the check mark it asks the referencer to recheck whether all measures are
        // valid.
        if (isValidInfo.measureName == measureName.ToString()) { isValid = isValidInfo.status; checkGo.SetActive(isValid); UI_MeasureReferencer.instance.GetIsValid(); }

    }

    private void ScenarioValid()
    {
        if (isFirst) { isValid = true; checkGo.SetActive(isValid); }
        image.color = isActive ? UI_Render.instance.buttonSelect : (isValid) ? UI_Render.instance.measureValid : UI_Render.instance.buttonBase;
        image.raycastTarget = true;
            
    }
    #endregion

    #region MouseEvents
    /// <summary>
    /// A second click deselects; the stored step becomes viewSteps[0] without raising a step event.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        SwitchSelect(!isActive);
        measureContent.Open(isActive,siblingIndex);
        UI_Measure_Event_Select.Select(this);
        Measure_Event_Select.Select(isActive, measureName.ToString());
        UI_ProfilView_Event_Select.Select(ProfilView_Type.Front); ProfilView.instance.Switch(ProfilView_Type.Front);
        UI_MeasureReferencer.instance.SetStepIndex(viewSteps[0]);
    }
    #endregion

    #region Coroutines
    private IEnumerator OpenPanelCoroutine(bool value)
    {
        // Example: offsetValue 45 from padding 0 gives 45 / 10 = 4 per frame, reaching 40 after
        // ten frames.
        int offset = (value) ? offsetValue - verticalLayoutGroup.padding.left : -verticalLayoutGroup.padding.left;
        offset /= animTime;
        for (int i = 0; i < animTime; i++)
        {
            verticalLayoutGroup.padding.left += offset;
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            yield return null;
        }
        // The snap absorbs the integer-division remainder, taking the padding from 40 to 45 in the
        // example.
        verticalLayoutGroup.padding.left = (value) ? offsetValue : 0;
        LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        panelCoroutine = null;
    }
    #endregion
}
