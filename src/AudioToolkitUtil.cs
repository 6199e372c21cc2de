/*
 * Static helpers around AudioController for listing categories, checking playback, and playing or
 * stopping AudioToolkitItemInfo entries. Music and sound effects take separate paths. Music goes
 * through PlayMusic and is compared with the current track, while effects go through Play. The
 * public flags gate playback: when a check flag is set, the matching use flag decides whether
 * anything plays.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class AudioToolkitUtil
{
    /// <summary>
    /// With these defaults, music plays regardless of useBGM, while effects obey useSFX.
    /// </summary>
    public static bool checkEnabledBGM = false;
    public static bool checkEnabledSFX = true;
    public static bool useSFX = true;
    public static bool useBGM = true;

    public static List<string> GetCategoryNames()
    {
        var list = new List<string>();

        var categories = SingletonMonoBehaviour<AudioController>.Instance.AudioCategories;
        foreach (var category in categories)
        {
            list.Add(category.Name);
        }

        return list;
    }

    public static List<string> GetCategoryItemIds(string categoryName)
    {
        var category = AudioController.GetCategory(categoryName);
        var list = new List<string>();

        foreach (var item in category.AudioItems)
        {
            list.Add(item.Name);
        }

        return list;
    }

    public static bool HasAudio(string categoryName, string itemId)
    {
        // Both lists are rebuilt on every call. The category name is checked first, so
        // GetCategoryItemIds only receives names that exist.
        if (GetCategoryNames().IndexOf(categoryName) == -1)
        {
            return false;
        }

        if (GetCategoryItemIds(categoryName).IndexOf(itemId) == -1)
        {
            return false;
        }

        return true;
    }

    public static bool IsPlaying(AudioToolkitItemInfo info)
    {
        // Music is tracked as a single current track, so this compares itemId with that track's
        // audioID.
        if (info.isMusic)
        {
            if (AudioController.GetCurrentMusic() == null)
            {
                return false;
            }
            return info.itemId == AudioController.GetCurrentMusic().audioID;
        }

        return AudioController.IsPlaying(info.itemId);
    }

    public static bool IsPlaying(string itemId)
    {
        return AudioController.IsPlaying(itemId);
    }

    public static bool IsPlayingMusic()
    {
        return AudioController.GetCurrentMusic() != null;
    }

    public static void Pause()
    {
        AudioController.PauseAll(0.0f);
    }

    public static void Resume()
    {
        AudioController.UnpauseAll(0.0f);
    }

    public static void Play(AudioToolkitItemInfo info)
    {
        if (info.isMusic)
        {
            // Example: with checkEnabledBGM false and useBGM false, this condition is still true
            // and music plays.
            if (!checkEnabledBGM || useBGM)
            {
                // A different current track is stopped at once with no fade. The same track is
                // left running rather than restarted.
                if (IsPlayingMusic() && !IsPlaying(info))
                {
                    StopMusic(0f);
                }
                if (!IsPlaying(info))
                {
                    // Plays at volume 1.0; the overload below passes its volume in this slot.
                    AudioController.PlayMusic(info.itemId, 1.0f, 0.0f, 0.0f);
                }
            }
        }
        else if (!checkEnabledSFX || useSFX)
        {
            AudioController.Play(info.itemId);
        }
    }

    public static void Play(AudioToolkitItemInfo info, float volume)
    {
        if (info.isMusic)
        {
            if (!checkEnabledBGM || useBGM)
            {
                if (IsPlayingMusic() && !IsPlaying(info))
                {
                    StopMusic(0f);
                }
                if (!IsPlaying(info))
                {
                    AudioController.PlayMusic(info.itemId, volume, 0.0f, 0.0f);
                }
            }
        }
        else if (!checkEnabledSFX || useSFX)
        {
            AudioController.Play(info.itemId, volume, 0.0f, 0.0f);
        }
    }

    public static void Stop(AudioToolkitItemInfo info, float fadeOut = 0.0f)
    {
        if (info.isMusic)
        {
            // itemId is not used for music: whatever track is current is stopped.
            AudioController.StopMusic(fadeOut);
        }
        else
        {
            AudioController.Stop(info.itemId, fadeOut);
        }
    }

    public static void StopMusic(float fadeOut = 0.0f)
    {
        AudioController.StopMusic(fadeOut);
    }
}
