/// <summary>
/// Play modes, a back-button contract, and static game-wide state: mode, track, character and two
/// flags.
/// </summary>
public enum GamePlayMode
{
    Tutorial,
    Game
}

public interface IBackButtonTarget
{
    bool CanGoBack();
    void GoBack();
}

public static class Game
{
    public static GamePlayMode mode;

    public static TrackBuilder track;
    public static CharacterControl character;

    public static bool isStartedTutorial;
    public static bool isOpenedAds;
}
