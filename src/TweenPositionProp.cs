/*
 * Base tweener for one float property: OnUpdate blends from and to by the tween factor and writes
 * the result to value, which subclasses override to map onto a position axis.
 */
using UnityEngine;

/// <summary>
/// Tween the object's position.
/// </summary>

public class TweenPositionProp : UITweener
{
    public float from;
    public float to;

    [HideInInspector]
    public bool worldSpace = false;

    protected Transform mTrans;
    protected UIRect mRect;
    protected Vector3 cachedVector;


    [ContextMenu("Set 'From' to current value")]
    public override void SetStartToCurrentValue () { from = value; }
    [ContextMenu("Set 'To' to current value")]
    public override void SetEndToCurrentValue () { to = value; }
    [ContextMenu("Assume value of 'From'")]
    void SetCurrentValueToStart () { value = from; }
    [ContextMenu("Assume value of 'To'")]
    void SetCurrentValueToEnd () { value = to; }

    public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
    public virtual float value { get; set; }

    void Awake () { mRect = GetComponent<UIRect>(); }

    protected override void OnUpdate (float factor, bool isFinished)
    {
        // Linear blend: factor 0.25 with from 0 and to 100 gives 25.
        value = from * (1f - factor) + to * factor;
    }
}
