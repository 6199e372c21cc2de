// Stand-in for Unity's Random: one shared System.Random, seeded again by InitState, so a run
// can be repeated.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // 0..1, both ends included.
        public static float value
        {
            get { return generator.Next(0x1000000) / (float)0xFFFFFF; }
        }

        // min..max, both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min..max-1: max is left out; equal bounds, or min above max, give min.
        public static int Range(int min, int max)
        {
            return min < max ? generator.Next(min, max) : min;
        }
    }
}
