using DG.Tweening;
using EventBusSystem;
using UnityEngine;

/// <summary>
/// 아이템 기본 클래스
/// </summary>
public class ItemBase : MapObjectBase
{
    [SerializeField]
    protected Transform pivot;

    /// <summary>
    /// 캐릭터 부딪쳤을 때 감지
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // Hits are ignored while the character is not playing.
        if (!Game.character.isPlaying) return;
        // Only the character's own collider triggers an item; other colliders are ignored.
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
