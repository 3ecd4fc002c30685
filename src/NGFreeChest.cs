/*
 * Drives the menu's free-chest button from the shared game timer "freeChest", whose value goes
 * down by one each time a chest is opened. OnTimerUpdate redraws the labels, the pulse tween and
 * the button state on each timer tick. FreeChest handles a click by either opening a chest or
 * asking for a rewarded video, and OnRewardedWatched finishes whatever that video was for.
 * m_skipVideo carries the video's purpose from FreeChest to the ad callback, and adToUnlockAll can
 * be set from outside to route an ad here. Two flags persist across sessions: unlockingFreeChest
 * in the profile and the skip counter in PlayerPrefs.
 */
using Loot;
using UnityEngine;
using Melmera;
using Melmera.Game;

public class NGFreeChest : MonoBehaviour
{
    [SerializeField] private NGChest m_chest;
    [SerializeField] private UITweener m_freeChestTweenScale;
    /// <summary>
    /// Indexes used below: 0 is the caption, 1 the countdown or status when there is no video
    /// offer, 2 the video offer text (its parent is the video panel), and 3 the countdown beside
    /// the video offer.
    /// </summary>
    [SerializeField] private UILabel[] m_labels;
    [SerializeField] private UIButton m_freeChestBtn;

    /// <summary>
    /// Parent object of m_labels[2], found in Awake and toggled as a whole to show or hide the
    /// video offer.
    /// </summary>
    private GameObject m_videoFreeChest;
    private LootChest m_freeChestData;
    /// <summary>
    /// Set by FreeChest before WatchVideo, or by OnRewardedWatched for unlock-all ads, so the ad
    /// callback knows whether the video skips 30 minutes or unlocks a chest.
    /// </summary>
    private bool m_skipVideo;
    private GameTimer m_timer;
    private bool m_adToUnlockAll;

    public UIButton freeChestBtn { get { return m_freeChestBtn; } }
    public Constants.FREE_CHEST_TYPE byVideoType { get; private set; }

    /// <summary>
    /// Current value of the shared timer, which opening a chest lowers by one.
    /// </summary>
    public int amount { get { return m_timer.value; } }
    
    /// <summary>
    /// Persisted in the profile as 1 or 0; set when a video unlocks a chest and cleared when
    /// FreeChest opens that chest.
    /// </summary>
    public static bool unlockingFreeChest
    {
        get { return Profile.instance.RestoreInt("unlockingFreeChest") == 1; }
        set { Profile.instance.Save("unlockingFreeChest", (value ? 1 : 0)); }
    }

