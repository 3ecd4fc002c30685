/*
 * Runs the options panel, which switches among three containers: the option toggles, an about page
 * and a language picker. Start binds each option button either to a toggle on the shared Options
 * object or to a container switch, and binds each language button to SelectLanguage.
 * ToggleLanguage stores the current language button as both active and last, and SelectLanguage
 * moves the active marker. ChangeLanguage compares the two markers to decide whether to load new
 * strings, save the choice to Profile, reset the font and request the menu level. Back steps from
 * a sub-page to the option list, or from the list to the main menu.
 */
using System;
using System.Reflection;
using UnityEngine;
using Melmera;

public class NGOptions : AbsNGUIPanel {
    #region Structs

    /// <summary>
    /// Pairs a language button with its checkbox sprite. A copy of this struct shares the same
    /// referenced UI objects, so SetToggle on a copy still changes the sprite shown on screen.
    /// </summary>
    [Serializable]
    private struct LanguageButton
    {
        public UIButton button;
        public UISprite toggleSprite;

        /// <summary>
        /// Identifies the language by the button's position among its siblings, so the hierarchy
        /// order must match the numbering used in ChangeLanguage.
        /// </summary>
        public int index {
            get {
                return button.transform.GetSiblingIndex();
            }
        }

        public void SetToggle(bool value)
        {
            toggleSprite.spriteName = value ? m_spriteToggleOn : m_spriteToggleOff;
        }

