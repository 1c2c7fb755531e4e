/*
 * Enums for measurement sides, gender, profile view, measure names and print types.
 */
using UnityEngine;

public enum Measure_Target_Side { Left, Right, Top, Bottom }

public enum Measure_Genre { Homme, Femme }

/// <summary>
/// Front is 0 and Side is 1; casting a value picks its per-view array slot.
/// </summary>
public enum ProfilView_Type { Front, Side }

public enum Measure_Names { Taille, TourBras, TourCou, TourCuisse, TourHanche, TourMollet, TourPoignet, TourPoitrine, TourTaille, LongueurBras, LargeurEpaule, EntreJambes, TourCeinture }

public enum UI_Measure_Print_Type { Perimeter, Front, Side }
