// Stand-in for DOTween's shortcut extensions on Unity objects: one-axis local moves, local
// rotation and the camera position shake.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Makes the tweens behind the Transform and Camera shortcuts: a one-axis local move that
    /// rewrites only that axis of the current position each frame, a local rotation lerped in euler
    /// angles, and a camera shake that runs along straight lines through offsets picked in advance
    /// and ends at its start. RotateMode holds only FastBeyond360 in this stub, unlike DOTween,
    /// which defines several modes.
    /// </summary>
    public enum RotateMode
    {
        // Through every degree between the start and end angles, so 360 more is one more spin.
        FastBeyond360
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return LocalMoveAxis(target, 0, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return LocalMoveAxis(target, 1, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            return LocalMoveAxis(target, 2, endValue, duration);
        }

        /// <summary>
        /// The mode argument is not read in this stub; the euler angles are always lerped from
        /// start to end, which is how DOTween's FastBeyond360 turns.
        /// </summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(
                () => target.localRotation,
                x => target.localRotation = x,
                endValue, duration,
                c => c.getter().eulerAngles,
                (c, f) => Quaternion.Euler(TweenMath.Lerp(c.startValue, c.endValue, f)));
        }

        /// <summary>
        /// Shakes the camera around its local position: vibrato shakes a second, each about
        /// strength away, turning by up to randomness degrees from the way back, shrinking to 0
        /// when fadeOut; it ends where it started.
        /// </summary>
        public static Tweener DOShakePosition(this Camera target, float duration, float strength, int vibrato, float randomness = 90f, bool fadeOut = true)
        {
            Transform tr = target.transform;
            int count = Math.Max(2, (int)Math.Round(vibrato * duration));
            Vector3[] offsets = new Vector3[count];
            Vector3 dir = RandomDirection();
            for (int i = 0; i < count - 1; i++)
            {
                float size = fadeOut ? strength * (count - 1 - i) / (count - 1) : strength;
                offsets[i] = dir * size;
                dir = TurnAway(dir, randomness);
            }
            offsets[count - 1] = Vector3.zero;

            TweenerCore<Vector3, Vector3, ShakeOptions> t = new TweenerCore<Vector3, Vector3, ShakeOptions>(
                () => tr.localPosition,
                x => tr.localPosition = x,
                Vector3.zero, duration,
                c => c.getter(),
                (c, f) =>
                {
                    if (f >= 1f)
                    {
                        return c.startValue;
                    }
                    // Straight lines from one shake point to the next.
                    float p = f * c.plugOptions.offsets.Length;
                    int i = Math.Min((int)p, c.plugOptions.offsets.Length - 1);
                    Vector3 from = i == 0 ? Vector3.zero : c.plugOptions.offsets[i - 1];
                    return c.startValue + TweenMath.Lerp(from, c.plugOptions.offsets[i], p - i);
                });
            t.plugOptions.offsets = offsets;
            t.ease = Ease.Linear;
            return t;
        }

        private static TweenerCore<Vector3, Vector3, VectorOptions> LocalMoveAxis(Transform target, int axis, float endValue, float duration)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> t = new TweenerCore<Vector3, Vector3, VectorOptions>(
                () => target.localPosition,
                x => target.localPosition = x,
                new Vector3(endValue, endValue, endValue), duration,
                c => c.getter(),
                (c, f) =>
                {
                    // Only the one axis moves; the others keep what other tweens give them.
                    Vector3 v = c.getter();
                    float value = TweenMath.Lerp(Axis(c.startValue, c.plugOptions.axis), Axis(c.endValue, c.plugOptions.axis), f);
                    if (c.plugOptions.axis == 0)
                    {
                        v.x = value;
                    }
                    else if (c.plugOptions.axis == 1)
                    {
                        v.y = value;
                    }
                    else
                    {
                        v.z = value;
                    }
                    return v;
                });
            t.plugOptions.axis = axis;
            return t;
        }

        private static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : (axis == 1 ? v.y : v.z);
        }

        private static Vector3 RandomDirection()
        {
            float yaw = UnityEngine.Random.Range(0f, MathF.PI * 2f);
            float y = UnityEngine.Random.Range(-1f, 1f);
            float r = MathF.Sqrt(1f - y * y);
            return new Vector3(r * MathF.Cos(yaw), y, r * MathF.Sin(yaw));
        }

        // The way back from dir, turned by a random angle of up to randomness degrees.
        private static Vector3 TurnAway(Vector3 dir, float randomness)
        {
            Vector3 back = -dir;
            Vector3 side = RandomDirection();
            side = side - back * Vector3.Dot(side, back);
            if (side.magnitude < 1e-4f)
            {
                return back;
            }
            side = side.normalized;
            float angle = UnityEngine.Random.Range(0f, randomness) * MathF.PI / 180f;
            return back * MathF.Cos(angle) + side * MathF.Sin(angle);
        }
    }
}
