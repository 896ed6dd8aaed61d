using UnityEngine;

/// <summary> Custom min max slider. Used for creating a min-max slider in MinMaxSlider as custom attribute.</summary>
public class MinMaxAttribute : PropertyAttribute
{   // Handles the custom min-max slider.
    /// <summary>
    /// Only MaxLimit has an initializer; the constructor sets both anyway.
    /// </summary>
    public float MinLimit, MaxLimit = 1f;
    public bool ShowEditRange, ShowDebugValues;

    public MinMaxAttribute(int min, int max)
    {
        this.MinLimit = min;
        this.MaxLimit = max;
    }

}
