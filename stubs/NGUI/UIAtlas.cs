// Stand-in for NGUI's UIAtlas, not the real one.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x;
    public int y;
    public int width;
    public int height;

    public void SetRect(Rect rect)
    {
        x = Mathf.RoundToInt(rect.x);
        y = Mathf.RoundToInt(rect.y);
        width = Mathf.RoundToInt(rect.width);
        height = Mathf.RoundToInt(rect.height);
    }
}

public class UIAtlas : MonoBehaviour
{
    [SerializeField] Material material;
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

    public Material spriteMaterial
    {
        get { return material; }
        set { material = value; }
    }

    // The art is blank, so the atlas holds an entry for any sprite name asked for.
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        for (int i = 0; i < mSprites.Count; ++i)
        {
            if (mSprites[i] != null && mSprites[i].name == name) return mSprites[i];
        }
        UISpriteData sd = new UISpriteData();
        sd.name = name;
        mSprites.Add(sd);
        return sd;
    }

    // Nothing is drawn, so sprites using the atlas have nothing to refresh.
    public void MarkAsChanged() { }
}
