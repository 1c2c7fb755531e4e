/*
 * Opens the configured url through Application.OpenURL each time this object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_OpenUrl : MonoBehaviour,IPointerClickHandler
{
    public string url;
    public void OnPointerClick(PointerEventData eventData)
    {
        Application.OpenURL(url);
    }
}
