using UnityEngine;

/// <summary>
/// Portrait and Landscape match the screen size as given; Any also matches it turned.
/// </summary>
public enum ViewportOrientation
{
    Portrait,
    Landscape,
    Any,
}

/// <summary>
/// One screen size in pixels and the camera area used on it: a pixel rect, or with isScale a
/// normalized viewport rect.
/// </summary>
[System.Serializable]
public class ViewportRule
{
    public ViewportOrientation orientation;
    public int width;
    public int height;
    public Rect offset;
    public bool isScale;
}