        /// <summary>
        /// Two entries are equal when they wrap the same button GameObject; ChangeLanguage relies
        /// on this to see that the selection did not change.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj is LanguageButton)
                return button.gameObject == ((LanguageButton)obj).button.gameObject;
            return false;
        }
    }

    #endregion

    #region Vars

    private const string m_spriteToggleOn = "activation_box_on";
    private const string m_spriteToggleOff = "activation_box_off";

    [SerializeField] [Header("Options")] private GameObject m_optionsContainer;
    [SerializeField] private UIButton[] m_optionsButtons;
    /// <summary>
    /// Indexed like m_optionsButtons. The click lambdas write fixed slots 0 to 3, so MUSIC, SOUND,
    /// JOYSTICK and NOTIFICATION must have the values 0 to 3 in that order for each checkbox to
    /// update itself.
    /// </summary>
    [SerializeField] private UISprite[] m_optionsToggle;
    /// <summary>
    /// Also holds a BACK slot, which has a label but no button case in Start.
    /// </summary>
    [SerializeField] private UILabel[] m_optionsLabels;
    [SerializeField] private GameObject m_backButtonContainer;

    [SerializeField] [Header("About")] private GameObject m_aboutContainer;
    [SerializeField] private UILabel[] m_AboutLabels;

    [SerializeField] [Header("Language")] private GameObject m_languageContainer;
    [SerializeField] private LanguageButton[] m_languageButtons;
    [SerializeField] private UILabel[] m_languageLabels;

    /// <summary>
    /// The highlighted button, compared with m_lastLanguageButton, the language in use when the
    /// picker opened; both hold null members until ToggleLanguage first opens the picker.
    /// </summary>
    private LanguageButton m_activeLanguageButton;
    private LanguageButton m_lastLanguageButton;

    #endregion

    #region Methods

    private void Start() {
        Options opt = Melmera.Singleton<SetUpMatch>.instance.options;

        for (byte i = 0, max = (byte)m_optionsButtons.Length; i < max; i++)
        {
            switch (i)
            {
                case (byte)UIOptionsButton.MUSIC:
                    // Paints slot 0 with the state that SetMusic returns, so the checkbox follows
                    // the value Options reports rather than flipping on its own.
                    m_optionsButtons[i].onClick.Add(new EventDelegate(()=> { m_optionsToggle[0].spriteName = opt.SetMusic() ? m_spriteToggleOn : m_spriteToggleOff;}));
                    // The initial sprite comes from the current audio state, so the checkbox is
                    // correct before any click.
                    m_optionsToggle[i].spriteName = AudioManager.instance.isMusic ? m_spriteToggleOn : m_spriteToggleOff;
                    break;
                case (byte)UIOptionsButton.SOUND:
                    m_optionsButtons[i].onClick.Add(new EventDelegate(() => { m_optionsToggle[1].spriteName = opt.SetSoundFx() ? m_spriteToggleOn : m_spriteToggleOff; }));
                    m_optionsToggle[i].spriteName = AudioManager.instance.isSoundFX ? m_spriteToggleOn : m_spriteToggleOff;
                    break;
                case (byte)UIOptionsButton.JOYSTICK:
                    m_optionsButtons[i].onClick.Add(new EventDelegate(() => { m_optionsToggle[2].spriteName = opt.SetJoystick() ? m_spriteToggleOn : m_spriteToggleOff; }));
                    // A stored value of 1 shows the checkbox on; any other value, including the
                    // default of 0 for a missing key, shows it off.
                    m_optionsToggle[i].spriteName = PlayerPrefs.GetInt(SaveKey.CONTROL_SCHEME) == 1 ? m_spriteToggleOn : m_spriteToggleOff;
                    break;
                case (byte)UIOptionsButton.NOTIFICATION:
                    m_optionsButtons[i].onClick.Add(new EventDelegate(() => { m_optionsToggle[3].spriteName = opt.SetNotification() ? m_spriteToggleOn : m_spriteToggleOff; }));                    
                    m_optionsToggle[i].spriteName = Profile.instance.RestoreInt(SaveKey.CONFIG_NOTIFICATION_ON) == 1 ? m_spriteToggleOn : m_spriteToggleOff;
                    break;
                case (byte)UIOptionsButton.LANGUAGE:
                    m_optionsButtons[i].onClick.Add(new EventDelegate(ToggleLanguage));                    
                    break;
                case (byte)UIOptionsButton.ABOUT:
                    m_optionsButtons[i].onClick.Add(new EventDelegate(ToggleAbout));
                    break;
            }
        }

        for (byte i = 0, max = (byte)m_languageButtons.Length; i < max; i++)
        {
            // Copying into a local inside the loop gives each lambda its own btn; capturing i
            // would leave every lambda reading the value it held after the loop ended.
            LanguageButton btn = m_languageButtons[i];

            btn.button.onClick.Add(new EventDelegate(() => { SelectLanguage(btn.button.gameObject); }));
        }

        // Runs after binding and fills the labels from whichever Strings set is loaded.
        UpdateLabels();
    }

    public override void Display(bool visible)
    {
        if (gameObject.activeSelf != visible)
        {
            gameObject.SetActive(visible);

            // Each time the panel opens it resets to the option list and takes over the back
            // button, so reopening never lands on the about page or the picker.
            if (visible)
            {
                if (!m_optionsContainer.activeSelf)
                {
                    m_optionsContainer.SetActive(true);
                }

                if (m_aboutContainer.activeSelf)
                {
                    m_aboutContainer.SetActive(false);
                }

                if (m_languageContainer.activeSelf)
                {
                    m_languageContainer.SetActive(false);
                }

                BackButtonManager.instance.SetButtonFunction(Back);
            }
        }
    }

    private void ToggleAbout()
    {
        // Does nothing while the language picker is open, because then neither the option list nor
        // the about page is showing.
        if (!m_optionsContainer.activeSelf && !m_aboutContainer.activeSelf)
        {
            return;
        }

        // Flips between the about page and the option list; the click sound plays only when the
        // about page opens.
        bool toggle = !m_aboutContainer.activeSelf;

        m_aboutContainer.SetActive(toggle);
        m_optionsContainer.SetActive(!toggle);

        if (toggle)
        {
            Singleton<SetUpMatch>.instance.PlayClickSound();
        }
    }

    public void ToggleLanguage()
    {
        if (!m_optionsContainer.activeSelf && !m_languageContainer.activeSelf)
        {
            return;
        }

        bool toggle = !m_languageContainer.activeSelf;

        m_languageContainer.SetActive(toggle);
        m_optionsContainer.SetActive(!toggle);
        // The back button container is hidden while the picker shows and restored when the picker
        // closes.
        m_backButtonContainer.SetActive(!toggle);

        if (toggle)
        {
            Singleton<SetUpMatch>.instance.PlayClickSound();
            // Highlights the button at the index of the current LANGUAGE and stores it as both
            // active and last, so confirming without another pick counts as no change.
            m_activeLanguageButton = m_lastLanguageButton = m_languageButtons[(int)Constants.LANGUAGE];
            m_activeLanguageButton.SetToggle(true);
        }
    }

    public void SelectLanguage(GameObject go)
    {
        Debug.Log(go.name + " " + go.transform.GetSiblingIndex());

        Singleton<SetUpMatch>.instance.PlayClickSound();
        // Clears the old highlight before moving it. The button is looked up by sibling index, so
        // the array must be in the same order as the hierarchy.
        m_activeLanguageButton.SetToggle(false);
        m_activeLanguageButton = m_languageButtons[go.transform.GetSiblingIndex()];
        m_activeLanguageButton.SetToggle(true);
    }

    public void ChangeLanguage()
    {
        Singleton<SetUpMatch>.instance.PlayClickSound();

        // An unchanged selection only closes the picker, without saving anything or loading a
        // level.
        if (m_activeLanguageButton.Equals(m_lastLanguageButton))
        {
            ToggleLanguage();
            return;
        }
        // Every language flag is cleared first and only the chosen one is set to 1, so at most one
        // flag holds 1 afterward. An index with no case leaves them all at 0.
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_ENGLISH, 0, true);
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_PORTUGUESE, 0, true);
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_RUSSIAN, 0, true);
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_CHINESE, 0, true);
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_SPANISH, 0, true);
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_FRENCH, 0, true);
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_GERMAN, 0, true);
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_KOREAN, 0, true);
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_JAPANESE, 0, true);
        Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_PERSIAN, 0, true);
        // The sibling index picks the Strings loader, the LANGUAGE value and the saved flag
        // together. Index 6 is Japanese and 7 is German, which differs from the order of the reset
        // calls above.
        switch (m_activeLanguageButton.index)
        {
            case (byte)Constants.LANGUAGES.English:
                StringsEN.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.English;
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_ENGLISH, 1, true);
                break;
            case (byte)Constants.LANGUAGES.Portuguese:
                StringsPT.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.Portuguese;
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_PORTUGUESE, 1, true);
                break;
            case (byte)Constants.LANGUAGES.Russian:
                StringsRU.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.Russian;
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_RUSSIAN, 1, true);
                break;
            case 3:
                StringsCN.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.Chinese;
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_CHINESE, 1, true);
                break;
            case 4:
                StringsES.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.Spanish;
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_SPANISH, 1, true);
                break;
            case 5:
                StringsFR.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.French;
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_FRENCH, 1, true);
                break;
            case 6:
                StringsJP.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.Japanese;
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_JAPANESE, 1, true);
                break;
            case 7:
                StringsDE.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.German;
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_GERMAN, 1, true);
                break;
            case 8:
                StringsKR.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.Korean;
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_KOREAN, 1, true);
                break;
            case 9:
                StringsIRN.LoadLanguage();
                Constants.LANGUAGE = Constants.LANGUAGES.Persian;
                // For Persian, each public string field of Strings is read, passed through
                // faConvert and written back by reflection; fields of other types are counted and
                // left unchanged.
                Type t = typeof(Strings);
                FieldInfo[] fi = t.GetFields();
                int cont = 0;
                int cont_ = 0;
                for(int fic = 0, maxfi = fi.Length; fic<maxfi;fic++)
                {
                    var value = fi[fic];
                    if (value.FieldType == typeof(string))
                    {
                        value.SetValue(value, System.Collections.Fa.faConvert((string)value.GetValue(value)));
                        cont++;
                    }
                    else
                        cont_++;
                }
                Profile.instance.Save(SaveKey.CONFIG_LANGUAGE_PERSIAN, 1, true);
                // Runs only after the string fields have been converted.
                StringsIRN.ResetArrays();
                break;
        }

        // The font reset and the level request run after every branch, including an index with no
        // case.
        FontManager.instance.SetNGUIFont();

        LoadingManager.instance.SetLoadingLevel("MainMenu_03", false, false, true, false);
    }

    /// <summary>
    /// From a sub-page, restores the option list and the back button and hides the about page and
    /// the picker. From the list, hides this panel, shows the main menu and points the back button
    /// at Quit.
    /// </summary>
    public void Back()
    {
        Singleton<SetUpMatch>.instance.PlayBackSound();

        if (!m_optionsContainer.activeSelf)
        {
            m_optionsContainer.SetActive(true);
            m_backButtonContainer.SetActive(true);

            if (m_aboutContainer.activeSelf)
            {
                m_aboutContainer.SetActive(false);
            }

            if (m_languageContainer.activeSelf)
            {
                m_languageContainer.SetActive(false);
            }
        }
        else
        {
            Display(false);
            Singleton<NGSetupMatch>.instance.mainMenu.Display(true);

            // Replaces the Back binding that Display set when the panel opened.
            BackButtonManager.instance.SetButtonFunction(Singleton<SetUpMatch>.instance.options.Quit);
        }
    }

    private void UpdateLabels()
    {
            m_optionsLabels[(byte)UIOptionsButton.MUSIC        ].text = Strings.MENU_MUSIC;
            m_optionsLabels[(byte)UIOptionsButton.SOUND        ].text = Strings.MENU_SOUND;
            m_optionsLabels[(byte)UIOptionsButton.JOYSTICK     ].text = Strings.MENU_JOYSTICK_POPUP_JOYSTICK;
            m_optionsLabels[(byte)UIOptionsButton.NOTIFICATION ].text = Strings.MENU_NOTIFICATION;
            m_optionsLabels[(byte)UIOptionsButton.LANGUAGE     ].text = Strings.MENU_LANGUAGE;
            m_optionsLabels[(byte)UIOptionsButton.ABOUT        ].text = Strings.MENU_ABOUT;
            m_optionsLabels[(byte)UIOptionsButton.BACK         ].text = Strings.MENU_BACK;
            m_AboutLabels [(byte)UIAboutOptions.ABOUT_THIS_GAME].text = Strings.MENU_ABOUT_THIS_GAME;
            m_AboutLabels [(byte)UIAboutOptions.DESCRIPTIONS   ].text = Strings.ABOUT;
            // Language labels use fixed slots: 0, 1 and 2 get the change-language, OK and cancel
            // texts.
            m_languageLabels[(byte)0].text = Strings.MENU_CHANGE_LANGUAGE;
            m_languageLabels[(byte)1].text = Strings.POPUP_OK;
            m_languageLabels[(byte)2].text = Strings.POPUP_CANCEL;
    }

    #endregion
}
