/*
 * On a click, reads the shared saved measurements, formats each as a whole number into a query
 * string, and hands the finished address to the platform to open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_SendInfos : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        // Reads the single shared save held by Measure_Referencer.instance; this throws if that
        // instance is not set yet.
        Measure_Save newSave = Measure_Referencer.instance.save;
        string concatUrl = "https://www.shop.example/mon-espace/application?";

        concatUrl += "weight=" + GenerateValue(newSave.poids);
        concatUrl += "&height=" + GenerateValue(newSave.taille);
        // Per-view arrays are indexed by casting the view enum, so Front reads slot 0.
        concatUrl += "&neck=" + GenerateValue(newSave.tourCou[(int)ProfilView_Type.Front]);
        concatUrl += "&chest=" + GenerateValue(newSave.tourPoitrine[(int)ProfilView_Type.Front]);
        concatUrl += "&waist=" + GenerateValue(newSave.tourTaille[(int)ProfilView_Type.Front]);
        // The _2d parameters take the Side slot (index 1) instead.
        concatUrl += "&waist_2d=" + GenerateValue(newSave.tourTaille[(int)ProfilView_Type.Side]);
        concatUrl += "&waist_bottom=" + GenerateValue(newSave.tourCeinture[(int)ProfilView_Type.Front]);
        concatUrl += "&hip=" + GenerateValue(newSave.tourHanche[(int)ProfilView_Type.Front]);
        concatUrl += "&hip_2d=" + GenerateValue(newSave.tourHanche[(int)ProfilView_Type.Side]);
        concatUrl += "&inside_leg=" + GenerateValue(newSave.entreJambes[(int)ProfilView_Type.Front]);
        concatUrl += "&leg_length=" + GenerateValue(newSave.entreJambesCeinture);
        concatUrl += "&arm=" + GenerateValue(newSave.longueurBras[(int)ProfilView_Type.Front]);
        concatUrl += "&arm_spine=" + GenerateValue(newSave.longueurBrasColonne);
        concatUrl += "&shoulder=" + GenerateValue(newSave.largeurEpaule);

        Application.OpenURL(concatUrl);
    }

    /// <summary>
    /// Formats the value with no decimals, rounding it, so 172.6 becomes "173".
    /// </summary>
    private string GenerateValue(float value)
    {
        return string.Format("{0:0}", value);
    }
}
