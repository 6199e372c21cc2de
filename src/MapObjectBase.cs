/*
 * Base for placed map objects. ApplyInfo places the object from its MapObjectInfo and hands the
 * extra string to any ISerializableMapObject component on it, and Release gives the object back
 * through Recycle.
 */
using UnityEngine;

/// <summary>
/// P_MapObjectBase.cs
/// </summary>
public class MapObjectBase : MonoBehaviour, IMapObject
{
    public MapObjectInfo info {
        get;
        protected set;
    }

    /// <summary>
    /// 정보를 넘겨 받아 설정
    /// </summary>
    public virtual void ApplyInfo(MapObjectInfo info)
    {
        this.info = info;

        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.localPosition = info.pos;
        gameObject.transform.localRotation = info.rot.ToQuaternion();

        // With null or empty extra, the component keeps the data it already had.
        if (!string.IsNullOrEmpty(info.extra))
        {
            var serializableMapObject = gameObject.GetComponent<ISerializableMapObject>();

            if (serializableMapObject != null)
            {
                serializableMapObject.ApplySerializedData(info.extra);
            }
        }
    }

    /// <summary>
    /// 반납
    /// </summary>
    public virtual void Release()
    {
        gameObject.Recycle();
    }
}
