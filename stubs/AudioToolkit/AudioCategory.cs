// Stand-in for Audio Toolkit's AudioCategory and AudioItem: the categories and items the
// AudioController knows, as serialized data (Assets/Resources/AudioController.json). There are no
// clips: an item says instead whether it loops and how long one play lasts.
using System;

[Serializable]
public class AudioCategory
{
    public string Name;
    public float Volume = 1f;
    public AudioItem[] AudioItems = new AudioItem[0];
}

[Serializable]
public class AudioItem
{
    public string Name;
    /// <summary>
    /// A looping item plays until it is stopped.
    /// </summary>
    public bool Loop;
    /// <summary>
    /// Seconds one play lasts when it does not loop.
    /// </summary>
    public float Length;
}
