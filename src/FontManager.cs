using UnityEngine;

/// <summary>
/// Picks the font set (LanguagesFontXX on this object) that has the glyphs of the current
/// language; Latin languages without their own set use the English one. The fonts are
/// placeholders here, so the choice is only recorded.
/// </summary>
public class FontManager : Melmera.Singleton<FontManager>
{
    public static new FontManager instance
    {
        get { return FindOrCreate(); }
    }

    /// <summary>
    /// The font set FontSelectors apply; null when this object holds no set for the language.
    /// </summary>
    public LanguageFonts currentFonts;

    protected override void Awake()
    {
        InitSinglenton(true);
    }

    public void SetNGUIFont()
    {
        switch (Constants.LANGUAGE)
        {
            case Constants.LANGUAGES.Russian:
                currentFonts = GetComponent<LanguagesFontRU>();
                break;
            case Constants.LANGUAGES.Chinese:
                currentFonts = GetComponent<LanguagesFontCN>();
                break;
            case Constants.LANGUAGES.Japanese:
                currentFonts = GetComponent<LanguagesFontJP>();
                break;
            case Constants.LANGUAGES.Korean:
                currentFonts = GetComponent<LanguagesFontKR>();
                break;
            case Constants.LANGUAGES.German:
                currentFonts = GetComponent<LanguagesFontDE>();
                break;
            case Constants.LANGUAGES.Persian:
                currentFonts = GetComponent<LanguagesFontIRN>();
                break;
            default:
                currentFonts = GetComponent<LanguagesFontEN>();
                break;
        }
        Debug.Log("[FontManager] fonts for " + Constants.LANGUAGE);
    }
}
