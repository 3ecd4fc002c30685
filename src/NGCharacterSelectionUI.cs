/*
 * Runs the hero selection screen before a match, built on NGUI widgets: it fills a grid with one
 * icon per hero, shows the chosen hero's stats, skills, skins, cards and price, and drives buying,
 * unlocking and levelling heroes. selectedHeroAutoID holds one hero ID per slot, with -1 for an
 * empty slot, and curSelectHero says which slot the panel is editing. Most actions change that
 * list or the hero's stats, then call UpdateSelectedHero, UpdateHeroSlots and UpdateBanner to
 * redraw, and tell SetUpMatch and NGSetupMatch about the change. A second mode, the unlock card,
 * shows a VIP pass or unlock-all offer in place of a hero, and a shared timer keeps its countdown
 * labels current.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Melmera;
using Melmera.Game;

[RequireComponent(typeof(UIPanel))]
public class NGCharacterSelectionUI : AbsNGUIPanel {
	[SerializeField] private NGCharacterSkinSelectionUI m_skinSelectionUI;
	[SerializeField] private UIGrid m_heroSelectionGrid;
	[SerializeField] private UITweener m_heroSelectionTween;
	[SerializeField] private UITweener m_unlockAllTween;
	[SerializeField] private UILabel[] m_labels;
	[SerializeField] private UILabel m_bannerLabel;

	[SerializeField] private FreeHeroCardChest m_freeHeroCardBanner;
	private FreeHeroCardChest m_freeHeroCardIcon;

	[Header("Hero Information")]
	[SerializeField] private UILabel[] m_heroLabels;
	[SerializeField] private UISprite m_heroSprite;
	[SerializeField] private GameObject m_lockSprite;

	[SerializeField] private UISprite m_heroXPFillSprite;
	[SerializeField] private GameObject m_upgradeableEffect;
	[SerializeField] private GameObject m_heroCardButton;
	
	[SerializeField] private UIProgressBar[] m_bars;
	[SerializeField] private SkillButton[] m_skillButtons;
	[SerializeField] private SkillDescription m_skillDescription;
	/// <summary>
	/// Index of the skill whose description is open, or -1 when none is open; DisplaySkillInfo and
	/// HideSkillInfo keep it in step with the highlighted skill button.
	/// </summary>
	sbyte m_activeSkillInfo = -1;

	[SerializeField] private UIAtlas[] m_heroAtlasses;
	[SerializeField] private HeroModelAltar m_heroModel;
	[SerializeField] private GameObject m_newSkinBadge;

	[SerializeField] private GameObject m_buyButton;
	[SerializeField] private UISprite m_priceCurrencyIcon;
	[SerializeField] private GameObject m_unlockNowButton;
	[SerializeField] private UISprite m_unlockPriceCurrencyIcon;
	/// <summary>
	/// Set once a store price has been written into the unlock card's labels, so later openings of
	/// the card skip the product request.
	/// </summary>
	private bool m_unlockPriceUpdate = false;
	private bool m_hasUnlockIcon = false;
	private GameObject m_unlockIcon;

	[SerializeField] private UIButton m_skinsButton;
	[SerializeField] private GameObject m_videoButton;
	[SerializeField] private GameObject m_freeHeroInfo;
	[SerializeField] private GameObject m_freeNextHeroInfo;
	[SerializeField] private UIEventTrigger m_selectedHitbox;
	[SerializeField] private UIButton m_levelButton;
	[SerializeField] private UITweener m_tweenLevelUp;
	[SerializeField] private GameObject m_debugButton;
	[SerializeField] private GameObject m_animationBlockInput;
	[SerializeField] private AudioClip m_upgradeSound;
	[SerializeField] private GameObject m_levelUpFX;
	[SerializeField] private GameObject m_highligth;
	/// <summary>
	/// True when the slot being edited holds a hero ID; an empty slot holds -1.
	/// </summary>
	public bool heroSelected { get { return selectedHeroAutoID[curSelectHero] >= 0; } }
	/// <summary>
	/// With multiple heroes, true only if every slot up to the map's enemy hero count holds an ID;
	/// in single-hero mode it is always true.
	/// </summary>
	public bool finishSelecting {
		get{
			if (Constants.USE_MULTI_HEROES)
			{
				bool finished = true;
				for (int i = 0; i < SetUpMatch.instance.selectedMap.enemyHeroes.Count; i++)
				{
					finished = finished && selectedHeroAutoID[i] >= 0;
				}
				return finished;
			}
			else return true;
		}
	}
	/// <summary>
	/// True if any slot up to the map's enemy hero count is empty or holds a hero that is locked or
	/// not playable; the loop stops at the first such slot.
	/// </summary>
	public bool lockedHeroSelected
	{
		get{
				bool locked = false;

				for (byte i = 0, l = (byte)SetUpMatch.instance.selectedMap.enemyHeroes.Count; i < l; i++)
				{
					locked = locked || (selectedHeroAutoID[i] < 0 || !HeroSelectionTemplate.GetHeroStats((byte)selectedHeroAutoID[i]).unlocked || !HeroSelectionTemplate.GetHeroStats((byte)selectedHeroAutoID[i]).playable);
					if (locked) break;
				}
				return locked;

		}
	}
	/// <summary>
	/// Returns the first empty slot, or 0 when every slot is filled, the map has no enemy heroes or
	/// multiple heroes are off.
	/// </summary>
	public byte nextSelectionSlot
	{

		get{
			byte nextSlot = 0;
			if (Constants.USE_MULTI_HEROES && SetUpMatch.instance.selectedMap.enemyHeroes.Count > 0)
			{
				for (byte i = 0, l = (byte)SetUpMatch.instance.selectedMap.enemyHeroes.Count; i < l; i++)
				{
					if (selectedHeroAutoID[i] < 0 )
					{
						nextSlot = i;
						break;
					}
				}			
			}

			return nextSlot;
		}
	}
	public bool skillInfoInScreen { get { return m_activeSkillInfo >= 0; } }
	public bool skinSelectionInScreen { get { return m_skinSelectionUI.inScreen; } }

	[Header("Hero Slots")]
	[SerializeField] private UIGrid m_heroSlotGrid;
	[SerializeField] private UIButton[] m_heroSlotButtons;
	[SerializeField] private UISprite[] m_heroSlotIcons;
	[SerializeField] private UISprite[] m_heroSlotLockIcons;
	
	[Header("Prefabs")]
	[SerializeField] private GameObject m_heroSelectionPrefab;
	[SerializeField] private GameObject m_unlockAllHeroesPrefab;
	[SerializeField] private GameObject m_freeHeroCardPrefab;
	private GameTimer m_timer;
	private UILabel m_iconTimer;
	private UILabel m_iconTitle;
	private bool m_showVIPPass;


	[System.Serializable]
	private struct SkillButton {
		public UISprite iconSprite;
		public GameObject selectedSprite;
	}

	/// <summary>
	/// Inspector-set parts of the skill description popup; skillsLabels holds three labels per stat
	/// row, in the order name, current value, next value.
	/// </summary>
	[System.Serializable]
	private struct SkillDescription {
		public UITweener tween;
		public UILabel[] labels;
		public UIProgressBar levelBar;
		public GameObject[] skillsStats;
		public UILabel[] skillsLabels;
	}

	public int curSelectHero;
	/// <summary>
	/// One entry per hero slot, -1 meaning empty. Slots are indexed up to the map's enemy hero
	/// count, so that count must not exceed the three entries here.
	/// </summary>
	public List<int> selectedHeroAutoID = new List<int>(){-1,-1,-1};
	public UISprite skill01Btn{ get { return m_skillButtons[0].iconSprite; } }
	public UISprite skill02Btn{ get { return m_skillButtons[1].iconSprite; } }
	public UIButton skinsBtn { get { return m_skinsButton; } }
	public UIButton levelUpButton { get { return m_levelButton; } }
	public NGCharacterSkinSelectionUI skinUI { get { return m_skinSelectionUI; } }
	/// <summary>
	/// True while the unlock card is open in place of a hero; ToggleUnlockCard is the only place it
	/// flips.
	/// </summary>
	public bool unlockCard { get; private set; }
	/// <summary>
	/// True while UpgradeAnimationRoutine runs; input is blocked for that time.
	/// </summary>
	public bool inAnimation { get; private set; }
	private void Awake() {
	}

	/// <summary>
	/// Builds the hero grid once, places the two slide-in panels off-screen, and sets the first
	/// state of the free hero notes, debug buttons, offer timer and labels.
	/// </summary>
	private void Start() {

		if ((Constants.VERSION != Constants.VERSIONS.REGULAR))m_highligth.SetActive(false);
		
		m_timer = GameTimerManager.instance.GetTimer("firstSubOffer");
		if (DebugU.enabled){
			Debug.Log("sub active ? " + Constants.SUBSCRIPTION_ACTIVE + " unlocked all ? " + (Profile.instance.RestoreInt(SaveKey.UNLOCKED_IAP_ALL_HEROES) == 1));
			Debug.Log("heroes count:" + HeroSelectionTemplate.allHeroes.Count);
		}
		m_showVIPPass = Constants.USE_WEEKVIPPASS;
		// On the first pass only, the unlock icon and the free hero card icon are added to the
		// grid before any hero icon. If the hero list is empty, neither is added.
		for (int i = 0, l = HeroSelectionTemplate.allHeroes.Count; i < l; ++i) {
			if (i == 0) {
				// With the VIP pass on, the icon offers the pass and listens for pass status
				// changes; otherwise it offers unlocking all heroes, as a subscription or with
				// bonus crystals.
				if (m_showVIPPass?NGShop.CheckShowVIPPass():NGShop.CheckShowUnlockAll()) {
					m_unlockIcon = NGUITools.AddChild(m_heroSelectionGrid.gameObject, m_unlockAllHeroesPrefab);
					if(m_showVIPPass){
						m_iconTitle = m_unlockIcon.GetComponentInChildren<UILabel>();
						m_iconTitle.text = Strings.MENU_VIPPASS;
						ActivablePassController.instance.onVipStatusChanged += OnVipStatusChanged;
					}
					else m_unlockIcon.GetComponentInChildren<UILabel>().text = (Constants.IAP_UNLOCK_ALL_SUB ? Strings.MENU_UNLOCK_ALL_HEROES_SUB : string.Format(Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL_SHORT, Constants.IAP_BONUS_CRYSTAL_ALL_HEROES));
					m_unlockIcon.GetComponent<UIButton>().onClick.Add(new EventDelegate(ToggleUnlockCard));
					m_hasUnlockIcon = true;
					Transform timer = m_unlockIcon.transform.Find("timerLabel");
					if (timer != null){
						m_iconTimer = timer.GetComponent<UILabel>();
					}
				}

				// The free hero card icon is only added in the regular version once the profile
				// has at least one unlocked level.
				if (Constants.VERSION == Constants.VERSIONS.REGULAR && Profile.instance.RestoreInt(SaveKey.GAMEFLOW_UNLOCKED_LEVELS ) > 0)
				{
					m_freeHeroCardIcon = NGUITools.AddChild(m_heroSelectionGrid.gameObject, m_freeHeroCardPrefab).GetComponent<FreeHeroCardChest>();

				}
			}
			HeroStats hs = HeroSelectionTemplate.allHeroes[i];
			NGHeroSelectionIcon icon = NGUITools.AddChild(m_heroSelectionGrid.gameObject, m_heroSelectionPrefab).GetComponent<NGHeroSelectionIcon>();
			hs.nguiIcon = icon;	
			icon.Init (hs, 0);
		}
			
		// Both panels slide to the screen centre. For a root width of 1280 the target x is 640; a
		// 400 wide hero panel then starts at 640 + 400 + 100 = 1140, out of view, and the unlock
		// panel starts at 640 + its own width.
		float xPos = (NGSetupMatch.instance.rootWidth / 2f);
		Vector3 localPos = m_heroSelectionTween.transform.localPosition;
		localPos.x = xPos;
		(m_heroSelectionTween as TweenPosition).to = localPos;

		(m_unlockAllTween as TweenPosition).to = localPos;

		localPos.x += m_heroSelectionTween.GetComponent<UIWidget>().width + 100;
		m_heroSelectionTween.transform.localPosition = localPos;
		(m_heroSelectionTween as TweenPosition).from = m_heroSelectionTween.transform.localPosition;	
		
		localPos.x = xPos + m_unlockAllTween.GetComponent<UIWidget>().width;
		m_unlockAllTween.transform.localPosition = localPos;
		(m_unlockAllTween as TweenPosition).from = m_unlockAllTween.transform.localPosition;

		// Pressing the hitbox behind the selected hero acts like a back press.
		m_selectedHitbox.onPress.Add(new EventDelegate(Back));

		m_heroSelectionGrid.Reposition();

		m_freeHeroInfo.SetActive(HeroSelectionTemplate.FreeHeroes().Count > 0);
		m_freeNextHeroInfo.SetActive(HeroSelectionTemplate.FreeNextHeroes().Count > 0);
		// The warning label is shown only when at least one free or next-free hero note is
		// visible.
		m_labels[7].gameObject.SetActive(m_freeHeroInfo.activeSelf || m_freeNextHeroInfo.activeSelf);
		m_levelButton.gameObject.SetActive(DebugU.enabled || Constants.CARDS_SYSTEM);
		m_debugButton.SetActive(DebugU.enabled && Constants.CARDS_SYSTEM);
		m_labels[8].text = string.Empty;
		if (m_iconTimer != null){
			// A timer value below 1 means the first subscription offer is still running, so its
			// remaining time is shown on the icon; otherwise the timer label is hidden.
			if (m_timer != null && m_timer.value < 1){
				if (!m_iconTimer.gameObject.activeSelf){
					m_iconTimer.gameObject.SetActive(true);
				}
				m_iconTimer.text = "@" + m_timer.remainingSpanFormated;
			}
			else{
				m_iconTimer.gameObject.SetActive(false);
			}
		}
		UpdateLabels ();
	}
	/// <summary>
	/// Called once every hero has been unlocked: it closes the unlock card, removes the unlock icon
	/// and refreshes each hero icon in the grid.
	/// </summary>
	public void OnAllHeroesUnlocked(){
		if (unlockCard)ToggleUnlockCard();
		List<Transform> list = m_heroSelectionGrid.GetChildList();
		for (byte i = 0, l = (byte)list.Count; i < l; i++)
		{
			GameObject child = list[i].gameObject;
			// The unlock icon is found by name. Other grid children are refreshed when they
			// carry NGHeroSelectionIcon.
			if(child.name.Contains("UnlockHeroIcon")){
				Destroy(child);
			}
			else {
				NGHeroSelectionIcon heroIcon = child.GetComponent<NGHeroSelectionIcon>();
				if (heroIcon != null) heroIcon.UpdateIcon();
			}
		}
		// Asks the grid to lay out again on its next update, after the destroyed icon is gone.
		m_heroSelectionGrid.repositionNow = true;
	}
	/// <summary>
	/// Subscribes to timer and currency events, then reopens a slot. c ends as the last filled slot
	/// within the map's enemy count, and slots past that count are cleared. With 2 enemy heroes and
	/// slots [4, -1, 7], c is 0, slot 2 becomes -1 and slot 0 is opened.
	/// </summary>
	private void OnEnable() {
		GameTimerManager.instance.onTimerUpdate += OnTimerUpdate;
		m_timer = GameTimerManager.instance.GetTimer("firstSubOffer");
		SetUpMatch.instance.onCurrencyUpdate += OnCurrencyUpdate;
		int c = 0;
		if (Constants.USE_MULTI_HEROES && SetUpMatch.instance.selectedMap != null)
		{
			for (int i = 0; i < SetUpMatch.instance.selectedMap.enemyHeroes.Count; i++)
			{
				if (selectedHeroAutoID[i]>= 0) c = i;
				if (DebugU.enabled)Debug.Log("selected " + i + " id " + selectedHeroAutoID[i]);
			}

			for (int i = selectedHeroAutoID.Count - 1; i > SetUpMatch.instance.selectedMap.enemyHeroes.Count - 1; i--)
			{
				selectedHeroAutoID[i] = -1;
			}
		}
		if (DebugU.enabled && SetUpMatch.instance.selectedMap != null) Debug.Log("last hero " + c + " " + SetUpMatch.instance.selectedMap.enemyHeroes.Count);
		// Opening the slot also redraws the hero panel or, if that slot is empty, runs
		// DeselectHero.
		OnHeroSlot(c);

	}

	/// <summary>
	/// Undoes the subscriptions from OnEnable and stops the offer timer; the null checks let this
	/// run while the singletons are already gone.
	/// </summary>
	private void OnDisable() {
		if (GameTimerManager.instance != null){
			GameTimerManager.instance.onTimerUpdate -= OnTimerUpdate;
			GameTimerManager.instance.DisableTimer("firstSubOffer");
		}
		if (SetUpMatch.instance != null)SetUpMatch.instance.onCurrencyUpdate -= OnCurrencyUpdate;
	}
	/// <summary>
	/// The VIP status handler is added in Start, so it is only removed when the panel is destroyed,
	/// not when it is disabled.
	/// </summary>
	private void OnDestroy() {
		if (ActivablePassController.instance!= null){
			ActivablePassController.instance.onVipStatusChanged -= OnVipStatusChanged;
		}
	}
	/// <summary>
	/// Called on each timer tick with the timer's name. In VIP mode it shows the pass's time left
	/// on the icon; otherwise it reacts only to the first subscription offer timer.
	/// </summary>
	private void OnTimerUpdate(string timer){
		if (m_showVIPPass){
			System.TimeSpan? remaining = ActivablePassController.instance.GetActivePassLeftTime(Constants.ActivablePassType.VIP);
			if (m_iconTimer != null){
				if (remaining != null && ActivablePassController.instance.IsPassActive(Constants.ActivablePassType.VIP)){
					if (!m_iconTimer.gameObject.activeSelf){
						m_iconTimer.gameObject.SetActive(true);
					}
					// A day or more is rounded up to whole days, so 1.2 days shows as 2; under a
					// day it shows hours, minutes and seconds, for example 05:03:09.
					m_iconTimer.text = string.Format(Strings.MENU_EXPIRES_IN, remaining.Value.TotalDays >= 1?Mathf.CeilToInt((float)(remaining.Value.TotalDays)) + " " + Strings.MENU_DAYS:string.Format("{0:D2}:{1:D2}:{2:D2}", remaining.Value.Hours, remaining.Value.Minutes, remaining.Value.Seconds));
				}
				else{
					if (m_iconTimer.gameObject.activeSelf){
						m_iconTimer.gameObject.SetActive(false);
					}
				}
			}
		}
		else{
			// While the unlock card is open, label 8 shows when the offer ends, or nothing once
			// the timer value reaches 1.
			if (timer.Equals("firstSubOffer")){
				if (unlockCard) m_labels[8].text = m_timer != null && m_timer.value < 1 ? string.Format(Strings.MENU_OFFER_ENDS, m_timer.remainingSpanFormated) : string.Empty;
				if (m_iconTimer != null){
					if (m_timer != null && m_timer.value < 1){
						if (!m_iconTimer.gameObject.activeSelf){
							m_iconTimer.gameObject.SetActive(true);
						}
						m_iconTimer.text = "@" + m_timer.remainingSpanFormated;
					}
					else{
						m_iconTimer.gameObject.SetActive(false);
					}
				}
			}
		}
	}
	private void OnCurrencyUpdate(){
		
	}
	/// <summary>
	/// Ignores other pass types. When the VIP pass becomes active, an open unlock card is closed,
	/// and the icon title shows either the active state or the pass length in days.
	/// </summary>
	private void OnVipStatusChanged(Constants.ActivablePassType type, bool value){
		if (type != Constants.ActivablePassType.VIP)return;
			if (value && unlockCard)ToggleUnlockCard();
			m_iconTitle.text = Strings.MENU_VIPPASS + " - " + (ActivablePassController.instance.IsPassActive(Constants.ActivablePassType.VIP)? "[00FF00]" + Strings.MENU_ACTIVE : (Constants.vipPassConfig.activeDays + " " + Strings.MENU_DAYS));
	}
	/// <summary>
	/// After the weekly VIP pass is bought, the unlock icon is removed from the grid and the grid
	/// is laid out again.
	/// </summary>
	public void OnVipWeekPurchase(){
		if (m_unlockIcon != null)Destroy(m_unlockIcon);
		m_hasUnlockIcon = false;
		m_heroSelectionGrid.Reposition();
	}
	/// <summary>
	/// Plays the level-up count: for 1.5 seconds of unscaled time, stat labels and bars move from
	/// the old values to the new ones, and the card count drops by the cost.
	/// </summary>
	IEnumerator UpgradeAnimationRoutine(System.Action onComplete)
	{
		inAnimation = true;
		m_animationBlockInput.SetActive(inAnimation);
		AudioManager.instance.Play(m_upgradeSound);

		// These lines run at once when the coroutine starts, before HeroLevelUp deducts the cards,
		// so cur is the count before payment. With 30 cards and a cost of 20, the label counts
		// from 30 down to 10.
		HeroStats hero = HeroSelectionTemplate.GetHeroStats( (byte)selectedHeroAutoID[curSelectHero]);
		ushort cur = (ushort)hero.cardsCurrent;
		ushort remaining = (ushort)(hero.cardsCurrent - hero.cardsNextLevelAmount);

		float time = 0, duration = 1.5f, progress = 0f;

		float armor = hero.armorIncreasePerLevel;
		float damage = hero.damageIncreasePerLevel;
		float hp = hero.hpMaxIncreasePerLevel;
		float move = hero.movementIncreasePerLevel;
		float range = hero.attackRangeIncreasePerLevel;
		// The 0.1 second wait lets HeroLevelUp apply IncreaseStats first, so inside the loop hero
		// stats already hold the new level.
		yield return new WaitForUnscaledSeconds(0.1f);
		do{
			
			time += Time.unscaledDeltaTime;
			progress = time / duration;
			if (progress > 1f) progress = 1f;

			// Each bonus falls from the full per-level increase to 0, so stat minus bonus rises
			// from the old value to the new one.
			float armorLerp = Mathf.Lerp( armor, 0 , MathU.LerpDamper(DamperType.Inverted, progress));
			float damageLerp = Mathf.Lerp( damage, 0 , MathU.LerpDamper(DamperType.Inverted, progress));
			float hpLerp = Mathf.Lerp( hp, 0 , MathU.LerpDamper(DamperType.Inverted, progress));
			float moveLerp = Mathf.Lerp( move, 0 , MathU.LerpDamper(DamperType.Inverted, progress));
			float rangeLerp = Mathf.Lerp( range, 0 , MathU.LerpDamper(DamperType.Inverted, progress));

			float cardsLerp = Mathf.Lerp( (float) cur , remaining, MathU.LerpDamper(DamperType.Inverted, progress));
			// The card bar starts full and ends at the new level's ratio, read from the stats
			// after the level-up.
			float barLerp = Mathf.Lerp(1f, (float)hero.cardsCurrent/(float)hero.cardsNextLevelAmount, MathU.LerpDamper(DamperType.Inverted, progress));
			m_heroLabels[9].text = (armorLerp > 0) ? ("+" + Mathf.FloorToInt(armorLerp)).faConvert() : string.Empty;
			m_heroLabels[10].text = (damageLerp > 0) ? ("+" + Mathf.FloorToInt(damageLerp)).faConvert() : string.Empty;
			m_heroLabels[11].text = (hpLerp > 0) ? ("+" + Mathf.FloorToInt(hpLerp)).faConvert() : string.Empty;
			m_heroLabels[12].text = (moveLerp > 0) ? ("+" + Mathf.FloorToInt(moveLerp)).faConvert() : string.Empty;
			m_heroLabels[13].text =(rangeLerp > 0) ? ("+" + Mathf.FloorToInt(rangeLerp)).faConvert() : string.Empty;

			// Bars map each stat onto 0 to 1 with the same formulas as UpdateSelectedHero; for
			// damage, (x - 7) / 45 gives 0.5 at 29.5.
			float armorDisplay = hero.armor - armorLerp;
			float damageDisplay = hero.damage - damageLerp;
			float hpDisplay = hero.hpMax - hpLerp;
			float moveDisplay = hero.movement - moveLerp;
			float rangeDisplay = hero.attackRange - rangeLerp;
			m_heroLabels[2].text = Mathf.FloorToInt(armorDisplay).ToString().faConvert();
			m_bars[0].value = (armorDisplay) / 22f;
			
			m_heroLabels[3].text = Mathf.FloorToInt(damageDisplay).ToString().faConvert();
			m_bars[1].value = (damageDisplay - 7f) / 45f;
			
			m_heroLabels[4].text = Mathf.FloorToInt(hpDisplay).ToString().faConvert();
			m_bars[2].value = (hpDisplay - 70f) / 440f;
			
			m_heroLabels[5].text = Mathf.FloorToInt(moveDisplay).ToString().faConvert();
			m_bars[3].value = (moveDisplay - 75f) / 85f;
			
			m_heroLabels[6].text = Mathf.FloorToInt(rangeDisplay).ToString().faConvert();
			m_bars[4].value = (rangeDisplay - 2.5f) / 9.5f;

			m_heroLabels[8].text = Mathf.FloorToInt(cardsLerp).ToString().faConvert() + "/" + hero.cardsNextLevelAmount.ToString().faConvert();
			m_bars[9].value = barLerp;
			
			yield return null;
		}
		while(progress < 1f);
		inAnimation = false;
		m_animationBlockInput.SetActive(inAnimation);
		// Runs the completion callback, which redraws the selected hero and its icon once the
		// counting ends.
		onComplete.Fire();
	}

	/// <summary>
	/// Acts only when the visibility changes. Showing this panel hides the panel in current and
	/// takes its place; hiding it clears current if this panel was current.
	/// </summary>
	public override void Display(bool visible){

		var nguiSetup = NGSetupMatch.instance;
		if (inScreen != visible)
		{
			gameObject.SetActive(visible);
			if(visible)
			{ 
				if(current != null) current.Display(!visible);
				current = this;
			}
			else if(current == this) current = null;
			
		}
	}
	/// <summary>
	/// Closes one layer at a time, in this order: skin list, skill description, unlock card, then
	/// the selected hero. The hero is deselected only when a single slot is in use.
	/// </summary>
	public void Back() {
		if (skinSelectionInScreen) 
		{
			m_skinSelectionUI.Display(false);
			UpdateBanner();		
			NGSetupMatch.instance.UpdateNextButtonLabel();
		}
		else if (skillInfoInScreen) HideSkillInfo();
		else if (unlockCard) ToggleUnlockCard();
		else if (heroSelected) 
		{
			if (!Constants.USE_MULTI_HEROES || SetUpMatch.instance.selectedMap.enemyHeroes.Count <= 1)
			{
				DeselectHero();
			}
		}
	}
	
	/// <summary>
	/// Puts a hero into the slot being edited and shows its details.
	/// </summary>
	public void SelectHero(byte autoID) {
		// If the hero is already in a slot, that slot is opened in place of storing the hero
		// twice.
		if (Constants.USE_MULTI_HEROES && SetUpMatch.instance.selectedMap.enemyHeroes.Count > 0 && selectedHeroAutoID.Contains(autoID))
		{
			for ( byte i = 0, l = (byte)selectedHeroAutoID.Count; i < l; i++)
			{
				if (selectedHeroAutoID[i] == autoID)
				{
					OnHeroSlot(i);
					break;
				}
			}
		}
		else
		{
			// A different hero in this slot is deselected first, so SetUpMatch is told the old one
			// left before the new one is stored.
			if (selectedHeroAutoID[curSelectHero] >= 0 && selectedHeroAutoID[curSelectHero] != autoID) DeselectHero();
			selectedHeroAutoID[curSelectHero] = autoID;
		}
		UpdateSelectedHero();
		NGSetupMatch.instance.UpdateNextButtonLabel();

		if (skillInfoInScreen) HideSkillInfo();
		if (unlockCard) ToggleUnlockCard();
		// Turns on the back hitbox and slides the hero panel in; any open skill description or
		// unlock card is closed first.
		m_selectedHitbox.gameObject.SetActive(true);
		m_heroSelectionTween.PlayForward();
		UpdateBanner();
		UpdateHeroSlots();
	}

	/// <summary>
	/// Picks heroes without user input. With checkAll, multiple heroes and more than one slot, it
	/// refills every slot from the last selection, but only if each of those slots had a hero.
	/// </summary>
	public void CheckAutoHeroSelect(bool checkAll = false)
	{
		var isFirstSlot = curSelectHero == 0;
		var justOneSelected = true;
		var lastSelectedHeroes = HeroSelectionTemplate.lastSelected;
		// justOneSelected is true only if every last-selected slot is filled; in any other case it
		// is set to false and the single-slot path runs.
		if (Constants.USE_MULTI_HEROES && SetUpMatch.instance.selectedMap.enemyHeroes.Count > 1 && checkAll){
			for ( byte i = 0, l = (byte)SetUpMatch.instance.selectedMap.enemyHeroes.Count; i < l; i++)
			{
					justOneSelected = justOneSelected && lastSelectedHeroes[i] >= 0;
			}		
		}
		else{
			justOneSelected = false;
		}
		// Each SelectHero call slides the hero panel in; the reverse play afterwards hides it
		// again so the filled slots stay in view, and curSelectHero is left on the last slot.
		if (checkAll && justOneSelected){
				for ( byte i = 0, l = (byte)SetUpMatch.instance.selectedMap.enemyHeroes.Count; i < l; i++)
				{	
						curSelectHero = i;
						SelectHero((byte)lastSelectedHeroes[i]);
					
				}
					m_heroSelectionTween.PlayReverse();
					UpdateHeroSlots();
		}		
		else{
			// The last hero for this slot is reused unless another slot already holds it;
			// otherwise the highest level hero is chosen, and nothing is chosen if there is none.
			HeroStats h = HeroSelectionTemplate.GetHighestLevelHero();	
			if (lastSelectedHeroes[curSelectHero] >= 0 && !selectedHeroAutoID.Contains((int)lastSelectedHeroes[curSelectHero]))
			{
					SelectHero((byte)lastSelectedHeroes[curSelectHero]);
			}
			else if ( h != null ) SelectHero((byte)HeroSelectionTemplate.GetHighestLevelHero().AutoID );
			// On the first of several slots the hero panel is slid out again, leaving the slot row
			// in view.
			if (Constants.USE_MULTI_HEROES && SetUpMatch.instance.selectedMap.enemyHeroes.Count > 1 && isFirstSlot)
			{
					m_heroSelectionTween.PlayReverse();
					UpdateHeroSlots();
			}
		}
	}
	
	/// <summary>
	/// Empties the slot being edited, tells SetUpMatch, and slides the hero panel out.
	/// </summary>
	public void DeselectHero() {
		if (skinSelectionInScreen)
		{
			m_skinSelectionUI.Display(false);
		}
		// The hero is read before the slot is cleared, so its icon can be redrawn as no longer
		// selected; the null check covers an ID that has no stats.
		HeroStats hs = HeroSelectionTemplate.GetHeroStats((byte)selectedHeroAutoID[curSelectHero]);
		selectedHeroAutoID[curSelectHero] = -1;
		if (hs != null)hs.nguiIcon.UpdateIcon();
		
		SetUpMatch.instance.OnDeselectHero (curSelectHero);
		NGSetupMatch.instance.UpdateNextButtonLabel();
		m_selectedHitbox.gameObject.SetActive(false);
		m_heroSelectionTween.PlayReverse();
		
	}
	
	private static bool m_UnlockShowed = false;
	/// <summary>
	/// Buys the selected hero with a store product when one is set up for it, otherwise with
	/// in-game currency.
	/// </summary>
	public void PurchaseHero() {
		
		// The product ID is used only if the hero has a price entry with a non-empty product ID; a
		// missing product gives a null meta and falls back to currency.
		string iap = Constants.heroPrices.ContainsKey(selectedHeroAutoID[curSelectHero]) && !string.IsNullOrEmpty(Constants.heroPrices[selectedHeroAutoID[curSelectHero]].iap)? Constants.heroPrices[selectedHeroAutoID[curSelectHero]].iap: null;
		ProductMetadata meta = !string.IsNullOrEmpty(iap) ? IAPManager.instance.RequestProduct(iap) : null;
		if (meta != null)
		{

			// Shows a waiting popup for up to 60 seconds; if it times out, a failure message is
			// shown.
			UIPopup.instance.WaitingMessage(Strings.IAP_WAITING, 60f, () =>{
				UIPopup.instance.Message(
					Strings.IAP_FAIL, 
					Strings.POPUP_OK,
					null
				);
			});
			IAPManager.instance.Purchase(iap);
			
		}
		else
		{
			HeroStats hs = HeroSelectionTemplate.GetHeroStats((byte)selectedHeroAutoID[curSelectHero]);
			// The HERO version always charges premiumGold as gold. Elsewhere gold is charged when
			// the hero has a gold price, else crystals; a hero with gold 0 and crystals 50 costs
			// 50 crystals.
			bool currencyIsGold = ((Constants.VERSION == Constants.VERSIONS.HERO) || hs.gold > 0);
			int price = Constants.VERSION == global::Constants.VERSIONS.HERO ? hs.premiumGold : currencyIsGold ? hs.gold : hs.crystals;
			// On success the hero becomes unlocked and playable, its card is marked unlocked, and
			// the icon, panel, slots, next button and gold display are redrawn before the popup.
			if (Profile.instance.ChargeCurrency(currencyIsGold, price, true, "purchase_"+hs.sName)) {	
				hs.unlocked = hs.playable = true;
				(hs.card as HeroCard).SetUnlocked();
				hs.nguiIcon.UpdateIcon();
				UpdateSelectedHero();
				UpdateHeroSlots();
				NGSetupMatch.instance.UpdateNextButtonLabel();
				SetUpMatch.instance.UpdateGold();
				
				UIPopup.instance.UnlockedHero(
					Strings.MENU_HERO_UNLOCKED, 
					Strings.POPUP_OK,
					hs
				);
				
				if (Constants.CARDS_SYSTEM && Constants.HERO_PRICE_CRYSTAL > 0)
				{
					AnalyticsController.SendHeroUnlocked(hs.sName, true);
				}
			} 
			else {
				// The popup names whichever currency was charged.
				if (currencyIsGold)
				SetUpMatch.instance.NotEnoughGoldPopUp();
				else
				SetUpMatch.instance.NotEnoughCrystalsPopUp();
			}
		}
	}
	public void UnlockAllHeroesCrystalShop(){
		UnlockAllHeroes(true);
	}
	/// <summary>
	/// Starts the unlock-all or VIP purchase behind a 60 second waiting popup. isCrystalStore skips
	/// the VIP path even when the VIP pass is on.
	/// </summary>
	public void UnlockAllHeroes(bool isCrystalStore = false) {	
		UIPopup.instance.WaitingMessage(Strings.IAP_WAITING, 60f, () =>
				{
					UIPopup.instance.Message(
						Strings.IAP_FAIL, 
						Strings.POPUP_OK,
						null
					);
				}
			);
		// With the VIP pass on, the pass's own product is bought; the ID is turned into a string
		// by concatenation.
		if(m_showVIPPass && !isCrystalStore){
			IAPManager.instance.Purchase("" + Constants.vipPassConfig.iapID);
		}
		else if (Constants.IAP_UNLOCK_ALL_SUB){ 
			// The subscription product depends on which first offer type is set.
			string subProduct = Constants.FIRST_SUB_OFFER_TYPE == 1 ? "lh_unlock_heroes_subscription" : "lh_unlock_heroes_subscription_02";

			// A result of 0 grants the subscription at once, -1 starts a new purchase, and -2
			// reports a failure; any other result does nothing.
			switch (IAPManager.instance.CheckSubscriptions(subProduct))
			{
				case 0:
					IAPManager.instance.Purchased(subProduct, 1);
				break;
				case -1:
					IAPManager.instance.Purchase("" + subProduct, true);
					return;
				case -2:
					IAPManager.instance.IAPSubFailed();
				break;
			}
		}
		else
		{
			IAPManager.instance.Purchase("lh_unlock_heroes");
		}
	}
	
	/// <summary>
	/// Opens the skin list for the selected hero and switches the banner to the skin title.
	/// </summary>
	public void HeroSkins() {
		m_skinSelectionUI.Display(
			true,
			(byte)selectedHeroAutoID[curSelectHero]
		);
		UpdateBanner();
	}
	
	public void Skill1Info() {
		DisplaySkillInfo(0);
	}

	public void Skill2Info() {
		DisplaySkillInfo(1);
	}

	public void Skill3Info() {
		DisplaySkillInfo(2);
	}

	public void Skill14Info() {
		DisplaySkillInfo(3);
	}

	/// <summary>
	/// Toggles the description for one skill: pressing the open skill closes it; any other skill
	/// replaces it.
	/// </summary>
	private void DisplaySkillInfo(sbyte skillIndex) {
		if (m_activeSkillInfo == skillIndex) {
			HideSkillInfo();
		}
		
		else {
			m_activeSkillInfo = skillIndex;
	

			HeroStats hero = HeroSelectionTemplate.GetHeroStats((byte)selectedHeroAutoID[curSelectHero]);
			// The skill level is read from the profile with a key made from the hero name, a
			// prefix and the skill index.
			byte level = (byte)Profile.instance.RestoreInt(hero.sName + SaveKey.HERO_SKILL_LEVEL_PREFIX + skillIndex);
			SkillStrings ss = hero.heroStrings.SkillsDescriptions[skillIndex];
			
			for (int i = 0, l = m_skillButtons.Length; i < l; ++i) {
				m_skillButtons[i].selectedSprite.SetActive(i == skillIndex);
			}
			
			m_skillDescription.labels[0].text = ss.SkillName;
			m_skillDescription.labels[1].text = Strings.MENU_LEVEL + level.ToString().faConvert();
			m_skillDescription.labels[2].text = ss.SkillDescription;
			
			// Skills 0 to 2 have 8 levels and skill 3 has 6, so level 4 of skill 0 fills the bar
			// to 0.5.
			m_skillDescription.levelBar.value = (float)level / (skillIndex >= 3 ? 6f : 8f);
		
			for (int i = 0, l = m_skillDescription.skillsStats.Length; i < l; ++i) {
				m_skillDescription.skillsStats[i].SetActive(false);
			}
			
			// j counts stat rows; k walks the three labels of row j, starting at j * 3.
			byte j = 0, k = 0;
			
			for(byte l = (byte) hero.heroStrings.SkillsDescriptions[skillIndex].SkillStats.Length; j < l; ++j) {
				k = (byte)(j * 3);
				
				SkillStatsStrings s = hero.heroStrings.SkillsDescriptions[skillIndex].SkillStats[j];
				
				m_skillDescription.skillsLabels[k].text = s.SkillStatName;
				
				// SkillStatValues is indexed by level, so the current value sits at level - 1 and
				// is left blank at level 0.
				if (level > 0)m_skillDescription.skillsLabels[++k].text = s.SkillStatValues[level - 1];
				else m_skillDescription.skillsLabels[++k].text = string.Empty;
				// The next value is shown only below the top level (8, or 6 for skill 3); at the
				// top it is blank.
				if (level < (skillIndex >= 3 ? 6 : 8)) m_skillDescription.skillsLabels[++k].text = s.SkillStatValues[level];
				else m_skillDescription.skillsLabels[++k].text = string.Empty;
				
				m_skillDescription.skillsStats[j].SetActive(true);
			}
			
			var canUpgrade = false;
			m_skillDescription.labels[5].gameObject.SetActive(canUpgrade);
			if (canUpgrade) m_skillDescription.labels[5].text = Strings.PAUSE_USE_SKILL_POINT + "\n" + 
							Strings.EVENT_FEEDBACK_INCREASE_SKILL_LEVEL + " " + hero.skillPoints;
			
			m_skillDescription.tween.PlayForward();
		}
	}
	
	/// <summary>
	/// Closes the skill description and clears every skill button highlight.
	/// </summary>
	public void HideSkillInfo() {
		m_skillDescription.tween.PlayReverse();
		m_activeSkillInfo = -1;
		for (int i = 0, l = m_skillButtons.Length; i < l; ++i) {
			m_skillButtons[i].selectedSprite.SetActive(false);
		}
	}
	/// <summary>
	/// Spends cards and gold to unlock or level up the selected hero in the card system; it does
	/// nothing if no hero is selected, cards are off, or the hero is at max level.
	/// </summary>
	public void HeroLevelUp(){
		if (!heroSelected || !Constants.CARDS_SYSTEM) return;
		HeroStats hero = HeroSelectionTemplate.GetHeroStats((byte)selectedHeroAutoID[curSelectHero]);
		SetUpMatch.instance.PlayClickSound();
		if (hero.isMaxLevel) return;

	
		// The hero needs at least cardsNextLevelAmount cards; the gold charge is
		// cardsNextLevelGold.
		if (hero.cardsCurrent >= hero.cardsNextLevelAmount)
		{
			
			if (Profile.instance.ChargeCurrency(true, (int) hero.cardsNextLevelGold, true, ((!hero.unlocked && !hero.isFree) ? "unlock_" : "upgrade_")+hero.sName)) 
			{		
				SetUpMatch.instance.UpdateGold();
				// A locked hero that is not free is unlocked by this step, not levelled: the cards
				// are taken and the unlock popup shown, with no stat increase.
				if (!hero.unlocked && !hero.isFree)
				{
					AnalyticsController.SendHeroUnlocked(hero.sName);
					// The card change is negative so AddCard takes the cost away; the profile is
					// saved right after.
					int cards = -hero.cardsNextLevelAmount;
					hero.unlocked = hero.playable = true;
					
					if (hero.card != null)(hero.card as HeroCard).SetUnlocked();
					NGSetupMatch.instance.UpdateNextButtonLabel();
					UIPopup.instance.UnlockedHero(
						Strings.MENU_HERO_UNLOCKED, 
						Strings.POPUP_OK,
						hero
					);
					Profile.instance.AddCard((ushort)hero.AutoID, (short)cards);
					Profile.instance.SaveCardData();
				
					UpdateSelectedHero();		
					hero.nguiIcon.UpdateIcon();
				}
				else
				{	
					// The animation starts before the cards are taken and stats raised; its first
					// lines capture the old card count, and its wait lets the new stats apply
					// before it reads them.
					StartCoroutine(UpgradeAnimationRoutine(()=> {
						UpdateSelectedHero();		
						hero.nguiIcon.UpdateIcon();
					}));
					Profile.instance.AddCard((ushort)hero.AutoID, (short)-hero.cardsNextLevelAmount);
					Profile.instance.SaveCardData();
					hero.IncreaseStats();

					Profile.instance.Save(hero.sName + SaveKey.HERO_CURRENT_LEVEL, (int)hero.levelCurrent, true);
					m_levelUpFX.SetActive(true);
					// Invoke calls the method by name, so HideLevelUpFX must keep that name; the
					// effect stays visible for 3.15 seconds.
					Invoke("HideLevelUpFX",3.15f);
				}
			}
			else SetUpMatch.instance.NotEnoughGoldPopUp();
		}
		else SetUpMatch.instance.NotEnoughGoldPopUp();
	}
	void HideLevelUpFX(){
		m_levelUpFX.SetActive(false);
	}
	public void StatsInfo(){
		UIPopup.instance.StatsDetails();
	}
	/// <summary>
	/// Opens the video page for hero IDs 0 to 10; any other ID opens nothing, and the video button
	/// is only shown for those IDs.
	/// </summary>
	public void HeroVideo() {
		string url = string.Empty;
		
		switch (selectedHeroAutoID[curSelectHero]) {
			case 0:
				url = "https://www.youtube.com/watch?v=RVr80iZiT5s";
				break;
			case 2:
				url = "https://www.youtube.com/watch?v=_cm-AshJVh4";
				break;
			case 1:
				url = "https://www.youtube.com/watch?v=H0OlkuzXzVM";
				break;
			case 9:
				url = "http://www.youtube.com/watch?v=di553l-J0Jk";
				break;
			case 7:
				url = "http://www.youtube.com/watch?v=LpVLNjvQBQE";
				break;
			case 6:
				url = "http://www.youtube.com/watch?v=AXyQgrqXPVs";
				break;
			case 3:
				url = "http://www.youtube.com/watch?v=hPMYXZZAOQI";
				break;
			case 5:
				url = "http://www.youtube.com/watch?v=3MUabCdfmE4";
				break;
			case 8:
				url = "http://www.youtube.com/watch?v=FmthpzOAInU";
				break;
			case 4:
				url = "http://www.youtube.com/watch?v=EYQKbSfv3ws";
				break;
			case 10:
				url = "https://www.youtube.com/watch?v=yvlCHxv23iI";
				break;
		}
		
		if (!string.IsNullOrEmpty(url)) Application.OpenURL(url);
	}
	
	/// <summary>
	/// Redraws everything for the hero in the slot being edited: name, level, stats, cards, prices,
	/// skills, model, skin and buttons. It also reports the hero to SetUpMatch.
	/// </summary>
	public void UpdateSelectedHero() {
		if (heroSelected) {
			HeroStats hs = HeroSelectionTemplate.GetHeroStats((byte)selectedHeroAutoID[curSelectHero]);
			hs.nguiIcon.UpdateIcon();
			m_heroLabels[0].text = hs.displayName;
			m_heroLabels[1].gameObject.SetActive(hs.playable);
			if (m_heroLabels[1].gameObject.activeSelf) m_heroLabels[1].text = Strings.HUD_LV + ((int)hs.levelCurrent).ToString().faConvert();

			m_heroLabels[2].text = ((int) hs.armor).ToString().faConvert();
			m_bars[0].value = hs.armor / 22f;
			
			m_heroLabels[3].text = ((int) hs.damage).ToString().faConvert();
			m_bars[1].value = (hs.damage - 7f) / 45f;
			
			m_heroLabels[4].text = ((int) hs.hpMax).ToString().faConvert();
			m_bars[2].value = (hs.hpMax - 70f) / 440f;
			
			m_heroLabels[5].text = ((int) hs.movement).ToString().faConvert();
			m_bars[3].value = (hs.movement - 75f) / 85f;
			
			m_heroLabels[6].text = ((int) hs.attackRange).ToString().faConvert();
			m_bars[4].value = (hs.attackRange - 2.5f) / 9.5f;
			
			// The bonus shown is how much the whole-number stat would rise. Armor 10.6 with +0.5
			// per level gives (int)(11.1 - 10) = 1, so +1 shows; HP adds its per-level value
			// directly.
			if (!hs.isMaxLevel && hs.unlocked)
			{
				int armor = (int) (hs.armor + hs.armorIncreasePerLevel - (int) hs.armor);
				int damage = (int) (hs.damage + hs.damageIncreasePerLevel - (int) hs.damage);
				int hp = hs.hpMaxIncreasePerLevel;
				int move = (int) (hs.movement + hs.movementIncreasePerLevel - (int) hs.movement);
				int range = (int) (hs.attackRange + hs.attackRangeIncreasePerLevel - (int) hs.attackRange);

				m_heroLabels[9].text = armor > 0 ? ("+" + armor).faConvert() : string.Empty;
				m_heroLabels[10].text = damage > 0 ? ("+" + damage).faConvert() : string.Empty;
				m_heroLabels[11].text = hp > 0 ? ("+" + hp).faConvert() : string.Empty;
				m_heroLabels[12].text = move > 0 ? ("+" + move).faConvert() : string.Empty;
				m_heroLabels[13].text = range > 0 ? ("+" + range).faConvert() : string.Empty;
			}
			else
			{
				for (byte i = 9; i < 14; i++)
				{
					m_heroLabels[i].text = string.Empty;
				}

			}
			// The card button shows in the card system below max level, for heroes that need no
			// level to unlock or that already are unlocked.
			m_heroCardButton.gameObject.SetActive(Constants.CARDS_SYSTEM && !hs.isMaxLevel && ((hs.unlockedAtLevel >= 0 && hs.unlocked) || hs.unlockedAtLevel < 0));
			if ( Constants.CARDS_SYSTEM )
			{
				HeroStats hero = hs;
				ushort cardsCurrent = (ushort)hero.cardsCurrent;
				ushort cardsAmount = hero.cardsNextLevelAmount;
				// At max level only the card count shows; otherwise cards and cost, for example
				// 12/20 with the bar at 0.6.
				m_heroLabels[8].text = hero.isMaxLevel ? cardsCurrent.ToString().faConvert() : cardsCurrent.ToString().faConvert() + "/" + cardsAmount.ToString().faConvert();
				m_bars[9].value = hero.isMaxLevel ? 1f : ((float)cardsCurrent)/(float)cardsAmount;
				m_heroXPFillSprite.color = hero.isMaxLevel || cardsCurrent >= cardsAmount ? Color.green : Color.white;
				m_upgradeableEffect.SetActive(!hero.isMaxLevel && !(cardsCurrent < cardsAmount));
				bool hasCardsForUpgrade = cardsCurrent >= cardsAmount;
				m_heroLabels[14].transform.parent.gameObject.SetActive(hasCardsForUpgrade);
				m_heroLabels[16].transform.parent.gameObject.SetActive(!hasCardsForUpgrade);
				// The level-up tween plays while enough cards are held; otherwise it is stopped
				// and reset.
				if (hasCardsForUpgrade) m_tweenLevelUp.PlayForward();
				else 
				{
					m_tweenLevelUp.enabled = false;
					m_tweenLevelUp.ResetToBeginning();
				}
				if (m_unlockNowButton.activeSelf) m_unlockNowButton.SetActive(false);
				if (hasCardsForUpgrade)
				{
					m_heroLabels[14].text = (hero.unlocked ? Strings.MENU_UPGRADE : Strings.MENU_UNLOCK).ToUpper();
					if (hero.cardsNextLevelGold > 0)
					{
						m_heroLabels[15].gameObject.SetActive( true );
						m_heroLabels[15].text = "[" + (Profile.instance.RestoreInt("_gold") >= hero.cardsNextLevelGold ? "F5AF00" : "FF0000")  + "]" + hero.cardsNextLevelGold;
					}
					else
					{
						m_heroLabels[15].gameObject.SetActive(false);
					}
				}
				else
				{		
					// Without enough cards, the label shows how many more are needed: 20 needed
					// and 12 held gives 8.
					m_heroLabels[16].text = string.Format(hero.unlocked ? Strings.MENU_CARDS_TO_UPGRADE : Strings.MENU_CARDS_TO_UNLOCK, cardsAmount - cardsCurrent).ToUpper();
					// A locked hero with a store product gets an unlock-now button priced in local
					// money, with no currency icon.
					ProductMetadata meta = Constants.heroPrices.ContainsKey(hs.AutoID) 
						&& !string.IsNullOrEmpty(Constants.heroPrices[hs.AutoID].iap) 
						? IAPManager.instance.RequestProduct(Constants.heroPrices[hs.AutoID].iap) : null;

					if (meta != null && !hs.unlocked)
					{
						m_labels[13].text = "[F5AF00]" + meta.localizedPriceString; 
						if (m_unlockPriceCurrencyIcon.gameObject.activeSelf) m_unlockPriceCurrencyIcon.gameObject.SetActive(false);
						if (!m_unlockNowButton.activeSelf) m_unlockNowButton.SetActive(true);
					}
					else
					{
						// Otherwise a locked hero with a positive price gets the button in gold or
						// crystals, drawn in one color when the player can afford it and another
						// when not.
						bool currencyIsGold = ((Constants.VERSION == Constants.VERSIONS.HERO) || hs.gold > 0);
						int price = Constants.VERSION == global::Constants.VERSIONS.HERO ? hs.premiumGold : currencyIsGold ? hs.gold : hs.crystals;
						if (!hs.unlocked && Constants.HERO_PRICE_CRYSTAL > 0 && price > 0)
						{
							m_labels[13].text = "[" + (Profile.instance.RestoreInt(currencyIsGold ? "_gold" : "_crystals") >= price ? "F5AF00" : "FF0000")  + "]"  + price.ToString().faConvert();
							if (!m_unlockPriceCurrencyIcon.gameObject.activeSelf) m_unlockPriceCurrencyIcon.gameObject.SetActive(true);
							m_unlockPriceCurrencyIcon.spriteName = currencyIsGold ? "gold" : "crystal";
							if (!m_unlockNowButton.activeSelf) m_unlockNowButton.SetActive(true);
						}
					}

				}
			}
			else
			{
				// Without the card system, the XP fraction and bar are shown; at max level the bar
				// is full.
				m_heroLabels[8].text = hs.isMaxLevel ? Strings.MULTIPLAYER_MAX  : Strings.POSTMATCH_XP + " " + hs.xpCurrent.ToString().faConvert() + "/" + hs.xpNextLevel.ToString().faConvert();
				m_bars[9].value = hs.isMaxLevel ? 1f : hs.xpCurrent / hs.xpNextLevel;
			}

			UpdateSelectedHeroSkills(hs);
			
			// The atlas materials are swapped only when they differ from the hero's, so repeat
			// redraws keep the same material.
			if (m_heroAtlasses[0].spriteMaterial != hs.heroIconsMaterial) {
				m_heroAtlasses[0].spriteMaterial = hs.heroIconsMaterial;
			}
			
			if (m_heroAtlasses[1].spriteMaterial != hs.heroSkinsMaterial) {
				m_heroAtlasses[1].spriteMaterial = hs.heroSkinsMaterial;
			}
			
			m_heroModel.SetModel((byte)selectedHeroAutoID[curSelectHero]);
			
			// The direct buy button is only for heroes that are neither playable nor unlocked,
			// have no unlock level, and only when cards are off; the skins button is shown in its
			// place otherwise.
			m_buyButton.SetActive(!hs.playable && !hs.unlocked && hs.unlockedAtLevel < 0 && !Constants.CARDS_SYSTEM);
			if (m_buyButton.activeSelf)
			{
				// The buy label uses crystals only when the hero has a crystal price; with no
				// crystal price it shows the gold price.
				bool currencyIsGold = ((Constants.VERSION == Constants.VERSIONS.HERO) || hs.crystals <= 0);
				m_heroLabels[7].text = (Constants.VERSION == global::Constants.VERSIONS.HERO ? hs.premiumGold : currencyIsGold ? hs.gold : hs.crystals).ToString();
				m_priceCurrencyIcon.spriteName = currencyIsGold ? "gold" : "crystal";
			}
			
			// Finds the saved skin and checks whether any locked skin has at least 200 of its
			// card; after the first match, no more cards are checked.
			bool hasSkinsToUnlock = false;
			int curKey = Profile.instance.RestoreInt(hs.sName + SaveKey.SKIN_ID);
			SkinTemplate curSkin = null;	
			for (int i = 0, l = hs.skinAttList.Count; i < l; ++i) {
				SkinTemplate st = hs.skinAttList[i];
				if (curKey == st.intIndex)
				{
					curSkin = st;
				}
				if (Constants.CARDS_SYSTEM && !Constants.CHEST_NO_SKINS && !hasSkinsToUnlock)
				{
					Profile.CardInventory.CardStats card = Profile.instance.GetCard((ushort)(st.cardID + 512));
					if (card != null && !st.unlocked && card.quantity >= 200)
					{
						hasSkinsToUnlock = true;
					}
				}
			}	
			
			m_newSkinBadge.SetActive(hasSkinsToUnlock);
			
			// If the saved skin is missing, or neither free, unlocked nor rented, the saved skin
			// is reset to 0 before the model is dressed.
			if (curSkin == null || (!curSkin.isFree && !curSkin.unlocked && !Profile.instance.HasKey(curSkin.skinID + SaveKey.RENTED_SKIN) )) {
				Profile.instance.Save(hs.sName + SaveKey.SKIN_ID, 0, true);
			}
			

			m_heroModel.SetSkin((byte)Profile.instance.RestoreInt(hs.sName + SaveKey.SKIN_ID));

			m_skinsButton.gameObject.SetActive(!m_buyButton.activeSelf);

			m_videoButton.SetActive((hs.AutoID >= 0 && hs.AutoID <=10));
			
			m_lockSprite.SetActive(!hs.playable);
			
			// Passes the slot and its hero to SetUpMatch on every redraw of a selected hero.
			SetUpMatch.instance.OnSelectHero (curSelectHero, hs);
		}
		// The free hero card icon is given the slot's ID even when the slot is empty, so it
		// receives -1.
		if ( m_freeHeroCardIcon != null )
		{
			m_freeHeroCardIcon.SetHero((sbyte)selectedHeroAutoID[curSelectHero]);
		}
	}
	
	/// <summary>
	/// Sets the four skill level bars (bars 5 to 8) and icon names; skill 3 is scaled over 6 levels
	/// and the rest over 8.
	/// </summary>
	private void UpdateSelectedHeroSkills(HeroStats hero) {
		
		for (int i = 0; i < 4; ++i) {
			int level = (byte)Profile.instance.RestoreInt(hero.sName + SaveKey.HERO_SKILL_LEVEL_PREFIX + i);
			// SkillButton is a struct, so this is a copy, but iconSprite is a reference and
			// setting its sprite name still changes the real button.
			SkillButton but = m_skillButtons[i];
			
			m_bars[5 + i].value = level / (i >= 3 ? 6f : 8f);
			
			but.iconSprite.spriteName = "skill" + (i+1);
		}
	}
	
	/// <summary>
	/// Writes the localized fixed texts, then the unlock-all or VIP price text; label 7 is only
	/// filled when it is visible.
	/// </summary>
	private void UpdateLabels() {
		m_labels[0].text = Strings.MENU_UNLOCK;
		m_labels[1].text = Strings.MULTIPLAYER_SKIN_LIST;
		m_labels[2].text = Strings.MULTIPLAYER_WATCH_VIDEO;
		m_labels[3].text = Strings.FREE_HERO;
		m_labels[4].text = Strings.FREE_NEXT_HERO;
		
		m_skillDescription.labels[3].text = Strings.PAUSE_NEXT_LEVEL;
		m_skillDescription.labels[4].text = Strings.PAUSE_CURRENT_LEVEL;

		UpdateBanner();
		m_labels[5].text = m_showVIPPass ? Strings.MENU_VIPPASS + " - " + Constants.vipPassConfig.activeDays + " " + Strings.MENU_DAYS : (Constants.IAP_UNLOCK_ALL_SUB ? Strings.MENU_UNLOCK_ALL_HEROES_SUB : string.Format(Strings.MENU_UNLOCK_ALL_HEROES_FREE_CRYSTAL, Constants.IAP_BONUS_CRYSTAL_ALL_HEROES));
		m_labels[9].text = Strings.MENU_SUBSCRIPTION;

		m_labels[6].text = Strings.MENU_BUY;
		if (m_labels[7].gameObject.activeSelf) m_labels[7].text = Strings.FREE_HERO_WARN;

		m_labels[12].text = Strings.MENU_UNLOCKNOW;
		m_labels[14].text = Constants.SKIN_BUFF ? Strings.MENU_SKIN_BUFFS : string.Empty;
	}


	/// <summary>
	/// True until UpdateHeroSlots first runs in multi-hero mode, so the slot click handlers are
	/// added only once.
	/// </summary>
	bool _heroSlotsInitializing = true;
	/// <summary>
	/// Shows one slot button per enemy hero of the map, each with a portrait, lock and frame; in
	/// single-hero mode every slot button is hidden.
	/// </summary>
	private void UpdateHeroSlots() {
		if (Constants.USE_MULTI_HEROES) {
			if (_heroSlotsInitializing) {
				_heroSlotsInitializing = false;
				for (int i = 0, l = m_heroSlotButtons.Length; i < l; ++i) {
					// Each handler needs its own copy of the index; the lambda would otherwise
					// capture the shared loop variable and see its last value.
					int index = i;
					m_heroSlotButtons[i].onClick.Add(new EventDelegate(() => OnHeroSlot(index)));
				}
			}
			for (int i = 0, l = m_heroSlotButtons.Length; i < l; ++i) {
				m_heroSlotButtons[i].gameObject.SetActive(i < SetUpMatch.instance.selectedMap.enemyHeroes.Count);
				if (m_heroSlotButtons[i].gameObject.activeSelf) {
					// Portrait names use three digits, so hero ID 7 uses portrait007; empty slots
					// use the empty sprite.
					m_heroSlotIcons[i].spriteName = (selectedHeroAutoID[i] >= 0 ? "portrait" + selectedHeroAutoID[i].ToString("D3") : "empty");
				}
				if (selectedHeroAutoID[i] >= 0) {
					HeroStats hero =  HeroSelectionTemplate.GetHeroStats((byte)selectedHeroAutoID[i]);
					
					m_heroSlotLockIcons[i].gameObject.SetActive(!hero.unlocked || !hero.playable);
					m_heroSlotIcons[i].color = !hero.unlocked || !hero.playable ? Color.gray : Color.white;
				}
				else {
					m_heroSlotLockIcons[i].gameObject.SetActive(false);
					m_heroSlotIcons[i].color = Color.white;
				}
				// The slot being edited gets the selected frame; the rest get the plain frame.
				m_heroSlotButtons[i].normalSprite = curSelectHero == i ? "big_selected_frame" : "button_frame";
			}
			m_heroSlotGrid.Reposition();
		}
		else {
			// hide all selection icons
			for (int i = 0, l = m_heroSlotButtons.Length; i < l; ++i) {
				m_heroSlotButtons[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Switches editing to another slot, closing the skin list first. An empty slot runs
	/// DeselectHero; a filled one is redrawn and its panel slides in.
	/// </summary>
	public void OnHeroSlot(int index) {
		if (m_skinSelectionUI.inScreen)
		{
			m_skinSelectionUI.Display(false);
		}
		curSelectHero = index;
		// deselect if empty
		if (selectedHeroAutoID[curSelectHero] < 0) {
			DeselectHero();
		}
		else {
			UpdateSelectedHero();
			m_heroSelectionTween.PlayForward();
		}
		
		UpdateHeroSlots();
		NGSetupMatch.instance.UpdateNextButtonLabel();
	}

	/// <summary>
	/// Opens or closes the unlock card. In weekly VIP mode the pass popup is shown or hidden;
	/// otherwise the unlock panel slides in or out.
	/// </summary>
	private void ToggleUnlockCard() {
		unlockCard = !unlockCard;
		if (Constants.USE_WEEKVIPPASS){
			if (unlockCard){
				UIPopup.instance.VipWeekPass(true);
			}
			else{
				UIPopup.instance.Hide();
			}
		}
		else{
			if (unlockCard) {
				if (m_unlockNowButton.activeSelf) m_unlockNowButton.SetActive(false);
				if (m_showVIPPass){
					// With the VIP pass already active, the card does not open and the flag is set
					// back to false; debug builds also offer to erase the pass.
					if (ActivablePassController.instance.IsPassActive(Constants.ActivablePassType.VIP)){
						if (DebugU.enabled){
							UIPopup.instance.TwoOptions("erase pass?","yes","no",()=>{
								ActivablePassController.instance.DeletePlayerPrefKey(Constants.ActivablePassType.VIP, "DATE");
								OnVipStatusChanged(Constants.ActivablePassType.VIP, false);
							});
						}
						unlockCard = false;
						return;
					}
					else{
						// Lists the pass perks; the chest line shows (1 - timerMultiplier) * 100
						// rounded, so a multiplier of 0.75 shows 25%.
						m_labels[15].text = string.Format("-[00FF00]{0}[-] " + Strings.MENU_CRYSTALS_NOW + "\n-[00FF00]{1}[-] " + Strings.MENU_CRYSTALS_DAILY + "\n-[00FF00]{2}[-] " + Strings.MENU_CRYSTALS_TOTAL + "\n-[00FF00]{3}%[-] " + Strings.MENU_FASTER_CHEST, Constants.vipPassConfig.startingCrystals, Constants.vipPassConfig.dailyCristals, Constants.vipPassConfig.totalCristals, Mathf.RoundToInt((1f - Constants.vipPassConfig.timerMultiplier) * 100f));
					}
				}
				else{
					m_labels[15].text = string.Empty;
				}
				
				// The card takes the hero's place, so any selected hero is deselected first.
				if (heroSelected) DeselectHero();

				// The store price is fetched only for the regular IAP versions; CRYSTAL_VIP leaves
				// the labels as they are, and a missing product shows the plain buy text.
				if (!m_unlockPriceUpdate)
				{
					string iap = m_showVIPPass ? Constants.vipPassConfig.iapID : Constants.IAP_UNLOCK_ALL_SUB ? (Constants.FIRST_SUB_OFFER_TYPE == 1 ? "lh_unlock_heroes_subscription" : "lh_unlock_heroes_subscription_02") : "lh_unlock_heroes";
					switch (Constants.IAP_VERSION)
					{
						case global::Constants.IAP_VERSIONS.REGULAR:
						case global::Constants.IAP_VERSIONS.CRYSTAL_VIP_REGULAR:
						case global::Constants.IAP_VERSIONS.REGULAR1:
						ProductMetadata meta = IAPManager.instance.RequestProduct(iap);
						if (meta != null)
						{
							m_labels[10].text = Constants.IAP_UNLOCK_ALL_SUB && m_timer != null && m_timer.value < 1 ? "[F5AF00]" + string.Format(Strings.MENU_OFF, 50) + "[-]" : string.Empty;
							// While the offer runs, the struck-out price is twice the store price
							// beside a 50% off note; a price of 2.99 shows 5.98 struck out.
							m_labels[11].text = Constants.IAP_UNLOCK_ALL_SUB && m_timer != null && m_timer.value < 1 ? "[F5AF00][s]$ " + meta.localizedPrice * 2 + "[-]" : string.Empty;
							m_labels[6].text = " $ " + meta.localizedPrice + " ";
							m_unlockPriceUpdate = true;
						}
						else
						{
							m_labels[6].text = Strings.MENU_BUY;
						}
						break;
						case global::Constants.IAP_VERSIONS.CRYSTAL_VIP:
						break;
						default:
							m_labels[6].text = Strings.MENU_BUY;
						break;
					}
				}
				
				m_unlockAllTween.PlayForward();
				UpdateBanner();
				// Filling the offer labels now means the card does not wait for the next timer
				// tick.
				OnTimerUpdate("firstSubOffer");
			}
			else {
				m_unlockAllTween.PlayReverse();
				UpdateBanner();	
				m_labels[8].text = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// The banner follows the top layer: skin list first, then unlock card, then the selected
	/// hero's name, else the hero list title.
	/// </summary>
	private void UpdateBanner() {
		m_bannerLabel.text = m_skinSelectionUI.inScreen
			? Strings.MULTIPLAYER_SELECT_SKIN
			: unlockCard ? m_showVIPPass ? Strings.MENU_VIPPASS : Strings.MENU_UNLOCK_ALL_HEROES_SUB
			: heroSelected
				? HeroSelectionTemplate.GetHeroStats((byte)selectedHeroAutoID[curSelectHero]).displayName
				: Strings.MULTIPLAYER_HEROES_LIST;
	}
}
