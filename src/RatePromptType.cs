/// <summary>
/// None never prompts, Once prompts once by the repeat type alone, Rules prompts when every rule is
/// met.
/// </summary>
public enum RatePromptType
{
    None,
    Once,
    Rules,
}

/// <summary>
/// Once stops after the first prompt; Rated keeps prompting until the user has rated.
/// </summary>
public enum RatePromptRepeatType
{
    Once,
    Rated,
}

/// <summary>
/// LaunchTime: seconds since the first launch. Count: number of checks. Time: seconds since the
/// last prompt.
/// </summary>
public enum RateCondition
{
    LaunchTime,
    Count,
    Time,
}

[System.Serializable]
public class RatePromptRule
{
    public RateCondition condition;
    /// <summary>
    /// The rule is met when the condition's value reaches this amount.
    /// </summary>
    public int amount;
}
