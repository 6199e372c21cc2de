/*
 * Backdrop styles a panel can use: none, transparent, gray or black.
 */
using UnityEngine;
using UnityEngine.Assertions;

public enum PanelBackdropType
{
    None,
    Transparent,
    Gray,
    Black
}
