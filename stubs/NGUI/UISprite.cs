// Stand-in for NGUI's UISprite, not the real one.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    [SerializeField] string mSpriteName = "";

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}
