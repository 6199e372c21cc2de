/// <summary>
/// Kept in the track data as its number, so members keep their values.
/// </summary>
public enum SignGizmoType
{
    Start,
    End,
}
