/*
 * Runs the chest popup and the three chest slots: it shows each chest's state, starts and shortens
 * timed unlocks, charges crystals to open a chest at once, opens chests and steps through each
 * reward. Unlock progress is kept in per-slot PlayerPrefs flags and skip counters and in the
 * static GameTimer of each slot. UpdateChestSlots and UpdateChestUI read these in the same
 * priority order to pick a ChestUIState. Opening rolls drops and credits them to the Profile; then
 * each call to NextReward shows one reward until the popup hides. After the popup closes,
 * ShowRewardedVideoCard, ShowNewChest, CloseNewChest and ShowNewBadges run as a timed chain, fed
 * by static setters.
 */
using Facebook.MiniJSON;
using Loot;
using RemoteConfig;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Melmera;
using Melmera.Game;
using static Constants;


public class ChestUI : AbsNGUIPanel
{
	/// <summary>
	/// Sizes m_timers and lastTimerValue and bounds isOtherUnlocking. Loops over m_slots index
	/// m_timers with the same index, so the inspector array must not hold more entries than this.
	/// </summary>
	private const int SLOTS_AMOUNT = 3;

	/// <summary>
	/// OnTimerUpdate accepts any id that contains CHEST_TIMER_ID, which all three ids do, and then
	/// maps each exact id to slot 0, 1 or 2.
	/// </summary>
	private const string CHEST_TIMER_ID = "chestOpenSlot";
	private const string CHEST_TIMER_ID_2 = "chestOpenSlot2";
	private const string CHEST_TIMER_ID_3 = "chestOpenSlot3";
	private const string SPECIAL_PACK_OFFER_TIMER_ID = "starterPackOffer";
	private const string NewItemsDailyMessageKey = "NewCardsDailyMessage";
	private const string NewItemCardsWeeklyNotification = "NewCardsWeeklyNotification";

	private const ushort GOLD_REWARD_KEY = 65535;
	private const ushort CRYSTAL_REWARD_KEY = 65534;

	/// <summary>
	/// Badge progress is badges divided by this value; for example, 50 badges fill the bar to 0.5
	/// and the label reads 50/100.
	/// </summary>
	private const float BADGE_MAXIMUM = 100f;

	[Header("References")]
	[SerializeField] private ChestSlot[] m_slots;
	[SerializeField] private UILabel m_starterPackLabel;
	[SerializeField] private UILabel m_shopNotificationLabel;

	[Header("ReferencesPopup")]
	[SerializeField] private GameObject m_popup;
	[SerializeField] private TweenLight m_tweenLight;
	[SerializeField] private Animator m_chestAnimator;
	[SerializeField] private NGChest m_chestAnimator2;
	[SerializeField] private GameObject[] m_chestUIContent;
	[SerializeField] private UIGrid m_buttonsGrid;
	[SerializeField] private UILabel[] m_labels;
	[SerializeField] private UIAtlas m_itemIconAtlas;

	[Header("ChestLabel")]
	[SerializeField] private UILabel m_timeLabel;
	[SerializeField] private Color[] m_color;
	[SerializeField] private UITweener m_textTween;

	[Header("NewChest")]
	[SerializeField] private UITweener m_newChestTween;
	[SerializeField] private UILabel[] m_newChestLabels;

	[Header("NewBadge")]
	[SerializeField] private UITweener m_newBadgeTween;
	[SerializeField] private TweenPosition m_newBadgeTweenPosition;
	[SerializeField] private TweenScale m_newBadgeTweenScale;
	[SerializeField] private UILabel[] m_newBadgeLabels;
	[SerializeField] private UISprite m_newBadgeFill;
	[SerializeField] private UIProgressBar m_newBadgeProgress;
	[SerializeField] private Transform m_newBadgeTweenTarget;

	[Header("ReferenceReward")]
	[SerializeField] private GameObject m_openContainer;
	[SerializeField] private UITweener[] m_rewardTweens;
	[SerializeField] private UILabel m_rewardLabel;
	[SerializeField] private UILabel m_rewardCounterLabel;
	[SerializeField] private GameObject[] m_rewardTypeContainer;
	[SerializeField] private UIProgressBar m_cardBar;
	[SerializeField] private GameObject m_upgradeableEffect;
	[SerializeField] private TweenScale m_cardBarScale;
	[SerializeField] private UILabel m_cardLabel;
	[SerializeField] private UISprite m_cardBarFillSprite;
	[SerializeField] private GameObject[] m_rarityEffects;
	[SerializeField] private UIGrid m_contentsGrid;
	[SerializeField] private UISprite m_skinSprite;
	[SerializeField] private UIAtlas m_skinAtlas;
	[SerializeField] private UITweener[] m_quantityTween;

	[Header("VipPass")]
	[SerializeField] private UIButton m_vipButton;
	[SerializeField] private UILabel m_vipText;

	[Header("Total cards")]
	[SerializeField] private TotalCards[] m_totalCards;
	[SerializeField] private UIGrid m_totalCardsGrid;

    [Header("Sound")]
    [SerializeField] private AudioClip[] m_clips;

	/// <summary>
	/// Pending events are set through the static setters while the popup may not be active.
	/// ShowNewChest, ShowNewBadges and UpdateLabels read these values and clear them again.
	/// </summary>
	private static byte? m_newChestSlot = null;
	private static byte? m_newBadges = null;
	private static string m_shopNotificationText = null;
	
	/// <summary>
	/// Static, so the nested ChestSlot can read the same timers. Awake fills it, and it must run
	/// before any slot state or unlock code touches it.
	/// </summary>
	private static GameTimer[] m_timers = new GameTimer[SLOTS_AMOUNT];
	private static GameTimer m_packTimer;
	
	/// <summary>
	/// Set when a chest opens; it stops a second open and keeps canBeClosed false until
	/// Display(true) resets it.
	/// </summary>
	private bool m_opened = false;
	/// <summary>
	/// While true, a tap in NextReward finishes the running reward tween instead of advancing to
	/// the next reward.
	/// </summary>
	private bool m_rewardInTween = false;
	/// <summary>
	/// Set on the closing tap so that further taps after the last reward do nothing until the popup
	/// is shown again.
	/// </summary>
	private bool m_closeAnimation = false;
	/// <summary>
	/// Index into m_rewards of the next reward to show; OpenChest resets it to 0 when the chest
	/// animation ends.
	/// </summary>
	private byte m_dropIndex;
	private bool m_doubleReward = false;
	private bool m_videoWatched = false;
    private ChestInformation m_curChest;
	private Material m_lastSkinMaterial;

	/// <summary>
	/// Maps a reward key to its count. NextReward walks it by position with ElementAt, so its
	/// enumeration order is the reveal order.
	/// </summary>
	private Dictionary<ushort, int> m_rewards = new Dictionary<ushort, int>();
	/// <summary>
	/// Card quantity held before this chest's drops were applied, per card key; the card bar
	/// animates from this value to the new total.
	/// </summary>
	private Dictionary<ushort, int> m_lastCardAmount = new Dictionary<ushort, int>();
	/// <summary>
	/// Keeps NextReward inert until the chest animator's callback has run.
	/// </summary>
	private bool m_firstReward = true;

	/// <summary>
	/// Last seen timer value per slot, used only while the popup is hidden to notice that a slot's
	/// timer changed.
	/// </summary>
	private int?[] lastTimerValue = new int?[SLOTS_AMOUNT];
	private static LootChestData m_chestData;
	private static LootDropData m_dropData;
	private static LootTableData m_tableData;

	/// <summary>
	/// True while HeroCardAnimationRoutine runs; a tap sets m_heroCardAnimationProgress to 1 to
	/// jump to the end.
	/// </summary>
	private bool m_inHeroCardAnimation = false;
	private float m_heroCardAnimationProgress = 0;
	/// <summary>
	/// True when m_newChestTween plays in reverse, so OnNewChestTweenEnd reacts only to the hiding
	/// end and not to the showing end.
	/// </summary>
	private bool m_newChestHidding = false;
	private bool m_checkingBadges = false;
	private bool m_checkingRewardedVideoCard = false;

	private int m_newChestOriginalDepth = 0;
	
	private byte? m_curSlot = null;
	/// <summary>
	/// Panel that was current before this popup opened; Display(false) makes it current again.
	/// </summary>
	private AbsNGUIPanel lastPanel;
	private bool m_isFree;
	/// <summary>
	/// State chosen by the last SetUIState; OnTimerUpdate refreshes the popup only while it is
	/// Waiting.
	/// </summary>
	private ChestUIState? m_lastUIState = null;
	/// <summary>
	/// Set when the player accepts the unlock-all offer; OnRewardedWatched consumes it when the
	/// popup is not on screen.
	/// </summary>
	public bool adToUnlockAll;
	
	/// <summary>
	/// Closing is allowed only while the popup is visible, no card bar is animating and no chest
	/// has been opened in this showing.
	/// </summary>
	public bool canBeClosed
	{
		get { return inScreen && m_inHeroCardAnimation == false && m_opened == false; }
	}
	
	public bool inAnimation
	{
		// Covers the new-chest banner, the badge step and a pending rewarded-video card, which
		// together form the post-popup chain.
		get { return m_newChestTween.gameObject.activeSelf || m_checkingBadges || m_checkingRewardedVideoCard; }
	}

	public override bool inScreen
	{
		get { return m_popup != null ? m_popup.activeSelf : false; }
	}

	#region Unlock chest

	private const string KEY_UNLOCKING_SLOT = "ChestUIUnlockingSlot";
	/// <summary>
	/// The flag key ends in the slot index with two digits; slot 1 reads "ChestUIUnlockingSlot01".
	/// A missing key counts as not unlocking.
	/// </summary>
	public static bool isUnlockingSlot(int index)
	{
		return PlayerPrefs.GetInt(KEY_UNLOCKING_SLOT + index.ToString("D2"), 0) == 1;
	}

