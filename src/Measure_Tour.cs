/*
 * Coordinates one circumference measure made of one or two Measure_Tour_Side children, a front and
 * optionally a side. The measure becomes active when Measure_Event_Select names its eventName.
 * While active, each frame the sides process the photo and the result is published through
 * Measure_Event_IsValid as perimeter, front ratio length, side ratio length, center x and center
 * y. The perimeter comes from CuttingCurve.ComputeBeziers on the preset's curves, scaled by the
 * widths. A ForceUpdate event republishes the result without reprocessing the sides.
 */
using UnityEngine;

public class Measure_Tour : MonoBehaviour
{
    public Measure_Tour_Preset presetHomme;
    public Measure_Tour_Preset presetFemme;
    /// <summary>
    /// Written by Select and read by Measure_Tour_Side.Switch to enable the target colliders.
    /// </summary>
    [ReadOnly] public bool isActive;

    private Measure_Tour_Preset activePreset;
    private Measure_Tour_Side[] sides;
    private bool isSingleSide;

    private bool isValid;
    private string eventName;

    void Start()
    {
        sides = gameObject.GetComponentsInChildren<Measure_Tour_Side>();
        // With a single side, the front width is reused as the depth and the side length is sent
        // as 0.
        isSingleSide = sides.Length < 2;
        activePreset = GetActivePreset();
        // The preset name must contain an underscore; a preset named A_B_C yields the event name
        // B.
        eventName = activePreset.name.Split('_')[1];
    }

    void OnValidate()
    {
        if (!Application.isPlaying)
        {
            this.gameObject.name = presetHomme.name.Split('_')[1];
        }
    }

    //=========================================================================

    void OnEnable()
    {
        Measure_Event_Select.OnSelect += Select;
        Measure_Event_ForceUpdate.OnForceUpdate += UpdateMeasure;
    }
    void OnDisable()
    {
        Measure_Event_Select.OnSelect -= Select;
        Measure_Event_ForceUpdate.OnForceUpdate -= UpdateMeasure;
    }

    void Select(bool status, string measureName)
    {
        // Any selection of another name, or a false status, deactivates this measure.
        isActive = status && measureName == eventName;
    }

    //=========================================================================

    void Update()
    {
        int sidesCount = sides.Length;
        // The genre may have changed since Start.
        activePreset = GetActivePreset();
        if(isActive)
        {
            // Sides process first, so UpdateMeasure reads lengths and test points from this frame.
            for (int s = 0; s < sidesCount; s++) sides[s].Process(activePreset);

            UpdateMeasure();
        }
        else
        {
            // Switch disables the target colliders because isActive is now false.
            for (int s = 0; s < sidesCount; s++) sides[s].Switch();
        }
    }
    void UpdateMeasure()
    {
        isValid = GetIsValid();
        float perimeter = GetPerimeter();
        Vector2 center = GetCenter();
        float sideLength = isSingleSide ? 0 : sides[1].GetRatioLength();
        // The array order is relied on by Measure_Referencer.IsValid and ComputeExtraLengths.
        Measure_Event_IsValid.IsValid(new Measure_IsValidInfo(isValid, eventName, new float[] { perimeter, sides[0].GetRatioLength(), sideLength, center.x, center.y }));
    }
    float GetPerimeter()
    {
        if (!isValid) return 0;

        float length = sides[0].GetRatioLength();
        CuttingCurve_Settings settings = new CuttingCurve_Settings();
        // The x scale is half the front width and z is the full depth: front 30 and side 20 give x
        // 15 and z 20.
        settings.scale.x = length * 0.5f;
        settings.scale.z = isSingleSide ? length : sides[1].GetRatioLength();
        settings.drawSpline = false;

        // The value returned by ComputeBeziers is used as the perimeter; with drawSpline false,
        // nothing is drawn.
        return CuttingCurve.ComputeBeziers(activePreset.bezierCurves, settings);
    }
    Vector2 GetCenter()
    {
        if (!isValid) return Vector2.zero;

        // In the horizontal case, center x is the midpoint of the two test points and y comes from
        // the first target; the vertical case swaps the axes.
        Vector2 firstCenter = sides[0].targets[0].measureInfos.testPoint;
        Vector2 secondCenter = sides[0].targets[1].measureInfos.testPoint;

        return sides[0].targets[0].isHorizontal ?
            new Vector2(Math_Utility.Center(firstCenter.x, secondCenter.x), sides[0].targets[0].transform.position.y) :
            new Vector2(sides[0].targets[0].transform.position.x, Math_Utility.Center(firstCenter.y, secondCenter.y));
    }


    float GetAverageLength(Measure_Tour_Target[] measureTargets)
    {
        return Vector2.Distance(measureTargets[0].measureInfos.testPoint, measureTargets[1].measureInfos.testPoint);
    }

    //=========================================================================

    void OnDrawGizmos()
    {
        if (!Application.isPlaying || !isValid) return;

        activePreset = GetActivePreset();

        CuttingCurve_Settings settings = new CuttingCurve_Settings();
        // The debug curve is placed for the current view; in the side view with a single side,
        // position and rotation stay at their defaults.
        if (ProfilView.instance.view == ProfilView_Type.Front)
        {
            if (sides[0].targets[0].isHorizontal)
            {
                settings.position.x = Math_Utility.Center(sides[0].targets[0].measureInfos.testPoint.x, sides[0].targets[1].measureInfos.testPoint.x);
                settings.position.y = sides[0].targets[0].transform.position.y;
            }
            else
            {
                settings.position.x = sides[0].targets[0].transform.position.x;
                settings.position.y = sides[0].targets[0].measureInfos.testPoint.y;
                settings.rotation.x = 90;
                settings.rotation.z = -90;
            }
        }
        else
        {
            if (!isSingleSide)
            {
                settings.position.x = sides[1].targets[1].measureInfos.testPoint.x;
                settings.position.y = sides[1].targets[0].transform.position.y;
                settings.rotation.y = -90;
            }
        }
        // The gizmo uses raw lengths rather than ratio lengths, so it matches photo units.
        float frontLength = sides[0].length;
        settings.scale.x = frontLength * 0.5f;
        settings.scale.z = isSingleSide ? frontLength : sides[1].length;
        settings.drawSpline = true;
        CuttingCurve.ComputeBeziers(activePreset.bezierCurves, settings);
    }

    //=========================================================================

    bool GetIsValid()
    {
        if (isSingleSide) return sides[0].isValid; // We didn't calculated the width for measurements like the Cou or Poignet
        return sides[0].isValid && sides[1].isValid;
    }

    public Measure_Tour_Preset GetActivePreset()
    {
        // A genre of 0 selects presetHomme, and any other value selects presetFemme.
        return Measure_Referencer.instance.save.genre == 0 ? presetHomme : presetFemme;
    }
}
