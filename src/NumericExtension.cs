/*
 * Inclusive range and closeness checks: 5.Between(1,5) is true, and 2f.Tolerance(2.5f, 0.5f) holds
 * because the difference equals the tolerance.
 */
using UnityEngine;

public static class  NumericExtension
{
    public static bool Between(this int n, int min, int max)
    {
        return n >= min && n <= max;
    }

    public static bool Between(this float n, float min, float max)
    {
        return n >= min && n <= max;
    }

    // tolerance inclusive
    public static bool Tolerance(this float n, float other, float tolerance)
    {
        return Mathf.Abs(n - other) <= tolerance;
    }
}
