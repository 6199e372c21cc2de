/*
 * Builds a resized copy of a texture by bilinear sampling, and moves every renderer under a
 * GameObject onto one cloned material with a grayscale shader.
 */
using UnityEngine;

public sealed class TextureUtil
{
    public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        var result = new Texture2D(targetWidth, targetHeight, source.format, true);
        Color[] rpixels = result.GetPixels(0);
        float incX = (1.0f / targetWidth);
        float incY = (1.0f / targetHeight);
        for(int px=0; px<rpixels.Length; px++)
        {
            // Index px maps to column px % width and row px / width, scaled to 0..1; with width 4,
            // px 6 samples (0.5, 0.25).
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * Mathf.Floor(px / targetWidth));
        }
        result.SetPixels(rpixels, 0);
        // Apply uploads the pixels set above; without it the GPU copy keeps its old contents.
        result.Apply();
        return result;
    }

    public static Material ChangeColorIntoGray(GameObject _target)
    {
        var targetList = _target.GetComponentsInChildren<Renderer>();
        // A GameObject with no renderers returns null and changes nothing.
        if (targetList.Length == 0)
        {
            return null;
        }
        // Only the first renderer's material is cloned; every renderer then shares that clone in
        // place of its own material.
        var cloneMaterial = new Material(targetList[0].sharedMaterial);
        cloneMaterial.name = string.Format("{0}_Clone", cloneMaterial.name);
        cloneMaterial.shader = Shader.Find("QUALETRO/MobileGrayscaleVert");

        for (int idx = 0; idx < targetList.Length; ++idx)
        {
            targetList[idx].sharedMaterial = cloneMaterial;
        }

        return cloneMaterial;
    }
}
