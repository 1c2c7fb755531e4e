/*
 * Payload for Measure_Event_IsValid: a status, a measure name and an optional lengths array, which
 * the two-argument constructor leaves null.
 */
using UnityEngine;

public class Measure_IsValidInfo
{
    public bool status;
    public string measureName;
    public float[] lengths;

    public Measure_IsValidInfo(bool status, string measureName, float[] lengths) {
        this.status = status;
        this.measureName = measureName;
        this.lengths = lengths;
    }

    public Measure_IsValidInfo(bool status, string measureName) {
        this.status = status;
        this.measureName = measureName;
        this.lengths = null;
    }
}
