// Stand-in for NGUI's UITexture: a widget showing a whole texture. Serialized field: mTexture.
using UnityEngine;

public class UITexture : UIWidget
{
    [SerializeField] protected Texture mTexture;

    public Texture mainTexture
    {
        set { mTexture = value; }
    }
}
