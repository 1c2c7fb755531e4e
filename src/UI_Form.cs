using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One required field of a page: its text, and the marker image shown while it is empty.
/// </summary>
public class UI_Form : MonoBehaviour
{
    public Text textComponent;
    public Image image;
}
