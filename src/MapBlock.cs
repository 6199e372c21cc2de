/*
 * Shows or hides a block's top, left, front and back faces from letters in its extra data.
 */
using UnityEngine;

public class MapBlock : MapObjectBase, ISerializableMapObject
{
    [SerializeField]
    private GameObject faceT;

    [SerializeField]
    private GameObject faceL;

    [SerializeField]
    private GameObject faceF;

    [SerializeField]
    private GameObject faceB;

    public string GetSerializedData()
    {
        return string.Empty;
    }

    public void ApplySerializedData(string data)
    {
        // A face is on when its letter appears anywhere, so "TF" shows top and front.
        faceT.SetActive(data.IndexOf("T") > -1);
        faceL.SetActive(data.IndexOf("L") > -1);
        faceF.SetActive(data.IndexOf("F") > -1);
        faceB.SetActive(data.IndexOf("B") > -1);
    }
}
