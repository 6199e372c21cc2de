/// <summary>
/// Gameplay events: start, pause, resume, game over, continue, touch input and tutorial signals.
/// </summary>
public enum InGameEventType
{
	GameStart,
	GamePause,
    GameResumeCounter,
    GameResume,
    GameOver,
    GameContinue,
	TouchAction,
    ResetTouchAction,

	TutorialOpen,
	TutorialClose,
	TutorialAction,
    WillGameOver,
}
