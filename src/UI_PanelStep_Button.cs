/*
 * On click, checks every listed form and sends the message named after choice to the pager with
 * goToIndex, but only if all forms have text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_PanelStep_Button : MonoBehaviour,IPointerClickHandler
{
    public UI_Form[] forms;
    public UI_PanelStep_Choice choice;
    public int goToIndex;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (FormValidation())
        {
            UI_PanelStep.instance.SendMessage(choice.ToString(), goToIndex,SendMessageOptions.DontRequireReceiver);
        }
    }

    private bool FormValidation()
    {
        if (forms == null || forms.Length == 0) return true;
        bool isValid = true;
        int formsCount = forms.Length;
        // No early exit: each empty form gets its marker image shown in the same pass, and filled
        // forms have theirs hidden.
        for (int i = 0; i < formsCount; i++)
        {
            if (string.IsNullOrEmpty(forms[i].textComponent.text))
            {
                forms[i].image.enabled = true;
                isValid = false;
            }
            else
            {
                forms[i].image.enabled = false;
            }
        }
        return isValid;
    }

   
}
