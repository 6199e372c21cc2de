/// <summary>
/// Holds one constant string used as the distance leaderboard identifier.
/// </summary>
public static class GPGSIds
{
    
    public const string leaderboard_distance = "YOUR_LEADERBOARD_ID";
}
