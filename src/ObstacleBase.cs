using UnityEngine;

/// <summary>
/// 장애물 기본 정의
/// </summary>
public class ObstacleBase : MapObjectBase
{
    /// <summary>
    /// 캐릭터 부딪쳤을 때 감지
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // Ignored unless the character is playing and owns the collider.
        if (!Game.character.isPlaying) return;
        if (!Game.character.Equals(other)) return;

        OnAction();
    }

    /// <summary>
    /// 효과 액션
    /// </summary>
    public virtual void OnAction()
    {
    }
}
