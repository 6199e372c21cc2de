// Stand-in for Audio Toolkit's AudioObject: one play of an item. It makes no sound; it holds what
// plays (audioID, category, volume), whether it is paused, and how long it still lasts.
public class AudioObject
{
    public readonly string audioID;
    public readonly AudioCategory category;
    public float volume;

    internal readonly bool loop;
    internal float timeLeft;
    internal bool paused;

    internal AudioObject(AudioItem item, AudioCategory category, float volume, float timeLeft)
    {
        audioID = item.Name;
        this.category = category;
        this.volume = volume;
        loop = item.Loop;
        this.timeLeft = timeLeft;
    }

    public bool IsPaused()
    {
        return paused;
    }
}
