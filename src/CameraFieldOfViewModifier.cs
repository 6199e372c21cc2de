/*
 * Widens the attached camera's field of view on Awake when screen height exceeds 1.778 times its
 * width; a ratio of 2.16 gives 32.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraFieldOfViewModifier : MonoBehaviour
{
    void Awake()
    {
        float ratio = Screen.height / (1.0f * Screen.width);
        if (ratio > 1.778f)
            GetComponent<Camera>().fieldOfView = 25.1f + (6.9f * (ratio - 1.778f) / 0.382f);
    }
}