	public void setUnlockingSlot(int index, bool value)
	{
		PlayerPrefs.SetInt(KEY_UNLOCKING_SLOT + index.ToString("D2"), (value ? 1 : 0));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Also counts the slot being asked about, so callers test it only after ruling out that slot's
	/// own unlocking flag.
	/// </summary>
	public static bool isOtherUnlocking
	{
		get
		{
			for (int i = 0; i < SLOTS_AMOUNT; i++)
			{
				if (isUnlockingSlot(i)) return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Returns 0 when the slot has no timer or is not unlocking, so callers cannot tell a finished
	/// unlock from an idle slot by this value alone.
	/// </summary>
	public double getRemainingTime(int index)
	{
		return m_timers[index] != null && isUnlockingSlot(index) ? m_timers[index].remainingSpan.TotalSeconds : 0;
	}

	/// <summary>
	/// The code treats a timer value of 1 or more as a finished unlock.
	/// </summary>
	public bool getUnlockingReady(int index)
	{
		return isUnlockingSlot(index) && m_timers[index].value > 0;
	}
	
	private const string SKIP_TIMES_KEY_PREFIX = "ChestUnlockingSkipTimes";
	
	/// <summary>
	/// Counts how many 30-minute video skips the slot used during its current unlock; UnlockChest
	/// and OpenChest reset it to 0.
	/// </summary>
	private byte getUnlockSkipTimes(int index)
	{
		return (byte)PlayerPrefs.GetInt(SKIP_TIMES_KEY_PREFIX + index.ToString("D2"), 0);
	}

	private void addUnlockSkipTimes(int index, byte value)
	{
		PlayerPrefs.SetInt(SKIP_TIMES_KEY_PREFIX + index.ToString("D2"), (getUnlockSkipTimes(index) + value));
		PlayerPrefs.Save();
	}
	
	private void setUnlockSkipTimes(int index, byte value)
	{
		PlayerPrefs.SetInt(SKIP_TIMES_KEY_PREFIX + index.ToString("D2"), (value));
		PlayerPrefs.Save();
	}

	#endregion
	
	public UISprite ChestSlotBgSprite(byte slot)
	{
		return m_slots[slot].m_bgSprite;
	}

	/// <summary>
	/// Relies on the ChestUIState values doubling as indices into m_chestUIContent (Unlockable is
	/// 0, Waiting is 2).
	/// </summary>
	public UIButton UnlockChestButton
	{
		get { return m_chestUIContent[(int)ChestUIState.Unlockable].GetComponent<UIButton>(); }
	}

	public UIButton SkipChestButton
	{
		get { return m_chestUIContent[(int)ChestUIState.Waiting].GetComponent<UIButton>(); }
	}

	#region Events

	/// <summary>
	/// onChestReceived carries the slot index of a newly shown chest; onChestSlotReady fires when a
	/// slot becomes openable; onHide fires on every Hide.
	/// </summary>
	public event Action<byte> onChestReceived;
	public event Action onChestSlotReady, onHide;

	#endregion

	#region Initialization

	/// <summary>
	/// Binds the three slot timers and the pack timer, loads the loot tables into statics, sets
	/// shop and new-card notifications, then starts hidden.
	/// </summary>
	void Awake()
	{
		m_timers[0] = GameTimerManager.instance.GetTimer("chestOpenSlot");
		m_timers[1] = GameTimerManager.instance.GetTimer("chestOpenSlot2");
		m_timers[2] = GameTimerManager.instance.GetTimer("chestOpenSlot3");
		m_packTimer = GameTimerManager.instance.GetTimer("starterPackOffer");

		m_chestData = GameDataManager.GetDataBase<LootChestData>();
		m_dropData = GameDataManager.GetDataBase<LootDropData>();
		m_tableData = GameDataManager.GetDataBase<LootTableData>();

		long lastWeeklyNotification = 0;
		if (NGShopStarterPack.isStarterPackActive)
		{
			SetShopNotificationText(Strings.MENU_SPECIAL_OFFER);
		}
		else if (Profile.instance.prematchCount >= Constants.PREMATCH_AMOUNT)
		{
			// Runs when no date was stored, in which case lastWeeklyNotification stays 0, or when
			// the stored text parses. It sets the daily message at most once per UTC calendar day
			// and only when the clock is synced.
			if (!PlayerPrefs.HasKey(NewItemsDailyMessageKey) || long.TryParse(PlayerPrefs.GetString(NewItemsDailyMessageKey), out lastWeeklyNotification))
			{
				DateTime lastSet = DateTime.FromBinary(lastWeeklyNotification);
				
				if (DateTimeLogic.instance.synced)
				{
					if (DateTimeLogic.instance.UtcNow.Date > lastSet.Date)
					{
						PlayerPrefs.SetString(NewItemsDailyMessageKey, DateTimeLogic.instance.UtcNow.ToBinary().ToString());
						SetShopNotificationText(Strings.MENU_NEW_CARDS_AVAILABLE);
					}
				}
			}
		}

		lastWeeklyNotification = 0;

		// The stored value is a date seven days ahead, so Now.Date must pass it before the block
		// runs again. A value stored on day 1 holds day 8, and the next scheduling happens on day
		// 9.
		if (!PlayerPrefs.HasKey(NewItemCardsWeeklyNotification) || long.TryParse(PlayerPrefs.GetString(NewItemCardsWeeklyNotification), out lastWeeklyNotification))
		{
			DateTime lastSet = DateTime.FromBinary(lastWeeklyNotification);

			if (DateTimeLogic.instance.Now.Date > lastSet.Date)
			{
				PlayerPrefs.SetString(NewItemCardsWeeklyNotification, DateTimeLogic.instance.Now.AddDays(7).ToBinary().ToString());
				//Tomorrow
				TimeSpan time = (DateTimeLogic.instance.Now.Date.AddHours(18).AddDays(1) - DateTimeLogic.instance.Now);
				Notification.SetNotification(9, time, Strings.MENU_NEW_CARDS_AVAILABLE_NOTIFICATION);
				time = (DateTimeLogic.instance.Now.Date.AddHours(18).AddDays(3) - DateTimeLogic.instance.Now);
				Notification.SetNotification(10, time, Strings.MENU_NEW_CARDS_AVAILABLE_NOTIFICATION);
				time = (DateTimeLogic.instance.Now.Date.AddHours(18).AddDays(5) - DateTimeLogic.instance.Now);
				Notification.SetNotification(11, time, Strings.MENU_NEW_CARDS_AVAILABLE_NOTIFICATION);
				time = (DateTimeLogic.instance.Now.Date.AddHours(18).AddDays(7) - DateTimeLogic.instance.Now);
				Notification.SetNotification(12, time, Strings.MENU_NEW_CARDS_AVAILABLE_NOTIFICATION);
			}
		}

		// Hide fires onHide and resets m_curSlot and m_curChest, so the popup starts closed with
		// no chest selected.
		UpdateLabels();
		Hide();

		// The waiting message comes first so that its timeout callback reports failure. The
		// purchase request goes out only when a VIP pass config exists.
		m_vipButton.onClick.Add(new EventDelegate(delegate()
		{
			UIPopup.instance.WaitingMessage(Strings.IAP_WAITING, 60, delegate()
			{
				UIPopup.instance.Message(Strings.IAP_FAIL, Strings.POPUP_OK);
			});

			if (Constants.vipPassConfig != null)
			{
				IAPManager.instance.Purchase(Constants.vipPassConfig.iapID);
			}
		}));
	}

    /// <summary>
    /// Refreshes the slot visuals before subscribing; OnDisable removes the same three handlers.
    /// </summary>
    void OnEnable()
    {
        UpdateChestSlots();
		GameTimerManager.instance.onTimerUpdate += OnTimerUpdate;
		AdsManager.onRewardedWatched += OnRewardedWatched;
		ActivablePassController.instance.onVipStatusChanged += OnVipStatusChanged;
    }

	void OnDisable()
	{
		if (GameTimerManager.instance != null)
		{
			GameTimerManager.instance.onTimerUpdate -= OnTimerUpdate;
		}

		AdsManager.onRewardedWatched -= OnRewardedWatched;
		ActivablePassController.instance.onVipStatusChanged -= OnVipStatusChanged;
	}

	/// <summary>
	/// Timer ticks refresh every slot. On screen, they may show the skipped-minutes popup and
	/// redraw the Waiting view. Off screen, they fire onChestSlotReady when a slot's timer value
	/// changes to a positive number.
	/// </summary>
	void OnTimerUpdate(string id)
	{
		if (id.Contains(CHEST_TIMER_ID))
		{
			int index = -1;

			UpdateChestSlots();

			switch (id)
			{
				case CHEST_TIMER_ID:
				{
					index = 0;
					break;
				}
				case CHEST_TIMER_ID_2:
				{
					index = 1;
					break;
				}
				case CHEST_TIMER_ID_3:
				{
					index = 2;
					break;
				}
				default:
				{
					return;
				}
			}

			if (inScreen)
			{
				// Handles the tick that follows a rewarded 30-minute skip on the open slot. If the
				// chest is still not ready, the player is told how many minutes were skipped.
				if (m_videoWatched && m_curSlot != null && isUnlockingSlot((byte)m_curSlot) && index == m_curSlot)
				{
					m_videoWatched = false;
					
					if (m_timers[index].value < 1)
					{
						UIPopup.instance.Message(string.Format(Strings.MENU_MINUTES_SKIPPED, 30), Strings.POPUP_OK);
					}
				}

				if (m_lastUIState != null && m_lastUIState == ChestUIState.Waiting)
				{
					UpdateChestUI();
				}
			}
			else
			{
				// The first tick after start only records the value, so a slot that was already
				// ready does not fire onChestSlotReady again.
				if (lastTimerValue[index] != null)
				{
					if (m_timers[index].value != lastTimerValue[index])
					{
						lastTimerValue[index] = m_timers[index].value;
						
						if (lastTimerValue[index] > 0)
						{
							onChestSlotReady.Fire();
						}
					}
				}
				else
				{
					lastTimerValue[index] = m_timers[index].value;
				}
			}
		}
		else if (id.Equals(SPECIAL_PACK_OFFER_TIMER_ID))
		{
			// Shows the pack countdown prefixed with "@" while the starter pack is initialised and
			// active; otherwise the label is cleared.
			m_starterPackLabel.text = (NGShopStarterPack.isStarterPackInitialized && NGShopStarterPack.isStarterPackActive ? "@" + m_packTimer.remainingSpanFormated : string.Empty);
		}
	}
	
	/// <summary>
	/// On screen, a watched ad skips 30 minutes on the open slot if it is unlocking, or else starts
	/// its unlock. Off screen, an accepted unlock-all offer unlocks every slot holding a timed
	/// chest and takes 30 minutes off each.
	/// </summary>
	void OnRewardedWatched()
	{
		if (inScreen)
		{
			if (m_curSlot != null)
			{
				if (isUnlockingSlot((byte)m_curSlot))
				{
					SkipChest(new TimeSpan(0, 30, 0), (byte)m_curSlot);
					m_videoWatched = true;
				}
				else
				{
					UnlockChestCur();
				}
			}
		}
		else
		{
			if (adToUnlockAll)
			{
				adToUnlockAll = false;

				for (byte i = 0, imax = (byte)m_slots.Length; i < imax; ++i)
				{
					// Empty slots and chests with no open time are skipped. Slots already
					// unlocking get only the 30-minute skip.
					if (Profile.instance.GetChest(i) == null || new ChestInformation(Profile.instance.GetChest(i)).chest.openSecconds <= 0) continue;

					else if (!isUnlockingSlot(i))
					{
						UnlockChest(i);
					}

					SkipChest(new TimeSpan(0, 30, 0), i);
				}
			}
		}
	}

	/// <summary>
	/// Disables the three slot timers in the timer manager when this object is destroyed.
	/// </summary>
	void OnDestroy()
	{
		if (GameTimerManager.instance != null)
		{
			GameTimerManager.instance.DisableTimer(CHEST_TIMER_ID);
			GameTimerManager.instance.DisableTimer(CHEST_TIMER_ID_2);
			GameTimerManager.instance.DisableTimer(CHEST_TIMER_ID_3);
		}
    }

	#region Animation callbacks
	
	/// <summary>
	/// Called when a reward tween ends and by NextReward when a tap cuts it short; it clears the
	/// tween flag and shows the reward label fully.
	/// </summary>
	public void OnRewardTweenEnd()
	{
		m_rewardInTween = false;
		m_rewardLabel.alpha = 1f;
	}

	/// <summary>
	/// Acts only on the reverse play of the banner. It announces the received slot, restores the
	/// chest depth that ShowNewChest raised and clears the pending slot.
	/// </summary>
	public void OnNewChestTweenEnd()
	{
		if (!m_newChestHidding) return;
		
		m_newChestTween.gameObject.SetActive(false);
		
		if (m_newChestSlot != null)
		{
			onChestReceived.Fire((byte)m_newChestSlot);
			m_slots[(byte)m_newChestSlot].m_chest.depth = m_newChestOriginalDepth;
			m_newChestSlot = null;
		}
	}
	
	#endregion
	
	#region Bonus
	
	private void OnVipStatusChanged(Constants.ActivablePassType type, bool value)
	{
		switch (type)
		{
			case ActivablePassType.VIP:
				UpdateVIPPassStatus();
				break;
		}
	}

	#endregion

	#region Animation
	
	/// <summary>
	/// Waits one frame so Play takes effect, then until the layer is in the named state, then until
	/// one full loop has played. The callback runs only if no transition is under way.
	/// </summary>
	IEnumerator PlayAnimation(Animator anim, string animName, Action onComplete)
	{
		anim.Play(animName);

		// Wait until we are in this state
		yield return null;
		AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
		while (!anim.GetCurrentAnimatorStateInfo(0).IsName(animName)) { yield return null; }
		
		// Wait until we are finished playing the animation
		while (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) { yield return null; }
		
		// Notify
		if (onComplete != null && !anim.IsInTransition(0))
		{
			onComplete();
		}
	}

	/// <summary>
	/// Animates the card bar from the quantity held before opening to the current quantity over
	/// 1.05 unscaled seconds. With 3 old cards, 8 now and 10 needed, the bar eases from 0.3 to 0.8
	/// and the label counts 3/10 up to 8/10.
	/// </summary>
	IEnumerator HeroCardAnimationRoutine(ushort id, Action onComplete, bool skinAnimation = false)
	{
		m_inHeroCardAnimation = true;
		m_heroCardAnimationProgress = 0;

		yield return new WaitForUnscaledSeconds(0.42f);

		HeroStats hero = skinAnimation ? null : HeroSelectionTemplate.GetHeroStats((byte)id);
		Profile.CardInventory.CardStats card = Profile.instance.GetCard(id);
		int cur = m_lastCardAmount[id];
		int last = cur;
		// Skin cards have no HeroStats, so a fixed target of 200 is used and the upgrade effect
		// stays off.
		int next = skinAnimation ? 200 : hero.cardsNextLevelAmount;
		int current = card == null ? 0 : card.quantity;
		float time = 0;
		float duration = 1.05f;
		float barLerp = (float)cur / (float)next;
		int cardsLerp = cur;

		m_cardBarFillSprite.color = barLerp >= 1 ? Color.green : Color.white;
		m_upgradeableEffect.SetActive(hero != null && !hero.isMaxLevel && barLerp >= 1);
		m_cardLabel.text = Fa.faConvert(cardsLerp.ToString()) + "/" + Fa.faConvert(next.ToString());
		m_cardBar.value = barLerp;

		yield return new WaitForEndOfFrame();

		do
		{
			time += Time.unscaledDeltaTime;
			
			if (m_heroCardAnimationProgress < 1)
			{
				// Progress only grows here; a tap in NextReward can set it to 1, which ends the
				// loop on the next frame.
				m_heroCardAnimationProgress = time / duration;
			}
			if (m_heroCardAnimationProgress > 1)
			{
				m_heroCardAnimationProgress = 1;
			}

			barLerp = Mathf.Lerp((float)cur / (float)next, (float)current / (float)next, MathU.LerpDamper(DamperType.LogBack, m_heroCardAnimationProgress));
			cardsLerp = Mathf.FloorToInt(Mathf.Lerp((float)cur, (float)current, MathU.LerpDamper(DamperType.LogBack, m_heroCardAnimationProgress)));

			// Each time the shown integer count changes, the bar pulse restarts and clip 4 plays.
			if (last != cardsLerp)
			{
				m_cardBarScale.ResetToBeginning();
				m_cardBarScale.PlayForward();
				last = cardsLerp;

				AudioManager.instance.Play(m_clips[4]);
			}
			
			m_cardBarFillSprite.color = barLerp >= 1 ? Color.green : Color.white;
			m_upgradeableEffect.SetActive(hero != null && !hero.isMaxLevel && barLerp >= 1);
			m_cardLabel.text = Fa.faConvert(cardsLerp.ToString()) + "/" + Fa.faConvert(next.ToString());
			m_cardBar.value = barLerp;

			yield return null;
		}
		while (m_heroCardAnimationProgress < 1);

		m_cardBarScale.ResetToBeginning();
		m_cardBarScale.PlayForward();
		
		// Reaching or passing the next-level amount turns the bar green, plays clip 3 and replaces
		// the reward label with the upgrade notice.
		if (current >= next)
		{
			m_rewardLabel.text = "[00FF00]" + Strings.MENU_UPGRADE_AVAILABLE;
			AudioManager.instance.Play(m_clips[3]);
			m_cardBarFillSprite.color = Color.green;
		}
		else
		{
			m_cardBarFillSprite.color = Color.white;
		}

		m_upgradeableEffect.SetActive(hero != null && !hero.isMaxLevel && !(current < next));
		m_cardLabel.text = Fa.faConvert(current.ToString()) + "/" + Fa.faConvert(next.ToString());
		m_cardBar.value = ((float)current) / ((float)next);
		m_inHeroCardAnimation = false;

		onComplete.Fire();
	}
	
	/// <summary>
	/// Shows the badge gain as a fly-in from the count before the gain. With 57 badges and 7 new,
	/// the bar starts at 50/100. After about 3.4 unscaled seconds it hides the banner and calls
	/// onComplete.
	/// </summary>
	IEnumerator BadgeAnimationRoutine(Action onComplete)
	{
		float cur = Profile.instance.GetBadges() - (float)m_newBadges;

		m_newChestTween.gameObject.SetActive(true);
		m_newChestHidding = false;
		m_newChestTween.PlayForward();
		m_newBadgeTweenPosition.ResetToBeginning();
		// Moves the target under the same parent as the tween so its localPosition is in the
		// tween's own space.
		m_newBadgeTweenTarget.parent = m_newBadgeTweenPosition.transform.parent;
		m_newBadgeTweenPosition.to = m_newBadgeTweenTarget.transform.localPosition;
		m_newBadgeLabels[1].text = "+" + m_newBadges.ToString();
		m_newBadgeTweenScale.ResetToBeginning();
		m_newBadgeTweenScale.PlayForward();
		m_newBadgeProgress.value = cur / BADGE_MAXIMUM;
		m_newBadgeFill.color = m_newBadgeProgress.value >= 1 ? Color.green : Color.white;
		m_newBadgeLabels[0].text = Fa.faConvert(cur.ToString()) + "/" + Fa.faConvert(((byte)BADGE_MAXIMUM).ToString());
		m_newBadgeTweenPosition.gameObject.SetActive(true);

		yield return new WaitForUnscaledSeconds(0.84f);

		AudioManager.instance.Play(m_clips[2]);
		m_newBadgeTweenScale.GetComponent<NGBadge>().Play(null);

		yield return new WaitForUnscaledSeconds(1.5f);

		m_newBadgeTweenPosition.PlayForward();

		yield return new WaitForUnscaledSeconds(1.05f);

		m_newChestHidding = true;
		m_newChestTween.PlayReverse();
		AudioManager.instance.Play(m_clips[3]);
		m_newBadgeTween.ResetToBeginning();
		m_newBadgeTween.PlayForward();
		NGSetupMatch.instance.UpdateBadgeProgress();
		onComplete.Fire();

		m_newBadgeTweenPosition.gameObject.SetActive(false);
	}
	
	#endregion
	
	/// <summary>
	/// Keeps the first pending slot; later calls are ignored until OnNewChestTweenEnd clears it.
	/// </summary>
	public static void SetNewChest(byte slot)
	{
		if (m_newChestSlot == null)
		{
			m_newChestSlot = slot;
		}
	}
	
	public static void SetNewBadges(byte amount)
	{
		m_newBadges = amount;
	}

	public static void SetShopNotificationText(string text)
	{
		m_shopNotificationText = text;
	}

	/// <summary>
	/// Reading consumes the stored id by deleting its key, so a second read returns null. Setting
	/// null leaves any stored id in place.
	/// </summary>
	private static byte? rewardedVideoCardId
	{
		get
		{
			byte? value = null;
			
			if (PlayerPrefs.HasKey("chestRewardedVideoCardId"))
			{
				value = (byte)PlayerPrefs.GetInt("chestRewardedVideoCardId");
				PlayerPrefs.DeleteKey("chestRewardedVideoCardId");
			}

			return value;

		}
		set
		{
			if (value != null)
			{
				PlayerPrefs.SetInt("chestRewardedVideoCardId", (byte)value);
			}
		}
	}

	private static int rewardedVideoCardAmount
	{
		get
		{
			return PlayerPrefs.GetInt("chestRewardedVideoCardAmount");
		}
		set
		{
			PlayerPrefs.SetInt("chestRewardedVideoCardAmount", value);
		}
	}

	/// <summary>
	/// Each call adds to the stored count, so several calls before ShowRewardedVideoCard pay out as
	/// several cards of the last id set.
	/// </summary>
	public static void SetRewardedVideoCard(byte id)
	{
		rewardedVideoCardId = id;
		rewardedVideoCardAmount += 1;
	}

	public static void SetRewardedVideoCard(byte id, int amount)
	{
		rewardedVideoCardId = id;
		rewardedVideoCardAmount += amount;
	}

	/// <summary>
	/// If a card is pending, it opens a chest of id 6 whose guaranteed drops hold the stored count
	/// of that hero card. Otherwise, or later through onHide, the chain moves on to ShowNewChest.
	/// </summary>
	public void ShowRewardedVideoCard()
	{
		byte? id = rewardedVideoCardId;
		
		if (id != null)
		{
			m_checkingRewardedVideoCard = true;

			Profile.ChestInventory.ChestStats stats = new Profile.ChestInventory.ChestStats((byte)6, 1, string.Empty);
			LootTableContent content = m_tableData.GetContent(6, LootTag.Free);

			// Two SetRewardedVideoCard calls give a count of 2 and so two guaranteed drops. The
			// count is zeroed before opening so the same cards are not granted twice.
			content.guaranteedDrops = new LootTableContent.GuaranteedChestDrop[rewardedVideoCardAmount];
			rewardedVideoCardAmount = 0;

			for (int i = 0, imax = content.guaranteedDrops.Length; i < imax; ++i)
			{
				content.guaranteedDrops[i] = new LootTableContent.GuaranteedChestDrop()
				{
					id = (byte)id,
					type = LootDrop.Type.Hero
				};
			}

			// Subscribed before opening so that the Hide at the end of the reward sequence
			// continues the chain.
			this.onHide += this.RewardedVideoCardHide;
			OpenChest(stats);
		}
		else
		{
			ShowNewChest();
		}
	}

	/// <summary>
	/// Unsubscribes itself first so that later Hide calls do not re-run the chain.
	/// </summary>
	private void RewardedVideoCardHide()
	{
		this.onHide -= this.RewardedVideoCardHide;

		this.m_checkingRewardedVideoCard = false;
		this.ShowNewChest();
	}

	/// <summary>
	/// With no pending chest it goes straight to the badge step. Otherwise it raises the slot's
	/// chest above the banner, reverses the slot tweens and schedules CloseNewChest after 2.1
	/// seconds.
	/// </summary>
	public void ShowNewChest()
	{
		if (m_newChestSlot == null)
		{
			ShowNewBadges();
			return;
		}

		m_newChestTween.gameObject.SetActive(true);
		m_newChestHidding = false;
		m_newChestTween.PlayForward();

		m_slots[(byte)m_newChestSlot].m_newEffect.SetActive(true);
		// The depth is saved so that OnNewChestTweenEnd can restore it after the banner hides.
		m_newChestOriginalDepth = m_slots[(byte)m_newChestSlot].m_chest.depth;
		m_slots[(byte)m_newChestSlot].m_chest.depth = 12;

		for (byte i = 0, imax = (byte)m_slots[(byte)m_newChestSlot].m_tweens.Length; i < imax; ++i)
		{
			m_slots[(byte)m_newChestSlot].m_tweens[i].PlayReverse();
		}
		Invoke("CloseNewChest", 2.1f);
	}

	/// <summary>
	/// Replays the slot tweens forward, hides the banner in reverse and starts the badge step 0.63
	/// seconds later. m_checkingBadges is set now so that inAnimation stays true during that gap.
	/// </summary>
	public void CloseNewChest()
	{
		if (m_newChestSlot == null) return;

		for (byte i = 0, imax = (byte)m_slots[(byte)m_newChestSlot].m_tweens.Length; i < imax; ++i)
		{
			m_slots[(byte)m_newChestSlot].m_tweens[i].PlayForward();
		}

		m_newChestHidding = true;
		m_newChestTween.PlayReverse();
		Invoke("ShowNewBadges", 0.63f);

		m_checkingBadges = true;
	}

	/// <summary>
	/// Clears m_checkingBadges at once when no badges are pending; otherwise the flag is cleared
	/// when the badge routine completes.
	/// </summary>
	public void ShowNewBadges()
	{
		m_checkingBadges = true;

		if (m_newBadges == null)
		{
			m_checkingBadges = false;

			return;
		}

		StartCoroutine(
			BadgeAnimationRoutine(
				() =>
				{
					m_newBadges = null;
					m_checkingBadges = false;
				}
			)
		);
	}

	/// <summary>
	/// Ignores empty slots. It records the slot so the timer, skip and unlock code can act on it,
	/// and turns off the slot's new-chest effect.
	/// </summary>
	public void Show(byte slot)
	{
		Profile.ChestInventory.ChestStats chest = Profile.instance.GetChest(slot);

		if (chest == null) return;

		m_curSlot = slot;
		if (m_slots[(byte)m_curSlot].m_newEffect.activeSelf)
		{
			m_slots[(byte)m_curSlot].m_newEffect.SetActive(false);
		}

		Show(chest);
	}

	/// <summary>
	/// A chest shown without Show(byte) leaves m_curSlot unchanged, so after Hide it is null and
	/// UpdateChestUI treats the chest as Unlockable.
	/// </summary>
	public void Show(Profile.ChestInventory.ChestStats chest)
	{
		if (chest == null) return;

		m_curChest = new ChestInformation(chest);
		Display(true);
		SetUpMatch.instance.PlayClickSound();
	}

	public void HideButton()
	{
		Hide();
		SetUpMatch.instance.PlayBackSound();
	}

	/// <summary>
	/// Clears the selection after hiding; onHide listeners see the popup already closed.
	/// </summary>
	public void Hide()
	{
		Display(false);
		m_curSlot = null;
		m_curChest = null;
		onHide.Fire();
    }

	/// <summary>
	/// Does nothing if the popup is already in the requested state, so repeated calls neither reset
	/// tweens nor overwrite lastPanel.
	/// </summary>
	public override void Display(bool visible)
	{
		if (inScreen == visible) return;

		m_popup.SetActive(visible);

		if (!visible)
		{
			// Plays each reward tween forward and resets it to its start so that the next showing
			// begins from the hidden pose.
			m_rewardTweens[0].PlayForward();
			m_rewardTweens[0].ResetToBeginning();
			m_rewardTweens[0].enabled = false;
			m_rewardTweens[1].PlayForward();
			m_rewardTweens[1].ResetToBeginning();
			m_rewardTweens[1].enabled = false;
			m_rewardTweens[2].PlayForward();
			m_rewardTweens[2].ResetToBeginning();
			m_rewardTweens[2].enabled = false;
			m_rewardTweens[3].ResetToBeginning();
			if (lastPanel != null)
			{
				current = lastPanel;
				lastPanel = null;
			}

			if (SetUpMatch.instance != null && SetUpMatch.instance.mapScroller != null)
			{
                SetUpMatch.instance.mapScroller.touchScroll = true;
            }
			m_openContainer.SetActive(false);
		}
		else
		{
			if (AbsNGUIPanel.current != null){
				lastPanel = AbsNGUIPanel.current;
			}
			// Restores the atlas material that a skin reward swapped in during the previous
			// showing.
			if (m_lastSkinMaterial != null)
			{
				m_skinAtlas.spriteMaterial = m_lastSkinMaterial;
				m_lastSkinMaterial = null;
			}
			current = this;
			for (int i = 0, imax = m_rewardTypeContainer.Length; i < imax; ++i)
			{
				m_rewardTypeContainer[i].SetActive(false);
			}
			m_rewardLabel.alpha = 0;
			m_rewardCounterLabel.text = string.Empty;
            // Each showing starts a fresh open sequence; UpdateChestUI runs afterwards and may
            // open a ready chest immediately through the Unlocked state.
            m_opened = m_doubleReward = m_videoWatched = m_closeAnimation = false;
			m_firstReward = true;

			if (SetUpMatch.instance.mapScroller != null)
			{
				SetUpMatch.instance.mapScroller.touchScroll = false;
            }

            UpdateChestUI();
        }
	}

	/// <summary>
	/// Used for chests that are not in a slot, such as the rewarded-video card chest. A free chest
	/// sends the player to the store after its rewards, except in Voleiball.
	/// </summary>
	public void OpenChest(Profile.ChestInventory.ChestStats chest, bool isFree = false)
	{
		m_isFree = isFree;
		Show(chest);
		OpenChest(true);
	}

	/// <summary>
	/// Opens the current chest once: without force it needs the slot's timer and either no open
	/// time or a finished unlock. It then rolls drops, credits currencies and cards, empties the
	/// slot and starts the chest animation, whose end shows the first reward.
	/// </summary>
	public void OpenChest(bool force = false)
	{
		// A forced open has no timer, and the condition then rests on force alone.
		GameTimer timer = force ? null : m_timers[(byte)m_curSlot];

		if (DebugU.enabled) Debug.Log("force " + force + " slot " + (m_curSlot != null ? (int)m_curSlot : -1) + " chest " + (m_curChest == null ? "null" : m_curChest.chest.id + " " + m_curChest.chest.name));

		if (timer != null || force)
		{
			if (!m_opened)
			{	
				if (force || m_curChest.chest.openSecconds <= 0 || timer.value >= 1)
				{
					// With skins enabled, a selected hero on the previous character screen is
					// deselected before new cards are applied.
					if (!CHEST_NO_SKINS && lastPanel is NGCharacterSelectionUI && ((NGCharacterSelectionUI)lastPanel).heroSelected)
					{
						((NGCharacterSelectionUI)lastPanel).DeselectHero();
					}
					// Open chest
					m_opened = m_rewardInTween = true;
					// Update slot
					if (m_curSlot != null && isUnlockingSlot((byte)m_curSlot))
					{
						// Takes one off the timer so the finished unlock is used up.
						// lastTimerValue is updated to match, so the off-screen tick logic does
						// not read the drop as a new change.
						if (timer != null)
						{
							timer.Add(-1);
							lastTimerValue[(byte)m_curSlot] = timer.value;
						}
						setUnlockingSlot((byte)m_curSlot, false);
						setUnlockSkipTimes((byte)m_curSlot, 0);
					}

					// Get Drops
					LootDrop[] drops = m_chestData.OpenChest(m_curChest.chestStats.id, (LootTag)m_curChest.chestStats.tag);
                    m_rewards.Clear();
					m_lastCardAmount.Clear();

					uint extraGemsMin = 0;
					uint extraGemsMax = 0;

					// In Voleiball, gems are folded into gold at 50 per gem; with gemRange {2, 4}
					// the extra gold roll lies between 100 and 400, and no crystals are given.
					if (VERSION == VERSIONS.Voleiball && m_curChest.content.gemRange != null && m_curChest.content.gemRange.Length > 1)
					{
					    extraGemsMin = m_curChest.content.gemRange[0] * 50;
					    extraGemsMax = m_curChest.content.gemRange[1] * 50;
					}

					// A roll inside goldRange is multiplied by PREMIUM_REWARD_MULTIPLIER, and the
					// Voleiball extra is added. With a roll of 15 and a multiplier of 2, the
					// result is 30 plus the extra; a goldRange shorter than two entries gives 0.
					int amount = m_curChest.content.goldRange.Length > 1 ? (int)UnityEngine.Random.Range(m_curChest.content.goldRange[0], m_curChest.content.goldRange[1]) * PREMIUM_REWARD_MULTIPLIER + (int)UnityEngine.Random.Range(extraGemsMin, extraGemsMax) : 0;

					if (amount > 0)
					{
						m_rewards.Add(GOLD_REWARD_KEY, amount);
						Profile.instance.AddGold(m_rewards[GOLD_REWARD_KEY], true);
				    }
					amount = m_curChest.content.gemRange.Length > 1 && VERSION != VERSIONS.Voleiball ? (int)UnityEngine.Random.Range(m_curChest.content.gemRange[0], m_curChest.content.gemRange[1]) : 0;
					if (amount > 0)
					{
						m_rewards.Add(CRYSTAL_REWARD_KEY, amount);
						Profile.instance.AddCrystals(m_rewards[CRYSTAL_REWARD_KEY], true);
					}

                    for (int i = 0, imax = drops.Length; i < imax; ++i)
					{
						// Tutorial cards are tallied as cards of the default character so that
						// they join that hero's reward entry.
						LootDrop drop = drops[i].type == LootDrop.Type.TutorialCards ? m_dropData.GetDrop(LootDrop.Type.Hero, Constants.defaultCharacterId) : drops[i];

						if (CHEST_NO_SKINS && (drop.type == LootDrop.Type.Skins || drop.type == LootDrop.Type.Item))
						{
							continue;
						}
						
						// Repeated drops of one kind add up under one key; three copies of a card
						// show as a single "+3" reward.
						if (m_rewards.ContainsKey(drop.absoluteId))
						{
							m_rewards[drop.absoluteId]++;
						}
						else
						{
							m_rewards.Add(drop.absoluteId, 1);
						}
						
						if (drop.type == LootDrop.Type.Hero || drop.type == LootDrop.Type.Skins)
						{
							// The quantity is captured before ApplyDrop runs further down, so the
							// card animation can start from the old value.
							if (!m_lastCardAmount.ContainsKey(drop.absoluteId))
							{
								Profile.CardInventory.CardStats card = Profile.instance.GetCard(drop.absoluteId);
								m_lastCardAmount.Add(drop.absoluteId, card == null ? 0 : card.quantity);
							}
						}
					}
					// Emptying the slot happens before the drops are applied; chests opened
					// outside a slot leave the inventory unchanged.
					if (m_curSlot != null)
					{
						Profile.instance.ConsumeChest((byte)m_curSlot);
					}

					for (int i = 0, imax = drops.Length; i < imax; ++i)
					{
                        LootDrop drop = drops[i];

						// With CHEST_NO_SKINS, skin drops are never applied, and item drops are
						// applied only from chest id 3.
						if (((drop.type == LootDrop.Type.Skins || ((m_curChest.chest.id != 3 && drop.type == LootDrop.Type.Item))) && CHEST_NO_SKINS))
						{
							continue;
						}

						m_dropData.ApplyDrop(drop);
					}

					UpdateChestSlots();
					NGSetupMatch.instance.charSelectionUI.UpdateSelectedHero();

					m_rewardTweens[3].PlayForward();
					m_openContainer.SetActive(true);

                    AudioManager.instance.Play(m_clips[0]);
                    m_rewardCounterLabel.text = m_rewards.Count.ToString();
					m_quantityTween[0].ResetToBeginning();
					m_quantityTween[0].PlayForward();

					// m_firstReward stays true until this callback runs, which keeps taps from
					// showing rewards during the chest animation.
					m_chestAnimator2.Play(delegate()
					{
						m_dropIndex = 0;      
						m_rewardInTween = false;
						m_firstReward = false;

						NextReward();
					});
				}
			}
		}
	}

	/// <summary>
	/// Each tap does one of three things. It finishes a running reward tween or card animation. If
	/// all rewards are shown, it goes to the summary or closes. Otherwise it shows the reward at
	/// m_dropIndex and moves the index on.
	/// </summary>
	public void NextReward()
	{
		if (m_firstReward) return;

		if (m_inHeroCardAnimation || m_rewardInTween)
		{
			if (m_rewardInTween)
			{
				m_rewardTweens[0].PlayReverse();
				m_rewardTweens[0].ResetToBeginning();
				m_rewardTweens[0].enabled = false;
				m_rewardTweens[1].PlayReverse();
				m_rewardTweens[1].ResetToBeginning();
				m_rewardTweens[1].enabled = false;
				m_rewardTweens[2].PlayReverse();
				m_rewardTweens[2].ResetToBeginning();
				m_rewardTweens[2].enabled = false;
				OnRewardTweenEnd();
			}
			if (m_inHeroCardAnimation)
			{
				SetUpMatch.instance.PlayClickSound();
			}
			// Setting progress to 1 makes HeroCardAnimationRoutine finish on its next frame with
			// the final bar values.
			m_heroCardAnimationProgress = 1;
		}
		else
		{
			// The index is past the last reward, so this tap either opens the summary panel or
			// closes the popup.
			if (m_dropIndex < 0 || m_dropIndex > (m_rewards.Count - 1))
			{
				if (m_closeAnimation)
				{
					return;
				}

				// With CHEST_NO_SKINS, the first tap after the last reward shows a totals panel
				// and the next tap closes it.
				if (CHEST_NO_SKINS && !m_totalCardsGrid.transform.parent.gameObject.activeSelf)
				{
					m_openContainer.SetActive(false);
					m_totalCardsGrid.transform.parent.gameObject.SetActive(true);
					int i = 0;
					for (; i < m_totalCards.Length; i++)
					{
						m_totalCards[i].gameObject.SetActive(false);
					}
					// Entries 0 and 1 are kept for gold and crystals, so cards fill m_totalCards
					// from index 2 onward in reward order.
					i = 2;

					for (int j = 0, jmax = m_rewards.Count; j < jmax; ++j) {
						KeyValuePair<ushort, int> reward = m_rewards.ElementAt(j);

						if (reward.Key == GOLD_REWARD_KEY)
						{
							m_totalCards[0].m_label.text = reward.Value.ToString();
							m_totalCards[0].gameObject.SetActive(true);
						}
						else if (reward.Key == CRYSTAL_REWARD_KEY)
						{
							m_totalCards[1].m_label.text = reward.Value.ToString();
							m_totalCards[1].gameObject.SetActive(true);
						}
						else
						{
							TotalCards card = m_totalCards[i];
							LootDrop drop = m_dropData.GetDrop(reward.Key);
							HeroStats heroStats = HeroSelectionTemplate.GetHeroStats(drop.id);
							card.gameObject.SetActive(true);
							card.m_label.text = reward.Value.ToString();
							// The portrait sprite name pads the id to three digits; id 7 becomes
							// "portrait007". The same rule is used for single card rewards.
							card.m_sprite.spriteName = "portrait" + drop.id.ToString("D3");
							card.gameObject.SetActive(true);
							i++;
						}
					}
					m_totalCardsGrid.Reposition();
				}
				else
				{		
					// Marks closing before Hide, so taps during the hide do nothing; Display(true)
					// clears the mark on the next showing.
					m_totalCardsGrid.transform.parent.gameObject.SetActive(false);
					m_closeAnimation = true;
					m_rewards.Clear();
					m_lastCardAmount.Clear();
					m_chestAnimator2.Reset();
					
					Hide();
					UpdateChestSlots();

					if (m_isFree && VERSION != VERSIONS.Voleiball)
					{
						// The store opens only when no interface tutorial is showing; otherwise
						// m_isFree stays set for the next chest.
						if (!InterfaceTutorial.hasInstance || !InterfaceTutorial.instance.showingTutorial)
						{
							SetUpMatch.instance.options.ShowStore();
							m_isFree = false;
						}
					}
				}
			}
			else
			{
                AudioManager.instance.Play(m_clips[2]);
                m_quantityTween[1].ResetToBeginning();
				m_quantityTween[1].PlayForward();
				m_quantityTween[2].ResetToBeginning();
				m_quantityTween[2].PlayForward();
				m_rewardInTween = true;
				m_rewardTweens[0].PlayForward();
				m_rewardTweens[0].ResetToBeginning();
				m_rewardTweens[0].PlayForward();
				m_rewardTweens[1].PlayForward();
				m_rewardTweens[1].ResetToBeginning();
				m_rewardTweens[1].PlayForward();
				m_rewardTweens[2].PlayForward();
				m_rewardTweens[2].ResetToBeginning();
				m_rewardTweens[2].PlayForward();
				// Counts the rewards still to come; with 4 rewards, showing the first one gives 3.
				m_rewardCounterLabel.text = (m_rewards.Count - m_dropIndex - 1).ToString();
				m_rewardLabel.alpha = 0f;
				for (int i = 0, imax = m_rewardTypeContainer.Length; i < imax; ++i)
				{
					m_rewardTypeContainer[i].SetActive(false);
				}
				m_cardBar.gameObject.SetActive(false);
				ushort key = m_rewards.Keys.ElementAt(m_dropIndex);
				int value = m_rewards.Values.ElementAt(m_dropIndex);

				if (key == GOLD_REWARD_KEY)
				{
					m_rewardTypeContainer[0].SetActive(true);
					// With m_doubleReward set, the value is shown as two halves, the second in
					// green; 40 shows as "+20 (+20)".
					m_rewardLabel.text = "+" + (m_doubleReward ? (value / 2) + " [00ff00](+" + (value / 2) + ")[-]" : value.ToString()) + "  " + Strings.GOLD;
					SetUpMatch.instance.UpdateGold();
				}
				else if (key == CRYSTAL_REWARD_KEY)
				{
					m_rewardTypeContainer[1].SetActive(true);
					m_rewardLabel.text = "+" + (m_doubleReward ? (value / 2) + " [00ff00] (+" + (value / 2) + ")[-]" : value.ToString()) + "  " + Strings.CRYSTALS;
					SetUpMatch.instance.UpdateGold();
				}
				else
				{
					LootDrop drop = m_dropData.GetDrop(key);

					switch (drop.type)
					{
						case LootDrop.Type.Hero:
						{
							m_cardBar.gameObject.SetActive(true);
							HeroStats hero = HeroSelectionTemplate.GetHeroStats(drop.id);
							m_rewardTypeContainer[3].SetActive(true);
							m_rewardTypeContainer[3].GetComponent<UISprite>().spriteName = "portrait" + drop.id.ToString("D3");
							m_rewardLabel.text = "+" + (m_doubleReward ? (value / 2) + " [00ff00] (+" + (value / 2) + ")[-]" : value.ToString()) + "  " + hero.displayName + " " + Strings.MENU_CARD;
							hero.nguiIcon.UpdateIcon();

							// The label starts at the pre-open quantity; the coroutine then counts
							// it up to the current quantity.
							m_cardLabel.text = Fa.faConvert(m_lastCardAmount[drop.absoluteId] + "/" + hero.cardsNextLevelAmount);
							StartCoroutine(HeroCardAnimationRoutine(drop.absoluteId, null));
							break;
						}
						case LootDrop.Type.Item:
						{
							Skill skill = SetUpMatch.instance.GetItem(drop.id);
							// The shared "itemIcon05" atlas sprite is pointed at this skill's
							// picture rect, so every widget that uses that sprite shows this item.
							m_itemIconAtlas.GetSprite("itemIcon05").SetRect(skill.picture);
							m_rewardTypeContainer[2].SetActive(true);
							m_rewardLabel.text = "+" + (m_doubleReward ? (value / 2) + " [00ff00] (+" + (value / 2) + ")[-]" : value.ToString()) + "  " + Strings.ITEM_DESCRIPTIONV2[skill.ItemAutoID].ItemName;
							break;
						}
						case LootDrop.Type.Skins:
						{
							m_cardBar.gameObject.SetActive(true);
							SkinTemplate skin = HeroSelectionTemplate.GetHeroSkinByCardID(drop.id);

							// The current material is saved before a skin's material replaces it,
							// and Display(true) restores it on the next showing.
							m_lastSkinMaterial = m_skinAtlas.spriteMaterial;

							if (m_skinAtlas.spriteMaterial != skin.myHeroStats.heroSkinsMaterial)
							{
								m_skinAtlas.spriteMaterial = skin.myHeroStats.heroSkinsMaterial;
							}

							// Skin sprites are numbered from 1 with two digits; skin index 0 uses
							// "skin01".
							m_skinSprite.spriteName = "skin" + (skin.intIndex + 1).ToString("D2");
							m_rewardLabel.text = "+" + (m_doubleReward ? (value / 2) + " [00ff00] (+" + (value / 2) + ")[-]" : value.ToString()) + "  " + skin.myHeroStats.sName + " " + Strings.MULTIPLAYER_SKIN_LIST + " " + Strings.MENU_CARD;
							m_rewardTypeContainer[4].SetActive(true);
							m_cardLabel.text = Fa.faConvert(m_lastCardAmount[drop.absoluteId] + "/" + 200);
							StartCoroutine(HeroCardAnimationRoutine(drop.absoluteId, null, true));
							break;
						}
						case LootDrop.Type.TutorialCards:
						{
							// Tutorial cards with id 0 show the default character's card bar; id 1
							// shows no reward body.
							switch (drop.id)
							{
								case 0:
								{
									m_cardBar.gameObject.SetActive(true);
									HeroStats hero = HeroSelectionTemplate.GetHeroStats(Constants.defaultCharacterId);
									m_rewardTypeContainer[3].SetActive(true);
									m_rewardTypeContainer[3].GetComponent<UISprite>().spriteName = "portrait" + Constants.defaultCharacterId.ToString("D3");
									m_rewardLabel.text = "+" + (m_doubleReward ? (value / 2) + " [00ff00] (+" + (value / 2) + ")[-]" : value.ToString()) + "  " + hero.sName + " Cards";
									hero.nguiIcon.UpdateIcon();
									
									m_cardLabel.text = Fa.faConvert(m_lastCardAmount[drop.absoluteId] + "/" + hero.cardsNextLevelAmount);
									StartCoroutine(HeroCardAnimationRoutine(m_dropData.GetDrop(LootDrop.Type.Hero, Constants.defaultCharacterId).absoluteId, null));
									break;
								}
								case 1:
								{
									break;
								}
							}
							break;
						}
					}
				}

				m_dropIndex++;
			}
		}
	}

	/// <summary>
	/// Slot button handlers; Show ignores empty slots.
	/// </summary>
	public void ChestSlot1()
	{
		Show(0);
	}

	public void ChestSlot2()
	{
		Show(1);
	}

	public void ChestSlot3()
	{
		Show(2);
	}

	/// <summary>
	/// Opens the slot's popup and then requests a rewarded video; OnRewardedWatched applies the
	/// result to this slot.
	/// </summary>
	public void ChestSlotVideo1()
	{
		Show(0);
		RewardedVideo();
	}

	public void ChestSlotVideo2()
	{
		Show(1);
		RewardedVideo();
	}

	public void ChestSlotVideo3()
	{
		Show(2);
		RewardedVideo();
	}

	public void UnlockChestCur()
	{
		if (m_curChest == null || m_curSlot == null)
		{
			return;
		}
		UnlockChest((byte)m_curSlot);
		SetUpMatch.instance.PlayClickSound();
	}

	/// <summary>
	/// Starts the timed unlock of a slot that holds a chest and is not yet unlocking. The timer
	/// interval is the chest's open time scaled by ChestTimerMultiplier, and the timer counts from
	/// 0.
	/// </summary>
	public void UnlockChest(byte slot)
	{
		if (slot < 0 || slot >= m_slots.Length || isUnlockingSlot(slot)) return;

		Profile.ChestInventory.ChestStats chest = Profile.instance.GetChest(slot);

		if (chest == null)
		{
			return;
		}

		setUnlockingSlot(slot, true);
		setUnlockSkipTimes(slot, 0);
		
		// Update timer
		m_timers[slot].SetInterval(new TimeSpan(0, 0, (int)(new ChestInformation(chest).chest.openSecconds * ChestTimerMultiplier.value)));
		m_timers[slot].Set(0);

		// Update notification
		Notification.CancelNotification(2);
		// Slot 1 uses notification id 4, slot 2 uses id 5, and slot 0 uses id 1; SkipChest and
		// UnlockChestNow use the same mapping.
		Notification.SetNotification(slot == 1 ? 4 : slot == 2 ? 5 : 1, 
			new TimeSpan(0, 0, (new ChestInformation(chest).chest.openSecconds)), Strings.NOTIFICATION_CHEST_READY);

		// Update UI
		if (inScreen)
		{
			UpdateChestUI();
		}
		UpdateChestSlots();
	}

	/// <summary>
	/// Charges crystals for the remaining time and opens the chest with force on success; if the
	/// charge fails, it shows the not-enough-crystals popup.
	/// </summary>
	public void UnlockChestNow()
	{
		SetUpMatch.instance.PlayClickSound();

		// While unlocking with a synced clock, the price follows the remaining seconds; otherwise
		// it follows the chest's full open time.
		int gems = isUnlockingSlot((byte)m_curSlot) && DateTimeLogic.instance.synced ? Constants.GetGemsPerHour((int)m_timers[(byte)m_curSlot].remainingSpan.TotalSeconds) : Constants.GetGemsPerHour(m_curChest.chest.openSecconds);
		
		if (m_curSlot != null && isUnlockingSlot((byte)m_curSlot))
		{
			Notification.CancelNotification(m_curSlot == 1 ? 4 : m_curSlot == 2 ? 5 : 1);
		}

		if (Profile.instance.ChargeCurrency(false, gems, true, m_curChest.chest.idName + "_" + (LootTag)m_curChest.chestStats.tag))
		{
			OpenChest(true);
		}
		else
		{
			SetUpMatch.instance.NotEnoughCrystalsPopUp();
		}
	}

	/// <summary>
	/// Takes the given span off a slot's timer and reschedules the slot's ready notification. On
	/// screen, it also updates the skip button and reports the skip to analytics.
	/// </summary>
	private void SkipChest(TimeSpan time, byte slot)
	{
		if (DebugU.enabled) Debug.Log("SkipChest(" + time + ", " + slot + ");");

		addUnlockSkipTimes(slot, 1);

		if (inScreen)
		{
			// The skip button is hidden once the slot's skips reach VIDEO_SKIP_AMOUNT_LIMIT, or
			// when ad buttons are disabled.
			if (Constants.NO_ADS_BUTTON || getUnlockSkipTimes(slot) >= VIDEO_SKIP_AMOUNT_LIMIT)
			{
				// Just don't show the button
				m_chestUIContent[(int)ChestUIState.Waiting].SetActive(false);
				m_buttonsGrid.Reposition();
			}
			else
			{
				// Edit button text
				m_labels[4].text = string.Format(Strings.MENU_SKIP_MINUTES, 30) + "\n" + Strings.MENU_VIDEOS_AVAILABLE + ": [F5AF00]" + (VIDEO_SKIP_AMOUNT_LIMIT - getUnlockSkipTimes(slot));
			}

			Melmera.Game.AnalyticsController.SendUsedChestAdSkip(VIDEO_SKIP_AMOUNT_LIMIT - getUnlockSkipTimes(slot), m_curChest.chest.idName + "_" + (LootTag)m_curChest.chestStats.tag);
        }

		// The remaining time is read before the span is removed; with 2 hours left and a 30-minute
		// skip, the notification comes in 1.5 hours.
		TimeSpan toAdd = m_timers[slot].remainingSpan - time;
		m_timers[slot].RemoveSpan(time);
		Notification.SetNotification(slot == 1 ? 4 : slot == 2 ? 5 : 1, 
			toAdd, Strings.NOTIFICATION_CHEST_READY);
	}

	#region Chest States

    /// <summary>
    /// Picks each slot's state by priority: empty, then Offline (no timer, or unsynced clock for a
    /// timed chest), then the unlocking result, then ready chests with no open time, then another
    /// slot unlocking (not in Voleiball), then Unlockable.
    /// </summary>
    private void UpdateChestSlots()
    {
        for (byte i = 0, imax = (byte)m_slots.Length; i < imax; ++i)
        {
            Profile.ChestInventory.ChestStats chest = Profile.instance.GetChest(i);
            ChestSlot slot = m_slots[i];

            if (chest == null)
            {
                slot.SetState(ChestUIState.None);
            }
            else
            {
				ChestInformation info = new ChestInformation(chest);

				if (m_timers[i] == null || (!DateTimeLogic.instance.synced && info.chest.openSecconds > 0))
                {
                    slot.SetState(ChestUIState.Offline, chest.id);
                }
                else if (isUnlockingSlot(i))
                {
                    slot.SetState(m_timers[i].value < 1 ? ChestUIState.Waiting : ChestUIState.Unlocked, chest.id);
                }
                else if (info.chest.openSecconds <= 0)
                {
                    slot.SetState(ChestUIState.Unlocked, chest.id);
                }
                else if (isOtherUnlocking && VERSION != VERSIONS.Voleiball)
                {
                    slot.SetState(ChestUIState.OtherUnlocking, chest.id);
                }
                else
                {
                    slot.SetState(ChestUIState.Unlockable, chest.id);
                }
            }
        }
    }
	
	/// <summary>
	/// Applies the same priority as UpdateChestSlots to the open chest. A chest shown without a
	/// slot is treated as Unlockable.
	/// </summary>
	private void UpdateChestUI()
	{
		if (DebugU.enabled) Debug.Log("Update chest ui: " + (m_curSlot != null ? (int)m_curSlot : - 1));
        // With no chest selected there is nothing to show, so the popup closes.
        if (m_curChest == null)
        {
            Hide();
            return;
        }
		
		if (m_curSlot != null)
		{
			if (DebugU.enabled) Debug.Log("   cur is unlocking?" + isUnlockingSlot((byte)m_curSlot));
			
			UpdateVIPPassStatus();

			if (m_timers[(byte)m_curSlot] == null || (!DateTimeLogic.instance.synced && m_curChest.chest.openSecconds > 0))
            {
                SetUIState(ChestUIState.Offline);
            }
			else if (isUnlockingSlot((byte)m_curSlot))
            {
				SetUIState(m_timers[(byte)m_curSlot].value < 1 ? ChestUIState.Waiting : ChestUIState.Unlocked);
            }
            else if (m_curChest.chest.openSecconds <= 0)
            {
                SetUIState(ChestUIState.Unlocked);
            }
			else if (isOtherUnlocking && VERSION != VERSIONS.Voleiball)
            {
                SetUIState(ChestUIState.OtherUnlocking);
            }
            else
            {
                SetUIState(ChestUIState.Unlockable);
            }
        }
        else
        {
            SetUIState(ChestUIState.Unlockable);
        }
	}

	/// <summary>
	/// The VIP pass button and text appear only in the MMA version. The label shows the timer
	/// discount; a multiplier of 0.75 reads as 25.
	/// </summary>
	private void UpdateVIPPassStatus()
	{
		if (VERSION != VERSIONS.MMA)
		{
			m_vipButton.gameObject.SetActive(false);
			m_vipText.gameObject.SetActive(false);
		}
		else
		{
			if (Constants.vipPassConfig != null)
			{
				m_vipText.text = string.Format(Strings.MENU_ACTIVEVIPPASS, Mathf.RoundToInt((1f - Constants.vipPassConfig.timerMultiplier) * 100f));
				m_vipButton.GetComponentInChildren<UILabel>().text = string.Format(Strings.MENU_GETVIPPASS, Mathf.RoundToInt((1f - Constants.vipPassConfig.timerMultiplier) * 100f));
			}
			
			// An active VIP pass shows the status text in place of the purchase button.
			if (ActivablePassController.instance != null && ActivablePassController.instance.IsPassActive(ActivablePassType.VIP))
			{
				m_vipButton.gameObject.SetActive(false);
				m_vipText.gameObject.SetActive(true);
			}
			else
			{
				m_vipButton.gameObject.SetActive(Constants.vipPassConfig != null);
				m_vipText.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Fills the popup labels for the current chest and turns on the content pieces for the given
	/// state. Choosing Unlocked opens the chest immediately.
	/// </summary>
	private void SetUIState(ChestUIState state)
	{
		if (DebugU.enabled)
		{
			Debug.Log(" cur null:" + (m_curChest == null));
			Debug.Log("Last Arena:" + Profile.instance.LastArenaTag + "(" + (LootTag)Profile.instance.LastArenaTag + ") ChestTag:" + m_curChest.chestStats.tag + "(" + (LootTag)m_curChest.chestStats.tag + ")");
			Debug.Log("curchest[" + m_curChest.chest.id + "]: null?" + (m_curChest == null) + " content null?" + (m_curChest != null && m_curChest.content == null) + " state:" + state);
		}

		m_lastUIState = state;

		m_chestAnimator2.SetChestSprite(m_curChest.chest.spriteId);
		m_labels[5].text = Strings.CHEST_NAMES[m_curChest.chest.name];
		m_labels[6].text = m_curChest.chestStats.name;
		
		if (m_curChest.content.goldRange != null && m_curChest.content.goldRange.Length > 1)
		{
			uint extraGemsMin = 0;
			uint extraGemsMax = 0;

			if (VERSION == VERSIONS.Voleiball && m_curChest.content.gemRange != null && m_curChest.content.gemRange.Length > 1)
			{
			    extraGemsMin = m_curChest.content.gemRange[0] * 50;
			    extraGemsMax = m_curChest.content.gemRange[1] * 50;
			}

			m_labels[7].transform.parent.gameObject.SetActive(true);
			// Shows the gold range scaled by PREMIUM_REWARD_MULTIPLIER plus the Voleiball gem
			// extra; goldRange {10, 20} with a multiplier of 2 reads "20 - 40" outside Voleiball.
			m_labels[7].text = (m_curChest.content.goldRange[0] * PREMIUM_REWARD_MULTIPLIER + extraGemsMin) + " - " + (m_curChest.content.goldRange[1] * PREMIUM_REWARD_MULTIPLIER + extraGemsMax);
		}
		else
		{
			m_labels[7].transform.parent.gameObject.SetActive(false);
		}

		if (m_curChest.content.gemRange != null && m_curChest.content.gemRange.Length > 1 && VERSION != VERSIONS.Voleiball)
		{
			m_labels[8].transform.parent.gameObject.SetActive(true);
			m_labels[8].text = m_curChest.content.gemRange[0] + " - " + m_curChest.content.gemRange[1];
		}
		else
		{
			m_labels[8].transform.parent.gameObject.SetActive(false);
		}

		if (m_curChest.content != null && m_curChest.content.dropTotalAmount > 0)
		{
			m_labels[9].text = m_curChest.content.dropTotalAmount.ToString();
		}
		else
		{
			m_labels[9].transform.parent.gameObject.SetActive(false);
		}

		// Every content piece is turned off first, so only the pieces the state turns on remain
		// visible.
		for (byte i = 0, imax = (byte)m_chestUIContent.Length; i < imax; ++i)
		{
			if (m_chestUIContent[i].activeSelf)
			{
				m_chestUIContent[i].SetActive(false);
			}
		}

		double timerSeconds = new TimeSpan(0, 0, m_curChest.chest.openSecconds).TotalSeconds;
		double timerHour = timerSeconds / (60 * 60);
		// The price is 0 unless the chest can be forced, has an open time and sits in a slot; the
		// gem button below shows only for a positive price.
		int gems = m_curChest.chest.canBeForced && timerSeconds > 0 && m_curSlot != null ? isUnlockingSlot((byte)m_curSlot) && DateTimeLogic.instance.synced ? Constants.GetGemsPerHour((int)m_timers[(byte)m_curSlot].remainingSpan.TotalSeconds) : Constants.GetGemsPerHour(m_curChest.chest.openSecconds) : 0;

		switch (m_lastUIState)
		{
			case ChestUIState.None:
				break;
			case ChestUIState.Unlockable:
					if (timerSeconds > 0)
                {
					// Formats the open time: 45 s gives "45s", 90 s gives "1.5m", 600 s gives
					// "10m", 5400 s gives "1.5h" and 7200 s gives "2h".
					m_labels[1].text = (timerSeconds > 0 ? Strings.MENU_UNLOCK + " @" + (timerSeconds < 60 ? timerSeconds + "s" : timerSeconds < 3600 ? timerSeconds % 60 != 0 ? (timerSeconds / (60)).ToString("n1") + "m" : (timerSeconds / (60)).ToString("n0") + "m" : timerSeconds % 3600 != 0 ? (timerHour).ToString("n1") + "h" : (timerHour).ToString("n0") + "h") : string.Empty);
					m_chestUIContent[(int)ChestUIState.Unlockable].SetActive(true);
					if (m_curChest.chest.canBeForced && VERSION != VERSIONS.Voleiball)
                    {
						m_labels[3].text = (Profile.instance.CheckCurrency(false, gems) ? string.Empty : "[FF0000]") + gems.ToString();
                        m_chestUIContent[1].SetActive((gems > 0));
					}
				}
				break;
			// A ready chest is opened as soon as its popup is shown.
			case ChestUIState.Unlocked:
					onChestSlotReady.Fire();
					OpenChest();
				break;
			case ChestUIState.Waiting:
					m_labels[0].text = "@ " + m_timers[(byte)m_curSlot].remainingSpanFormated;
					m_chestUIContent[3].SetActive(true);

					if (m_curChest.chest.canBeForced && VERSION != VERSIONS.Voleiball)
                    {
						// The video skip piece, index 2, is shown while ad buttons are allowed and
						// the slot is under its skip limit.
						m_chestUIContent[2].SetActive(!Constants.NO_ADS_BUTTON && getUnlockSkipTimes((byte)m_curSlot) < VIDEO_SKIP_AMOUNT_LIMIT);
						
						if (m_chestUIContent[2].activeSelf)
						{
							m_labels[4].text = string.Format(Strings.MENU_SKIP_MINUTES, 30) + "\n" + Strings.MENU_VIDEOS_AVAILABLE + ": [F5AF00]" + (VIDEO_SKIP_AMOUNT_LIMIT - getUnlockSkipTimes((byte)m_curSlot));
						}

						if (timerSeconds > 0)
						{
							m_labels[3].text = (Profile.instance.CheckCurrency(false, gems) ? string.Empty : "[FF0000]") + gems.ToString();
						}

						m_chestUIContent[1].SetActive((gems > 0));
					}
				break;
			case ChestUIState.OtherUnlocking:
					m_labels[0].text = "[F5AF00]" + Strings.MENU_ANOTHER_UNLOCK;
                    m_chestUIContent[3].SetActive(true);

					if (m_curChest.chest.canBeForced && VERSION != VERSIONS.Voleiball)
                    {
						if (timerSeconds > 0)
						{
							m_labels[3].text = (Profile.instance.CheckCurrency(false, gems) ? string.Empty : "[FF0000]") + gems.ToString();
						}

						m_chestUIContent[1].SetActive((gems > 0));
                    }
				m_chestUIContent[(int)ChestUIState.OtherUnlocking].SetActive(true);
				break;
			// Offline shows the gem piece for forceable chests even when the price is 0.
			case ChestUIState.Offline:
				m_labels[0].text = "[696969]OFFLINE";
				m_chestUIContent[3].SetActive(true);

                if (m_curChest.chest.canBeForced && VERSION != VERSIONS.Voleiball)
                {
					if (timerSeconds > 0)
					{
						m_labels[3].text = (Profile.instance.CheckCurrency(false, gems) ? string.Empty : "[FF0000]") + gems.ToString();
					}
					m_chestUIContent[1].SetActive(true);
                }
				break;
        }
        // The contents grid repositions on its next update, and the button grid repositions now to
        // close gaps left by hidden pieces.
        m_contentsGrid.repositionNow = true;
		m_buttonsGrid.Reposition();
	}

	/// <summary>
	/// Sets the fixed texts. A pending shop notification is shown once, and its static text is
	/// cleared so it is not shown again.
	/// </summary>
	private void UpdateLabels()
	{
		m_labels[2].text = Strings.MENU_OPEN_NOW;
        m_newChestLabels[0].text = Strings.POPUP_OK;
        m_newChestLabels[1].text = Strings.POPUP_CHEST_NEWCHEST;
		m_labels[12].text = m_labels[11].text = m_labels[10].text = Strings.POPUP_CHEST_SLOTS;
		m_labels[13].text = Strings.MENU_WATCH_VIDEO_TO_UNLOCK_CHEST;

		for (byte i = 0, imax = (byte)m_slots.Length; i < imax; ++i)
		{
			m_slots[i].UpdateLabels();
		}

		if (!string.IsNullOrEmpty(m_shopNotificationText))
		{
			m_shopNotificationLabel.text = m_shopNotificationText;
			m_shopNotificationText = null;
			m_shopNotificationLabel.gameObject.SetActive(true);
		}
    }

    public void RewardedVideo()
    {
		AdsManager.DisplayRewardVideo("skip-timer");
	}

	/// <summary>
	/// Offers one rewarded video to unlock all chests and returns whether the offer was shown. It
	/// needs a positive delay that has passed since the last offer, an available ad, enough
	/// prematches and no tutorial. It also needs a slot chest not yet ready, or a free chest that
	/// accepts the offer.
	/// </summary>
	public bool AdToUnlockAllChests()
	{
		if (VERSION == VERSIONS.Voleiball)
		{
			return false;
		}

		if (Constants.unlockAllChestOfferDelay <= 0)
		{
			return false;
		}

		// With no stored date, the default lies the delay plus one second in the past, so the
		// first check passes the delay test; a delay of 30 gives a time 30:01 ago.
		string lastSavedDateString = PlayerPrefs.GetString("unlockAllChestsDelay", DateTime.UtcNow.Subtract(new TimeSpan(0, Constants.unlockAllChestOfferDelay, 1)).ToString());

		DateTime dateTime;

		if (DebugU.enabled)
		{
			Debug.Log(lastSavedDateString + " " + DateTime.UtcNow.ToString() + " " + DateTime.Parse(lastSavedDateString).Add(new TimeSpan(0, Constants.unlockAllChestOfferDelay, 0)) + " " + (DateTime.UtcNow < DateTime.Parse(lastSavedDateString).Add(new TimeSpan(0, Constants.unlockAllChestOfferDelay, 0))) + " " + AdsManager.IsRewardAvailable());
		}

		if (!DateTime.TryParse(lastSavedDateString, out dateTime) || DateTime.UtcNow < dateTime.Add(new TimeSpan(0, Constants.unlockAllChestOfferDelay, 0)) || !AdsManager.IsRewardAvailable() || Profile.instance.prematchCount < Constants.PREMATCH_AMOUNT || InterfaceTutorial.hasInstance)
        {
			return false;
		}

		bool thereIsAtLeastOneChestForSale = false;
		// Stops at the first slot that holds a timed chest which is either not unlocking or still
		// counting down.
		for (byte i = 0, imax = (byte)m_slots.Length; i < imax; ++i)
		{
			thereIsAtLeastOneChestForSale = Profile.instance.GetChest(i) != null && (!isUnlockingSlot(i) || m_timers[i].value < 1) && new ChestInformation(Profile.instance.GetChest(i)).chest.openSecconds > 0;
			if (thereIsAtLeastOneChestForSale)
			{
				break;
			}
		}

		if (!thereIsAtLeastOneChestForSale && !NGSetupMatch.instance.freeChest.canAdToUnlockAll)
		{
			return false;
		}

		// The offer time is stored before the popup, so declining still starts a new delay.
		PlayerPrefs.SetString("unlockAllChestsDelay", DateTime.UtcNow.ToString());

		// Accepting sets the unlock-all flag here and on the free chest before the video;
		// OnRewardedWatched then performs the unlock while the popup is hidden.
		UIPopup.instance.UnlockAllChests(delegate()
		{
			NGSetupMatch.instance.freeChest.adToUnlockAll = adToUnlockAll = true;
			AdsManager.DisplayRewardVideo("double_reward_chests");
		});
        return true;
    }

	#endregion

    #region Classes

    /// <summary>
    /// One entry of the totals panel: its root object, a portrait sprite and a count label.
    /// </summary>
    [Serializable]
	private class TotalCards
	{
		public GameObject gameObject;
		public UISprite m_sprite;
		public UILabel m_label;
	}
	
	/// <summary>
	/// Visuals of one chest slot on the menu. SetState reads the outer class's static chest data
	/// and timers, so it needs Awake to have run.
	/// </summary>
	[Serializable]
	private class ChestSlot
	{
		[SerializeField] private UILabel[] m_labels;
		[SerializeField] private GameObject m_chestGO;
		[SerializeField] public UISprite m_bgSprite;
		[SerializeField] public NGChest m_chest;
		[SerializeField] public GameObject m_newEffect;
		[SerializeField] public UITweener[] m_tweens;
		[SerializeField] public UITweener m_readyTween;
		
		/// <summary>
		/// Index into the static m_timers that the Waiting state reads for its countdown and price.
		/// </summary>
		public byte slot;

		#region Chest State

		/// <summary>
		/// Nullable, so the first SetState call always applies.
		/// </summary>
		private ChestUIState? m_state;

		public UISprite bgSprite
		{
			get { return m_bgSprite; }
		}

		/// <summary>
		/// Skips a repeat of the same state except Waiting, whose countdown and price must refresh
		/// on every tick. Otherwise it resets the slot to its base look and applies the state.
		/// </summary>
		public void SetState(ChestUIState state, byte chestId = 0)
		{
			if (m_state == state && state != ChestUIState.Waiting)
			{
				return;
			}
			
			// An empty slot passes the default chestId 0; only the non-None cases use the
			// looked-up chest.
			LootChest chest = m_chestData.GetChest(chestId);

            m_state = state;

            m_labels[0].gameObject.SetActive(false);
			m_labels[3].gameObject.SetActive(false);

            m_chestGO.SetActive(false);
            m_chest.SetOpenable(false);
            m_bgSprite.color = new Color32(0, 0, 0, 128);
            m_chest.color = Color.white;

			m_readyTween.ResetToBeginning();
			m_readyTween.enabled = false;
            m_labels[4].gameObject.SetActive(false);

			switch (state)
			{
				case ChestUIState.None:
				{					
					m_labels[0].gameObject.SetActive(true);
					break;
				}
				case ChestUIState.Unlockable:
				{
					m_chestGO.SetActive(true);
                    m_chest.SetChestSprite(chest.spriteId);

					m_labels[1].text = Strings.MENU_TAP_TO_OPEN + "!";
					m_labels[2].text = "[F07800]" + Strings.MENU_UNLOCK.ToUpper() + "!";
					break;
				}
				case ChestUIState.Unlocked:
				{
					m_chestGO.SetActive(true);
                    m_chest.SetChestSprite(chest.spriteId);
                    m_chest.SetOpenable(true);
					m_labels[1].text = Strings.MENU_TAP_TO_OPEN + "!";
					m_labels[2].text = "[00FF00]" + Strings.MULTIPLAYER_READY + "!";
					m_bgSprite.color = new Color32(245, 175, 0, 63);
					m_readyTween.PlayForward();
					break;
				}
				case ChestUIState.Waiting:
				{
					m_chestGO.SetActive(true);
                    m_chest.SetChestSprite(chest.spriteId);
                    m_labels[1].text = Strings.MENU_OPEN_NOW;
					m_labels[2].text = "@ " + m_timers[slot].remainingSpanFormated;

					if (chest.canBeForced && VERSION != VERSIONS.Voleiball)
                    {
						// The price follows the seconds left; if the player cannot afford it, it
						// is shown in red.
						int gems = Constants.GetGemsPerHour((int)m_timers[slot].remainingSpan.TotalSeconds);
						m_labels[3].text = (Profile.instance.CheckCurrency(false, gems) ? string.Empty : "[FF0000]") + gems.ToString();
 						m_labels[3].gameObject.SetActive(true);
					}
					
					m_bgSprite.color = new Color32(84, 210, 21, 63);
					break;
				}
				case ChestUIState.OtherUnlocking:
				{
					m_chestGO.SetActive(true);
                    m_chest.SetChestSprite(m_chestData.GetChest(chestId).spriteId);
					m_labels[4].text = Strings.MENU_UNLOCK.ToUpper() + "!";
					m_labels[2].text = "[F07800]" + Strings.MENU_UNLOCK.ToUpper() + "!";
					m_labels[4].gameObject.SetActive(true);
					m_labels[1].text = string.Empty;
					break;
				}
                case ChestUIState.Offline:
                {
					m_chestGO.SetActive(true);
                    m_chest.SetChestSprite(m_chestData.GetChest(chestId).spriteId);
                    m_chest.color = Color.grey;
                    m_labels[2].text = "[696969]OFFLINE";
                    break;
                }
			}
		}
		#endregion
		
		public void UpdateLabels()
		{

		}
	}
	
	/// <summary>
	/// Bundles a profile chest with its chest definition and loot table content for its tag.
	/// </summary>
	private class ChestInformation
	{
		public Profile.ChestInventory.ChestStats chestStats;
		public LootChest chest;
		public LootTableContent content;

		public ChestInformation(byte slot)
		{
			chestStats = Profile.instance.GetChest(slot);
			SetStats();
		}

		public ChestInformation(Profile.ChestInventory.ChestStats chest)
		{
			chestStats = chest;
			SetStats();
		}

		/// <summary>
		/// The tag is changed before the content lookup, so chest id 5 always reads the tag 4
		/// content.
		/// </summary>
		private void SetStats()
		{
			chest = m_chestData.GetChest(chestStats.id);

			if (chestStats.id == 5 && chestStats.tag != 4)
			{
				chestStats.tag = 4; // Tutorial Chest and Free are always rare
			}
			content = m_tableData.GetContent(chestStats.id, (LootTag)chestStats.tag);
		}
        #endregion
    }

	/// <summary>
	/// Unlockable, Waiting and OtherUnlocking double as indices into m_chestUIContent (0, 2 and 4),
	/// so changing these values moves which piece each state shows.
	/// </summary>
	private enum ChestUIState
	{
		None = -1,
		Unlockable = 0,
		Unlocked = 1,
		Waiting = 2,
		OtherUnlocking = 4,
		Offline = 8,
	}

    #endregion
}
