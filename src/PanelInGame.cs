/*
 * Drives the in-game HUD from InGameEventType messages on the event bus. Start and resume show the
 * pause button, and pause and impending game over hide it. The tutorial overlay follows those
 * events only when Game.isStartedTutorial is set. Tutorial open and close events also switch the
 * action button off and on. The pause button and Back push the GameResume panel.
 */
using UnityEngine;
using EventBusSystem;

public sealed class PanelInGame : PanelBase
{
    [SerializeField]
    UIButton btnPause;
    [SerializeField]
    BtnAction btnAction;
    [SerializeField]
    Tutorial tutorial;
    
    protected override void OnAwake()
    {
        // Bound until destroy, so the bus lets go of a destroyed panel.
        this.BindUntilDestroy<InGameEventType>(OnInGameEvent);
        EventDelegate.Add(btnPause.onClick, OnClick_Pause);
        // Hidden until a GameStart or GameResume event arrives.
        NGUITools.SetActive(btnPause.gameObject, false);
    }

    void OnInGameEvent(InGameEventType e)
    {
        switch (e)
        {
            case InGameEventType.GameStart:
            case InGameEventType.GameResume:
                NGUITools.SetActive(btnPause.gameObject, true);
                // The tutorial overlay follows pause and resume only while a tutorial is in
                // progress.
                if (Game.isStartedTutorial)
                    tutorial.Show();
                break;

            case InGameEventType.GamePause:
                NGUITools.SetActive(btnPause.gameObject, false);
                if (Game.isStartedTutorial)
                    tutorial.Hide();
                break;

            case InGameEventType.ResetTouchAction:
                btnAction.Reset();
                break;

            case InGameEventType.TutorialOpen:
                // The action button is switched off while a tutorial step is open and back on at
                // TutorialClose.
                btnAction.Toggle(false);
                tutorial.Show();
                break;
            
            case InGameEventType.TutorialClose:
                btnAction.Toggle(true);
                tutorial.Hide();
                break;

            case InGameEventType.WillGameOver:
                // Hiding the button also makes Back do nothing, through the check in GoBack.
                NGUITools.SetActive(btnPause.gameObject, false);
                break;
        }
    }

    /// <summary>
    /// Back pauses only a run under way, as the pause button does: it shows only then.
    /// </summary>
    public override void GoBack()
    {
        if (btnPause.gameObject.activeSelf)
            OnClick_Pause();
    }

    void OnClick_Pause()
    {
        navigationController.PushPanel(PanelType.GameResume);
    }
}
