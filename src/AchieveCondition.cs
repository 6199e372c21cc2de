/// <summary>
/// Comparison kinds for a condition: strict or inclusive greater and less, or equality.
/// </summary>
public enum AchieveCondition
{
    Greater,
    GreaterOrEquals,
    Less,
    LessOrEquals,
    Equals,
}
