/*
 * Plays its entry in response to the NGUI interaction message named by trigger. canPlay also
 * blocks sound while an attached UIButton is disabled, unless passCheckEnabled is set. Hover and
 * press share the isOver flag to drop repeated messages with the same state. Change events come
 * from UIToggle or TweenLabelCounter subscriptions made at the end of the first frame after Start.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Play Sound (UNIT5)")]
public class AudioToolkitPlayUI : AudioToolkitPlayBase
{
    public enum Trigger
    {
        None,
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        OnChange,
        OnAwake,
        OnStart,
        OnEnable,
        OnDisable,
    }

    [SerializeField]
    private bool passCheckEnabled;
    [SerializeField]
    private Trigger trigger = Trigger.OnClick;

    /// <summary>
    /// Holds the last hover or press state seen. It is only updated when trigger is OnMouseOver or
    /// OnPress, so other triggers never skip a message.
    /// </summary>
    private bool isOver;

    protected override bool canPlay
    {
        get
        {
            if (!enabled)
            {
                return false;
            }

            var btn = GetComponent<UIButton>();
            return btn == null || passCheckEnabled || btn.isEnabled;
        }
    }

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

        StartCoroutine(DoLazyStart());
    }

    private IEnumerator DoLazyStart()
    {
        // OnChange is added to the onChange list of whichever of these components exist once the
        // frame ends.
        yield return CoroutineUtil.waitForEndOfFrame;

        var toggle = GetComponent<UIToggle>();
        if (toggle != null)
        {
            EventDelegate.Add(toggle.onChange, OnChange);
        }

        var labelCounter = GetComponent<TweenLabelCounter>();
        if (labelCounter != null)
        {
            EventDelegate.Add(labelCounter.onChange, OnChange);
        }
    }

    /// <summary>
    /// The enable and disable paths skip canPlay.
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

    private void OnHover(bool isOver)
    {
        if (trigger == Trigger.OnMouseOver)
        {
            // A hover message that repeats the current state is ignored, so a second OnHover(true)
            // plays nothing.
            if (this.isOver == isOver)
            {
                return;
            }

            this.isOver = isOver;
        }

        if (canPlay)
        {
            if ((isOver && trigger == Trigger.OnMouseOver) ||
               (!isOver && trigger == Trigger.OnMouseOut))
            {
                Play();
            }
        }
    }

    private void OnPress(bool isPressed)
    {
        if (trigger == Trigger.OnPress)
        {
            // Example: a press followed by another press without a release finds isOver already
            // true, so the second call returns.
            if (isOver == isPressed)
            {
                return;
            }

            isOver = isPressed;
        }

        if (canPlay)
        {
            if ((isPressed && trigger == Trigger.OnPress) ||
               (!isPressed && trigger == Trigger.OnRelease))
            {
                Play();
            }
        }
    }

    private void OnClick()
    {
        if (canPlay && trigger == Trigger.OnClick)
        {
            Play();
        }
    }

    private void OnSelect(bool isSelected)
    {
        if (canPlay)
        {
            // Deselecting always counts as hover-out. Selecting counts as hover-in only under the
            // controller scheme.
            if (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller)
            {
                OnHover(isSelected);
            }
        }
    }

    private void OnChange()
    {
        if (canPlay && trigger == Trigger.OnChange)
        {
            Play();
        }
    }
}
