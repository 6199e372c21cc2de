/// <summary>
/// Default is 0, so an unset channel field reads as Default.
/// </summary>
public enum AudioChannelType
{
    Default,
    Music,
    Ambience
}

/// <summary>
/// Disabled is 0, the value of an unset pick mode. A new mode inserted before the last one
/// renumbers the modes after it.
/// </summary>
public enum AudioPickSubItemMode
{
    Disabled,
    Random,                 ///< Pick one of the bound items randomly.
    RandomNotSameTwice,     ///< Pick one of the bound items randomly and avoid repeating the same item twice in a row (only valid if more than 2 items)
    Sequence,               ///< Pick the bound items sequentially.
    SequenceWithRandomStart,///< Like sequential but start with a random item each time.
    AllSimultaneously,      ///< Play all the bound items simultaneously.
    TwoSimultaneously,      ///< Play two (1st and last) out of the bound items simultaneously.
    StartLoopSequenceWithFirst,///< Like sequential but always start with the first item, then start loop with the rest
    RandomNotSameTwiceOddsEvens///< Pick one of the bound items randomly and avoid repeating the same item twice in a row (only valid if more than 2 items)
}

public enum AudioSubItemType
{
    Clip,
    Item
}
