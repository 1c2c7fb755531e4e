/*
 * Static relay: Photo.Resume calls Resume after restarting the camera, raising OnResume for any
 * subscribers.
 */
using UnityEngine;

public static class Photo_Event_Resume
{
    public delegate void AsResume();
    public static event AsResume OnResume;

    public static void Resume()
    {
        if (OnResume != null)
            OnResume();
    }
}
