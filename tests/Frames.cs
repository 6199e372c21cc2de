using UnityEngine;

// The player loop driven as the host does, one 1/60 s frame at a time.
static class Frames
{
    public const float TIME = 1f / 60f;

    public static void Run(int count)
    {
        for (int i = 0; i < count; ++i)
        {
            PlayerLoop.RunFrame(TIME);
        }
    }
}
