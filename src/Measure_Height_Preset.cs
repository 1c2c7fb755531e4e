/*
 * Tunable sizes and offsets that Measure_Height_Target reads when drawing its grip and arrow.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Measure_HeightPreset", order = 1)]
public class Measure_Height_Preset : ScriptableObject
{
    public float gripScale = 15;
    public float arrowScale = 15;
    public float arrowDistX = 15;
    public float arrowDistY = 5;
}
