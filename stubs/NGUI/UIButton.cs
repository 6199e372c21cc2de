// Stand-in for NGUI's UIButton: a clickable widget. UICamera sends it OnPress and OnClick; a
// click runs onClick unless the button is disabled. Its state (normal, pressed, disabled) goes
// through SetState, which subclasses override to show it.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    /// <summary>
    /// The button whose onClick is running.
    /// </summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] bool mIsEnabled = true;

    State mState = State.Normal;

    public State state
    {
        get { return mState; }
        set { SetState(value, false); }
    }

    /// <summary>
    /// A disabled button shows its disabled state and ignores presses and clicks.
    /// </summary>
    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set
        {
            if (mIsEnabled == value)
            {
                return;
            }
            mIsEnabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    public virtual void SetState(State state, bool immediate)
    {
        mState = state;
    }

    protected void OnEnable()
    {
        SetState(isEnabled ? State.Normal : State.Disabled, true);
    }

    protected void OnPress(bool isPressed)
    {
        if (!isEnabled)
        {
            return;
        }
        SetState(isPressed ? State.Pressed : State.Normal, false);
    }

    protected void OnClick()
    {
        if (!isEnabled || current != null)
        {
            return;
        }
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }
}
