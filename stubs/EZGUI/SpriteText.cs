// Stand-in for EZGUI's SpriteText, not the real one.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public float characterSize = 1f;
    public float lineSpacing = 1.1f;
    public float maxWidth;
    public bool pixelPerfect;
    public float maxWdthInPixels;
    public bool maxWdthInPixelsActivated;

    public string Text
    {
        get { return text; }
        set { text = value ?? ""; }
    }

    public void SetColor(Color c)
    {
        color = c;
    }

    // Height of one line of text.
    public float BaseHeight
    {
        get { return characterSize; }
    }

    // Height of all the lines of the text.
    public float TextHeight
    {
        get
        {
            int lines = string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length;
            if (lines == 0) return 0f;
            return characterSize + (lines - 1) * characterSize * lineSpacing;
        }
    }
}
