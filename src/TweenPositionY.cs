/*
 * Tweens only the y coordinate of a transform, in local or world space, starting from its current
 * y. Begin obtains the tweener, sets from to the present value, and with a non-positive duration
 * samples the end at once and disables it. The setter keeps x and z as they are.
 */
using UnityEngine;

/// <summary>
/// Tween the object's position.
/// </summary>

[AddComponentMenu("NGUI/Tween/Tween Position Y (UNIT5)")]
public class TweenPositionY : TweenPositionProp
{
    public static TweenPositionY Begin(GameObject go, float duration, float pos)
    {
        TweenPositionY comp = Begin<TweenPositionY>(go, duration, 0);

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

    public static TweenPositionY Begin(GameObject go, float duration, float pos, bool worldSpace)
    {
        TweenPositionY comp = Begin<TweenPositionY>(go, duration, 0);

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
            return worldSpace ? cachedTransform.position.y : cachedTransform.localPosition.y;
        }
        set
        {
            if (mRect == null || !mRect.isAnchored || worldSpace)
            {
                if (worldSpace)
                {
                    cachedVector = cachedTransform.position;
                    cachedVector.y = value;
                    cachedTransform.position = cachedVector;
                }
                else
                {
                    cachedVector = cachedTransform.localPosition;
                    cachedVector.y = value;
                    cachedTransform.localPosition = cachedVector;
                }
            }
            else
            {
                // An anchored rect in local space is shifted by MoveRect by the difference between
                // target and current y, so target 30 from current 10 moves it by 20 instead of
                // writing localPosition directly.
                cachedVector = cachedTransform.localPosition;
                value -= cachedVector.y;
                NGUIMath.MoveRect(mRect, 0f, value);
            }
        }
    }
}
