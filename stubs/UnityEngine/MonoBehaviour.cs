// Stand-in for Unity's MonoBehaviour: a script component whose messages (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause, and whatever SendMessage names)
// are found by name through reflection whatever their access; coroutines run on the player loop
// (PlayerLoop.cs). Also the yield instructions coroutines wait on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        // OnEnable sent and no OnDisable since.
        internal bool running;

        internal override void InternalActivate()
        {
            if (!awoken)
            {
                awoken = true;
                PlayerLoop.Register(this);
                MessageCache.Call(this, "Awake");
                if (isDestroyed || !owner.activeInHierarchy)
                {
                    return;
                }
            }
            if (enabled && !running)
            {
                running = true;
                MessageCache.Call(this, "OnEnable");
            }
        }

        internal override void InternalDeactivate()
        {
            // Coroutines end when the object leaves the active hierarchy, not when only the
            // behaviour is disabled.
            PlayerLoop.StopCoroutines(this, null);
            if (running)
            {
                running = false;
                MessageCache.Call(this, "OnDisable");
            }
        }

        internal override void InternalEnabledChanged()
        {
            if (!awoken || isDestroyed || !owner.isLive || !owner.activeInHierarchy)
            {
                return;
            }
            if (enabled && !running)
            {
                running = true;
                MessageCache.Call(this, "OnEnable");
            }
            else if (!enabled && running)
            {
                running = false;
                MessageCache.Call(this, "OnDisable");
            }
        }

        internal override void InternalDestroy()
        {
            PlayerLoop.StopCoroutines(this, null);
            if (awoken)
            {
                MessageCache.Call(this, "OnDestroy");
            }
            PlayerLoop.Unregister(this);
        }

        /* Coroutines */

        // Runs the routine up to its first yield now. On an inactive object nothing starts and
        // null is returned, as in Unity.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!CanStartCoroutine())
            {
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            if (!CanStartCoroutine())
            {
                return null;
            }
            IEnumerator routine = MessageCache.Invoke(this, methodName) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine, methodName);
        }

        bool CanStartCoroutine()
        {
            if (isDestroyed || owner == null || !owner.isLive || !owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return false;
            }
            return true;
        }

        public void StopCoroutine(string methodName)
        {
            PlayerLoop.StopCoroutines(this, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            PlayerLoop.StopCoroutine(this, routine);
        }
    }

    // Finds message methods by name on a script type and its bases (any access), cached per type.
    internal static class MessageCache
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        static MethodInfo[] Lookup(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!cache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                cache[type] = byName;
            }
            MethodInfo[] found;
            if (!byName.TryGetValue(name, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(flags))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        {
                            list.Add(m);
                        }
                    }
                }
                found = list.ToArray();
                byName[name] = found;
            }
            return found;
        }

        // The most derived method that takes the value (or nothing).
        static MethodInfo Pick(MethodInfo[] methods, object value, out bool withArg)
        {
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                {
                    withArg = true;
                    return m;
                }
            }
            foreach (MethodInfo m in methods)
            {
                if (m.GetParameters().Length == 0)
                {
                    withArg = false;
                    return m;
                }
            }
            withArg = false;
            return null;
        }

        // Calls the message; exceptions are logged, as Unity does, and the loop goes on.
        internal static bool Send(MonoBehaviour target, string name, object value)
        {
            bool withArg;
            MethodInfo m = Pick(Lookup(target.GetType(), name), value, out withArg);
            if (m == null)
            {
                return false;
            }
            try
            {
                object result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, withArg ? new object[] { value } : null, null);
                // A message such as Start may be a coroutine.
                IEnumerator routine = result as IEnumerator;
                if (routine != null && !target.isDestroyed && target.owner.activeInHierarchy)
                {
                    PlayerLoop.StartCoroutine(target, routine, null);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        internal static void Call(MonoBehaviour target, string name)
        {
            Send(target, name, null);
        }

        // Calls and returns the result (StartCoroutine by name).
        internal static object Invoke(MonoBehaviour target, string name)
        {
            bool withArg;
            MethodInfo m = Pick(Lookup(target.GetType(), name), null, out withArg);
            if (m == null)
            {
                Debug.LogError("Method '" + name + "' not found on " + target.GetType().Name);
                return null;
            }
            return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, withArg ? new object[] { null } : null, null);
        }
    }

    public class YieldInstruction
    {
    }

    // Handle of a running coroutine; yield it to wait until it ends.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal CoroutineWait wait;
        internal int resumeFrame;
        internal double resumeTime;
        internal Coroutine waitFor;

        internal Coroutine()
        {
        }
    }

    internal enum CoroutineWait
    {
        NextFrame,
        Seconds,
        EndOfFrame,
        Coroutine
    }

    // Waits the given seconds of scaled time; one instance may be yielded many times.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Resumes at the end of the current frame, after LateUpdate.
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // A wait written as a class: the coroutine waits while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }
}
