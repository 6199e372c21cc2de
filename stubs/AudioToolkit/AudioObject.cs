// Stand-in for Audio Toolkit's AudioObject: one play of an item. It makes no sound; it holds what
// plays (audioID), whether it is paused, and how long it still lasts.
public class AudioObject
{
    public readonly string audioID;

    internal readonly bool loop;
    internal float timeLeft;
    internal bool paused;

    internal AudioObject(AudioItem item, float timeLeft)
    {
        audioID = item.Name;
        loop = item.Loop;
        this.timeLeft = timeLeft;
    }
}
