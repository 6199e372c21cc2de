using DG.Tweening;
using UnityEngine;
using Xunit;

// Tweens through the game's DOTweenUtil and DOTweenExtension, played by the player loop.
public class DOTweenTests
{
    [Fact]
    public void DelayedCallFiresOnceAfterItsDelayInRealTime()
    {
        // The death flow and continue delays keep real time while the tutorial slows the game.
        Time.timeScale = 0.3f;
        try
        {
            int calls = 0;
            DOTweenUtil.DelayedCall(0.5f, () => calls++);
            Frames.Run(27);
            Assert.Equal(0, calls);
            Frames.Run(6);
            Assert.Equal(1, calls);
            Frames.Run(60);
            Assert.Equal(1, calls);
        }
        finally
        {
            Time.timeScale = 1f;
        }
    }

    [Fact]
    public void DOTimeScaleMovesTimeScaleToItsTargetAndKillLeavesItWhereItWas()
    {
        Time.timeScale = 1f;
        try
        {
            Tweener slow = DOTweenUtil.DOTimeScale(0.3f, 0.2f);
            Frames.Run(3);
            Assert.InRange(Time.timeScale, 0.31f, 0.99f);
            Frames.Run(60);
            Assert.Equal(0.3f, Time.timeScale);
            Assert.False(slow.IsPlaying());

            // SceneGame kills a running time-scale tween before setting the scale itself.
            Tweener back = DOTweenUtil.DOTimeScale(1f, 0.4f);
            Frames.Run(3);
            back.Kill();
            float left = Time.timeScale;
            Frames.Run(60);
            Assert.InRange(left, 0.31f, 0.99f);
            Assert.Equal(left, Time.timeScale);
        }
        finally
        {
            Time.timeScale = 1f;
        }
    }

    [Fact]
    public void DOFadeOnWidgetEndsOnItsAlphaAndCompletesOnce()
    {
        UIWidget widget = new GameObject("fade").AddComponent<UIWidget>();
        int completed = 0;
        widget.DOFade(0.25f, 0.5f).OnComplete(() => completed++);

        Frames.Run(15);
        Assert.InRange(widget.alpha, 0.26f, 0.99f);
        Frames.Run(30);
        Assert.Equal(0.25f, widget.alpha);
        Assert.Equal(1, completed);
    }
}
