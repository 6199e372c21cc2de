/*
 * Turns presses on the action button into a TouchAction event on the event bus. It fires once per
 * press-down, and only outside the tutorial while the character is playing and controllable.
 */
using UnityEngine;

public sealed class BtnAction : MonoBehaviour
{
    [SerializeField] private UIButton btn;

    private bool pressedKey;

    public void Reset()
    {
        pressedKey = false;
    }

    public void Toggle(bool isEnabled)
    {
        if (btn == null)
        {
            return;
        }

        btn.isEnabled = isEnabled;
    }

    void OnPress(bool isDown)
    {
        if (Game.isStartedTutorial)
        {
            return;
        }

        // Repeated down or up notices are ignored, so each press dispatches at most once. Reset
        // clears the latch so the next press-down counts again.
        if(pressedKey == isDown)
        {
            return;
        }

        if(!Game.character.isPlaying)
        {
            return;
        }

        if(!Game.character.canControl)
        {
            return;
        }

        if(isDown)
        {
            pressedKey = true;
        }
        else
        {
            pressedKey = false;
        }

        if(pressedKey)
        {
            EventBusSystem.EventBus.Dispatch(InGameEventType.TouchAction);
        }
    }
}
