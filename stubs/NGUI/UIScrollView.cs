// Stand-in for NGUI's UIScrollView: sits on a clipped UIPanel and moves its content. Moving the
// panel's transform one way and its clipOffset the other keeps the clip area fixed on screen while
// the content moves; the panel then reports the move (onClipMove), which UIWrapContent follows.
// Dragging is not simulated: the content moves by code (MoveRelative, UICenterOnChild).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
    }

    public Movement movement = Movement.Horizontal;
    public bool disableDragIfFits = false;
    public bool restrictWithinPanel = true;

    UIPanel mPanel;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
            }
            return mPanel;
        }
    }

    public bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal; }
    }

    public bool canMoveVertically
    {
        get { return movement == Movement.Vertical; }
    }

    /// <summary>
    /// The box around the active widgets under the scroll view, in the panel's space.
    /// </summary>
    public Bounds bounds
    {
        get
        {
            Transform root = transform;
            UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
            bool any = false;
            Vector3 min = Vector3.zero;
            Vector3 max = Vector3.zero;
            for (int i = 0; i < widgets.Length; ++i)
            {
                if (!widgets[i].gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector3[] corners = widgets[i].worldCorners;
                for (int j = 0; j < corners.Length; ++j)
                {
                    Vector3 p = root.InverseTransformPoint(corners[j]);
                    if (!any)
                    {
                        min = p;
                        max = p;
                        any = true;
                    }
                    else
                    {
                        min = Vector3.Min(min, p);
                        max = Vector3.Max(max, p);
                    }
                }
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    /// <summary>
    /// Moves the content by relative (in the panel's parent space) without moving the clip area.
    /// </summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null)
        {
            Vector2 offset = p.clipOffset;
            offset.x -= relative.x;
            offset.y -= relative.y;
            p.clipOffset = offset;
        }
    }

    /// <summary>
    /// Stops a running spring-back. Moves here happen at once, so none is ever running.
    /// </summary>
    public void DisableSpring()
    {
    }
}
