using UnityEngine;

/// <summary>
/// 점프/변신 능력으로 부수기 가능한 장애물
/// </summary>
public class ObstacleBreakable : ObstacleBase
{
    /// <summary>
    /// 효과 액션
    /// </summary>
    public override void OnAction()
    {
        // Breakable obstacles disappear after the hit.
        Game.character.OnHitObstacle();
        gameObject.Recycle();
    }
}
