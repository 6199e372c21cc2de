/*
 * Closes itself after waitDuration seconds, or earlier on a tap once waitDurationMin has passed.
 */
using UnityEngine;
using System.Collections;

public sealed class PanelFeedbackBuy : PanelBase
{
    float elapsed;
    [SerializeField]
    float waitDuration = 2;
    [SerializeField]
    float waitDurationMin = 0.7f;
    
    protected override void OnStart()
    {
        base.OnStart(() => {
            CatchFallThroughTouchEvent(OnClick_Screen);
        });

        StartWaitDuration();
    }

    void StartWaitDuration()
    {
        // Reset so the tap check in OnClick_Screen measures from this start.
        elapsed = 0;
        // Started by name so that OnClick_Screen can stop it by the same name.
        StartCoroutine("DoWaitDuration");
    }

    IEnumerator DoWaitDuration()
    {
        while (true) {
            yield return CoroutineUtil.waitForMilliseconds100;

            // Each tick adds 0.1; with waitDuration 2 the loop ends after about 20 ticks.
            elapsed += 0.1f;
            if (elapsed >= waitDuration)
                break;
        }

        Close();
    }

    void Close()
    {
        navigationController.PopPanel();
    }

    public override void GoBack()
    {
        Close();
    }

    void OnClick_Screen()
    {
        // With waitDurationMin 0.7, taps in roughly the first 7 ticks are ignored.
        if (elapsed < waitDurationMin)
            return;

        StopCoroutine("DoWaitDuration");
        Close();
    }
}
