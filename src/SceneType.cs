/// <summary>
/// SceneInfos lists its scenes in this order; Splash is the first scene loaded.
/// </summary>
public enum SceneType
{
    Splash,
    Title,
    Game,
}
