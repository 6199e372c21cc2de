// Stand-in for NGUI's UIWidget: a drawn rectangle with depth, colour (alpha is the colour's alpha)
// and size, centred on its transform. Nothing is drawn here, so it never gets a draw call.
// Serialized fields, for prefab data: mDepth, mColor, mWidth, mHeight.
using UnityEngine;

public class UIWidget : UIRect
{
    [SerializeField] protected int mDepth = 0;
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;

    public int depth
    {
        set { mDepth = value; }
    }

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    /// <summary>
    /// Sizes are whole units of at least 2, as a widget smaller than that cannot be drawn.
    /// </summary>
    public int width
    {
        set { mWidth = Mathf.Max(2, value); }
    }

    public int height
    {
        set { mHeight = Mathf.Max(2, value); }
    }

    /// <summary>
    /// The draw call that renders this widget; none exists without a renderer.
    /// </summary>
    public UIDrawCall drawCall { get; }

    public override Vector3[] localCorners
    {
        get
        {
            float x = mWidth * 0.5f;
            float y = mHeight * 0.5f;
            return Corners(-x, -y, x, y);
        }
    }

    protected override void OnAnchor(float left, float bottom, float right, float top)
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3((left + right) * 0.5f, (bottom + top) * 0.5f, pos.z);
        width = Mathf.RoundToInt(right - left);
        height = Mathf.RoundToInt(top - bottom);
    }
}
