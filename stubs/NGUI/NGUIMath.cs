// Stand-in for NGUI's NGUIMath: only MoveRect, which the position tweens use for anchored widgets.
using UnityEngine;

public static class NGUIMath
{
    /// <summary>
    /// Moves the rect by (x, y) in its parent's space, rounded to whole units; an anchored rect
    /// keeps its new place, as its anchor offsets move with it.
    /// </summary>
    public static void MoveRect(UIRect rect, float x, float y)
    {
        if (rect == null)
        {
            return;
        }
        rect.Move(Mathf.RoundToInt(x), Mathf.RoundToInt(y));
    }
}
