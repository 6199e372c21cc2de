/*
 * Plays an Animation and calls a one-shot callback when the clip ends, by placing an
 * AnimationEvent that calls OnEnd at the clip's last moment.
 */
using System;
using UnityEngine;

public class AnimationEndListener : MonoBehaviour
{
	[SerializeField] Animation anim;
	[SerializeField] AnimationClip clip;

	public Animation targetAnimation { get { return this.anim; } }
	public AnimationClip targetClip { get { return this.clip; } }

	Action onEnd;

	public void AddEndEventTo(AnimationClip clip, Action onEnd = null)
	{
		// Removes every other event on the clip, so repeated plays do not stack end events.
		clip.events = null;

		var e = new AnimationEvent();
		e.time = clip.length;
		e.functionName = "OnEnd";
		clip.AddEvent(e);

		// A null onEnd keeps any callback already stored.
		if (onEnd != null)
		{
			this.onEnd = onEnd;
		}
	}

	void OnEnd()
	{
		// The field is cleared before the call, so the callback can play again and register a new
		// one.
		var handle = this.onEnd;
		this.onEnd = null;
		handle?.Invoke();
	}

	public void Play(string name, System.Action onEnd = null)
	{
		AddEndEventTo(anim[name].clip, onEnd);
		anim.Play(name);
	}

	public void Play(System.Action onEnd = null)
	{
		AddEndEventTo(anim.clip, onEnd);
		anim.Play();
	}

	public void Stop()
	{
		this.onEnd = null;
		anim.Stop();
	}
}
