/*
 * Tweens only the x coordinate of a transform, in local or world space, starting from its current
 * x. Begin obtains the tweener, sets from to the present value, and with a non-positive duration
 * samples the end at once and disables it. The setter keeps y and z as they are.
 */
using UnityEngine;

/// <summary>
/// Tween the object's position.
/// </summary>

[AddComponentMenu("NGUI/Tween/Tween Position X (UNIT5)")]
public class TweenPositionX : TweenPositionProp
{
    public static TweenPositionX Begin(GameObject go, float duration, float pos)
    {
        TweenPositionX comp = Begin<TweenPositionX>(go, duration, 0);

        // Forced to local space, since a component obtained again could keep worldSpace from an
        // earlier call.
        comp.worldSpace = false;
        comp.from = comp.value;
        comp.to = pos;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }

        return comp;
    }

    public static TweenPositionX Begin(GameObject go, float duration, float pos, bool worldSpace)
    {
        TweenPositionX comp = Begin<TweenPositionX>(go, duration, 0);

        comp.worldSpace = worldSpace;
        comp.from = comp.value;
        comp.to = pos;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }

        return comp;
    }

    public override float value
    {
        get
        {
            return worldSpace ? cachedTransform.position.x : cachedTransform.localPosition.x;
        }
        set
        {
            if (mRect == null || !mRect.isAnchored || worldSpace)
            {
                if (worldSpace)
                {
                    cachedVector = cachedTransform.position;
                    cachedVector.x = value;
                    cachedTransform.position = cachedVector;
                }
                else
                {
                    cachedVector = cachedTransform.localPosition;
                    cachedVector.x = value;
                    cachedTransform.localPosition = cachedVector;
                }
            }
            else
            {
                // An anchored rect in local space is shifted by MoveRect by the difference between
                // target and current x, so target 30 from current 10 moves it by 20 instead of
                // writing localPosition directly.
                cachedVector = cachedTransform.localPosition;
                value -= cachedVector.x;
                NGUIMath.MoveRect(mRect, value, 0f);
            }
        }
    }
}
