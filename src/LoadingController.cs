/*
 * Plays a mask tween to open or close a loading cover. When the tween finishes, state moves from
 * Opening to Opened or from Closing to Closed, and the caller's callback is run once. Init picks
 * the transition. The Opened and Closed states snap the tween to its end and finish at once.
 */
using System;
using UnityEngine;

public class LoadingController : LoadingControllerBase
{
    [SerializeField]
    UITweener animMask;

    [SerializeField]
    UIWidget widLoading;

    Action callback = null;

    private void Awake()
    {
        animMask.enabled = false;
        // OnFinished is the tween's completion handler, so the animated states advance only when
        // the tween ends.
        EventDelegate.Add(animMask.onFinished, OnFinished);
    }

    public override void Init(LoadingState state = LoadingState.Closed, Action callback = null)
    {
        this.state = state;
        this.callback = callback;

        switch(state)
        {
            case LoadingState.Opening:
                animMask.ResetToBeginning();
                animMask.tweenFactor = 0.0f;
                animMask.enabled = true;
                animMask.PlayForward();
                break;
            case LoadingState.Opened:
                animMask.enabled = false;
                animMask.Sample(1.0f, false);
                // The snapped states finish immediately; OnFinished leaves their state as is and
                // only runs the callback.
                OnFinished();
                break;

            case LoadingState.Closing:
                animMask.tweenFactor = 1f;
                animMask.enabled = true;
                animMask.PlayReverse();
                break;

            case LoadingState.Closed:
                animMask.enabled = false;
                animMask.Sample(0.0f, false);
                OnFinished();
                break;
        }
    }

    private void OnFinished()
    {
        switch (state)
        {
            case LoadingState.Opening:
                state = LoadingState.Opened;
                break;

            case LoadingState.Closing:
                state = LoadingState.Closed;
                break;
        }

        // The callback is cleared before it runs, so it fires once, and a callback that calls Init
        // again keeps the new callback it sets.
        Action funcCallback = this.callback;
        this.callback = null;
        if (funcCallback != null)
            funcCallback();
    }
}
