using UnityEngine;

/// <summary>
/// 능력으로 부술 수 없는 장애물
/// </summary>
public class ObstacleUnbreakable : ObstacleBase
{
    /// <summary>
    /// 효과 액션
    /// </summary>
    public override void OnAction()
    {
        // Stays in place after the hit, unlike the breakable kind.
        Game.character.OnHitObstacle();
    }
}
