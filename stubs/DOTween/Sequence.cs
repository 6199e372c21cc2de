// Stand-in for DOTween's Sequence: tweens placed on one timeline and played, looped, paused and
// killed together.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> children = new List<Tween>();
        private readonly List<float> starts = new List<float>();
        // Local time last shown for each child; below 0 while the timeline has not reached it.
        private readonly List<float> shown = new List<float>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void Insert(float atPosition, Tween t)
        {
            if (t == null || !t.active || t.parent != null)
            {
                return;
            }
            DOTween.Remove(t);
            t.parent = this;
            t.playing = false;
            children.Add(t);
            starts.Add(atPosition);
            shown.Add(-1f);
            duration = Math.Max(duration, atPosition + t.TotalDuration);
        }

        internal override void ApplyAt(float time)
        {
            // Children are shown in the order they were inserted, so a later one on the same
            // property wins.
            for (int i = 0; i < children.Count; i++)
            {
                float local = time - starts[i];
                if (!children[i].active || (local < 0f && shown[i] < 0f))
                {
                    continue;
                }
                float clamped = Math.Min(Math.Max(local, 0f), children[i].TotalDuration);
                if (clamped != shown[i])
                {
                    shown[i] = clamped;
                    children[i].Goto(clamped);
                }
            }
        }

        internal override void OnKill()
        {
            foreach (Tween t in children)
            {
                t.active = false;
            }
        }
    }
}
