using DG.Tweening;

using UnityEngine;

public sealed class DOTweenUtil
{
    /// <summary>
    /// Tweens the global Time.timeScale from its current value, which also changes the speed of any
    /// tween that follows scaled time. This one runs in real time, so it reaches even zero.
    /// </summary>
    public static Tweener DOTimeScale(float timeScale, float duration)
    {
        TweenCallback<float> sb = delegate (float v)
            {
                Time.timeScale = v;
            };

        return DOVirtual.Float(Time.timeScale, timeScale, duration, sb).SetUpdate(true);
    }

    public static Tween DelayedCall(float delay, TweenCallback func)
    {
        return DOVirtual.DelayedCall(delay, func);
    }
}
