// Stand-in for NGUI's UIPanel: a group of widgets drawn at one depth with one alpha, and the clip
// region a scroll view moves its content through. The region is mClipRange (centre x, y and
// size z, w in the panel's space; a size of 0 means the whole screen) shifted by clipOffset.
// Serialized fields: mAlpha, mDepth, mClipRange (the base region), mClipOffset.
using UnityEngine;

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth = 0;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 0f, 0f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    /// <summary>
    /// Called whenever clipOffset changes, i.e. when a scroll view moves its content.
    /// </summary>
    public OnClippingMoved onClipMove;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset.x != value.x || mClipOffset.y != value.y)
            {
                mClipOffset = value;
                if (onClipMove != null)
                {
                    onClipMove(this);
                }
            }
        }
    }

    public Vector4 finalClipRegion
    {
        get
        {
            float w = mClipRange.z;
            float h = mClipRange.w;
            if (w <= 0f || h <= 0f)
            {
                w = Screen.width;
                h = Screen.height;
            }
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, w, h);
        }
    }

    public override Vector3[] localCorners
    {
        get
        {
            Vector4 r = finalClipRegion;
            return Corners(r.x - r.z * 0.5f, r.y - r.w * 0.5f, r.x + r.z * 0.5f, r.y + r.w * 0.5f);
        }
    }

    /// <summary>
    /// How far content spanning min..max (panel space) must move to sit properly in the clip
    /// region: content smaller than the region is moved inside it, larger content is moved until
    /// it covers the region.
    /// </summary>
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 r = finalClipRegion;
        float x = Constrain(min.x, max.x, r.x - r.z * 0.5f, r.x + r.z * 0.5f);
        float y = Constrain(min.y, max.y, r.y - r.w * 0.5f, r.y + r.w * 0.5f);
        return new Vector3(x, y, 0f);
    }

    static float Constrain(float min, float max, float areaMin, float areaMax)
    {
        if (max - min <= areaMax - areaMin)
        {
            if (min < areaMin) return areaMin - min;
            if (max > areaMax) return areaMax - max;
        }
        else
        {
            if (min > areaMin) return areaMin - min;
            if (max < areaMax) return areaMax - max;
        }
        return 0f;
    }
}
