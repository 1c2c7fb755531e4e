/*
 * Static relay: ScenarioGizmo raises OnScenarioGizmo for its subscribers and does nothing when
 * none are attached.
 */
using UnityEngine;

public static class Scenario_Gizmo_Event
{
    public delegate void AsScenarioGizmo();
    public static event AsScenarioGizmo OnScenarioGizmo;

    public static void ScenarioGizmo()
    {
        if (OnScenarioGizmo != null)
            OnScenarioGizmo();
    }
}
