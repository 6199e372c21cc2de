/*
 * Serialized singleton asset holding the viewport rules that CameraViewport checks in order.
 */
using UnityEngine;

public class ViewportConfig : SingletonSO<ViewportConfig>
{
    public ViewportRule[] rules;
}
