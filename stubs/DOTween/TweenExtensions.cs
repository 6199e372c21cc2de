// Stand-in for DOTween's tween settings and control extensions (SetEase, SetLoops, SetTarget,
// SetUpdate, OnComplete, Insert, Play, Pause, Kill, IsPlaying).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Nothing here looks tweens up by target, so it is not kept.
        /// </summary>
        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>
        /// -1 loops for ever; Yoyo plays every other loop backwards.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
            t.loopType = loopType;
            return t;
        }

        /// <summary>
        /// An independent update runs the tween in real time, whatever Time.timeScale is.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.ignoreTimeScale = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>
        /// Places a tween on the sequence's timeline at a time; the sequence plays it from then
        /// on.
        /// </summary>
        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Insert(atPosition, t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active && !t.complete)
            {
                t.playing = true;
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        /// <summary>
        /// Stops the tween where it is; a killed tween never plays again.
        /// </summary>
        public static void Kill(this Tween t)
        {
            if (!t.active)
            {
                return;
            }
            t.active = false;
            t.playing = false;
            DOTween.Remove(t);
            t.OnKill();
        }

        public static bool IsPlaying(this Tween t)
        {
            return t.active && t.playing;
        }
    }
}
