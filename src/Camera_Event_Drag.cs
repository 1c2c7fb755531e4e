/*
 * Static drag event that Drag raises for every subscriber; it does nothing when there are none.
 */
using UnityEngine;

public static class Camera_Event_Drag
{
    public delegate void AsDrag();
    public static event AsDrag OnDrag;

    public static void Drag()
    {
        if (OnDrag != null)
            OnDrag();
    }

}
