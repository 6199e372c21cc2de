/*
 * Darken and Lighten shift r, g and b by the same amount, clamp each channel to 0 or 1 and keep
 * alpha; for example Darken with the default 0.2 turns (0.1, 0.5, 0.9) into (0, 0.3, 0.7).
 */
using UnityEngine;

public static class ColorExtension
{
    public static Color Darken(this Color color, float rate = 0.2f)
    {
        return new Color(Mathf.Max(0f, color.r - rate), Mathf.Max(0f, color.g - rate), Mathf.Max(0f, color.b - rate), color.a);
    }

    public static Color Lighten(this Color color, float rate = 0.2f)
    {
        return new Color(Mathf.Min(1f, color.r + rate), Mathf.Min(1f, color.g + rate), Mathf.Min(1f, color.b + rate), color.a);
    }
}
