using UnityEngine;

/// <summary>
/// 표지판 기본 정의
/// </summary>
public class SignBase : MapObjectBase
{
    /// <summary>
    /// 좌표로 방향 인덱스 구하기.0~15로 반환
    /// </summary>
    public int GetDirectionIndex()
    {
        // Direction comes from world rotation, so a parent rotation changes the result.
        return gameObject.transform.rotation.ToDirIndex();
    }
}
