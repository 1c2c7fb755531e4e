/*
 * Scene singleton, set in Awake, exposing four line style presets; Measure_Height_Side reads its
 * cut style.
 */
using UnityEngine;

public class Line_DB : MonoBehaviour
{
    public static Line_DB instance;


    #region Inlets


    public Line_Preset arrow;
    public Line_Preset cut;
    public Line_Preset emptyCut;
    public Line_Preset skin;
    #endregion


    #region Methods


    private void Awake() {
        instance = this;
    }


    #endregion
}
