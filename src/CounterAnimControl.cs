/*
 * Plays the linked animation at the configured speed, passing onEnd through, and Stop halts it.
 */
using System;
using UnityEngine;

public sealed class CounterAnimControl : MonoBehaviour
{
    [SerializeField] private AnimationEndListener anim;
    [SerializeField] private float speed = 1f;

    public void Stop()
    {
        anim.Stop();
    }

    public void Play(Action onEnd)
    {
        anim.SetSpeed(speed);
        anim.Play(onEnd);
    }
}
