/*
 * Marks the maximum distance on screen. A world point is placed that far along the negative x
 * axis, rotated by ROT45. Each frame that point is projected through the main camera's viewport
 * into the NGUI camera, and only the resulting height is kept. Both labels show the distance in
 * metres, and the object is hidden when no distance is recorded.
 */
using UnityEngine;

public sealed class TopDistanceLine : MonoBehaviour
{
    [SerializeField] private UILabel lblDistanceL;
    [SerializeField] private UILabel lblDistanceR;

    private Transform compTransform;
    private Camera cam2D;
    private Camera cam3D;
    private Vector3 target;

    private void Awake()
    {
        compTransform = transform;

        cam3D = Camera.main;
        cam2D = NGUITools.FindCameraForLayer(gameObject.layer);

        int distance = DataContext<GameData>.instance.GetDistanceMax();
        if (distance == 0)
        {
            NGUITools.SetActive(this.gameObject, false);
        }
        else
        {
            target = new Vector3(-distance, 0, 0);
            target = Constants.ROT45 * target;
        }

        lblDistanceL.text = lblDistanceR.text = string.Format("{0}m", DataContext<GameData>.instance.GetDistanceMax());
    }

    private void Update()
    {
        Vector3 screenPos = cam3D.WorldToViewportPoint(target);
        compTransform.position = cam2D.ViewportToWorldPoint(screenPos);

        // x and z are zeroed and y floored, so the line moves only vertically and in whole units.
        screenPos = compTransform.localPosition;
        screenPos.x = 0;
        screenPos.y = Mathf.FloorToInt(screenPos.y);
        screenPos.z = 0;

        compTransform.localPosition = screenPos;
    }
}
