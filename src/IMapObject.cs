/// <summary>
/// Map-object contracts: apply info and release, or save and restore state as strings.
/// </summary>
public interface IMapObject
{
    void ApplyInfo(MapObjectInfo info);

    void Release();
}


public interface ISerializableMapObject
{
    string GetSerializedData();
    void ApplySerializedData(string data);
}
