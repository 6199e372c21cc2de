// Stand-in for NGUI's UIAtlas and UISpriteData: the list of sprites a sprite sheet holds, each
// with its name and size. Serialized field of the atlas: mSprites.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UISpriteData
{
    public string name = "";
    public int width;
    public int height;
}

public class UIAtlas : MonoBehaviour
{
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

    /// <summary>
    /// The sprite of that name, or null when the atlas has none.
    /// </summary>
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        for (int i = 0; i < mSprites.Count; ++i)
        {
            if (mSprites[i] != null && mSprites[i].name == name)
            {
                return mSprites[i];
            }
        }
        return null;
    }
}
