/*
 * Extends UIButton so each state shows its own GameObject: after the base state change, all four
 * are hidden and the one for the new state shown, falling back to normalWidget when an optional
 * one is unset.
 */
using UnityEngine;

/// <summary>
/// Get UIButtonWidget. (UNIT 5 Ver.0.1)
/// UNIT 5 でサポートされていない為 UIButtonMessage.cs を UIButtonWidget.cs に置き換えます。
/// </summary>
// 本サンプルはUIButtonをクラスを継承しています。
[AddComponentMenu("NGUI/Interaction/Button WidgetToggle (UNIT5)")]
[RequireComponent(typeof(BoxCollider))]
public class UIButtonWidget : UIButton
{
    /// <summary>
    /// Required, as it is the fallback for every unset state.
    /// </summary>
    public GameObject normalWidget;
    public GameObject hoverWidget;      // optional
    public GameObject pressedWidget;    // optional
    public GameObject disabledWidget;    // optional

    public override void SetState(State state, bool immediate)
    {
        // Base call first so UIButton's own state handling runs before the widgets swap.
        base.SetState(state, immediate);

        NGUITools.SetActive(normalWidget, false);
        if (hoverWidget != null) NGUITools.SetActive(hoverWidget, false);
        if (pressedWidget != null) NGUITools.SetActive(pressedWidget, false);
        if (disabledWidget != null) NGUITools.SetActive(disabledWidget, false);

        switch (state)
        {
            case State.Normal:
                NGUITools.SetActive(normalWidget, true);
                break;
            case State.Hover:
                NGUITools.SetActive(hoverWidget == null ? normalWidget : hoverWidget, true);
                break;
            case State.Pressed:
                NGUITools.SetActive(pressedWidget == null ? normalWidget : pressedWidget, true);
                break;
            case State.Disabled:
                NGUITools.SetActive(disabledWidget == null ? normalWidget : disabledWidget, true);
                break;
            // Any other state leaves all four widgets hidden.
            default:
                break;
        }
    }
}
