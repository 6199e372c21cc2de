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

    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] bool mIsEnabled = true;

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

    /// <summary>
    /// Nothing is drawn here; subclasses show the state (UIButtonWidget shows one child per state).
    /// </summary>
    public virtual void SetState(State state, bool immediate)
    {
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
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}
