// Stand-in for NGUI's UIRect: the base of widgets and panels. It knows its corners and can be
// anchored to another rect (stretched to the other's edges plus offsets in pixels).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    Transform mAnchorTarget;
    int mLeft;
    int mBottom;
    int mRight;
    int mTop;

    public abstract float alpha { get; set; }

    /// <summary>
    /// Corners in this object's space, in the order bottom-left, top-left, top-right, bottom-right.
    /// </summary>
    public abstract Vector3[] localCorners { get; }

    protected static Vector3[] Corners(float left, float bottom, float right, float top)
    {
        return new Vector3[]
        {
            new Vector3(left, bottom, 0f),
            new Vector3(left, top, 0f),
            new Vector3(right, top, 0f),
            new Vector3(right, bottom, 0f),
        };
    }

    public Vector3[] worldCorners
    {
        get
        {
            Vector3[] corners = localCorners;
            Transform t = transform;
            for (int i = 0; i < corners.Length; ++i)
            {
                corners[i] = t.TransformPoint(corners[i]);
            }
            return corners;
        }
    }

    public bool isAnchored
    {
        get { return mAnchorTarget != null; }
    }

    /// <summary>
    /// Stretches this rect over the target's rect, each edge moved by its offset (left and bottom
    /// negative to grow outward).
    /// </summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        mAnchorTarget = (go != null) ? go.transform : null;
        mLeft = left;
        mBottom = bottom;
        mRight = right;
        mTop = top;
        UpdateAnchors();
    }

    void UpdateAnchors()
    {
        if (mAnchorTarget == null)
        {
            return;
        }
        UIRect rect = mAnchorTarget.GetComponent<UIRect>();
        if (rect == null)
        {
            return;
        }
        Vector3[] corners = rect.worldCorners;
        Transform parent = transform.parent;
        Vector3 bl = (parent != null) ? parent.InverseTransformPoint(corners[0]) : corners[0];
        Vector3 tr = (parent != null) ? parent.InverseTransformPoint(corners[2]) : corners[2];
        OnAnchor(bl.x + mLeft, bl.y + mBottom, tr.x + mRight, tr.y + mTop);
    }

    /// <summary>
    /// Anchored edges in the parent's space. Rects without a size of their own ignore them.
    /// </summary>
    protected virtual void OnAnchor(float left, float bottom, float right, float top) { }

    /// <summary>
    /// Moves the rect by whole units, anchors included.
    /// </summary>
    internal void Move(int x, int y)
    {
        transform.localPosition += new Vector3(x, y, 0f);
        mLeft += x;
        mRight += x;
        mBottom += y;
        mTop += y;
    }
}
