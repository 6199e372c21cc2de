/*
 * A closable panel: its close button and the Back action both pop it through Close.
 */
using UnityEngine;

public sealed class PanelCredit : PanelBase
{
    [SerializeField]
    UIButton btnClose;
    
    protected override void OnAwake()
    {
        EventDelegate.Add(btnClose.onClick, OnClick_Close);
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
