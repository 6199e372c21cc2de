/*
 * Shows a bound string on an NGUI label, passing it through a format string when one is set.
 */
using UnityEngine;

public class BindUILabel : DataSetter<string>
{
    public UILabel uiLabel;
    public string format;

    protected override void OnValueChanged(string newValue)
    {
        // An empty or null format writes the value as is; a format such as "HP: {0}" with "5"
        // gives "HP: 5".
        if(string.IsNullOrEmpty(format))
            uiLabel.text = newValue;
        else
            uiLabel.text = string.Format(format, newValue);
    }
}
