/*
 * Turn sign whose checkpoint flag is kept as "1" or "0" in its extra data.
 */
using EventBusSystem;
using UnityEngine;

/// <summary>
/// 표지판 종류 : 턴
/// </summary>
public class SignTurn : SignActionBase, ISerializableMapObject
{
    public bool isCheckPoint
    {
        get { return _isCheckPoint; }
    }

    [SerializeField]
    private bool _isCheckPoint;

    [SerializeField]
    private GameObject checkPoint;

    public string GetSerializedData()
    {
        return string.Format("{0}", _isCheckPoint ? "1" : "0");
    }

    public void ApplySerializedData(string data)
    {
        // Any string other than "1", including "true", clears the flag.
        _isCheckPoint = data == "1";
    }
}
