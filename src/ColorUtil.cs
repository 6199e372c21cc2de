/*
 * Builds Unity colors from channel values on a 0–255 scale. Red, green and blue are divided by
 * 255, and alpha is passed through unchanged on the 0–1 scale.
 */
using UnityEngine;

public sealed class ColorUtil {
  public static Color GetColor (float _v) {
    return GetColor(_v, _v, _v, 1f);
  }
  public static Color GetColor (float _v, float _a) {
    return GetColor(_v, _v, _v, _a);
  }
  public static Color GetColor (float _r, float _g, float _b) {
    return GetColor(_r, _g, _b, 1f);
  }
  /// <summary>
  /// Example: GetColor(255, 128, 0) gives about (1, 0.502, 0, 1).
  /// </summary>
  public static Color GetColor (float _r, float _g, float _b, float _a) {
    return new Color(_r/255f, _g/255f, _b/255f, _a);
  }
}
