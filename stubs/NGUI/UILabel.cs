// Stand-in for NGUI's UILabel: a widget showing text. Serialized field: mText.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] protected string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}
