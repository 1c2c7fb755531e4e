/*
 * Serializable record of a subject's inputs and measured values, each field tagged ReadOnly: a
 * genre code, scalar taille, poids and age, taille targets, one array per tour and length measure,
 * and single floats for longueurBrasColonne, largeurEpaule and entreJambesCeinture.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Measure_Save {
   
    [ReadOnly]
    public int genre;

    [ReadOnly]
    public float taille = 0;

    [ReadOnly]
    public float[] tailleTargets;

    [ReadOnly]
    public float poids = 0;

    [ReadOnly]
    public float age = 0;

    [ReadOnly]
    public float[] tourCou;

    [ReadOnly]
    public float[] tourPoitrine;

    [ReadOnly]
    public float[] tourTaille;

    [ReadOnly]
    public float[] tourCeinture;

    [ReadOnly]
    public float[] tourHanche;

    [ReadOnly]
    public float[] tourCuisse;

    [ReadOnly]
    public float[] tourMollet;

    [ReadOnly]
    public float[] tourBras;

    [ReadOnly]
    public float[] tourPoignet;

    [ReadOnly]
    public float[] longueurBras;

    [ReadOnly]
    public float longueurBrasColonne = 0;

    [ReadOnly]
    public float largeurEpaule = 0;

    [ReadOnly]
    public float[] entreJambes;

    [ReadOnly]
    public float entreJambesCeinture = 0;
 }
