// Stand-in for Unity's legacy Animation: clips that carry only a name, a length, a wrap mode and
// their AnimationEvents (no curves), states played and cross-faded by name with a speed, and the
// events sent as messages (SendMessage) when play passes their time. Time moves in the player loop
// (PlayerLoop.afterUpdate, scaled time) while the component is enabled on an active object.
// On a prefab: { "type": "Animation", "clip": {"res": "Anim/Countdown"},
//   "animations": [ {"res": "Anim/Countdown"}, ... ], "playAutomatically": false }
// where each clip is an asset file (see AnimationClip). The default clip is one of the states too.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
    }

    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    // A clip is an asset file of its own, referred to as {"res": "path"}:
    // { "type": "AnimationClip", "name": "Run", "length": 0.5, "wrapMode": "Loop",
    //   "events": [ { "time": 0.5, "functionName": "OnEnd" } ] }
    public sealed class AnimationClip : Object
    {
        [SerializeField] float m_Length;
        [SerializeField] WrapMode m_WrapMode;
        [SerializeField] List<AnimationEvent> m_Events = new List<AnimationEvent>();
        [SerializeField] bool m_Legacy = true;

        // Read-only in Unity; the private setter is for the data.
        public float length
        {
            get { return m_Length; }
            private set { m_Length = value; }
        }

        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            private set { m_WrapMode = value; }
        }

        public bool legacy
        {
            set { m_Legacy = value; }
        }

        // Setting null clears them.
        public AnimationEvent[] events
        {
            set { m_Events = value == null ? new List<AnimationEvent>() : new List<AnimationEvent>(value); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            eventList.Add(evt);
        }

        internal List<AnimationEvent> eventList
        {
            get { return m_Events ?? (m_Events = new List<AnimationEvent>()); }
        }
    }

    public sealed class AnimationState
    {
        internal AnimationClip stateClip;
        internal string stateName;
        internal bool playing;
        // Events at the very start fire on the first step after Play from time 0.
        internal bool fromStart;
        float stateTime;
        float stateSpeed = 1f;

        public string name
        {
            get { return stateName; }
        }

        public AnimationClip clip
        {
            get { return stateClip; }
        }

        public float length
        {
            get { return stateClip == null ? 0f : stateClip.length; }
        }

        public float time
        {
            get { return stateTime; }
            set { stateTime = value; }
        }

        public float speed
        {
            get { return stateSpeed; }
            set { stateSpeed = value; }
        }

        internal WrapMode effectiveWrap
        {
            get { return stateClip == null || stateClip.wrapMode == WrapMode.Default ? WrapMode.Once : stateClip.wrapMode; }
        }

        internal void Stop()
        {
            playing = false;
            stateTime = 0f;
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        [SerializeField] AnimationClip m_Animation;
        [SerializeField] List<AnimationClip> animations = new List<AnimationClip>();
        [SerializeField] bool m_PlayAutomatically = true;

        static bool hooked;
        static readonly List<Animation> running = new List<Animation>();

        [NonSerialized] List<AnimationState> states;

        // The default clip.
        public AnimationClip clip
        {
            get { return m_Animation; }
            set { m_Animation = value; }
        }

        public bool playAutomatically
        {
            set { m_PlayAutomatically = value; }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in States())
                {
                    if (s.playing)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // The state of that name, or null.
        public AnimationState this[string name]
        {
            get { return Find(name); }
        }

        public IEnumerator GetEnumerator()
        {
            return States().ToArray().GetEnumerator();
        }

        void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = Find(newName);
            if (s == null)
            {
                s = new AnimationState();
                s.stateName = newName;
                States().Add(s);
            }
            s.stateClip = clip;
        }

        /* Play */

        public bool Play()
        {
            return m_Animation != null && Play(m_Animation.name);
        }

        // Plays the state and stops the others. A state that is playing goes on from where it is;
        // a stopped one starts from its time (0 unless set).
        public bool Play(string animation)
        {
            AnimationState s = Find(animation);
            if (s == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState other in States())
            {
                if (other != s && other.playing)
                {
                    other.Stop();
                }
            }
            if (!s.playing)
            {
                s.playing = true;
                s.fromStart = s.time == 0f;
            }
            Watch();
            return true;
        }

        // No blending here: a cross-fade plays the state as Play does.
        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState s in States())
            {
                s.Stop();
            }
        }

        public void Stop(string name)
        {
            AnimationState s = Find(name);
            if (s != null)
            {
                s.Stop();
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = Find(name);
            return s != null && s.playing;
        }

        /* Life cycle */

        // The default clip starts when the object becomes active, as with Unity's
        // playAutomatically.
        internal override void InternalActivate()
        {
            if (enabled && m_PlayAutomatically && m_Animation != null)
            {
                Play();
            }
        }

        List<AnimationState> States()
        {
            if (states == null)
            {
                states = new List<AnimationState>();
                if (animations != null)
                {
                    foreach (AnimationClip c in animations)
                    {
                        if (c != null && Find(c.name) == null)
                        {
                            AddClip(c, c.name);
                        }
                    }
                }
                if (m_Animation != null && Find(m_Animation.name) == null)
                {
                    AddClip(m_Animation, m_Animation.name);
                }
            }
            return states;
        }

        AnimationState Find(string name)
        {
            foreach (AnimationState s in States())
            {
                if (s.stateName == name)
                {
                    return s;
                }
            }
            return null;
        }

        void Watch()
        {
            if (!hooked)
            {
                hooked = true;
                PlayerLoop.afterUpdate += StepAll;
            }
            if (!running.Contains(this))
            {
                running.Add(this);
            }
        }

        static void StepAll()
        {
            float dt = Time.deltaTime;
            foreach (Animation a in running.ToArray())
            {
                if (a.isDestroyed || !a.isPlaying)
                {
                    running.Remove(a);
                    continue;
                }
                if (a.enabled && a.owner != null && a.owner.isLive && a.owner.activeInHierarchy)
                {
                    try
                    {
                        a.Step(dt);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        // Moves each playing state on by dt times its speed and sends the events passed on the
        // way; a state that is not looping stops at its end.
        void Step(float dt)
        {
            foreach (AnimationState s in States().ToArray())
            {
                if (!s.playing)
                {
                    continue;
                }
                float len = s.length;
                float from = s.time;
                float to = from + dt * s.speed;
                bool inclusiveStart = s.fromStart;
                s.fromStart = false;
                WrapMode wrap = s.effectiveWrap;
                List<AnimationEvent> fired = new List<AnimationEvent>();
                bool ended = false;

                if (wrap == WrapMode.Loop && len > 0f)
                {
                    Collect(s, from, to, inclusiveStart, fired);
                    // Each pass over the end or start fires that pass's events.
                    while (to >= len)
                    {
                        to -= len;
                        Collect(s, 0f, to, true, fired);
                    }
                    while (to < 0f)
                    {
                        to += len;
                        Collect(s, to, len, false, fired);
                    }
                }
                else
                {
                    float clamped = Mathf.Clamp(to, 0f, len);
                    Collect(s, from, clamped, inclusiveStart, fired);
                    to = clamped;
                    ended = (s.speed >= 0f && to >= len) || (s.speed < 0f && to <= 0f);
                }

                s.time = to;
                if (ended)
                {
                    s.Stop();
                }

                foreach (AnimationEvent e in fired)
                {
                    if (isDestroyed || owner == null || !owner.activeInHierarchy)
                    {
                        break;
                    }
                    // The receiver gets the event (one without a parameter is called all the same).
                    owner.SendMessage(e.functionName, e, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        static void Collect(AnimationState s, float from, float to, bool inclusiveStart, List<AnimationEvent> fired)
        {
            if (s.clip == null)
            {
                return;
            }
            float lo = Mathf.Min(from, to);
            float hi = Mathf.Max(from, to);
            bool forward = to >= from;
            List<AnimationEvent> passed = new List<AnimationEvent>();
            foreach (AnimationEvent e in s.clip.eventList)
            {
                bool afterStart = forward ? (inclusiveStart ? e.time >= lo : e.time > lo) : e.time >= lo;
                bool beforeEnd = forward ? e.time <= hi : (inclusiveStart ? e.time <= hi : e.time < hi);
                if (afterStart && beforeEnd)
                {
                    passed.Add(e);
                }
            }
            passed.Sort((a, b) => forward ? a.time.CompareTo(b.time) : b.time.CompareTo(a.time));
            fired.AddRange(passed);
        }
    }
}
