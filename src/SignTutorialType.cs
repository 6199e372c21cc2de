/// <summary>
/// Kept in the track data as its number. Only Swipe closes its tutorial when the character leaves
/// the sign.
/// </summary>
public enum SignTutorialType
{
    Tap,
    Swipe,
}
