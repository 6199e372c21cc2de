// Stand-in for Unity's Time: frame time advanced by the player loop one frame at a time
// (PlayerLoop.RunFrame). deltaTime is scaled by timeScale; unscaledDeltaTime and
// realtimeSinceStartup follow the frames given, so runs are the same every time.
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        static float delta;
        static float unscaledDelta;
        static double scaledTime;
        static double unscaledTotal;
        static int frames;

        internal static void Advance(float unscaled)
        {
            if (unscaled < 0f)
            {
                unscaled = 0f;
            }
            unscaledDelta = unscaled;
            delta = unscaled * scale;
            unscaledTotal += unscaled;
            scaledTime += delta;
            frames++;
        }

        // Real time that passes with no frame, while the app is paused.
        internal static void Sleep(float seconds)
        {
            unscaledTotal += seconds;
        }

        internal static double timeDouble
        {
            get { return scaledTime; }
        }

        public static float deltaTime
        {
            get { return delta; }
        }

        public static float unscaledDeltaTime
        {
            get { return unscaledDelta; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)unscaledTotal; }
        }

        public static int frameCount
        {
            get { return frames; }
        }

        public static float fixedDeltaTime = 0.02f;

        public static float timeScale
        {
            get { return scale; }
            set
            {
                if (value < 0f)
                {
                    Debug.LogError("Time.timeScale is out of range. The value cannot be negative.");
                    return;
                }
                scale = value;
            }
        }
    }
}
