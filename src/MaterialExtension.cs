/*
 * Edits the alpha or the grey level of a material's main color by reading the color, changing
 * channels and writing it back.
 */
using UnityEngine;

public static class MaterialExtension
{
    public static void SetAlpha(this Material material, float alpha)
    {
        // The exact float comparison skips the write only when alpha already matches.
        if (material.color.a == alpha)
        {
            return;
        }
        var color = material.color;
        color.a = alpha;
        material.color = color;
    }

    public static void SetBrightness(this Material material, float rate)
    {
        var color = material.color;
        // rate replaces r, g and b outright, giving a grey: 0.5 yields (0.5,0.5,0.5) with the old
        // alpha kept.
        color.r = rate;
        color.g = rate;
        color.b = rate;
        material.color = color;
    }
}
