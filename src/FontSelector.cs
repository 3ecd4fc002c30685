using UnityEngine;

/// <summary>
/// Takes the font set FontManager chose for the current language when enabled.
/// </summary>
public class FontSelector : MonoBehaviour
{
    public LanguageFonts fonts;

    void OnEnable()
    {
        fonts = FontManager.instance.currentFonts;
    }
}
