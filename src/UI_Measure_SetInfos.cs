/*
 * Forwards edits from an InputField, or from a Dropdown if there is no InputField, on the same
 * object to Measure_Referencer by calling the method named methode through SendMessage. The
 * InputField sends its text as a string and the Dropdown sends its selected index as an int; with
 * DontRequireReceiver, a name with no matching method does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Measure_SetInfos : MonoBehaviour
{
    #region Variables Editor
    public string methode;
    #endregion

    #region Variables Privates
    private InputField inputField;
    private Dropdown dropdown;
    #endregion

    #region Builts
    void Start()
    {
        inputField = gameObject.GetComponent<InputField>();
        if(inputField != null)
        {
            inputField.onValueChanged.AddListener(delegate { InputFieldValueChanged(); });
        }
        else
        {
            dropdown = gameObject.GetComponent<Dropdown>();
            dropdown.onValueChanged.AddListener(delegate { DropdownValueChanged(); });
        }

    }
    #endregion

    #region Functions Public
    public void InputFieldValueChanged()
    {
        Measure_Referencer.instance.SendMessage(methode,inputField.text,SendMessageOptions.DontRequireReceiver);
    }

    public void DropdownValueChanged()
    {
        Measure_Referencer.instance.SendMessage(methode, dropdown.value, SendMessageOptions.DontRequireReceiver);
    }
    #endregion
}
