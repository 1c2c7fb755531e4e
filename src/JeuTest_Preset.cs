/*
 * ScriptableObject asset, created from the JeuTestPreset menu, holding one test case: genre,
 * taille, poids and age, a set of photos, one Vector2 array per measure, and a JeuTest_Save for
 * its results.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "JeuTestPreset", order = 1)]
public class JeuTest_Preset : ScriptableObject
{
    [Header("Config")]
    public int genre;
    public float taille, poids, age;

    public Texture2D[] photos;
    public Vector2[] genTaille;
    public Vector2[] tourCou;
    public Vector2[] tourPoitrine;
    public Vector2[] tourTaille;
    public Vector2[] tourCeinture;
    public Vector2[] tourHanche;
    public Vector2[] tourCuisse;
    public Vector2[] tourMollet;
    public Vector2[] tourBras;
    public Vector2[] tourPoignet;

    public Vector2[] genLongueurBras;
    public Vector2[] genLargeurEpaule;
    public Vector2[] genEntreJambes;

    [Header("Result : Reality, App, Diff")]
    public JeuTest_Save save;
}
