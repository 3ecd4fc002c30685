/*
 * Shows one modal popup at a time from a single scene instance, choosing among layouts that are
 * UIPopupElement entries indexed by PopupType. Each public method fills a layout's labels through
 * Display, which hides any popup already shown, stops its coroutines and clears both button
 * callbacks, so callers must call SetActions after Display. Action1 and Action2 are the button
 * handlers: they hide the popup and then fire the stored callback. m_inScreen, m_type and
 * m_timeout are the shared state, which the static inScreen and type read through the singleton; a
 * timeout coroutine keeps running only while m_timeout stays true.
 */
using UnityEngine;
using Melmera.Game;
using System;
using System.Collections;


namespace Melmera
{

  [RequireComponent(typeof(UIPopupExtraParameters))]
  public class UIPopup : Singleton<UIPopup>
  {
    /// <summary>
    /// Each value is also the index into m_popupElements, so the inspector array must list layouts
    /// in this order; None (-1) means nothing is shown.
    /// </summary>
    public enum PopupType
    {
      None = -1,
      Message = 0,
      TwoOptions = 1,
      MoreIap = 2,
      UnlockedHero = 3,
      UpdateMessage = 4,
      Refound = 5,
      Waiting = 6,
      UnlockFull = 7,
      StatsDetails = 8,
      ArenaDetail = 9,
      News3 = 10,
      Rewards3 = 11,
      UnlockAllChests = 12,
      StarterPack = 13,
      Feedback = 14,
      DailyRewards = 15,
			HelpIndonesia = 16,
			VipPassDailyGem = 17,
			VipWeekPass = 18,
    }


    /// <summary>
    /// Lists the PopupType names in declaration order, including None.
    /// </summary>
    public virtual string[] popupTypes
    {
      get
      {
        return GetTypes(typeof(PopupType));
      }
    }


    public static bool inScreen
    {
      get
      {
        return hasInstance && instance.m_inScreen;
      }
    }


    public static PopupType type
    {
      get
      {
        return !inScreen ? PopupType.None : instance.m_type;
      }
    }


    [SerializeField]
    private UIPopupElement[] m_popupElements;
    public UIPopupElement[] popupElements 
    {
      get { return m_popupElements; }
      private set { m_popupElements = value; }
    }

    /// <summary>
    /// Starts true so the Hide call at the end of Awake is not skipped by Hide's early return and
    /// really hides every layout.
    /// </summary>
    private bool m_inScreen = true;
    private PopupType m_type;
    private bool m_timeout;  
    private Action m_action1;
    private Action m_action2;
    private UIPopupExtraParameters m_parameters;
    /// <summary>
    /// Set once the weekly pass popup has been shown; from then on VipWeekPass declines unless
    /// forced, for the lifetime of this instance.
    /// </summary>
    private bool weekShown = false;


    /// <summary>
    /// Each element caches its label count in OnStart before any Display can compare text counts
    /// against it.
    /// </summary>
    protected override void Awake()
    {
      base.InitSinglenton(false);

      for (int i = 0, count = m_popupElements.Length; i < count; i++)
      {
        m_popupElements[i].OnStart();
      }

      m_parameters = GetComponent<UIPopupExtraParameters>();

      Hide();
    }


    /// <summary>
    /// Runs for up to delay seconds and fires whileTimeOut every frame. Hide clears m_timeout,
    /// which ends the loop and also skips onTimeOut, so the timeout fires only if the popup stays
    /// up the whole time. Example: with delay 60, a Hide after 10 s means onTimeOut never fires.
    /// </summary>
    private IEnumerator TimeOutRoutine(float delay, Action onTimeOut, Action whileTimeOut)
    {
      var time = 0.0f;

      while (time < delay && m_timeout)
      {
        time += Time.deltaTime;
        whileTimeOut.Fire();
        yield return null;
      }

      if (m_timeout)
      {
        onTimeOut.Fire();
      }

      onTimeOut = null;
      whileTimeOut = null;
      yield break;
    }


