using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tween the number shown by the label.
/// </summary>

[RequireComponent(typeof(UILabel))]
[AddComponentMenu("NGUI/Tween/Tween Label Counter (UNIT5)")]
public class TweenLabelCounter : UITweener
{
    public int from = 0;
    public int to = 0;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    private UILabel uiLabel = null;


    /// <summary>
    /// Tween the value.
    /// </summary>
    public static TweenLabelCounter Begin (GameObject go, float duration, int to)
    {
        // from is the number currently shown, so a new Begin continues from there. A duration of
        // zero or less jumps to the target.
        TweenLabelCounter comp = Begin<TweenLabelCounter>(go, duration, 0);
        // A counter added here has no label set yet: it takes the one it requires.
        if (comp.uiLabel == null)
            comp.uiLabel = go.GetComponent<UILabel>();

        comp.from = comp.currentCount;
        comp.to = to;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }

        return comp;
    }

    public int currentCount { get; protected set; }

    protected override void OnUpdate (float factor, bool isFinished)
    {
        int prevCount = currentCount;
		// Rounds up, e.g. from 0 to 10 at factor 0.05 shows 1.
		currentCount = Mathf.CeilToInt(from + (to - from) * factor);
        uiLabel.text = currentCount.ToString();

        // onChange fires only when the shown number changes.
        if (prevCount != currentCount)
        {
            EventDelegate.Execute(onChange);
        }
	}

    /// <summary>
    /// Advances by amount steps of amountPerDelta. Has no effect once the tween has finished.
    /// </summary>
    public void IncrCount(int amount)
    {
        if (tweenFactor < 1f)
        {
            tweenFactor += amountPerDelta * (amount * 1f);
        }
    }
}
