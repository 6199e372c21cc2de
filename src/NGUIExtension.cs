/*
 * NGUI helpers: one gets a component from a widget's GameObject and adds it if it is missing; the
 * other swaps a sprite and sizes it to the atlas entry.
 */
using UnityEngine;

public static class NGUIExtension
{
    public static T GetOrAddComponent<T>(this UIRect ui) where T : Component
    {
        var comp = ui.gameObject.GetComponent<T>();
        if(comp == null)
        {
            comp = ui.gameObject.AddComponent<T>();
        }
        return comp;
    }

    public static void ChangeSprite(this UISprite sprite, string spriteName)
    {
        UISpriteData spriteData = sprite.atlas.GetSprite (spriteName);
        // A name not found in the atlas leaves the sprite's name and size unchanged.
        if(spriteData == null)
        {
            return;
        }

        sprite.spriteName = spriteName;
        sprite.width = spriteData.width;
        sprite.height = spriteData.height;
    }
}
