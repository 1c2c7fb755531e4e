/*
 * Fills the summary input fields from the saved measurements each time the object is enabled,
 * formatting every value to one decimal place. ComputeExtraLengths runs before any value is read,
 * so the fields show whatever it updates in the save data. For paired fields, element 0 of a saved
 * array fills the "tour" field and element 1 fills the matching "largeur" field;
 * longueurBrasColonne, largeurEpaule and entreJambesCeinture are read as single values.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Measure_Summary : MonoBehaviour
{
    #region Variables Editor
    public InputField tourCou;
    public InputField tourPoitrine, largeurPoitrine;
    public InputField tourTaille, largeurTaille;
    public InputField tourCeinture, largeurCeinture;
    public InputField tourHanche, largeurHanche;
    public InputField tourCuisse;
    public InputField tourMollet;
    public InputField tourBras;
    public InputField longueurBras,longueurBrasColonne;
    public InputField tourPoignet;
    public InputField largeurEpaule;
    public InputField entreJambes,entreJambesCeinture;
    #endregion

    #region Builts
    void OnEnable()
    {
        Measure_Referencer.instance.ComputeExtraLengths();

        // Every array read here must hold at least one element, and the paired ones at least two.
        tourCou.text = GenerateValue(Measure_Referencer.instance.save.tourCou[0]);

        tourPoitrine.text = GenerateValue(Measure_Referencer.instance.save.tourPoitrine[0]);
        largeurPoitrine.text = GenerateValue(Measure_Referencer.instance.save.tourPoitrine[1]);

        tourTaille.text = GenerateValue(Measure_Referencer.instance.save.tourTaille[0]);
        largeurTaille.text = GenerateValue(Measure_Referencer.instance.save.tourTaille[1]);

        tourCeinture.text = GenerateValue(Measure_Referencer.instance.save.tourCeinture[0]);
        largeurCeinture.text = GenerateValue(Measure_Referencer.instance.save.tourCeinture[1]);

        tourHanche.text = GenerateValue(Measure_Referencer.instance.save.tourHanche[0]);
        largeurHanche.text = GenerateValue(Measure_Referencer.instance.save.tourHanche[1]);

        tourCuisse.text = GenerateValue(Measure_Referencer.instance.save.tourCuisse[0]);

        tourMollet.text = GenerateValue(Measure_Referencer.instance.save.tourMollet[0]);

        tourBras.text = GenerateValue(Measure_Referencer.instance.save.tourBras[0]);

        longueurBras.text = GenerateValue(Measure_Referencer.instance.save.longueurBras[0]);
        longueurBrasColonne.text = GenerateValue(Measure_Referencer.instance.save.longueurBrasColonne);

        tourPoignet.text = GenerateValue(Measure_Referencer.instance.save.tourPoignet[0]);

        largeurEpaule.text = GenerateValue(Measure_Referencer.instance.save.largeurEpaule);

        entreJambes.text = GenerateValue(Measure_Referencer.instance.save.entreJambes[0]);
        entreJambesCeinture.text = GenerateValue(Measure_Referencer.instance.save.entreJambesCeinture);
    }
    #endregion

    string GenerateValue(float value)
    {
        // Example: 85 becomes "85.0" and 12.34 becomes "12.3"; the decimal separator follows the
        // current culture.
        return string.Format("{0:0.0}", value);
    }
}
