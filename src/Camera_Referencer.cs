/*
 * Static access point to the render and UI cameras, set when this component awakes.
 */
using UnityEngine;

public class Camera_Referencer : MonoBehaviour
{
    public static Camera_Referencer instance;
    public Camera render;
    public Camera ui;

    private void Awake()
    {
        instance = this;
    }
}
