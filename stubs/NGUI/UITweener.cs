// Stand-in for NGUI's UITweener: the base of tweens. While enabled, each Update moves the factor
// from 0 to 1 over duration (after delay), in unscaled time, and hands it to OnUpdate. At the end
// (or at 0 when played in reverse) it stops, disables the component and runs onFinished.
// Serialized fields: delay, duration, onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float delay = 0f;
    public float duration = 1f;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted = false;
    float mDelayLeft = 0f;
    float mAmountPerDelta = 1000f;
    float mFactor = 0f;

    /// <summary>
    /// Change of factor per second, negative while playing in reverse.
    /// </summary>
    public float amountPerDelta
    {
        get
        {
            float amount = (duration > 0f) ? 1f / duration : 1000f;
            if (mAmountPerDelta != amount)
            {
                mAmountPerDelta = (mAmountPerDelta < 0f) ? -amount : amount;
            }
            return mAmountPerDelta;
        }
    }

    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    protected void Update()
    {
        float delta = Time.unscaledDeltaTime;

        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f)
            {
                return;
            }
            // The part of this frame past the delay counts.
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }

        float step = amountPerDelta;
        mFactor += step * delta;

        bool finished = duration <= 0f || (mFactor >= 1f && step > 0f) || (mFactor <= 0f && step < 0f);

        if (finished)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    /// <summary>
    /// Applies the factor through OnUpdate.
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>
    /// Sets the direction and enables the tween; the factor goes on from where it is.
    /// </summary>
    void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward)
        {
            mAmountPerDelta = -mAmountPerDelta;
        }
        enabled = true;
    }

    /// <summary>
    /// Back to the start of the current direction (0 forward, 1 in reverse), with the delay to
    /// wait again.
    /// </summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = (amountPerDelta < 0f) ? 1f : 0f;
        Sample(mFactor, false);
    }

    public virtual void SetStartToCurrentValue() { }

    public virtual void SetEndToCurrentValue() { }

    /// <summary>
    /// Subclasses apply the factor (0..1) to what they tween.
    /// </summary>
    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>
    /// Gets or adds the tween on go and starts it forward from factor 0.
    /// </summary>
    public static T Begin<T>(GameObject go, float duration, float delay) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.duration = duration;
        comp.delay = delay;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.enabled = true;
        return comp;
    }
}
