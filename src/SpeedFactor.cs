/*
 * Holds a normal speed factor with its maximum and minimum bounds.
 */
using UnityEngine;

public class SpeedFactor
{
    public float Normal;
    public float Min;
    public float Max;

    /// <summary>
    /// Takes max before min, opposite to the field order.
    /// </summary>
    public SpeedFactor(float nor, float max, float min)
    {
        this.Normal = nor;
        this.Min = min;
        this.Max = max;
    }
}
