/*
 * Drives the pre-match menu panel, reachable through its singleton. Awake sizes the UI root and
 * the splash anchor to the screen, and Start hides the panel and fills its labels. Init attaches
 * the caller's next, back and shop click handlers. Timer events for "matchChest" and a FixedUpdate
 * countdown keep the badge chest and daily-rewards widgets current. Display and
 * UpdateNextButtonLabel switch widgets and the next button according to which sub-panel (arena,
 * character or item selection) is in screen. Several methods share fixed slots of m_labels (3, 4,
 * 7 and 10), so the inspector order of that array matters.
 */
#region Using Directives



using System;

using UnityEngine;
using Melmera;
using Melmera.Game;

#endregion





/// <summary>
/// NGMenu UI Panel - Mobile Heroes
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class NGSetupMatch : Singleton<NGSetupMatch>
{
    #region Public Inspector Members
    public NGMainMenu mainMenu;
    public NGOptions options;
    public NGArenaSelectionUI arenaSelectionUI;
    public NGCharacterSelectionUI charSelectionUI;
    public NGItemSelectionUI itemSelectionUI;
    public ChestUI chestUI;
    public NGShop shopUI;
    public GameObject normalUI;
    public NGFreeChest freeChest;

    [SerializeField]
    UIButton m_nextBtn;
    [SerializeField]
    UIButton m_backBtn;
    [SerializeField]
    UIButton[] m_shopButtons;
    [SerializeField]
    UIButton m_badgeChest;
    [SerializeField]
    GameObject m_dailyRewardsButton;
    [SerializeField]
    UITweener m_dailyLabelTween;
    [SerializeField]
    UIGrid m_freeCrystalsContainer;
    [SerializeField]
    GameObject m_buttonsArea;
    [SerializeField]
    GameObject m_currencyArea;
    [SerializeField]
    UISprite m_currencyIcon;
    [SerializeField]
    UIProgressBar m_badgeProgress;
    [SerializeField]
    UISprite m_badgeFill;
    [SerializeField]
    NGChest[] m_chests;
    [SerializeField]
    UIWidget m_menuSplash;
    [SerializeField]
    UIRoot m_root;
    [Header("Labels")]
    [SerializeField]
    UILabel m_nextBtnLabel;
    [SerializeField]
    UILabel[] m_labels;
    [SerializeField]
    UILabel[] m_currencyLabels;

    #endregion

    #region Private Members

    /// <summary>
    /// Filled in Awake with the character and item selection panels; Display(false) hides each of
    /// them along with this panel.
    /// </summary>
    AbsNGUIPanel[] m_allPanels;

    #endregion

    #region Public Attributes
    /// <summary>
    /// Reads the currency area's active state as the panel's visibility flag; this holds because
    /// Display toggles that object together with the rest of the panel.
    /// </summary>
    public bool inScreen
    {
        get { return m_currencyArea.activeSelf; }
    }
    public UISprite currencyIcon
    {
        get { return m_currencyIcon; }
    }
    public UIButton nextBtn
    {
        get { 
            return m_nextBtn; 
        }
    }
    public UIButton backBtn
    {
        get { 
            return m_backBtn; 
        }
    }
    public UIButton freeChestButton
    {
        get
        {
            return freeChest.freeChestBtn;
        }
    }
    /// <summary>
    /// Returns the manual width that Awake set, which is 1920 or the screen width if that is
    /// larger.
    /// </summary>
    public float rootWidth
    {
        get { return m_root.manualWidth; }
    }
    #endregion

    #region Private Attributes

    /// <summary>
    /// Accumulates fixed time between daily-rewards label refreshes in FixedUpdate.
    /// </summary>
    float m_updateDelay;

    #endregion

    #region Private Methods

    // AWAKE

    protected override void Awake()
    {
        InitSinglenton(false);

        m_allPanels = new AbsNGUIPanel[] { charSelectionUI, itemSelectionUI };

        // Width is a float, so the ratio is a float division: 2048x1536 gives about 1.33, which is
        // below 1.6 and gets a 512 right-anchor offset; 1136x640 gives about 1.78 and gets offset
        // 0.
        float width = Screen.width, aspectRatio = width / Screen.height;
		//1.34 mobile                 1.78 tablets
		if(aspectRatio < 1.6f)
		{
			m_menuSplash.rightAnchor.Set(1f, 512); // iPad
		}
		else
		{
			m_menuSplash.rightAnchor.Set(1f, 0); // iPhone 5
		}

		#region WidthAspect
		// Width
		if(width > 1920f)
        {
            // The manual width never drops below 1920: a 2560-wide screen keeps 2560, and a
            // 1280-wide screen uses 1920.
            m_root.manualWidth = (int)width;
        }
        else {
            m_root.manualWidth = 1920;
        }
        #endregion
    }

    // START

    private void Start()
    {
        // Display only acts when the requested state differs from inScreen, so this changes
        // nothing if the currency area already starts inactive.
        Display(false);

        itemSelectionUI.DisplaySlots(false);

        // Slot 1 of the currency labels (the gem amount in UpdateCurrency) is shown only in
        // editions other than NORMAL.
        m_currencyLabels[1].gameObject.SetActive(Constants.VERSION != Constants.VERSIONS.NORMAL);

        // UpdateDailyRewardsLabel returns early while this parent is inactive, so hiding it here
        // also stops the countdown updates.
        m_dailyRewardsButton.transform.parent.gameObject.SetActive(NGDailyRewardPopup.isValid);

        UpdateDailyRewardsLabel();

        UpdateLabels();

        // Runs the chest handler once so the badge chest reflects the timer before the first timer
        // event arrives.
        OnTimerUpdate("matchChest");
    }

    // PUBLIC METHODS

    public NGSetupMatch Init(EventDelegate nextClick, EventDelegate backClick, EventDelegate plusClick)
    {
        // Returns this so calls can be chained.
        m_nextBtn.onClick.Add(nextClick);
        m_backBtn.onClick.Add(backClick);

        for (byte i = 0, len = (byte)m_shopButtons.Length; i < len; i++)
        {
            // With no plus handler the shop buttons are hidden instead; buttons named with
            // "ChestSlot" hide their parent, so the whole slot disappears rather than just the
            // button.
            if(plusClick == null)
            {
                if(m_shopButtons[i].name.Contains("ChestSlot"))
                    m_shopButtons[i].transform.parent.gameObject.SetActive(false);
                else
                    m_shopButtons[i].gameObject.SetActive(false);
            }
            else
                m_shopButtons[i].onClick.Add(plusClick);
        }

        return this;
    }

    void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable, so timer events reach this panel only while it
        // is enabled.
        GameTimerManager.instance.onTimerUpdate += OnTimerUpdate;

        // The timer is requested only when FREE_CHEST_SPAN is positive; OnDisable disables it
        // under the same condition.
        if(Constants.FREE_CHEST_SPAN > 0) GameTimerManager.instance.GetTimer("matchChest");
    }


    void OnDisable()
    {
        // The manager instance may be null at this point, so the check guards both the unsubscribe
        // and the timer call.
        if (GameTimerManager.instance != null)
        {
            GameTimerManager.instance.onTimerUpdate -= OnTimerUpdate;
            if (Constants.FREE_CHEST_SPAN > 0) GameTimerManager.instance.DisableTimer("matchChest");
        }
    }

    /// <summary>
    /// Only "matchChest" is handled; any other timer id falls through without changes.
    /// </summary>
    private void OnTimerUpdate(string id)
    {
        GameTimer gameTimer = GameTimerManager.instance.GetTimer(id);

        switch (id)
        {
            case "matchChest":
                if (gameTimer != null && DateTimeLogic.instance.synced)
                {
                    bool badge = Profile.instance.GetBadges() >= Constants.BADGE_CHEST_AMOUNT_NEEDED;
                    // Chest 0 becomes openable only while the timer value is positive and the
                    // badge count reaches BADGE_CHEST_AMOUNT_NEEDED.
                    m_chests[0].SetOpenable(gameTimer.value > 0 && badge);

                    // At zero or below, the progress group is hidden, label 7 shows "@ " plus the
                    // remaining span, and the badge chest button is disabled.
                    if (gameTimer.value <= 0)
                    {
                        m_labels[3].text = Strings.CHEST_NAMES["BADGE_CHEST"];
                        if (m_labels[4].transform.parent.gameObject.activeSelf) m_labels[4].transform.parent.gameObject.SetActive(false);
                        m_labels[7].text = "@ " + gameTimer.remainingSpanFormated;
                        m_badgeChest.isEnabled = false;
                    }
                    else
                    {
                        // Shows the open text only when enough badges are held; otherwise the
                        // chest name stays.
                        m_labels[3].text = badge ? Strings.MENU_OPEN.ToUpper() : Strings.CHEST_NAMES["BADGE_CHEST"];
                        if (!m_labels[4].transform.parent.gameObject.activeSelf) m_labels[4].transform.parent.gameObject.SetActive(true);
                        m_labels[7].text = "";
                        m_badgeChest.isEnabled = true;
                    }
                }
                else
                {
                    // A missing timer or unsynced time shows "Offline" and disables the badge
                    // chest.
                    if (m_labels[4].transform.parent.gameObject.activeSelf) m_labels[4].transform.parent.gameObject.SetActive(false);
                    m_labels[7].text = "Offline";
                    m_badgeChest.isEnabled = false;
                }
                break;
            default:
                break;
        }
    }

    void FixedUpdate()
    {
        // Subtracting 0.2 instead of resetting to zero keeps the leftover time, so refreshes don't
        // drift; with a 0.02 fixed step the label refreshes every 10 steps.
        m_updateDelay += Time.fixedDeltaTime;

        if (m_updateDelay >= 0.2f)
        {
            m_updateDelay -= 0.2f;

            UpdateDailyRewardsLabel();
        }
    }

    /// <summary>
    /// Show/hide items
    /// </summary>
    /// <param name="visible">True - show | False - hide</param>
    public void Display(bool visible)
    {
        if (inScreen != visible)
        {
            m_currencyArea.SetActive(visible);
            // The free crystals group appears only when showing, the cards system is on and
            // prematchCount has reached PREMATCH_AMOUNT.
            m_freeCrystalsContainer.gameObject.SetActive(visible && (Constants.CARDS_SYSTEM && Profile.instance.prematchCount >= Constants.PREMATCH_AMOUNT));
            m_badgeChest.gameObject.SetActive(visible);
            freeChest.freeChestBtn.gameObject.SetActive(visible);
            m_buttonsArea.SetActive(visible);

            // Hiding also hides every sub-panel, while showing recomputes the next button for
            // whichever sub-panel is in screen.
            if (!visible)
            {
                for (int i = 0, len = m_allPanels.Length; i < len; i++)
                {
                    m_allPanels[i].Display(visible);
                }
            }
            else
            {
                UpdateNextButtonLabel();
            }

            // Repositions after the children were toggled so the grid lays out only the active
            // ones.
            m_freeCrystalsContainer.Reposition();

            if (visible && m_badgeChest.gameObject.activeSelf) UpdateBadgeProgress();
        }
    }

    /// <summary>
    /// Display current user gold amount
    /// </summary>
    /// <param name="goldAmount">Gold to display</param>
    public void UpdateCurrency(string goldAmount, string gemAmount)
    {
        m_currencyLabels[0].text = goldAmount;
        m_currencyLabels[1].text = gemAmount;
        // Trophies are read from Profile rather than passed in, then run through Fa.faConvert.
        m_currencyLabels[2].text = Fa.faConvert(Profile.instance.GetTrophies().ToString());
    }

    public void UpdateNextButtonLabel()
    {
        // The button is made active first; branches below may hide it again.
        m_nextBtn.gameObject.SetActive(true);
        if (charSelectionUI.inScreen)
        {
            // heroStats stays null when no hero is selected, and the checks below treat that as
            // allowed.
            var heroStats = charSelectionUI.heroSelected ? HeroSelectionTemplate.GetHeroStats((byte)charSelectionUI.selectedHeroAutoID[charSelectionUI.curSelectHero]) : null;

            if (heroStats != null && Constants.HERO_PRICE_CRYSTAL > 0)
            {
                var cur = (ushort)heroStats.cardsCurrent;
                var total = heroStats.cardsNextLevelAmount;
                // With a crystal hero price the button stays visible only for unlocked heroes or
                // when cards cover the next level: a locked hero with 8 of 10 cards hides it.
                m_nextBtn.gameObject.SetActive(heroStats.unlocked || cur >= total);
            }

            // A hidden button keeps its previous label and enabled state.
            if (!m_nextBtn.gameObject.activeSelf) return;

            bool canSelectUnlockedHero = false;
            // The locked-hero case only applies on maps with more than one enemy hero when
            // multi-heroes is on.
            if (Constants.USE_MULTI_HEROES && Melmera.Singleton<SetUpMatch>.instance.selectedMap != null && Melmera.Singleton<SetUpMatch>.instance.selectedMap.enemyHeroes.Count > 1)
            {
                canSelectUnlockedHero = charSelectionUI.finishSelecting && charSelectionUI.lockedHeroSelected;
            }
            // Enabled when the hero is playable or none is selected, unless selection finished on
            // a locked hero.
            m_nextBtn.isEnabled = ((heroStats != null && heroStats.playable) || !charSelectionUI.heroSelected) && !canSelectUnlockedHero;
            m_nextBtnLabel.text = Strings.MENU_NEXT_AUTO;
            m_nextBtn.gameObject.SetActive(true);
        }
        else if (itemSelectionUI.inScreen)
        {
            m_nextBtnLabel.text = Strings.MENU_PLAY_NOW;
            m_nextBtn.gameObject.SetActive(true);
        }
        else
        {
            if (arenaSelectionUI.inScreen)
            {
                // Arena mode uses the generic next text; campaign mode formats the current map id
                // into the stage text.
                m_nextBtnLabel.text = arenaSelectionUI.isArena ? Strings.MENU_NEXT_AUTO : string.Format(Strings.MENU_STAGE, arenaSelectionUI.campainingCurMap.id);
                m_nextBtn.isEnabled = true;
            }
            else
            {
                m_nextBtn.gameObject.SetActive(!itemSelectionUI.inScreen);
                m_nextBtnLabel.text = Strings.MENU_NEXT_AUTO;
                m_nextBtn.isEnabled = true;
            }
        }
    }

    /// <summary>
    /// Starts the rewarded video only when the chest timer exists, time is synced and its value is
    /// positive; RewardedVideo below skips these checks.
    /// </summary>
    public void FreeChestVideo()
    {
        GameTimer gameTimer = GameTimerManager.instance.GetTimer("matchChest");

        if (gameTimer != null && DateTimeLogic.instance.synced && gameTimer.value > 0)
        {
            Singleton<SetUpMatch>.instance.RewardedVideo();
        }
    }

    public void RewardedVideo()
    {
        Singleton<SetUpMatch>.instance.RewardedVideo();
    }

    public void BadgeChest() {
        GameTimer gameTimer = GameTimerManager.instance.GetTimer("matchChest");

        if (gameTimer != null && DateTimeLogic.instance.synced && gameTimer.value > 0)
        {
            // Requires at least 100 badges, then uses one timer unit and deducts
            // BADGE_CHEST_AMOUNT_NEEDED before opening the chest.
            if(Profile.instance.GetBadges() >= 100)
            {
                gameTimer.Add(-1);
                // BADGES REWARD
                Profile.instance.AddBadges(-(int)Constants.BADGE_CHEST_AMOUNT_NEEDED);
                UpdateBadgeProgress();
                chestUI.OpenChest(new Profile.ChestInventory.ChestStats(2, Profile.instance.LastArenaTag, string.Empty), false);

                // If 100 or more badges remain after the deduction, a reminder is scheduled 4
                // hours ahead; otherwise any pending badge reminder is cancelled.
                if (Profile.instance.GetBadges() >= 100) Notification.SetNotification((byte)Notification.Identifiers.BADGE, new TimeSpan(4, 0, 0), Strings.NOTIFICATION_BADGE_REMINDER, string.Empty);
                else Notification.CancelNotification((byte)Notification.Identifiers.BADGE);
            }
            else
            {
                Melmera.Singleton<Melmera.UIPopup>.instance.Message("Collect badges from matches to open", Strings.POPUP_OK, null, string.Empty);
            }
        }
    }

    public void DailyRewards()
    {
        // Hides the button once the popup is no longer valid instead of opening it.
        if (!NGDailyRewardPopup.isValid)
        {
            m_dailyRewardsButton.transform.parent.gameObject.SetActive(false);
            return;
        }

        Singleton<UIPopup>.instance.DailyRewards(false);
    }

    private void UpdateDailyRewardsLabel()
    {
        if (!m_dailyRewardsButton.transform.parent.gameObject.activeSelf) return;

        TimeSpan ts = Singleton<UIPopup>.instance.getDailyRewardsRemainingTimeForNext;

        // A positive span shows "@hh:mm:ss" with two-digit fields, for example "@03:07:45"; zero
        // or below shows the ready text with a green NGUI color tag.
        m_labels[10].text = ts.TotalSeconds > 0 ? string.Format("@{0:d2}:{1:d2}:{2:d2}", ts.Hours, ts.Minutes, ts.Seconds) : "[00FF00]" + Strings.MULTIPLAYER_READY;

        // The enabled checks make the tween start once when rewards become ready and reset once
        // when the countdown resumes, instead of restarting on every 0.2 second refresh.
        if (ts.TotalSeconds <= 0 && !m_dailyLabelTween.enabled)
        {
            m_dailyLabelTween.PlayForward();
        }
        else if (ts.TotalSeconds > 0 && m_dailyLabelTween.enabled)
        {
            m_dailyLabelTween.ResetToBeginning();
            m_dailyLabelTween.enabled = false;
        }
    }

    /// <summary>
    /// Sets the fixed texts; label 3 is later overwritten by OnTimerUpdate.
    /// </summary>
    void UpdateLabels()
    {
        m_labels[0].text = Strings.MENU_BACK;

        m_labels[1].text = Strings.MENU_FREE_CHEST;
        m_labels[3].text = Strings.CHEST_NAMES["BADGE_CHEST"];
        m_labels[8].text = Strings.INGAME_STORE;
        m_labels[9].text = Strings.POPUP_DAILYREWARDS;
    }

    public void UpdateBadgeProgress()
    {
        m_labels[4].text = Profile.instance.GetBadges() + "/" + Constants.BADGE_CHEST_AMOUNT_NEEDED;
        // Casting to float avoids integer division: 50 badges with 100 needed gives "50/100", a
        // value of 0.5 and a white fill, and the fill turns green at 1 or more.
        m_badgeProgress.value = (float)Profile.instance.GetBadges() / Constants.BADGE_CHEST_AMOUNT_NEEDED;
        m_badgeFill.color = m_badgeProgress.value >= 1f ? Color.green : Color.white;
    }
    #endregion
}
