/*
 * Photo.TakeAShot calls TakeAShot after storing the photo and pausing the camera, raising
 * OnTakeAShot for any subscribers.
 */
using UnityEngine;

public static class Photo_Event_TakeAShot
{
    public delegate void AsTakeAShot();
    public static event AsTakeAShot OnTakeAShot;

    public static void TakeAShot()
    {
        if (OnTakeAShot != null)
            OnTakeAShot();
    }
}
