/*
 * Hides the onboarding panel through its singleton whenever this object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Onboarding_Close : MonoBehaviour,IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        UI_Onboarding.instance.Open(false);
    }
}
