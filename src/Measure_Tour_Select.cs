/*
 * Three static event hubs decouple measures from their listeners. Select switches which measure is
 * active, ForceUpdate asks measures to republish, and IsValid carries each measure's result to
 * subscribers such as Measure_Referencer. Each raise method does nothing when no handler is
 * subscribed.
 */
using UnityEngine;

public static class Measure_Event_Select
{
    public delegate void AsSelect(bool status, string measureName);
    public static event AsSelect OnSelect;

    public static void Select(bool status, string measureName = "")
    {
        if (OnSelect != null) OnSelect(status, measureName);
    }
}

public static class Measure_Event_ForceUpdate
{
    public delegate void AsForceUpdate();
    public static event AsForceUpdate OnForceUpdate;

    public static void ForceUpdate()
    {
        if (OnForceUpdate != null) OnForceUpdate();
    }
}

//=========================================================================

public static class Measure_Event_IsValid
{
    public delegate void AsValid(Measure_IsValidInfo isValidInfos);
    public static event AsValid OnValid;

    public static void IsValid(Measure_IsValidInfo isValidInfos)
    {
        if (OnValid != null) OnValid(isValidInfos);
    }
}
