/// <summary>
/// Fills the language popup's title, OK and cancel labels from Strings when the menu starts.
/// </summary>
public class LanguageMenu : UnityEngine.MonoBehaviour
{
    public SpriteText tittleText;
    public SpriteText okText;
    public SpriteText cancelText;
	
	void Start ()
    {
        tittleText.Text = Strings.MENU_CHANGE_LANGUAGE;
        okText.Text = Strings.POPUP_OK;
        cancelText.Text = Strings.POPUP_CANCEL;
    }
}
