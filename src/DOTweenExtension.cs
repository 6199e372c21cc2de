/*
 * Adds DOTween tweeners for an NGUI widget's color and alpha and a progress bar's value, each
 * reading and writing the property through getter and setter lambdas.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

using UnityEngine;

public static class DOTweenExtension
{
    public static Tweener DOColor(this UIWidget target, Color endValue, float duration)
    {
        // SetTarget ties the tween to the component, so DOTween calls that act by target, such as
        // killing every tween of a target, also reach it.
        return DOTween.To(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);
    }

    public static Tweener DOFade(this UIWidget target, float endValue, float duration)
    {
        return DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration).SetTarget(target);
    }

    public static Tweener DOProgress(this UIProgressBar target, float endValue, float duration)
    {
        return DOTween.To(() => target.value, x => target.value = x, endValue, duration).SetTarget(target);
    }
}
