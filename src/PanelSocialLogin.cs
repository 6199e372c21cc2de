/*
 * Back is ignored; PanelResult's login callback pops this panel.
 */
using UnityEngine;

public sealed class PanelSocialLogin : PanelBase
{
    public override void GoBack()
    {
        // do nothing
    }
}
