/*
 * Builds the main menu panel when it starts. It fills the labels from the current Strings values,
 * shows or hides each mode button from the GAME_MODES flags, and locks the arena button until
 * enough campaign levels are unlocked. It then binds each button's click to a handler on the
 * SetUpMatch singleton or its options object. Buttons and labels are found by casting
 * UIMainMenuOptions and UIGameSocialOptions members to byte indices, so the inspector arrays must
 * be ordered to match those enums. Display changes the panel's active state only when it differs
 * from the request.
 */
using System;
using UnityEngine;
using Melmera;

public class NGMainMenu : AbsNGUIPanel
{
    #region Variables

    /// <summary>
    /// Indexed by (byte)UIMainMenuOptions, and Start binds a handler only where the index matches a
    /// case, so the inspector order decides which action a button runs.
    /// </summary>
    [SerializeField] private UIButton[] m_buttons;
    /// <summary>
    /// Also indexed by UIMainMenuOptions, including the ARENA_LOCK_LABEL and MORE_GAMES_LABEL slots
    /// that UpdateLabels writes even though they are not buttons.
    /// </summary>
    [SerializeField] private UILabel[] m_labels;
    /// <summary>
    /// Start repositions this grid last, after buttons have been shown or hidden, so the layout
    /// reflects the final active set.
    /// </summary>
    [SerializeField] private UIGrid m_grid;
    /// <summary>
    /// May hold null slots, which the binding loop in Start skips.
    /// </summary>
    [SerializeField] private UIButton[] m_gameSocialButtons;
    /// <summary>
    /// The overlay's active state also decides whether the arena button is enabled.
    /// </summary>
    [SerializeField] private GameObject m_arenaLock;
    [SerializeField] private GameObject m_demonsCrossPromotion;

    #endregion

    #region Methods

    private void Start()
    {
        bool restoredPurchase = false;

        UpdateLabels();

        // Toggles the button's parent rather than the button, so the whole container disappears
        // when its mode flag is off.
        m_buttons[(byte)UIMainMenuOptions.CAMPAIGN].transform.parent.gameObject.SetActive(Constants.GAME_MODES.HasFlagY(Constants.GameModes.Campaign));
        m_buttons[(byte)UIMainMenuOptions.ARENA].transform.parent.gameObject.SetActive(Constants.GAME_MODES.HasFlagY(Constants.GameModes.Arena));
        m_buttons[(byte)UIMainMenuOptions.SKILLZ_MP].transform.parent.gameObject.SetActive(Constants.GAME_MODES.HasFlagY(Constants.GameModes.SkillzMultiplayer));

        // The lock applies only when both modes are present and a positive stage threshold is set;
        // otherwise the overlay is hidden and the arena button keeps its default enabled state.
        if (Constants.GAME_MODES.HasFlagY(Constants.GameModes.Campaign) && Constants.GAME_MODES.HasFlagY(Constants.GameModes.Arena) && Constants.ARENA_UNLOCK_IN_STAGE > 0)
        {
            // A stored forced-unlock value of 1 overrides progress; otherwise the lock shows while
            // unlocked levels are below the threshold. For example, a threshold of 5 stays locked
            // with 3 levels and opens with 5.
            m_arenaLock.SetActive((PlayerPrefs.GetInt(SaveKey.GAMEFLOW_FORCED_UNLOCKED_ARENAS, 0) == 1) ? false : MapInformation.unlockedCampainingLevels < Constants.ARENA_UNLOCK_IN_STAGE);
            // Must follow the SetActive above, because it reads the overlay's new activeSelf.
            m_buttons[(byte)UIMainMenuOptions.ARENA].isEnabled = !m_arenaLock.activeSelf;
        }
        else
        {
            m_arenaLock.SetActive(false);
        }

        CheckRestoreButton();

        // The button shows only when cross promotion is on and the build is the free version,
        // while the promotion object follows the flag alone.
        m_buttons[(byte)UIMainMenuOptions.MORE_GAMES].gameObject.SetActive(Constants.DEMONSCROSSPROMOTION && Constants.VERSION == Constants.VERSIONS.Free);
        m_demonsCrossPromotion.SetActive(Constants.DEMONSCROSSPROMOTION);

        // Handlers bind to this instance and its options object as they exist at Start; an index
        // with no case gets no handler.
        SetUpMatch referenceClass = Singleton<SetUpMatch>.instance;

        // max is the length cast to byte, so the loop assumes fewer than 256 buttons.
        for (byte i = 0, max = (byte)m_buttons.Length; i < max; i++)
        {
            switch (i)
            {
                case (byte)UIMainMenuOptions.CAMPAIGN:
                    m_buttons[i].onClick.Add(new EventDelegate(referenceClass.OnCampaining));
                    break;
                case (byte)UIMainMenuOptions.ARENA:
                    m_buttons[i].onClick.Add(new EventDelegate(referenceClass.OnArena));
                    break;
                case (byte)UIMainMenuOptions.SKILLZ_MP:
                    m_buttons[i].onClick.Add(new EventDelegate(referenceClass.OnSkillzMP));
                    break;
                case (byte)UIMainMenuOptions.TUTORIAL:
                    m_buttons[i].onClick.Add(new EventDelegate(referenceClass.OnTutorial));
                    break;
                case (byte)UIMainMenuOptions.OPTIONS:
                    m_buttons[i].onClick.Add(new EventDelegate(referenceClass.options.ShowOptions));
                    break;
                case (byte)UIMainMenuOptions.QUIT:
                    m_buttons[i].onClick.Add((restoredPurchase) ?
                            new EventDelegate(referenceClass.options.RestorePurchases) :
                            new EventDelegate(referenceClass.options.Quit));
                    break;
                case (byte)UIMainMenuOptions.MORE_GAMES:
                    m_buttons[i].onClick.Add(new EventDelegate(referenceClass.options.MoreGames));
                    break;
            }
        }

        for (byte i = 0, max = (byte)m_gameSocialButtons.Length; i < max; i++)
        {
            if (m_gameSocialButtons[i] == null)
            {
                continue;
            }

            switch (i)
            {
                case (byte)UIGameSocialOptions.SIGNIN:
                    m_gameSocialButtons[i].onClick.Add(new EventDelegate(referenceClass.options.SignInPlay));
                    break;
                case (byte)UIGameSocialOptions.SIGNOFF:
                    m_gameSocialButtons[i].onClick.Add(new EventDelegate(referenceClass.options.SignOutPlay));
                    break;
                case (byte)UIGameSocialOptions.ACHIEVEMENTS:
                // Slot 6 also opens achievements and slot 7 also opens leaderboards, so two
                // buttons in the array can trigger each action.
                case 6:
                    m_gameSocialButtons[i].onClick.Add(new EventDelegate(referenceClass.options.GetAchievements));
                    break;
                case (byte)UIGameSocialOptions.LEADERBOARDS:
                case 7:
                    m_gameSocialButtons[i].onClick.Add(new EventDelegate(referenceClass.options.GetLeaderBoards));
                    break;
                case (byte)UIGameSocialOptions.TWITTER:
                    m_gameSocialButtons[i].onClick.Add(new EventDelegate(referenceClass.options.Twitter));
                    break;
                case (byte)UIGameSocialOptions.FACEBOOK:
                    m_gameSocialButtons[i].onClick.Add(new EventDelegate(referenceClass.options.Facebook));
                    break;
            }
        }

        // Runs after binding, so this button keeps its handler but is hidden; the TWITTER slot
        // must not be null here.
        m_gameSocialButtons[(byte)UIGameSocialOptions.TWITTER].gameObject.SetActive(false);

        m_grid.Reposition();
    }

