// Stand-in for Unity's player loop: RunFrame runs ONE frame in Unity's order, called by the host
// and the tests. Time advances -> Input key state -> FixedUpdate (fixed steps of scaled time) ->
// Start (before a script's first Update) -> Update -> coroutines ->
// afterUpdate (physics and animation) -> LateUpdate -> end of frame (WaitForEndOfFrame) ->
// pending Destroys -> a scene load asked for during the frame.
// Awake and OnEnable run at once when an object is created, instantiated or activated, as in
// Unity, so new objects have no separate phase.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        // Set by Application.Quit(); the host stops running frames.
        public static bool quitRequested;

        // Physics and animation run here, between the coroutines and LateUpdate.
        internal static event Action afterUpdate;

        internal static bool inFrame;
        internal static bool inEndOfFrame;

        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroys = new List<Object>();
        static double fixedTimeLeft;

        public static void RunFrame(float deltaTime)
        {
            inFrame = true;
            inEndOfFrame = false;
            try
            {
                Time.Advance(deltaTime);
                Input.BeginFrame();

                fixedTimeLeft += Time.deltaTime;
                while (fixedTimeLeft >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
                {
                    fixedTimeLeft -= Time.fixedDeltaTime;
                    SendToStarted("FixedUpdate");
                }

                // Start runs here, after the fixed steps, and SendToStarted skips scripts that
                // have not started, so a new script gets no FixedUpdate in its first frame; in
                // Unity, Start runs before the first FixedUpdate.
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (IsRunning(mb) && !mb.started)
                    {
                        mb.started = true;
                        MessageCache.Call(mb, "Start");
                    }
                }
                SendToStarted("Update");

                ResumeCoroutines(false);

                if (afterUpdate != null)
                {
                    // Physics subscribes UpdateTriggers here, so triggers are checked once a frame
                    // after the coroutines; in Unity, trigger messages come with each fixed
                    // physics step instead.
                    afterUpdate();
                }

                SendToStarted("LateUpdate");

                inEndOfFrame = true;
                ResumeCoroutines(true);

                RunDestroys();
            }
            finally
            {
                inFrame = false;
                inEndOfFrame = false;
            }
            SceneManagement.SceneManager.RunPendingLoad();
        }

        // The app is suspended: real time passes and no frame runs.
        public static void Sleep(float seconds)
        {
            Time.Sleep(seconds);
        }

        // Sends OnApplicationPause(paused) to every running script, as the OS pausing the app.
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (IsRunning(mb))
                {
                    MessageCache.Send(mb, "OnApplicationPause", paused);
                }
            }
        }

        static bool IsRunning(MonoBehaviour mb)
        {
            return !mb.isDestroyed && mb.running && mb.owner.isLive;
        }

        // FixedUpdate, Update and LateUpdate go to the running scripts that have had Start.
        static void SendToStarted(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (IsRunning(mb) && mb.started)
                {
                    MessageCache.Call(mb, message);
                }
            }
        }

        internal static void Register(MonoBehaviour mb)
        {
            behaviours.Add(mb);
        }

        internal static void Unregister(MonoBehaviour mb)
        {
            behaviours.Remove(mb);
        }

        /* Coroutines */

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.methodName = methodName;
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        // Moves the coroutine on until it yields something to wait for, or ends.
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }

                object y = top.Current;
                co.waitFor = null;
                if (y is IEnumerator)
                {
                    // A nested routine runs inside this one (CustomYieldInstruction too).
                    co.stack.Push((IEnumerator)y);
                    continue;
                }
                if (y is WaitForSeconds)
                {
                    co.wait = CoroutineWait.Seconds;
                    co.resumeTime = Time.timeDouble + ((WaitForSeconds)y).seconds;
                    co.resumeFrame = Time.frameCount + 1;
                }
                else if (y is WaitForEndOfFrame)
                {
                    co.wait = CoroutineWait.EndOfFrame;
                    co.resumeFrame = (inFrame && !inEndOfFrame) ? Time.frameCount : Time.frameCount + 1;
                }
                else if (y is Coroutine)
                {
                    co.wait = CoroutineWait.Coroutine;
                    co.waitFor = (Coroutine)y;
                    if (co.waitFor.done)
                    {
                        co.wait = CoroutineWait.NextFrame;
                        co.resumeFrame = Time.frameCount + 1;
                    }
                }
                else
                {
                    // Any other yielded value waits one frame, including null; in Unity,
                    // WaitForFixedUpdate resumes after the next physics step instead.
                    co.wait = CoroutineWait.NextFrame;
                    co.resumeFrame = Time.frameCount + 1;
                }
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            if (co.done)
            {
                return;
            }
            co.done = true;
            coroutines.Remove(co);
            // Whoever waits on this coroutine goes on at once.
            foreach (Coroutine other in coroutines.ToArray())
            {
                if (!other.done && other.wait == CoroutineWait.Coroutine && other.waitFor == co)
                {
                    Step(other);
                }
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            // Seconds are compared with a little slack so that 30 frames of 1/60 s make 0.5 s.
            const double slack = 1e-6;
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner.isDestroyed)
                {
                    Finish(co);
                    continue;
                }
                bool ready;
                if (endOfFrame)
                {
                    ready = co.wait == CoroutineWait.EndOfFrame && co.resumeFrame <= Time.frameCount;
                }
                else
                {
                    switch (co.wait)
                    {
                        case CoroutineWait.NextFrame:
                            ready = co.resumeFrame <= Time.frameCount;
                            break;
                        case CoroutineWait.Seconds:
                            ready = co.resumeFrame <= Time.frameCount && Time.timeDouble + slack >= co.resumeTime;
                            break;
                        case CoroutineWait.Coroutine:
                            ready = co.waitFor.done;
                            break;
                        default:
                            ready = false;
                            break;
                    }
                }
                if (ready)
                {
                    Step(co);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == (object)owner && (methodName == null || co.methodName == methodName))
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine handle)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == (object)owner && handle != null && co == handle)
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
            }
        }

        /* Destroy */

        internal static void QueueDestroy(Object obj)
        {
            if (obj.destroyPending)
            {
                return;
            }
            obj.destroyPending = true;
            destroys.Add(obj);
        }

        static void RunDestroys()
        {
            foreach (Object obj in destroys.ToArray())
            {
                destroys.Remove(obj);
                if (!obj.isDestroyed)
                {
                    obj.DestroyNow();
                }
            }
        }
    }
}
