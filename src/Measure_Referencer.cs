/*
 * A singleton that collects the user's entries and the validated measures into a Measure_Save. It
 * also keeps per-view ratios that convert measured lengths into the units of the entered taille.
 * The string setters parse UI input. IsValid receives Measure_Event_IsValid results and copies
 * them into the save field whose name matches. ComputeExtraLengths reads tourPoitrine, tourTaille,
 * tourCeinture, tourHanche, longueurBras and entreJambes, so those must already be filled.
 */
using UnityEngine;

public class Measure_Referencer : MonoBehaviour
{
    public static Measure_Referencer instance;

    public Measure_Save save;
    public float[] heightRatio;     // 0: Front - 1: Side

    private GameObject measureInstance;

    //=========================================================================

    void Awake()
    {
        // Set in Awake, so other components can only use it after this object has awoken; if
        // several instances exist, the last one wins.
        instance = this;

        // Both ratios start at 1, so GetRatioLength returns raw lengths until SetTailleFront or
        // SetTailleSide runs.
        heightRatio = new float[] { 1.0f, 1.0f };
        // Four slots: the front top and bottom first, then the side top and bottom.
        save.tailleTargets = new float[4];
    }

    //=========================================================================

    void OnEnable()
    {
        Measure_Event_IsValid.OnValid += IsValid;
    }
    void OnDisable()
    {
        Measure_Event_IsValid.OnValid -= IsValid;
    }

    //=========================================================================

    public void SetGenre(int value)
    {
        save.genre = value;
    }
    public void SetAge(string value)
    {
        // Empty input keeps the previous value; text that does not parse makes int.Parse throw
        // FormatException.
        if (!string.IsNullOrEmpty(value)) save.age = int.Parse(value);
    }
    public void SetTaille(string value)
    {
        if (!string.IsNullOrEmpty(value)) save.taille = float.Parse(value);
    }
    public void SetPoids(string value)
    {
        if (!string.IsNullOrEmpty(value)) save.poids = float.Parse(value);
    }

    void IsValid(Measure_IsValidInfo isValidInfo)
    {
        // Names are compared with the enum member names. Measure_Tour sends the second
        // underscore-separated part of its preset name, so the two must match exactly.
        if (isValidInfo.measureName == Measure_Names.TourCou.ToString())
        {
            // The save keeps the incoming array reference. From Measure_Tour its layout is
            // perimeter, front ratio length, side ratio length, center x, center y.
            save.tourCou = isValidInfo.lengths;
        }
        else if (isValidInfo.measureName == Measure_Names.TourPoitrine.ToString())
        {
            save.tourPoitrine = isValidInfo.lengths;
        }
        else if (isValidInfo.measureName == Measure_Names.TourTaille.ToString())
        {
            save.tourTaille = isValidInfo.lengths;
        }
        else if (isValidInfo.measureName == Measure_Names.TourCeinture.ToString())
        {
            save.tourCeinture = isValidInfo.lengths;
        }
        else if (isValidInfo.measureName == Measure_Names.TourHanche.ToString())
        {
            save.tourHanche = isValidInfo.lengths;
        }
        else if (isValidInfo.measureName == Measure_Names.TourCuisse.ToString())
        {
            save.tourCuisse = isValidInfo.lengths;
        }
        else if (isValidInfo.measureName == Measure_Names.TourMollet.ToString())
        {
            save.tourMollet = isValidInfo.lengths;
        }
        else if (isValidInfo.measureName == Measure_Names.TourBras.ToString())
        {
            save.tourBras = isValidInfo.lengths;
        }
        else if (isValidInfo.measureName == Measure_Names.TourPoignet.ToString())
        {
            save.tourPoignet = isValidInfo.lengths;
        }
        else if (isValidInfo.measureName == Measure_Names.LongueurBras.ToString())
        {
            // Only indices 1 and 3 are kept; in Measure_Tour's layout these are the front ratio
            // length and center x.
            save.longueurBras = new float[2] { isValidInfo.lengths[1], isValidInfo.lengths[3] };
        }
        else if (isValidInfo.measureName == Measure_Names.LargeurEpaule.ToString())
        {
            save.largeurEpaule = isValidInfo.lengths[1];
        }
        else if (isValidInfo.measureName == Measure_Names.EntreJambes.ToString())
        {
            save.entreJambes = new float[2] { isValidInfo.lengths[1], isValidInfo.lengths[4] };
        }
    }

    public void SetTailleFront(float value, float topPos, float bottomPos)
    {
        // The ratio is taille per measured unit: for example, taille 180 over a measured 900 gives
        // 0.2.
        heightRatio[0] = save.taille / value;

        save.tailleTargets[0] = topPos;
        save.tailleTargets[1] = bottomPos;
    }
    public void SetTailleSide(float value, float topPos, float bottomPos)
    {
        heightRatio[1] = save.taille / value;

        save.tailleTargets[2] = topPos;
        save.tailleTargets[3] = bottomPos;
    }

    public void ComputeExtraLengths()
    {
        // Index 3 holds center x in Measure_Tour's layout. Invalid measures send 0 there, so the
        // loop skips zeros and averages only the rest.
        float[] torsoCentersX = new float[]
        {
            save.tourPoitrine[3],
            save.tourTaille[3],
            save.tourCeinture[3],
            save.tourHanche[3]
        };

        float torsoCentersXAvg = 0;
        int torsoCentersXAmount = 0;
        for (int i = torsoCentersX.Length - 1; i >= 0; i--)
        {
            if (torsoCentersX[i] == 0) continue;

            torsoCentersXAvg += torsoCentersX[i];
            torsoCentersXAmount++;
        }
        // Dividing by the count gives the mean; for example, centers 100, 0, 110 and 120 give 330
        // / 3 = 110.
        torsoCentersXAvg /= torsoCentersXAmount;

        // The horizontal distance from longueurBras[1] to the averaged torso center, scaled by the
        // front ratio; Abs makes either side of the body positive.
        save.longueurBrasColonne = Mathf.Abs((save.longueurBras[1] - torsoCentersXAvg) * heightRatio[0]);
        // The vertical gap between the tourCeinture center y and entreJambes[1] is scaled by the
        // front ratio and then passed through GetEntreJambes.
        save.entreJambesCeinture = GetEntreJambes((save.tourCeinture[4] - save.entreJambes[1]) * heightRatio[0]);
    }
    public float GetEntreJambes(float value)
    {
        // Divides by cos 8 degrees (about 0.990) and adds 6: 70 gives roughly 70.69 + 6 = 76.69.
        return value / Mathf.Cos(8.0f * Mathf.Deg2Rad) + 6;
    }
}