    /// <summary>
    /// Count of 30-minute skips since the counter was last reset, stored in PlayerPrefs and saved
    /// on every write; the getter truncates the stored int to a byte.
    /// </summary>
    byte unlockSkipTimes
    {
        get { return (byte)(PlayerPrefs.GetInt("freeChestUnlockingSkipTimes", 0)); }
        set
        {
            PlayerPrefs.SetInt("freeChestUnlockingSkipTimes", value);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, this is false for NONE, false when the timer value
    /// is at least 1 and the type is TIME_CHEST or an unlocking VIDEO_CHEST, and true otherwise;
    /// e.g. a TIME_CHEST with value 0 gives true.
    /// </summary>
    public bool canAdToUnlockAll
    {
        get
        {
            return !(byVideoType == Constants.FREE_CHEST_TYPE.NONE
                || (byVideoType == Constants.FREE_CHEST_TYPE.TIME_CHEST || byVideoType == Constants.FREE_CHEST_TYPE.VIDEO_CHEST
                    && unlockingFreeChest)
                    && !(m_timer.value < 1));
        }
    }
    /// <summary>
    /// Set from outside before an ad so OnRewardedWatched treats it as an unlock-all ad;
    /// OnRewardedWatched clears it.
    /// </summary>
    public bool adToUnlockAll { get; set; }

    public event System.Action onFreeChestResponse;

    /// <summary>
    /// Caches the type, the video panel, chest definition 0 and the shared timer, then disables
    /// that timer until OnEnable looks it up again.
    /// </summary>
    void Awake()
    {
        byVideoType = Constants.FREECHEST_TYPE;
        m_videoFreeChest = m_labels[2].gameObject.transform.parent.gameObject;
        m_freeChestData = GameDataManager.GetDataBase<LootChestData>().GetChest(0);
        m_timer = GameTimerManager.instance["freeChest"];
        GameTimerManager.instance.DisableTimer("freeChest");
    }

    void Start()
    {
        m_freeChestBtn.onClick.Add(new EventDelegate(() =>
        {
            FreeChest();
        }));

        // Draws the initial state at once instead of waiting for the first timer tick.
        UpdateLabels();
        OnTimerUpdate("freeChest");
        GameTimer timer = GameTimerManager.instance.GetTimer("freeChest");
        // The interval is seconds times ChestTimerMultiplier, rounded up: with a multiplier of 1.5
        // and DebugU enabled it is ceil(120 × 1.5) = 180 s; otherwise FREE_CHEST_SPAN is scaled
        // the same way.
        if (timer != null)
            timer.SetInterval(DebugU.enabled ? new System.TimeSpan(0, 0, Mathf.CeilToInt(120 * ChestTimerMultiplier.value))
                : new System.TimeSpan(0, 0, Mathf.CeilToInt(Constants.FREE_CHEST_SPAN * ChestTimerMultiplier.value)));
    }

    /// <summary>
    /// Both subscriptions are removed in OnDisable, which checks the timer manager for null before
    /// touching it.
    /// </summary>
    void OnEnable()
    {
        AdsManager.onRewardedWatched += OnRewardedWatched;
        GameTimerManager.instance.onTimerUpdate += OnTimerUpdate;

        if (Constants.FREE_CHEST_SPAN > 0)
            GameTimerManager.instance.GetTimer("freeChest");
    }

    void OnDisable()
    {
        AdsManager.onRewardedWatched -= OnRewardedWatched;

        if (GameTimerManager.instance != null)
        {
            GameTimerManager.instance.onTimerUpdate -= OnTimerUpdate;

            if (Constants.FREE_CHEST_SPAN > 0)
                GameTimerManager.instance.DisableTimer("freeChest");
        }
    }

    /// <summary>
    /// Runs for every rewarded ad, so it ignores ads when there is no video type, the chest UI is
    /// on screen, there is no timer or the clock is not synced.
    /// </summary>
    void OnRewardedWatched()
    {
        if (byVideoType != Constants.FREE_CHEST_TYPE.NONE && !NGSetupMatch.instance.chestUI.inScreen && m_timer != null && DateTimeLogic.instance.synced)
        {
            // An unlock-all ad that no longer qualifies is dropped.
            if (adToUnlockAll && !canAdToUnlockAll)
            {
                adToUnlockAll = false;
                return;
            }

            if (adToUnlockAll)
            {
                // For unlock-all ads the purpose is recomputed: a TIME_CHEST skips when the timer
                // is empty, a VIDEO_CHEST skips when a chest is already unlocking; other types
                // keep the previous m_skipVideo.
                switch (byVideoType)
                {
                    case Constants.FREE_CHEST_TYPE.TIME_CHEST:
                        m_skipVideo = m_timer.value <= 0;
                        break;
                    case Constants.FREE_CHEST_TYPE.VIDEO_CHEST:
                        m_skipVideo = unlockingFreeChest;
                        break;
                }
            }
            else if (NGSetupMatch.instance.charSelectionUI.skinUI.inScreen)
            {
                // A normal ad is ignored while the skin screen is open.
                return;
            }


            if (m_skipVideo)
            {
                unlockSkipTimes++;
                // The notification delay is the remaining time minus the 30 minutes removed: 45
                // minutes left gives a notification in 15 minutes, while 20 minutes left gives a
                // negative span and no notification.
                var skippedTime = m_timer.remainingSpan - new System.TimeSpan(0, 30, 0);

                m_timer.RemoveSpan(new System.TimeSpan(0, 30, 0));

                if (!adToUnlockAll)
                    AnalyticsController.SendUsedChestAdSkip(0, m_freeChestData.idName + "_" + (LootTag)Profile.instance.LastArenaTag);
                
                if (skippedTime.TotalSeconds > 0)
                    Notification.SetNotification((byte)Notification.IDs.AD_FREECHEST, skippedTime, Strings.NOTIFICATION_FREECHEST_READY, string.Empty);
                
                if (!adToUnlockAll)
                {
                    // OK opens a chest right away if the skip made one available.
                    UIPopup.instance.Message(string.Format(Strings.MENU_MINUTES_SKIPPED, 30), Strings.POPUP_OK,
                    () =>
                    {
                        if (m_timer.value > 0)
                            FreeChest();
                    });
                }
            }
            else
            {
                // Unlock path: marks a chest as unlocking so the next FreeChest call opens it.
                unlockingFreeChest = true;
                bool isFirstFreeChest = Profile.instance.RestoreInt("firstFreeChestInstant") != 1;
                bool isTutorialFree = InterfaceTutorial.hasInstance && InterfaceTutorial.instance.showingTutorial
                    && InterfaceTutorial.instance.curType == InterfaceTutorial.TutorialType.FreeChest;

                // First tutorial unlock: sets the timer to 1 and calls FreeChest, which opens the
                // chest at once because unlockingFreeChest is now true.
                if (isTutorialFree && isFirstFreeChest)
                {
                    Profile.instance.Save("firstFreeChestInstant", 1);
                    m_timer.Set(1);
                    FreeChest();
                }
                else
                {
                    // Otherwise one is taken off the timer and a ready notification is scheduled a
                    // full FREE_CHEST_SPAN ahead.
                    m_timer.Add(-1);
                    Notification.SetNotification((byte)Notification.IDs.AD_FREECHEST, new System.TimeSpan(0, 0, (int)Constants.FREE_CHEST_SPAN), 
                        Strings.NOTIFICATION_FREECHEST_READY, string.Empty);
                    if (isTutorialFree)
                        onFreeChestResponse.Fire();
                }

                // Any unlock resets the skip counter.
                unlockSkipTimes = 0;
            }
        }

        // Reached on every path except the two early returns, and both of those already leave the
        // flag false.
        adToUnlockAll = false;
    }

    /// <summary>
    /// Called for every timer id, but only "freeChest" is handled; without a timer or a synced
    /// clock the offline layout below is shown.
    /// </summary>
    void OnTimerUpdate(string id)
    {
        switch (id)
        {
            case "freeChest":
                if (m_timer != null && DateTimeLogic.instance.synced)
                {
                    m_chest.SetOpenable(m_timer.value > 0);
                    m_chest.color = Color.white;

                    // Empty timer: stop the pulse and offer a 30-minute skip when a video type
                    // exists and fewer than VIDEO_SKIP_AMOUNT_LIMIT skips were used.
                    if (m_timer.value <= 0)
                    {
                        if (m_freeChestTweenScale.enabled)
                        {
                            m_freeChestTweenScale.ResetToBeginning();
                            m_freeChestTweenScale.enabled = false;
                        }

                        var available = byVideoType != Constants.FREE_CHEST_TYPE.NONE && unlockSkipTimes < Constants.VIDEO_SKIP_AMOUNT_LIMIT;

                        if (byVideoType != Constants.FREE_CHEST_TYPE.NONE)
                        {
                            m_videoFreeChest.SetActive(available);

                            m_labels[1].text = string.Empty;
                            m_labels[0].text = string.Empty;

                            m_labels[2].text = available ? string.Format(Strings.MENU_SKIP_MINUTES, 30) : string.Empty;
                            m_labels[3].text = "@ " + m_timer.remainingSpanFormated;
                        }
                        else
                        {
                            m_videoFreeChest.SetActive(false);

                            m_labels[1].text = "@ " + m_timer.remainingSpanFormated;
                            m_labels[0].text = Strings.MENU_FREE_CHEST;
                        }

                        // The skip button is clickable only while a skip is available and either a
                        // chest is unlocking or the type is TIME_CHEST.
                        m_freeChestBtn.isEnabled = (unlockingFreeChest || byVideoType == Constants.FREE_CHEST_TYPE.TIME_CHEST) && available;
                    }
                    else
                    {
                        // The video panel shows only for a VIDEO_CHEST that is not yet unlocking
                        // and has exactly one chest left, the case where FreeChest asks for a
                        // video.
                        m_videoFreeChest.SetActive(byVideoType == Constants.FREE_CHEST_TYPE.VIDEO_CHEST && !unlockingFreeChest && m_timer.value < 2);

                        m_freeChestBtn.isEnabled = true;

                        if (byVideoType == Constants.FREE_CHEST_TYPE.NONE || unlockingFreeChest || m_timer.value > 1)
                        {
                            if (!m_freeChestTweenScale.enabled)
                                m_freeChestTweenScale.PlayForward();
                        }
                        else
                        {
                            if (!m_freeChestTweenScale.enabled)
                                m_freeChestTweenScale.PlayForward();
                        }

                        m_labels[1].text = string.Empty;
                        // Shows a count above one: with value 3 it reads the upper-cased MENU_OPEN
                        // followed by [3].
                        m_labels[0].text = Strings.MENU_OPEN.ToUpper() + (m_timer.value > 1 ? "[" + m_timer.value + "]" : string.Empty);

                        if (byVideoType != Constants.FREE_CHEST_TYPE.NONE)
                        {
                            m_labels[2].text = Strings.MENU_FREE_CHEST;
                            m_labels[3].text = string.Empty;
                        }
                    }
                }
                else
                {
                    // Offline: the chest is greyed, the button disabled and the text set to
                    // "Offline".
                    if (m_freeChestTweenScale.enabled)
                    {
                        m_freeChestTweenScale.ResetToBeginning();
                        m_freeChestTweenScale.enabled = false;
                    }

                    m_videoFreeChest.SetActive(false);
                    m_labels[0].text = Strings.MENU_FREE_CHEST;
                    m_labels[1].text = "Offline";
                    m_labels[2].text = string.Empty;
                    m_labels[3].text = string.Empty;
                    m_freeChestBtn.isEnabled = false;
                    m_chest.color = Color.grey;
                }
                break;
        }
    }

    /// <summary>
    /// Click handler and public entry point; it does nothing without a timer or a synced clock.
    /// withoutAdForce opens a chest without checking or consuming the timer; otherwise the branch
    /// depends on byVideoType, unlockingFreeChest and the timer value.
    /// </summary>
    public void FreeChest(bool withoutAdForce = false)
    {
        if (m_timer != null && DateTimeLogic.instance.synced)
        {
            // Re-applies the same interval as Start on every call.
            GameTimer timer = GameTimerManager.instance.GetTimer("freeChest");
            if (timer != null)
                timer.SetInterval(DebugU.enabled ? new System.TimeSpan(0, 0, Mathf.CeilToInt(120 * ChestTimerMultiplier.value))
                    : new System.TimeSpan(0, 0, Mathf.CeilToInt(Constants.FREE_CHEST_SPAN * ChestTimerMultiplier.value)));

            if (withoutAdForce)
            {
                NGSetupMatch.instance.chestUI.OpenChest(new Profile.ChestInventory.ChestStats((byte)CharacterSelect.TYPED.NORMAL,
                    Profile.instance.LastArenaTag), true);

                onFreeChestResponse.Fire();
            }
            else if (byVideoType != Constants.FREE_CHEST_TYPE.NONE)
            {
                // A chest is unlocking: open it if the timer has one, otherwise the video becomes
                // a 30-minute skip.
                if (unlockingFreeChest)
                {
                    if (m_timer.value > 0)
                    {
                        unlockingFreeChest = false;
                        Notification.CancelNotification((byte)Notification.IDs.AD_FREECHEST);
                        NGSetupMatch.instance.chestUI.OpenChest(new Profile.ChestInventory.ChestStats((byte)CharacterSelect.TYPED.NORMAL,
                            Profile.instance.LastArenaTag), true);

                        onFreeChestResponse.Fire();
                    }
                    else
                    {
                        m_skipVideo = true;
                        WatchVideo();
                    }
                }
                else if (byVideoType == Constants.FREE_CHEST_TYPE.VIDEO_CHEST)
                {
                    // With two or more, one is opened without a video; with fewer, a video is
                    // needed to unlock.
                    if (m_timer.value >= 2)
                    {//Direct open
                        m_timer.Add(-1);
                        Notification.CancelNotification((byte)Notification.IDs.AD_FREECHEST);
                            NGSetupMatch.instance.chestUI.OpenChest(new Profile.ChestInventory.ChestStats((byte)CharacterSelect.TYPED.NORMAL,
                            Profile.instance.LastArenaTag), true);

                        onFreeChestResponse.Fire();
                    }
                    else
                    {
                        m_skipVideo = false;
                        // During the free-chest tutorial, and when FREECHEST_CONFIRM_VIDEO is set,
                        // the player confirms first; cancelling still fires onFreeChestResponse.
                        if (InterfaceTutorial.hasInstance && InterfaceTutorial.instance.showingTutorial
                            && InterfaceTutorial.instance.curType == InterfaceTutorial.TutorialType.FreeChest && Constants.FREECHEST_CONFIRM_VIDEO)
                        {
                            UIPopup.instance.TwoOptions(string.Format(Strings.POPUP_FREECHESTVIDEOCONFIRMATION, Strings.CHEST_NAMES[m_freeChestData.name]),
                                Strings.POPUP_OK, Strings.POPUP_CANCEL, () =>
                                {
                                    WatchVideo();
                                    AnalyticsController.SendFirstFreeChest(true);
                                }, () =>
                                {
                                    onFreeChestResponse.Fire();
                                    AnalyticsController.SendFirstFreeChest(false);
                                });
                        }
                        else
                            WatchVideo();
                    }
                }
                else
                {
                    // Other video types such as TIME_CHEST open while the timer has a chest and
                    // schedule a notification when that uses the last one; when the timer is empty
                    // the video skips time.
                    if (m_timer.value > 0)
                    {
                        m_timer.Add(-1);

                        if (m_timer.value <= 0)
                            Notification.SetNotification((byte)Notification.IDs.AD_FREECHEST, new System.TimeSpan(0, 0, (int)Constants.FREE_CHEST_SPAN), Strings.NOTIFICATION_FREECHEST_READY, string.Empty);
                        NGSetupMatch.instance.chestUI.OpenChest(new Profile.ChestInventory.ChestStats((byte)CharacterSelect.TYPED.NORMAL,
                            Profile.instance.LastArenaTag), true);

                        onFreeChestResponse.Fire();
                        unlockSkipTimes = 0;
                    }
                    else
                    {
                        m_skipVideo = true;
                        WatchVideo();
                    }
                }
            }
            else
            {
                // No video type: the tutorial adds one chest when the timer is empty.
                if (InterfaceTutorial.hasInstance && InterfaceTutorial.instance.showingTutorial
                    && InterfaceTutorial.instance.curType == InterfaceTutorial.TutorialType.FreeChest && m_timer.value <= 0)
                {
                    m_timer.Add(1);
                    AnalyticsController.SendFirstFreeChest(null);
                }

                if (m_timer.value > 0)
                {
                    m_timer.Add(-1);

                    if (m_timer.value <= 0)
                        Notification.SetNotification((byte)Notification.IDs.AD_FREECHEST, new System.TimeSpan(0, 0, (int)Constants.FREE_CHEST_SPAN), 
                            Strings.NOTIFICATION_FREECHEST_READY, string.Empty);

                    NGSetupMatch.instance.chestUI.OpenChest(new Profile.ChestInventory.ChestStats((byte)CharacterSelect.TYPED.NORMAL,
                        Profile.instance.LastArenaTag), true);
                    onFreeChestResponse.Fire();
                }
            }
        }
    }

    /// <summary>
    /// The placement name follows m_skipVideo and the tutorial state; the reward is handled in
    /// OnRewardedWatched.
    /// </summary>
    void WatchVideo()
    {
        AnalyticsController.SendFreeChestByVideo();
        AdsManager.DisplayRewardVideo(m_skipVideo ? "free_chest_skip-timer"
            : InterfaceTutorial.hasInstance && InterfaceTutorial.instance.showingTutorial
                && InterfaceTutorial.instance.curType == InterfaceTutorial.TutorialType.FreeChest ? "tutorial_free_chest": "free_chest");
    }

    void UpdateLabels()
    {
        m_labels[2].text = Strings.MENU_FREE_CHEST;
    }
}
