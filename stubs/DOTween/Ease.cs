// Stand-in for DOTween's Ease: the easing curves the game names, plus the default one.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        OutQuad
    }

    internal static class Easing
    {
        // Tweens that set no ease start fast and slow down.
        internal const Ease Default = Ease.OutQuad;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease == Ease.Unset ? Default : ease)
            {
                case Ease.InSine:
                    return 1f - MathF.Cos(t * MathF.PI * 0.5f);
                case Ease.OutSine:
                    return MathF.Sin(t * MathF.PI * 0.5f);
                case Ease.OutQuad:
                    return t * (2f - t);
                default:
                    return t;
            }
        }
    }
}
