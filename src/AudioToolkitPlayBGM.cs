/*
 * Maps enum values of T to background-music entries and exposes the most recently awakened
 * component through the static instance. Play swaps tracks: other music is stopped with the
 * component's fadeOut, and the target is not restarted if it is already playing.
 */
using System.Collections.Generic;

public class AudioToolkitPlayBGM<T> : AudioToolkitPlayBGM
{
    protected T autoPlayTarget;
    protected Dictionary<T, AudioToolkitItemInfo> table = new Dictionary<T, AudioToolkitItemInfo>();

    public static AudioToolkitPlayBGM<T> instance { get; protected set; }

    protected override void PrepareTable()
    {
        table = new Dictionary<T, AudioToolkitItemInfo>();
        foreach (var item in items)
        {
            // Each key must be a name in enum T; otherwise Enum.Parse throws. A repeated name
            // makes Add throw.
            var key = (T)System.Enum.Parse(typeof(T), item.key);
            table.Add(key, item.value);
        }

        if (autoPlay && autoPlayTargetIndex > -1 && autoPlayTargetIndex < items.Count)
        {
            autoPlayTarget = (T)System.Enum.Parse(typeof(T), items[autoPlayTargetIndex].key);
        }
    }

    protected override void OnAwake()
    {
        instance = this;

        // autoPlayTarget is only assigned in PrepareTable, so that must run before this.
        if (autoPlay && autoPlayTargetIndex > -1 && autoPlayTargetIndex < items.Count)
        {
            Play(autoPlayTarget);
        }
    }

    public void Play(T key)
    {
        var target = table.Has(key) ? table[key] : null;
        if (target == null)
        {
            return;
        }

        if (AudioToolkitUtil.IsPlayingMusic() && !AudioToolkitUtil.IsPlaying(target))
        {
            AudioToolkitUtil.StopMusic(fadeOut);
        }
        if (!AudioToolkitUtil.IsPlaying(target))
        {
            AudioToolkitUtil.Play(target);
        }
    }

    /// <summary>
    /// For a music entry, AudioToolkitUtil.Stop stops whatever music is current, not only this
    /// key's track.
    /// </summary>
    public void Stop(T key, float fadeOut = 0.0f)
    {
        if (table.Has(key))
        {
            AudioToolkitUtil.Stop(table[key], fadeOut);
        }
    }
}
