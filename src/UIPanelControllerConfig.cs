/*
 * Per-panel settings read by UIPanelController to pick a backdrop, hide lower panels and keep a
 * panel shown.
 */
using UnityEngine;

[System.Serializable]
public class UIPanelControllerConfig
{
    public bool isWholePopup;
    public bool hidePreviousPanels;
    public bool alwaysShow;
    public PanelBackdropType backdropType;
}
