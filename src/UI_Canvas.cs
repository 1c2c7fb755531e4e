using UnityEngine;

/// <summary>
/// Scene singleton giving access to the main canvas and its scale factor.
/// </summary>
public class UI_Canvas : MonoBehaviour
{
    public static UI_Canvas instance;

    [ReadOnly]
    public Canvas canvas;

    private void Awake()
    {
        instance = this;
        canvas = gameObject.GetComponent<Canvas>();
    }
}
