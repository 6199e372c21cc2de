/// <summary>
/// PanelPrefabs lists its prefabs in this order, so a new member goes at the end. Splash, Title,
/// Static and InGame are the scenes' own panels; Static is the game's HUD that always shows.
/// </summary>
public enum PanelType
{
    Splash,
    Title,
    Static,
    InGame,
    Select,
    Setting,
    Credits,
    SocialLogin,
    Promotion,
    Tutorial,
    GameResume,
    GameContinue,
    GameResultBefore,
    GameResult,
    FeedbackBuy,
    FeedbackGatcha,
    FeedbackReward,
    FeedbackRewardMore,
    AdInterstitial,
    AdVideo,
}
