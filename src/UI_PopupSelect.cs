/*
 * On click, raises the popup event with the target name and whether to open it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_PopupSelect : MonoBehaviour,IPointerClickHandler
{
    public string popup;
    public bool open;

    public void OnPointerClick(PointerEventData eventData)
    {
        UI_Popup_Event.Select(popup, open);
    }
}
