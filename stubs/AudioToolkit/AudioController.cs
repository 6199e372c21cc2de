// Stand-in for Audio Toolkit's AudioController. Sound is a device here: nothing is heard, but the
// state is real. The categories and their items come from the AudioController resource
// (Assets/Resources/AudioController.json, loaded by SingletonMonoBehaviour.Instance); each play is
// an AudioObject that lasts its item's Length in real time (or until stopped when it loops),
// PauseAll/UnpauseAll hold and release the plays, and category volumes are kept and read back.
// Fades are not heard, so a stop with a fade ends the play at once.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : SingletonMonoBehaviour<AudioController>
{
    public AudioCategory[] AudioCategories = new AudioCategory[0];

    readonly List<AudioObject> playing = new List<AudioObject>();
    AudioObject music;

    public static AudioObject Play(string audioID)
    {
        return Play(audioID, 1f, 0f, 0f);
    }

    public static AudioObject Play(string audioID, float volume, float delay, float startTime)
    {
        return Instance.PlayItem(audioID, delay, startTime);
    }

    /// <summary>
    /// The music track is the one current play; a new track replaces it.
    /// </summary>
    public static AudioObject PlayMusic(string audioID, float volume, float delay, float startTime)
    {
        var controller = Instance;
        controller.StopMusicInternal();
        controller.music = controller.PlayItem(audioID, delay, startTime);
        return controller.music;
    }

    public static bool StopMusic(float fadeOut)
    {
        return Instance.StopMusicInternal();
    }

    /// <summary>
    /// Stops every play of the id; false when none was playing.
    /// </summary>
    public static bool Stop(string audioID, float fadeOut)
    {
        var controller = Instance;
        var count = controller.playing.RemoveAll(o => o.audioID == audioID);
        if (controller.music != null && controller.music.audioID == audioID)
        {
            controller.music = null;
        }
        return count > 0;
    }

    /// <summary>
    /// A paused play is not playing.
    /// </summary>
    public static bool IsPlaying(string audioID)
    {
        return Instance.playing.Exists(o => o.audioID == audioID && !o.paused);
    }

    public static AudioObject GetCurrentMusic()
    {
        return Instance.music;
    }

    public static AudioCategory GetCategory(string name)
    {
        foreach (var category in Instance.AudioCategories)
        {
            if (category.Name == name)
            {
                return category;
            }
        }
        return null;
    }

    /// <summary>
    /// An unknown category reads as 0.
    /// </summary>
    public static float GetCategoryVolume(string name)
    {
        var category = GetCategory(name);
        if (category == null)
        {
            Debug.LogWarning("AudioController: no category " + name);
            return 0f;
        }
        return category.Volume;
    }

    public static void SetCategoryVolume(string name, float volume)
    {
        var category = GetCategory(name);
        if (category == null)
        {
            Debug.LogWarning("AudioController: no category " + name);
            return;
        }
        category.Volume = volume;
    }

    public static void PauseAll(float fadeOut)
    {
        foreach (var o in Instance.playing)
        {
            o.paused = true;
        }
    }

    public static void UnpauseAll(float fadeIn)
    {
        foreach (var o in Instance.playing)
        {
            o.paused = false;
        }
    }

    /// <summary>
    /// An id no category holds plays nothing and returns null.
    /// </summary>
    AudioObject PlayItem(string audioID, float delay, float startTime)
    {
        foreach (var category in AudioCategories)
        {
            foreach (var item in category.AudioItems)
            {
                if (item.Name == audioID)
                {
                    var o = new AudioObject(item, delay + item.Length - startTime);
                    playing.Add(o);
                    return o;
                }
            }
        }
        Debug.LogWarning("AudioController: no audio item " + audioID);
        return null;
    }

    bool StopMusicInternal()
    {
        if (music == null)
        {
            return false;
        }
        playing.Remove(music);
        music = null;
        return true;
    }

    /// <summary>
    /// Plays run in real time, so they go on while the game's time is slowed or stopped.
    /// </summary>
    void Update()
    {
        var dt = Time.unscaledDeltaTime;
        for (var i = playing.Count - 1; i >= 0; i--)
        {
            var o = playing[i];
            if (o.loop || o.paused)
            {
                continue;
            }
            o.timeLeft -= dt;
            if (o.timeLeft <= 0f)
            {
                playing.RemoveAt(i);
                if (music == o)
                {
                    music = null;
                }
            }
        }
    }
}
