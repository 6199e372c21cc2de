/*
 * Pauses the game while open and, when closed by Play or Back, pops itself and starts the resume
 * counter.
 */
using UnityEngine;

public sealed class PanelResume : PanelBase
{
    [SerializeField]
    UIButton btnPlay;
    
    protected override void OnAwake()
    {
        EventDelegate.Add(btnPlay.onClick, OnClick_Play);
        // Dispatched on creation, so opening this panel is what pauses the game.
        EventBusSystem.EventBus.Dispatch(InGameEventType.GamePause);
    }

    void Close()
    {
        navigationController.PopPanel();
        EventBusSystem.EventBus.Dispatch(InGameEventType.GameResumeCounter);
    }

    public override void GoBack()
    {
        Close();
    }

    void OnClick_Play()
    {
        Close();
    }
}
