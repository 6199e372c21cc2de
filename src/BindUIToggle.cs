/*
 * Mirrors a bound bool onto an NGUI toggle, assigning only when the toggle's value differs.
 */
using UnityEngine;

public class BindUIToggle : DataSetter<bool>
{
    public UIToggle uiToggle;

    protected override void OnValueChanged(bool newValue)
    {
        if(uiToggle.value != newValue)
            uiToggle.value = newValue;
    }
}
