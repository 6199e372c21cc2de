// Stand-in for NGUI's UICamera: the camera component that turns touches into messages on the
// widget under them. Here the host names the touched object: Tap sends OnPress(true),
// OnPress(false) and OnClick to it (UIButton runs onClick, UIToggle flips, any script with those
// methods gets them); a touch on no widget goes to fallThrough. Whether a touch may reach a
// widget at all (an input blocker over the screen) is decided by whoever picks the target.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme
    {
        Touch,
        Controller,
    }

    /// <summary>
    /// One finger (or the mouse): where it is and whether it is down.
    /// </summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public bool isDown;
    }

    /// <summary>
    /// Receives the messages of touches that hit no widget.
    /// </summary>
    public static GameObject fallThrough;

    public static ControlScheme currentScheme = ControlScheme.Touch;

    static readonly Dictionary<int, MouseOrTouch> touches = new Dictionary<int, MouseOrTouch>();

    /// <summary>
    /// Number of fingers (or mouse buttons) now down.
    /// </summary>
    public static int CountInputSources()
    {
        int count = 0;
        foreach (MouseOrTouch touch in touches.Values)
        {
            if (touch.isDown)
            {
                ++count;
            }
        }
        return count;
    }

    /// <summary>
    /// The touch with this id; with createIfMissing a new one is made for an unknown id.
    /// </summary>
    public static MouseOrTouch GetTouch(int id, bool createIfMissing)
    {
        MouseOrTouch touch;
        if (!touches.TryGetValue(id, out touch) && createIfMissing)
        {
            touch = new MouseOrTouch();
            touches[id] = touch;
        }
        return touch;
    }

    /// <summary>
    /// One finger touching and lifting on target: OnPress(true), OnPress(false) and OnClick, sent
    /// to every script on it. A null target means empty screen and goes to fallThrough. False
    /// when nothing active received the touch.
    /// </summary>
    public static bool Tap(GameObject target)
    {
        if (target == null)
        {
            target = fallThrough;
        }
        if (target == null || !target.activeInHierarchy)
        {
            return false;
        }

        MouseOrTouch touch = GetTouch(0, true);
        touch.isDown = true;
        try
        {
            target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        }
        finally
        {
            touch.isDown = false;
        }
        target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        // A press that hid the object (a panel closing) leaves no click.
        if (target.activeInHierarchy)
        {
            target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
        return true;
    }
}
