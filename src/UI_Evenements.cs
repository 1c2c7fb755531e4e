/*
 * Static event hubs that let UI pieces broadcast a measure selection, step index, reset, group
 * toggle, popup status or profile view without holding references to each other; any script
 * subscribes to the static event, and any caller raises it through the matching method.
 */
using UnityEngine;

public static class UI_Measure_Event_Select
{
    public delegate void AsSelect(UI_Measure measure);
    /// <summary>
    /// Being static, the event keeps each subscriber referenced until that subscriber removes its
    /// handler.
    /// </summary>
    public static event AsSelect OnSelect;

    public static void Select(UI_Measure measure)
    {
            // The null check skips raising when nobody has subscribed, which would otherwise throw
            // NullReferenceException.
            if (OnSelect != null)
                OnSelect(measure);
    }
}


public static class UI_Measure_Event_StepSelect
{
    public delegate void AsStepSelect(int index);
    public static event AsStepSelect OnStepSelect;

    public static void StepSelect(int index)
    {
        if (OnStepSelect != null)
            OnStepSelect(index);
    }
}

public static class UI_Measure_Event_Reset
{
    public delegate void AsReset();
    public static event AsReset OnReset;

    public static void Reset()
    {
        if (OnReset != null)
            OnReset();
    }
}

public static class UI_Measure_Group_Event_Select
{
    public delegate void AsSelect(bool value);
    public static event AsSelect OnSelect;

    public static void Select(bool value)
    {
        if (OnSelect != null)
            OnSelect(value);
    }
}

public static class UI_Popup_Event
{
    public delegate void AsSelect(string name, bool status);
    public static event AsSelect OnSelect;

    public static void Select(string name, bool status)
    {
        if (OnSelect != null)
            OnSelect(name, status);
    }
}

public static class UI_ProfilView_Event_Select
{
    public delegate void AsSelect(ProfilView_Type view);
    public static event AsSelect OnSelect;

    public static void Select(ProfilView_Type view)
    {
        if (OnSelect != null)
            OnSelect(view);
    }
}
