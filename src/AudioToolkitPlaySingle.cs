/*
 * Plays its entry from the single lifecycle callback chosen by trigger.
 */
using UnityEngine;

public class AudioToolkitPlaySingle : AudioToolkitPlayBase
{
    public enum Trigger
    {
        None,
        OnAwake,
        OnStart,
        OnEnable,
        OnDisable,
    }

    /// <summary>
    /// None means no callback plays; the default plays on Awake.
    /// </summary>
    [SerializeField]
    private Trigger trigger = Trigger.OnAwake;

    private void Awake()
    {
        if (canPlay && trigger == Trigger.OnAwake)
        {
            Play();
        }
    }

    private void Start()
    {
        if (canPlay && trigger == Trigger.OnStart)
        {
            Play();
        }
    }

    /// <summary>
    /// Unlike Awake and Start, the enable and disable paths play without consulting canPlay.
    /// </summary>
    private void OnEnable()
    {
        if (trigger == Trigger.OnEnable)
        {
            Play();
        }
    }

    private void OnDisable()
    {
        if (trigger == Trigger.OnDisable)
        {
            Play();
        }
    }
}
