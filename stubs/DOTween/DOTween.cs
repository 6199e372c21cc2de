// Stand-in for DOTween's DOTween and DOVirtual: makes tweens and sequences, keeps the playing
// ones and moves them each frame from a hidden MonoBehaviour that survives scene loads.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static TweenRunner runner;

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration,
                c => c.getter(),
                (c, f) => TweenMath.Lerp(c.startValue, c.endValue, f));
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration,
                c => c.getter(),
                (c, f) => TweenMath.Lerp(c.startValue, c.endValue, f));
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Add(s);
            return s;
        }

        internal static void Add(Tween t)
        {
            // A runner that is gone went with the world its tweens belonged to; start afresh.
            if (runner == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        /// <summary>
        /// One frame: every playing tween moves by the scaled time, or the unscaled time when it
        /// ignores Time.timeScale. Tweens made during the frame start moving on the next one.
        /// </summary>
        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            Tween[] now = tweens.ToArray();
            foreach (Tween t in now)
            {
                t.Advance(t.ignoreTimeScale ? unscaledDeltaTime : deltaTime);
            }
        }
    }

    public static class DOVirtual
    {
        /// <summary>
        /// Tweens a value that exists only in the callback, which gets every new value.
        /// </summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            return new TweenerCore<float, float, FloatOptions>(
                () => value,
                x =>
                {
                    value = x;
                    onVirtualUpdate(x);
                },
                to, duration,
                c => from,
                (c, f) => TweenMath.Lerp(c.startValue, c.endValue, f));
        }

        /// <summary>
        /// Calls back once after the delay, in real time, whatever Time.timeScale is.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            Sequence s = DOTween.Sequence();
            s.duration = Math.Max(0f, delay);
            s.onComplete = callback;
            s.ignoreTimeScale = true;
            return s;
        }
    }

    internal sealed class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }

    internal static class TweenMath
    {
        // At 1 the end value itself, so tweens land on it exactly.
        internal static float Lerp(float a, float b, float f)
        {
            return f >= 1f ? b : a + (b - a) * f;
        }

        internal static Color Lerp(Color a, Color b, float f)
        {
            if (f >= 1f)
            {
                return b;
            }
            return new Color(Lerp(a.r, b.r, f), Lerp(a.g, b.g, f), Lerp(a.b, b.b, f), Lerp(a.a, b.a, f));
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float f)
        {
            if (f >= 1f)
            {
                return b;
            }
            return new Vector3(Lerp(a.x, b.x, f), Lerp(a.y, b.y, f), Lerp(a.z, b.z, f));
        }
    }
}