    /// <summary>
    /// Calls SetActive only when the requested state differs from the current one.
    /// </summary>
    public override void Display(bool visible)
    {
        if (gameObject.activeSelf != visible)
        {
            gameObject.SetActive(visible);

            if (visible)
            {
            }
        }
    }

    public void CheckRestoreButton()
    {
        
    }

    /// <summary>
    /// Reads the Strings values loaded at that moment, so the labels show whichever language was
    /// active before Start ran.
    /// </summary>
    private void UpdateLabels()
    {
        bool restoredPurchase = false;

        m_labels[(byte)UIMainMenuOptions.CAMPAIGN].text = Strings.MENU_CAMPAIGN;
        m_labels[(byte)UIMainMenuOptions.ARENA].text = Strings.MENU_ARENAS;
        m_labels[(byte)UIMainMenuOptions.SKILLZ_MP].text = Strings.MENU_MULTIPLAYER;
        m_labels[(byte)UIMainMenuOptions.TUTORIAL].text = Strings.LOADING_MISSION_TUTORIAL;
        m_labels[(byte)UIMainMenuOptions.OPTIONS].text = Strings.MENU_OPTIONS;
        m_labels[(byte)UIMainMenuOptions.QUIT].text = (restoredPurchase) ? Strings.IAP_RESTORE : Strings.MENU_QUIT;
        // Appends the threshold number to the prefix text, so a threshold of 5 shows the
        // COMPLETE_STAGE text followed by 5.
        m_labels[(byte)UIMainMenuOptions.ARENA_LOCK_LABEL].text = Strings.COMPLETE_STAGE + Constants.ARENA_UNLOCK_IN_STAGE;
        // The more-games text is upper-cased, while the download text is used as stored.
        m_labels[(byte)UIMainMenuOptions.MORE_GAMES_LABEL].text = (Constants.DEMONSCROSSPROMOTION ? Strings.MENU_DOWNLOAD_IT : Strings.MENU_MORE_GAMES.ToUpper());
    }

    #endregion
}
