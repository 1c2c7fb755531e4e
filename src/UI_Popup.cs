/*
 * Shows or hides its first child when a popup event carries this GameObject's name; the object
 * needs at least one child.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Popup : MonoBehaviour
{
    private GameObject popupGo;
    private void Start()
    {
        popupGo = transform.GetChild(0).gameObject;
    }


    void OnEnable()
    {
        UI_Popup_Event.OnSelect += Select;
    }

    void OnDisable()
    {
        UI_Popup_Event.OnSelect -= Select;
    }

    private void Select(string popup, bool status)
    {
        if(popup == gameObject.name)
        {
            popupGo.SetActive(status);
        }
    }
}
