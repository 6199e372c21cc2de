using System.Collections;
using UnityEngine;

/// <summary>
/// Runs each task's coroutine on one object kept across scene loads, so a task outlives the
/// object that started it. Task wraps a TaskState.
/// </summary>
public sealed class TaskManager : SingletonMB<TaskManager>
{
    /// <summary>
    /// One coroutine that can be paused, resumed and stopped from outside.
    /// </summary>
    public sealed class TaskState
    {
        /// <summary>
        /// manual is true when the task ended through Stop, false when its coroutine ran out.
        /// </summary>
        public delegate void FinishedHandler(bool manual);

        public event FinishedHandler Finished;

        private IEnumerator coroutine;
        private bool running;
        private bool paused;
        private bool stopped;

        public bool Running
        {
            get { return running; }
        }

        public bool Paused
        {
            get { return paused; }
        }

        public TaskState(IEnumerator c)
        {
            coroutine = c;
        }

        public void Pause()
        {
            paused = true;
        }

        public void Unpause()
        {
            paused = false;
        }

        /// <summary>
        /// The coroutine runs at once up to its first yield, as a coroutine started by Unity does.
        /// Starting a task twice does nothing.
        /// </summary>
        public void Start()
        {
            if (running || stopped)
            {
                return;
            }
            running = true;
            TaskManager.instance.StartCoroutine(CallWrapper());
        }

        /// <summary>
        /// The coroutine is not stepped again; Finished is raised with manual true once the wait
        /// it was in ends.
        /// </summary>
        public void Stop()
        {
            stopped = true;
            running = false;
        }

        private IEnumerator CallWrapper()
        {
            IEnumerator e = coroutine;
            while (running)
            {
                // While paused the coroutine is not stepped; the wrapper waits one frame at a time.
                if (paused)
                {
                    yield return null;
                }
                else if (e != null && e.MoveNext())
                {
                    yield return e.Current;
                }
                else
                {
                    running = false;
                }
            }

            FinishedHandler handler = Finished;
            if (handler != null)
            {
                handler(stopped);
            }
        }
    }

    public static TaskState CreateTask(IEnumerator coroutine)
    {
        return new TaskState(coroutine);
    }
}
