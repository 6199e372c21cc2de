// Stand-in for DOTween's Tween and Tweener: a timed change played by the tween runner, with
// loops, ease, time-scale choice and completion callback.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.Unset;
        internal bool ignoreTimeScale;
        internal TweenCallback onComplete;
        internal Sequence parent;

        // A tween plays from its creation until it completes (then it is killed) or is killed.
        internal bool active = true;
        internal bool playing = true;
        internal bool complete;
        // Time played so far, across loops.
        internal float position;

        internal float TotalDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        /// <summary>
        /// Moves by one frame's time; sequenced tweens are moved by their sequence instead.
        /// </summary>
        internal void Advance(float deltaTime)
        {
            if (active && playing && parent == null)
            {
                Goto(position + deltaTime);
            }
        }

        /// <summary>
        /// Shows the state at a time of the whole play (loops included); reaching the end
        /// completes the tween, once.
        /// </summary>
        internal void Goto(float to)
        {
            float total = TotalDuration;
            bool done = to >= total;
            position = done ? total : Math.Max(0f, to);

            int loop;
            float inLoop;
            if (done)
            {
                loop = loops - 1;
                inLoop = duration;
            }
            else if (duration <= 0f)
            {
                loop = 0;
                inLoop = 0f;
            }
            else
            {
                loop = (int)(position / duration);
                inLoop = position - loop * duration;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                inLoop = duration - inLoop;
            }
            ApplyAt(inLoop);

            if (done && !complete)
            {
                complete = true;
                playing = false;
                if (parent == null)
                {
                    // Completed tweens are killed (a sequence may still rewind its own ones).
                    active = false;
                    DOTween.Remove(this);
                }
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        /// <summary>
        /// Shows the state at a time within one loop (0..duration).
        /// </summary>
        internal abstract void ApplyAt(float time);

        internal virtual void OnKill()
        {
        }
    }

    public abstract class Tweener : Tween
    {
        private bool started;

        internal override void ApplyAt(float time)
        {
            // The start value is read when the tween first plays, not when it is made.
            if (!started)
            {
                started = true;
                Begin();
            }
            bool atEnd = time >= duration;
            float fraction = atEnd ? 1f : Easing.Evaluate(ease, time / duration);
            Apply(fraction);
        }

        internal abstract void Begin();

        /// <summary>
        /// Sets the value at an eased fraction; 1 must give the end value exactly.
        /// </summary>
        internal abstract void Apply(float fraction);
    }
}
