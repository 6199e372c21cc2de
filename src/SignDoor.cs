/*
 * Door sign that plays the character's entrance. The character is attached to a pivot and the door
 * animation runs, then the character's show-in animation; after that the character is released,
 * the door plays Exit and onEnd is called. A camera shake starts delay seconds after ShowIn,
 * independent of the animations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

/// <summary>
/// 표지판 종류 : 문
/// </summary>
public class SignDoor : SignBase
{

    [SerializeField]
    private AnimationEndListener animDoor;

    [SerializeField]
    private AnimationEndListener animCharacterShowIn;

    [SerializeField]
    private Transform pivotCharacterShowIn;

    [SerializeField]
    private float delay = 0.5f;
    [SerializeField]
    private float duration = 0.8f;
    [SerializeField]
    private float strength = 0.3f;
    [SerializeField]
    private int vibrato = 40;


    /// <summary>
    /// 캐릭터가 등장하는 위치
    /// </summary>
    public Vector3 characterPivot
    {
        get { return pivotCharacterShowIn.position; }
    }

    /// <summary>
    /// 캐릭터 등장 연출 시작
    /// </summary>
    public void ShowIn(CharacterControl character, Action onEnd)
    {
        character.transform.parent = pivotCharacterShowIn;
        character.transform.localPosition = Vector3.zero;
        character.transform.localRotation = Quaternion.identity;
        character.transform.localScale = Vector3.one;

        StartCoroutine(DoShakeCamera());

        // onEnd is invoked without a null check, so callers must pass a callback.
        animDoor.Play(() =>
        {
            character.OnShowIn();

            animCharacterShowIn.targetClip.legacy = true;

            animCharacterShowIn.Play(() => {
                character.transform.parent = null;
                // With no parent, local rotation equals world rotation, so To90 works on the world
                // rotation.
                character.transform.localRotation = character.transform.localRotation.To90();
                character.transform.localScale = Vector3.one;
                character.Play(CharacterAnimationType.Pause);

                animDoor.targetAnimation.Play("Exit");
                
                onEnd();
            });
        });
    }
    IEnumerator DoShakeCamera()
    {
        yield return new WaitForSeconds(delay);
        Camera.main.DOShakePosition(duration, strength, vibrato);
    }
}