    /// <summary>
    /// If type is negative or the element rejects the texts because their count is wrong, the popup
    /// is hidden again, leaving inScreen false and type None.
    /// </summary>
    protected void Display(sbyte type, params string[] texts)
    {
      if (m_inScreen)
      {
        HideGameObjects();
        ResetActions();
      }
      SetActions(null, null);
      m_inScreen = true;
      this.m_type = (PopupType)type;
      if (type < 0 || !m_popupElements[type].Display(texts))
      {
        Hide();
      }
    }


    public void Message(string text, string btnText, Action action = null, string title = "")
    {
      Display((sbyte)PopupType.Message, text, btnText, title);
      SetActions(action);
    }


    public void TwoOptions(string text, string btn1Text, string btn2Text, Action action1, Action action2 = null, string title = "")
    {
      Display((sbyte)PopupType.TwoOptions, text, btn1Text, btn2Text, title);
      SetActions(action1, action2);
    }


    public void MoreIAP(string text, string btn1Text, string btn2Text, string btn3Text, Action action1, Action action2 = null, bool showFree = true)
    {
		Display((sbyte)PopupType.MoreIap, text, btn1Text, btn2Text, btn3Text);

      if(!showFree)
      {
        // When showFree is false, the parent object of this layout's third label is deactivated.
        m_popupElements[(int)PopupType.MoreIap].labels[2].transform.parent.gameObject.SetActive(false);
      }

      SetActions(action1, action2);

    }


    /// <summary>
    /// The sprite name is built from a one-based index: skinIndex 0 gives "skin01", skinIndex 9
    /// gives "skin10". No callbacks are set, so both buttons only close the popup.
    /// </summary>
    public void UnlockedHero(string text, string btnText, HeroStats hero, byte skinIndex = 0)
    {
      this.m_parameters.heroSkinAtlas.spriteMaterial = hero.heroSkinsMaterial;
      this.m_parameters.heroSprite.spriteName = "skin" + (skinIndex + 1).ToString("D2");
      Display((sbyte)PopupType.UnlockedHero, text, btnText, hero.displayName);
      AudioManager.instance.Play(this.m_parameters.newHeroClip);
    }

    public void UpdateMessage(string text, string btnText, Action action = null)
    {
      Display((sbyte)PopupType.UpdateMessage, text, btnText);
      SetActions(action);
    }


    /// <summary>
    /// refund needs at least two entries and refundLabels at least refund.Length. Each refund label
    /// shows only for a positive amount, and the grid is repositioned so hidden labels leave no
    /// gap.
    /// </summary>
    public void RefoundMessage(string text, string btnText, int[] refund, Action action = null)
    {
		for (byte i = 0; i < refund.Length; i++)
			{
				this.m_parameters.refundLabels[i].SetActive(refund[i] > 0);
			}
			this.m_parameters.refundGrid.Reposition();
			Display((sbyte)PopupType.Refound, text, btnText, refund[0].ToString(), refund[1].ToString());
			SetActions(action);
    }


    public void WaitingMessage(string text, float time, Action onTimeOut)
    {
      Display((sbyte)PopupType.Waiting, text);

      // Set after Display because Display can run Hide, which clears it. If the popup is still up
      // after time seconds, onTimeOut fires; no button callbacks are set.
      m_timeout = true;

      StartCoroutine(TimeOutRoutine(time, onTimeOut, null));
    }


    public void UnlockFull(string title, string subtitle, string text, string btnBuy, string btnCancel, Action onBuy)
    {
      Display((sbyte)PopupType.UnlockFull, title, subtitle, text, btnBuy, btnCancel);

      SetActions(onBuy);
    }


    public void StatsDetails()
    {
      Display((sbyte)PopupType.StatsDetails);
    }


