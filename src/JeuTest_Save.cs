/*
 * Serializable results with one three-element array per measure, matching the three values named
 * in the header on JeuTest_Preset.save; several measures keep separate tour and face arrays.
 */
using UnityEngine;


[System.Serializable]
public class JeuTest_Save
{
    public float[] tourCou = new float[3];
    public float[] tourPoitrine = new float[3];
    public float[] facePoitrine = new float[3];
    public float[] tourTaille = new float[3];
    public float[] faceTaille = new float[3];
    public float[] tourCeinture = new float[3];
    public float[] faceCeinture = new float[3];
    public float[] tourHanche = new float[3];
    public float[] faceHanche = new float[3];
    public float[] tourCuisse = new float[3];
    public float[] tourMollet = new float[3];
    public float[] tourBras = new float[3];
    public float[] tourPoignet = new float[3];

    public float[] longueurBras = new float[3];
    public float[] longueurBrasColonne = new float[3];
    public float[] largeurEpaule = new float[3];
    public float[] entreJambes = new float[3];
    public float[] entreJambesCeinture = new float[3];


    /// <summary>
    /// Parameterless constructor; the field initializers create the arrays, so each starts as three
    /// zeros.
    /// </summary>
    public JeuTest_Save()
    {

    }
}
