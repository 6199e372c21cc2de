/*
 * Shows a gained amount as "+N", with the number in NGUI color markup. Init sets the label after
 * the push. Close and Back pop the panel.
 */
using UnityEngine;

public sealed class PanelFeedbackReward : PanelBase
{
    [SerializeField]
    UIButton btnClose;
    [SerializeField]
    UILabel lblAmount;
    
    protected override void OnAwake()
    {
        EventDelegate.Add(btnClose.onClick, OnClick_Close);
    }

    public void Init(int amount)
    {
        lblAmount.text = string.Format("+[F8E63B]{0}[-]", amount.ToString());
    }

    void Close()
    {
        navigationController.PopPanel();
    }

    public override void GoBack()
    {
        Close();
    }

    void OnClick_Close()
    {
        Close();
    }
}
