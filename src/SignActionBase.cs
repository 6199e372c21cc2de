/*
 * Sign whose trigger reports the character entering and leaving to Game.character, and which shows
 * on, off or destroyed visuals. SetOn enlarges the BoxCollider to scaleUp and, when useOnOff is
 * set, switches to the on visual at once or after activeDelay. SetOff and ApplyInfo restore the
 * original box and the off visual, and DestroyCollider swaps in the destroyed visual and disables
 * the collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 표지판 이벤트 기본 정의
/// </summary>
public class SignActionBase : SignBase
{
    [SerializeField]
    private GameObject on;

    [SerializeField]
    private GameObject off;

    [SerializeField]
    private GameObject destroyed;

    [SerializeField]
    private float activeDelay;

    [SerializeField]
    private bool useOnOff;

    [SerializeField]
    private Vector3 scaleUp = new Vector3(1.16f, 3f, 1.16f);

    [SerializeField]
    private BoxCollider col;

    private Vector3 scaleUpCenter;

    private Vector3 scaleOrig;

    private Vector3 scaleOrigCenter;

    private bool triggerEntered;

    void Awake()
    {
        col = GetComponent<BoxCollider>();
        scaleOrig = col.size;
        scaleOrigCenter = col.center;
        // The enlarged box is centred at half its height, so with the default height of 3 it spans
        // local y 0 to 3.
        scaleUpCenter = new Vector3(scaleOrigCenter.x, scaleUp.y * 0.5f, scaleOrigCenter.z);
    }

    public override void ApplyInfo(MapObjectInfo info)
    {
        base.ApplyInfo(info);

        // Clears state from any earlier use: it stops a destroyed animation, hides it, re-enables
        // the collider and resets the trigger flag.
        var anim = destroyed.GetComponent<Animation>();

        if (anim != null)
        {
            anim.clip.legacy = true;
            anim.Stop();
        }

        destroyed.SetActive(false);
        col.enabled = true;
        SetOff();
        triggerEntered = false;
    }

    Coroutine doSetOn;
    public void SetOn()
    {
        if (useOnOff)
        {
            // Any pending delayed switch is cancelled, so only the latest call takes effect.
            if (doSetOn != null) StopCoroutine(doSetOn);
            doSetOn = null;

            if (activeDelay > 0)
            {
                doSetOn = StartCoroutine(DoSetOn());
            }
            else
            {
                _SetOn();
            }
        }

        // The collider grows even when useOnOff is false.
        col.size = scaleUp;
        col.center = scaleUpCenter;
    }

    public void SetOff()
    {
        if (doSetOn != null) StopCoroutine(doSetOn);
        doSetOn = null;

        on.SetActive(false);
        off.SetActive(true);

        col.size = scaleOrig;
        col.center = scaleOrigCenter;
    }

    IEnumerator DoSetOn()
    {
        yield return new WaitForSeconds(activeDelay);
        _SetOn();
    }

    void _SetOn()
    {
        on.SetActive(true);
        off.SetActive(false);
    }

    public void DestroyCollider()
    {
        // A delayed SetOn still waiting would turn the destroyed sign back on.
        if (doSetOn != null) StopCoroutine(doSetOn);
        doSetOn = null;

        on.SetActive(false);
        off.SetActive(false);
        destroyed.SetActive(true);

        var anim = destroyed.GetComponent<Animation>();

        if (anim != null)
        {
            anim.clip.legacy = true;
            anim.Play();
        }

        col.enabled = false;
    }

    void OnTriggerEnter(Collider other)
    {
        // triggerEntered pairs each start with exactly one end, so repeated enter or exit calls
        // are ignored.
        if (triggerEntered) return;
        if (!Game.character.Equals(other)) return;
        triggerEntered = true;
        OnSignActionStart();
    }

    void OnTriggerExit(Collider other)
    {
        if (!triggerEntered) return;
        if (!Game.character.Equals(other)) return;
        triggerEntered = false;
        OnSignActionEnd();
    }

    /// <summary>
    /// 영역에 캐릭터 진입
    /// </summary>
    public virtual void OnSignActionStart()
    {
        Game.character.OnSignActionStart(this);
    }

    public virtual void OnSignActionEnd()
    {
        Game.character.OnSignActionEnd(this);
    }
}
