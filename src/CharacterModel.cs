/*
 * Drives a character's legacy Animation while keeping the current animation type, an optional
 * trail and a gray or normal look in step. Init() prepares it for UI use on the UI layer with no
 * state events, and Init(trail, canUseTrail) prepares it for gameplay, where every Play fires
 * onChangeState. The trail is shown only while the object is active, not paused and allowed by the
 * check, and is rechecked on show, hide, resume and each Play.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum CharacterAnimationType { Pause, Run, Jump, Jump2, Fly, Cry, Idle, Select }
public enum CharacterCategory { Cubie, Cupet }
public enum CharacterAlignType { Center, Bound }
public sealed class CharacterModel : MonoBehaviour
{
    [SerializeField] Transform model;
    [SerializeField] Transform body;
    [SerializeField] Transform shadow;
    [SerializeField] Animation anim;

    bool isUI;
    Transform trail;
    Func<bool> CanUseTrail;

    public List<EventDelegate> onChangeState = new List<EventDelegate>();

    public CharacterAnimationType animType { get; private set; }

    void OnDestroy()
    {
        // Restores the body's material through the shared cache when the object goes away, whether
        // or not it was grayed.
        SingletonMB<MaterialCacheManager>.instance.RevertMaterial(body.gameObject);
    }

    public void Init()
    {
        isUI = true;

        if (shadow != null)
            shadow.gameObject.SetActive(true);
        NGUITools.SetLayer(gameObject, Constants.LAYER_UI);
    }

    public void Init(Transform trail, Func<bool> canUseTrail)
    {
        isUI = false;

        this.trail = trail;
        CanUseTrail = canUseTrail;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        UpdateTrail();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        UpdateTrail();
    }

    void UpdateTrail()
    {
        if (trail == null)
            return;

        // CanUseTrail is only called when the first two checks pass; the second Init sets it
        // together with trail.
        bool active = gameObject.activeSelf && animType != CharacterAnimationType.Pause && CanUseTrail();
        if (trail.gameObject.activeSelf != active)
            trail.gameObject.SetActive(active);
    }

    public void OnPause()
    {
        anim.enabled = false;
    }

    public void OnResume()
    {
        anim.enabled = true;
        // Resuming from the Pause animation switches to Run, and Play refreshes the trail as well.
        if (animType == CharacterAnimationType.Pause)
            Play(CharacterAnimationType.Run);
        UpdateTrail();
    }

    public void SetPlayAutomatically(bool isAuto)
    {
        anim.playAutomatically = isAuto;
    }

    public void SetSpeed(float scale)
    {
        anim.SetSpeed(scale);
    }

    public bool IsPlaying(CharacterAnimationType type)
    {
        return anim.IsPlaying(type.ToString());
    }

    public void Play(CharacterAnimationType type)
    {
        var name = type.ToString();
        // Pause and Run only cross-fade when they change, so repeating them keeps the loop going;
        // other types are stopped first when repeated, so Jump during Jump restarts from the
        // beginning.
        switch (type)
        {
            case CharacterAnimationType.Pause:
            case CharacterAnimationType.Run:
                if (animType != type)
                    anim.CrossFade(name);
                break;

            default:
                if (animType == type)
                    anim.Stop(name);
                anim.CrossFade(name);
                break;
        }

        animType = type;
        UpdateTrail();

        if (!isUI)
            EventDelegate.Execute(onChangeState);
    }

    public void Stop()
    {
        anim.Stop();
    }

	/// <summary>
	/// Starts true, so a first ChangeHavingState(true) does nothing; only a change swaps between
	/// gray and normal material.
	/// </summary>
	bool having = true;
	public void ChangeHavingState(bool having)
	{
		if (this.having != having)
		{
			this.having = having;
			if (having)
			{
				SingletonMB<MaterialCacheManager>.instance.RevertMaterial (body.gameObject);
			} else
			{
				SingletonMB<MaterialCacheManager>.instance.SetGray (body.gameObject);
			}
		}
	}
}
