// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget or panel on its object from
// `from` to `to`. The src tweens derive from UITweener themselves; this is the stock one a prefab
// can use for a fade (the loading cover's mask).
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (mRect == null) mRect = GetComponent<UIRect>();
        if (mRect != null) mRect.alpha = Mathf.Lerp(from, to, factor);
    }
}
