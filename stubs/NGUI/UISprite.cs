// Stand-in for NGUI's UISprite: a widget showing one sprite of an atlas by name.
// Serialized fields: mAtlas, mSpriteName.
using UnityEngine;

public class UISprite : UIWidget
{
    [SerializeField] protected UIAtlas mAtlas;
    [SerializeField] protected string mSpriteName = "";

    public UIAtlas atlas
    {
        get { return mAtlas; }
    }

    public string spriteName
    {
        set { mSpriteName = value ?? ""; }
    }

    /// <summary>
    /// Takes the sprite's size in the atlas; an unknown sprite leaves the size alone.
    /// </summary>
    public void MakePixelPerfect()
    {
        UISpriteData data = (mAtlas != null) ? mAtlas.GetSprite(mSpriteName) : null;
        if (data != null)
        {
            width = data.width;
            height = data.height;
        }
    }
}
