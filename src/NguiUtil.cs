/*
 * Static helpers for NGUI: one centers a scroll view's panel on a point and clamps it to its
 * content, the rest toggle arrays of objects by index, set text on many labels and hook a child
 * button's click.
 */
using UnityEngine;

/// <summary>
/// Ngui util.
/// </summary>
public sealed class NguiUtil
{
    /// <summary>
    /// スクロール中心を移動
    /// CenterOnChild のコードを流用
    /// </summary>
    public static void CenterOn(UIScrollView _uiScroll, Transform _target)
    {
        // Centers on the target's world position.
        CenterOn(_uiScroll, _target.position);
    }
    public static void CenterOn(UIScrollView _uiScroll, Vector3 _target)
    {
        var uiPanel = _uiScroll.GetComponent<UIPanel>();
        var t = uiPanel.transform;
        // Corners 0 and 2 are opposite, so their midpoint is the clip area's world center.
        Vector3[] localCorners = uiPanel.worldCorners;

        // Screen position center
        var vCenter = (localCorners[2] + localCorners[0]) * 0.5f;

        // Offset how off-center the object is
        var vOffsetPos = t.InverseTransformPoint(_target);
        // Both points go into panel-local space, the units of localPosition and clipOffset; a
        // target at (120, 40) with center (20, 40) gives an offset of (100, 0).
        var vOffsetCenter = t.InverseTransformPoint(vCenter);
        var vOffset = vOffsetPos - vOffsetCenter;

        // Locked axes and z are zeroed so centering moves only along axes the scroll view allows.
        if (!_uiScroll.canMoveHorizontally) vOffset.x = 0f;
        if (!_uiScroll.canMoveVertically) vOffset.y = 0f;
        vOffset.z = 0f;

        // Update the effected panel
        t.localPosition -= vOffset;
        // Moving the panel by -offset and clipOffset by +offset keeps the visible window fixed
        // while content slides under it.
        var v = uiPanel.clipOffset;
        v.x += vOffset.x;
        v.y += vOffset.y;
        uiPanel.clipOffset = v;

        // Constrain the panel to valid bounds
        var uiBound = _uiScroll.bounds;
        // CalculateConstrainOffset gives the shift that pulls the content bounds back inside the
        // clip area after centering overshot them.
        Vector3 vConstOffset = uiPanel.CalculateConstrainOffset(uiBound.min, uiBound.max);

        if (!_uiScroll.canMoveHorizontally) vConstOffset.x = 0f;
        if (!_uiScroll.canMoveVertically) vConstOffset.y = 0f;

        // Only corrections larger than about 0.32 units move the panel, and the result is rounded
        // to whole units; the clip offset follows the move the panel made.
        if (vConstOffset.sqrMagnitude > (0.1f))
        {
            var vPos = t.localPosition + vConstOffset;
            vPos.x = Mathf.Round(vPos.x);
            vPos.y = Mathf.Round(vPos.y);
            // From localPosition (10, 20) a correction of (3.4, -7.6) rounds to (13, 12), so the
            // stored correction becomes (3, -8).
            vConstOffset = vPos - t.localPosition;
            t.localPosition = vPos;
        }
        else
        {
            // Small corrections are dropped so the clipOffset update below subtracts nothing.
            vConstOffset = Vector3.zero;
        }

        var vUiPanelOffset = uiPanel.clipOffset;
        vUiPanelOffset.x -= vConstOffset.x;
        vUiPanelOffset.y -= vConstOffset.y;
        uiPanel.clipOffset = vUiPanelOffset;
    }

    /// <summary>
    /// Buttonの表示切り替え
    /// </summary>
    public static void ToggleButton(UIButton[] _items, bool _on)
    {
        // _on true shows element 1 and hides element 0, false the reverse; at least two entries
        // are needed.
        NGUITools.SetActive(_items[0].gameObject, _on ? false : true);
        NGUITools.SetActive(_items[1].gameObject, _on ? true : false);
    }
    //--------------------
    public static void ToggleButton(GameObject[] _items, bool _on)
    {
        NGUITools.SetActive(_items[0], _on ? false : true);
        NGUITools.SetActive(_items[1], _on ? true : false);
    }

    /// <summary>
    /// Sprite表示のし、切り替え
    /// </summary>
    public static void ToggleItems(UISprite[] _items, int _idx, bool _onlyOne)
    {
        // With _onlyOne just element _idx shows; otherwise 0 through _idx show like a gauge, so
        // four items with _idx 2 leave only item 3 hidden, and a negative _idx hides all.
        if (_onlyOne)
        {
            for (int i = 0; _items.Length > i; ++i)
            {
                NGUITools.SetActive(_items[i].gameObject, (i == _idx));
            }
        }
        else
        {
            for (int i = 0; _items.Length > i; ++i)
            {
                NGUITools.SetActive(_items[i].gameObject, (i <= _idx));
            }
        }
    }

    /// <summary>
    /// Sprite & Label表示のし、切り替え
    /// </summary>
    public static void ToggleItems(UIWidget[] _items, int _idx, bool _onlyOne)
    {
        if (_onlyOne)
        {
            for (int i = 0; _items.Length > i; ++i)
            {
                NGUITools.SetActive(_items[i].gameObject, (i == _idx));
            }
        }
        else
        {
            for (int i = 0; _items.Length > i; ++i)
            {
                NGUITools.SetActive(_items[i].gameObject, (i <= _idx));
            }
        }
    }
    //--------------------
    public static void ToggleItems(GameObject[] _items, int _idx, bool _onlyOne)
    {
        if (_onlyOne)
        {
            for (int i = 0; _items.Length > i; ++i)
            {
                NGUITools.SetActive(_items[i], (i == _idx));
            }
        }
        else
        {
            for (int i = 0; _items.Length > i; ++i)
            {
                NGUITools.SetActive(_items[i], (i <= _idx));
            }
        }
    }

    /// <summary>
    /// 文字の出力
    /// </summary>
    public static void SetText(UILabel[] _items, string _text)
    {
        for (int i = 0; _items.Length > i; ++i)
        {
            _items[i].text = _text;
        }
    }

    /// <summary>
    /// ボタン初期化
    /// </summary>
    public static UIButton SetButtonCallback(Transform _parent, string _btnPath, EventDelegate.Callback _callback)
    {
        // If no child matches _btnPath, FindChild gives null and GetComponent throws;
        // EventDelegate.Set replaces onClick's list with this one callback.
        var btn = _parent.FindChild(_btnPath).GetComponent<UIButton>();
        EventDelegate.Set(btn.onClick, _callback);
        return btn;
    }
}
