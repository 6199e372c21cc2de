// Stand-in for NGUI's UIToggle: an on/off widget. A click flips it; a change of value runs
// onChange. Until Start a value set from code becomes the starting value and runs nothing;
// Start applies startsActive. Serialized fields: startsActive, onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public bool startsActive = false;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive = false;
    bool mStarted = false;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted)
            {
                startsActive = value;
            }
            else
            {
                Set(value);
            }
        }
    }

    protected void Start()
    {
        mStarted = true;
        mIsActive = startsActive;
    }

    protected void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }

    void Set(bool state)
    {
        if (mIsActive == state)
        {
            return;
        }
        mIsActive = state;
        EventDelegate.Execute(onChange);
    }
}