    public void AreanStatsDetails(ArenaInfoLoader arena)
    {
      // Old cards are destroyed first so repeated openings do not stack them.
      foreach (Transform child in this.m_parameters.arenaStatsGrid.GetChildList())
      {
        GameObject.Destroy(child.gameObject);
      }

      var lootData = GameDataManager.GetDataBase<Loot.LootDropData>();

      var heroStats = lootData.GetDrops(Loot.LootDrop.Type.Hero);

      for (int h = 0, count = heroStats.Length; h < count; h++)
      {
        var tag = (uint)heroStats[h].tags;
        // Keeps only the lowest set bit of the hero's tags. Example: for tags 0b1100, 0b1100 &
        // 0b1011 = 0b1000, and inverting that and masking with 0b1100 gives 0b0100. A hero is
        // listed when that bit equals the arena's loot tag, or in every case when the arena's loot
        // tag is 32 or more.
        tag = ~(tag & (tag - 1)) & tag;
        if (((int)arena.lootTag >= 32) || tag == ((uint)arena.lootTag))
        {
          // Portraits are named by hero index, e.g. index 7 gives "portrait007".
          NGUITools.AddChild(this.m_parameters.arenaStatsGrid.gameObject, this.m_parameters.arenaStatsCardPrefab).GetComponent<UISprite>().spriteName = "portrait" + h.ToString("D3");
        }
      }

      Display((sbyte)PopupType.ArenaDetail, arena.localizedName + " " + Strings.MENU_NEW_CARDS, Strings.POPUP_OK);

      this.m_parameters.arenaStatsGrid.repositionNow = true;
    }

	public void New3(Action action)
	{
		Display((sbyte)PopupType.News3);

		SetActions(action);
	}

	public void Rewards3(Action action)
	{
		Display((sbyte)PopupType.Rewards3);

		SetActions(action);
	}

	public void UnlockAllChests(Action action)
	{
		Display((sbyte)PopupType.UnlockAllChests);

		SetActions(action);
	}

	public void StarterPack()
	{
		if (!NGShopStarterPack.isStarterPackActive)
			return;

		Display((sbyte)PopupType.StarterPack);

		SetActions(() =>
		{
			// The active check repeats at click time because the offer can end while the popup is
			// open. Action1 has already hidden this popup, so the waiting popup shows next and is
			// replaced by a failure message if it is still up after 60 seconds.
			if (!NGShopStarterPack.isStarterPackActive)
				return;

			WaitingMessage(Strings.IAP_WAITING, 60, () => { Message(Strings.IAP_FAIL, Strings.POPUP_OK); });

			IAPManager.instance.Purchase(Constants.starterPackConfig.iapId, false);
		});
	}

	/// <summary>
	/// onFinish stays subscribed on the child FeedbackPopup; the skip action on the second button
	/// fires onSkip and then unsubscribes it.
	/// </summary>
	public void Feedback(Action<bool> onFinish, Action onSkip = null)
	{
		Display((sbyte)PopupType.Feedback);

		var feedbackPopup = GetComponentInChildren<FeedbackPopup>();
		feedbackPopup.onFinish += onFinish;

		SetActions(null, () =>
		{
			onSkip.Fire();
			feedbackPopup.onFinish -= onFinish;
		});
	}

	/// <summary>
	/// Returns true only when the popup opened because a reward was ready. A forced open
	/// (openOnlyOnReady false) shows the popup but still returns false, and a reward that is not
	/// ready shows nothing.
	/// </summary>
	public bool DailyRewards(bool openOnlyOnReady = true)
	{
		if (!NGDailyRewardPopup.isValid)
			return false;

		if (openOnlyOnReady)
		{
			if (this.m_parameters.dailyRewardPopup.isReadyToClaim)
			{
				this.m_parameters.dailyRewardPopup.forcedOpen = false;

				Display((sbyte)PopupType.DailyRewards, Strings.POPUP_DAILYREWARDS, "[F07800]" + Strings.POPUP_DAILYREWARDSDESC, Strings.POPUP_CLAIM + "!");
				return true;
			}
		}
		else
		{
		    this.m_parameters.dailyRewardPopup.forcedOpen = true;
		    
			Display((sbyte)PopupType.DailyRewards, Strings.POPUP_DAILYREWARDS, "[F07800]" + Strings.POPUP_DAILYREWARDSDESC, Strings.POPUP_CLAIM + "!");
		}

		return false;
	}

	public TimeSpan getDailyRewardsRemainingTimeForNext
	{
		get { return m_parameters.dailyRewardPopup.remainingTimeForNext; }
	}


