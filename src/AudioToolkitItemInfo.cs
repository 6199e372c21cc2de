/// <summary>
/// One Audio Toolkit item: its category, its item id, and whether it plays as music.
/// </summary>
[System.Serializable]
public class AudioToolkitItemInfo
{
    public string categoryName;
    public string itemId;
    public bool isMusic;
}

/// <summary>
/// An item keyed by name; the key is turned into the table's key type by its owner.
/// </summary>
[System.Serializable]
public class AudioToolkitItemEntry
{
    public string key;
    public AudioToolkitItemInfo value;
}
