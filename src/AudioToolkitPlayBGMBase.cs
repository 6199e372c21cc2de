using UnityEngine;

/// <summary>
/// The settings of AudioToolkitPlayBGM&lt;T&gt;: with autoPlay the entry at autoPlayTargetIndex
/// starts on wake, and a new track stops the music playing before it over fadeOut seconds.
/// </summary>
public class AudioToolkitPlayBGM : AudioToolkitPlayMultiBase
{
    [SerializeField]
    protected bool autoPlay;

    [SerializeField]
    protected int autoPlayTargetIndex = -1;

    [SerializeField]
    protected float fadeOut;
}
