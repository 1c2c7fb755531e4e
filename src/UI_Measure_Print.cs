/*
 * Shows one length from the validity events in a Text label, picked by casting type to an index
 * into lengths. The label reacts to the validity event of every measure, not just one name, and
 * any deselection clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Measure_Print : MonoBehaviour
{
    #region Variables Editor
    public UI_Measure_Print_Type type;
    #endregion



    #region Variables Privates
    private Text text;
    #endregion

    #region Builts
    void Awake()
    {
        text = gameObject.GetComponent<Text>();
    }

    void OnEnable()
    {
        Measure_Event_IsValid.OnValid += IsValid;
        Measure_Event_Select.OnSelect += Select;

        text.text = string.Empty;
    }

    void OnDisable()
    {
        Measure_Event_IsValid.OnValid -= IsValid;
        Measure_Event_Select.OnSelect -= Select;

    }
    #endregion

    #region Events
    private void IsValid(Measure_IsValidInfo isValidInfo)
    {
        int type = (int)this.type;
        if(isValidInfo.status && isValidInfo.lengths[type] != 0)
        {
            // Example: 12.34 prints as "12.3 cm"; the decimal separator follows the current
            // culture.
            text.text = string.Format("{0:0.0}", isValidInfo.lengths[type]) + " cm";
        }
        else
        {
            text.text = string.Empty;
        }
    }

    private void Select(bool status, string measureName)
    {
        if (!status) text.text = string.Empty;
    }
    #endregion

}
