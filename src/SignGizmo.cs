/*
 * Gizmo sign whose type is kept in extra data as its integer value, such as "2"; a non-integer
 * string makes int.Parse throw.
 */
using UnityEngine;

/// <summary>
/// 표지판 종류 : 기즈모
/// </summary>
public class SignGizmo : SignBase, ISerializableMapObject
{
    public SignGizmoType type
    {
        get { return _type; }
    }

    [SerializeField]
    private SignGizmoType _type;

    public string GetSerializedData()
    {
        return string.Format("{0}", (int)_type);
    }

    public void ApplySerializedData(string data)
    {
        _type = ((SignGizmoType)int.Parse(data));
    }
}
