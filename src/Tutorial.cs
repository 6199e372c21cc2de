/*
 * Tutorial overlay whose button, once the character is playing, dispatches TutorialAction and
 * hides the overlay. Clicks before play are ignored.
 */
using UnityEngine;

public sealed class Tutorial : MonoBehaviour
{
    [SerializeField] private UIButton btn;

    private void Awake()
    {
        EventDelegate.Add(btn.onClick, OnClickScreen);
    }

    public void Show()
    {
        NGUITools.SetActive(this.gameObject, true);
    }

    public void Hide()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    private void OnClickScreen()
    {
        if (!Game.character.isPlaying)
        {
            return;
        }

        EventBusSystem.EventBus.Dispatch(InGameEventType.TutorialAction);
        Hide();
    }
}