	public bool HelpIndonesia(string confirmBtn, string cancelBtn, Action confirmAction = null, Action cancelAction = null)
	{
		if (!RemoteConfig.HelpIndonesiaConfig.isValid)
			return false;

		System.Globalization.CultureInfo cultureInfo;

		// If the localized culture name cannot be turned into a CultureInfo, en-US formatting is
		// used instead.
		try
		{
			cultureInfo = new System.Globalization.CultureInfo(Strings.CULTURE_NAME);
		}
		catch
		{
			cultureInfo = new System.Globalization.CultureInfo("en-US");
		}

		var rc = Constants.helpIndonesiaConfig;

		Display((sbyte) PopupType.HelpIndonesia,
			Strings.POPUP_HELPINDONESIA_TITLE,
			string.Format(Strings.POPUP_HELPINDONESIA_DESC, rc.eventEndDate.ToString(cultureInfo.DateTimeFormat.ShortDatePattern, cultureInfo)),
			string.Format(Strings.POPUP_HELPINDONESIA_SUB, rc.announceEndDate.ToString("MMM", cultureInfo) + " " + rc.announceEndDate.ToString("yyyy", cultureInfo)),
			confirmBtn,
			cancelBtn);

		SetActions(confirmAction, cancelAction);

		// Stores the current time as DateTime.ToBinary digits under helpIndonesiaInterval,
		// recording when this popup was last shown.
		PlayerPrefs.SetString("helpIndonesiaInterval", DateTimeLogic.instance.Now.ToBinary().ToString());

		return true;
	}

	public bool VipPassDailyGem()
	{
		if (!VipPassDailyGemPopup.isClaimAvailable)
			return false;

		Display((sbyte)PopupType.VipPassDailyGem, Strings.MENU_VIPPASS, Strings.POPUP_CLAIM + "!");
		return true;
	}

	/// <summary>
	/// force skips the already-shown and showVipWeek checks, but not the version and feature-flag
	/// check below.
	/// </summary>
	public bool VipWeekPass(bool force = false)
	{
		if (!force && (weekShown || !VipWeekPassPopup.showVipWeek))
			return false;

		if (Constants.VERSION != Constants.VERSIONS.CONFIG_VERSION_ANDROID || !Constants.USE_WEEKVIPPASS)
			return false;

		Display((sbyte) PopupType.VipWeekPass,
			Strings.MENU_VIPPASS,
			Strings.MENU_BUY + "!",
			Strings.MENU_UNLOCK_ALL_HEROES_SUB.ToUpper(),
			(("50% " + Strings.MENU_FASTER_CHEST).ToUpper()));

		weekShown = true;
		return true;
	}


    /// <summary>
    /// Hiding before firing means a callback that opens another popup is not undone by a later
    /// Hide.
    /// </summary>
    public void Action1()
    {
      Hide();
      this.m_action1.Fire();
    }


    public void Action2()
    {
      Hide();
      this.m_action2.Fire();
    }


    protected void SetActions(Action act1)
    {
      SetActions(act1, null);
    }


    protected void SetActions(Action act1, Action act2)
    {
      this.m_action1 = act1;
      this.m_action2 = act2;
    }


    /// <summary>
    /// Only a positive delay starts the routine, and the routine keeps running only while m_timeout
    /// is true.
    /// </summary>
    protected void StartTimeOut(float timeOutDelay, Action onTimeOut, Action whileTimeOut)
    {
      if (timeOutDelay > 0.0f)
      {
        StartCoroutine(TimeOutRoutine(timeOutDelay, onTimeOut, whileTimeOut));
      }
    }


      /// <summary>
      /// StopAllCoroutines stops every coroutine on this component, including a pending timeout.
      /// </summary>
      protected void ResetActions()
      {
          m_action1 = null;
          m_action2 = null;

          StopAllCoroutines();
      }

    /// <summary>
    /// Returns at once when nothing is shown. The callbacks are kept, so Action1 and Action2 can
    /// still fire them after hiding.
    /// </summary>
    public void Hide()
    {
      if (!m_inScreen)
        return;

      m_inScreen = false;
      m_timeout = false;
      m_type = PopupType.None;
      HideGameObjects();
    }

    /// <summary>
    /// Hides every layout, not just the current one.
    /// </summary>
    protected void HideGameObjects()
    {
      for (byte i = 0, count = (byte)m_popupElements.Length; i < count; i++)
      {
        m_popupElements[i].Hide();
      }
    }

    protected string[] GetTypes(Type enumType)
    {
      return System.Enum.GetNames(enumType);
    }

  }
}
