/*
 * Shows the end-of-match results screen, works out the gold, chest, trophy and badge rewards for
 * the hero, writes them to the profile, and reports stats, leaderboards and achievements.
 * ShowPostMatch is the entry point. It reads the finished match from AIStats and MapInfoLoader,
 * branches into arena or campaign reward logic that fills the max* gold fields and the NGUI
 * labels, and then credits the gold once. Start must run first, since it resolves aiStats,
 * HUDPanel and victoryEffect and hides the window. The older counting animation starts in
 * StartUpdate and runs in Update, which steps through six gold categories using order, goldCounter
 * and goldToAdd. Rewarded videos report back through OnRewardedWatched, which either grants hero
 * cards for the offer opened by CheckRewardedVideoCard or grants a second copy of the gold.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Loot;
using Melmera;
using Melmera.Game;
using System.Linq;

/// <summary>
/// A scene singleton that holds both the older SpriteText result panel and the NGUI panel. The
/// reward fields below are shared by the reward logic in ShowPostMatch, the counting animation in
/// Update and the video callbacks, so they must be filled before either of the last two runs.
/// </summary>
public class PostMatch : Melmera.Singleton<PostMatch> {
	// Public variables (inspector)
	public SimpleSprite heroIcon;
	public Transform emptyFrame;
	public Transform filledFrame;
	public SpriteText heroName;
	public SpriteText xpText;
	public SpriteText receivedXP;
	public SpriteText heroLevel;
	public SpriteText experienceEarned;
	public SpriteText towersGold;
	public SpriteText heroesGold;
	public SpriteText minionsGold;
	public SpriteText victoryGold;
	public SpriteText objective1Gold;
	public SpriteText objective2Gold;
	public SpriteText crystalBonus;
	public SpriteText totalGold;
	public SpriteText totalCrystals;
	public SpriteText rewardTitle;
	public SpriteText allQuestsText;

	// Private variables
	private Transform PostMatchWindow;
	private int heroesCount = 0;
	private AIStats aiStats;

	// Add rewards variables
	private int maxHeroGold;   			// Max gold that the player deserves from heroes
	private int maxMinionGold; 			// Max gold that the player deserves from minions
	private int maxTowerGold;  			// Max gold that the player deserves from towers
	private int maxVictoryBonus;  			// Max gold that the player deserves from the victory bonus
	private int maxObjGold1;  			// Max gold that the player deserves from the first objective
	private int maxObjGold2;  			// Max gold that the player deserves from the second objective
	/// <summary>
	/// Campaign sets it as kills plus victory bonus plus both objective shares, and arena sets it
	/// from a random range. ShowPostMatch credits this amount, and the first rewarded video credits
	/// it again.
	/// </summary>
	private int maxTotalGold;  		 	// Max gold that the player deserves

	private bool updatePostMatch = false; 	// If statistics are now updating
	public IconAnimation victory;
	public IconAnimation defeat;
	public IconAnimation victory_br;
	public IconAnimation defeat_br;

	/// <summary>
	/// Badges and ticks 0 to 2 belong to the victory, first objective and second objective passes,
	/// which Update animates as orders 3 to 5.
	/// </summary>
	public IconAnimation badge0;
	public IconAnimation badge1;
	public IconAnimation badge2;

	public EZGUIProgressBar objectiveTick0;
	public EZGUIProgressBar objectiveTick1;
	public EZGUIProgressBar objectiveTick2;

	public SpriteText victoryBonus;
	public SpriteText objective1;
	public SpriteText objective2;
	public SpriteText minionsKilled;
	public SpriteText towersDestroyed;
	public SpriteText heroesKilled;
	/// <summary>
	/// Campaign result flags read back by SendLeaderboards and CheckAchievements. Objective2 and
	/// Objective3 become "1" when the profile records the stage's first or second secondary
	/// objective as done, and stay "0" otherwise.
	/// </summary>
	private string Objective1 = "Defeat";
	private string Objective2 = "0";
	private string Objective3 = "0";

	// Special effect variables
	private SimpleSprite victoryEffect;
	/// <summary>
	/// Original parent of the victory effect, kept because Start detaches the effect's transform
	/// from it.
	/// </summary>
	private Transform victoryParent;
	private Transform victoryEffectTransform;
	private GameObject HUDPanel;
	private Analytics analytics;

	// Coins sounds
	public AudioSource coinSource;
	public AudioSource coinSource2;

	// Spritetext Set Up
	public SpriteText free;
	public GameObject chest;
	public SpriteText playAgain;
	public SpriteText moreGames;
	public Transform trialOverScreen;
	public SpriteText trialOKButton;
	public SpriteText trialDescription;
	public SpriteText trialTitle;
	public SpriteText trialHeroName;
	public SimpleSprite trialHeroIcon;
	public GameObject popUpManager;
	/// <summary>
	/// Objects destroyed in Start according to the build constants. LITE destroys all of
	/// notInPremium, and PREMIUM destroys only its first entry. The OFFLINE, AGGREGATOR and
	/// NEW_OFFLINE IAP builds destroy notInChina, and NO_ADS_BUTTON destroys notInRegular.
	/// </summary>
	public GameObject[] notInPremium;
	public GameObject[] notInChina;
		public GameObject[] notInRegular;

	public TrialManager trialManager;

	[SerializeField] private SpriteText m_freeHeroWarn;
	[SerializeField] private GameObject m_unlockHeroArea;
	[SerializeField] private GameObject[] m_currencyIcons;
	[SerializeField] private SpriteText m_unlock;
	[SerializeField] private GameObject m_blackScreen;

	//NGUI
	[Header("NGUI")]
	[SerializeField] private GameObject m_nguiPostMatch;
	/// <summary>
	/// Indexed by position: 0 is the result title, 1 gold, 2 chest name, 3 and 4 button captions, 5
	/// trophy change, and 6 and 7 the blue and red trophy counts. Entries 8 to 14 hold the rewarded
	/// card offer, with 11 as its countdown.
	/// </summary>
	[SerializeField] private UILabel[] m_nguiPostMatchLabels;
	[SerializeField] private UIGrid m_nguiPostMatchGrid;
	[SerializeField] private GameObject m_nguiVicotryEffect;
	[SerializeField] private NGChest m_nguiChest;
	[SerializeField] private NGBadge[] m_nguiBadge;
	[SerializeField] private GameObject m_doubleRewardButton;

	/// <summary>
	/// Panel for the hero-card video offer. OnRewardedWatched and RewardedVideoRoutine test its
	/// activeSelf to know whether the offer is still open.
	/// </summary>
	[SerializeField] private GameObject m_rewardedVideoCardContainer;
	[SerializeField] private UIButton[] m_rewardedVideoCardButons;
	[SerializeField] private NGHeroSelectionIcon m_icon;

	/// <summary>
	/// Set true by ShowPostMatch; it is static, so it can be read without the instance.
	/// </summary>
	public static bool inScreen;
	/// <summary>
	/// Index of the gold category being counted in Update, from 0 for towers to 5 for the second
	/// objective. Values above 5 mean only the total is still counting.
	/// </summary>
	private int order = 0;
	private int goldCounter = 0;
	private int totalGoldCounter = 0;
	/// <summary>
	/// Frame counter for Update. It grows by 1 each frame and is compared with timeToUpdate, which
	/// is 0.1 or 0.2, both below 1, so a counting step runs on every frame while updatePostMatch is
	/// true.
	/// </summary>
	private float timer = 0;
	private float timeToUpdate = 0.1f;
	private float delay = 0.2f;
	private bool time = true;

	/// <summary>
	/// True between categories; the next Update step consumes it by calling NextOrder.
	/// </summary>
	private bool isWaiting = false;
	private bool won;
	private AttributesController heroAtt;
	/// <summary>
	/// Set once the double-gold video has been rewarded. After that, DoubleRewardVideo plays a
	/// plain video and OnRewardedWatched grants 2 crystals instead.
	/// </summary>
	private bool doublePlayed;
	private bool chestPlayed;
	private float timeBetweenPasses = 0.2f;
	private float timeToUpdateOriginal = 0.1f;

	/// <summary>
	/// Gold added per counting step, set per category by SetupCoinSpeed; it starts at 1.
	/// </summary>
	private int goldToAdd = 1;
	/// <summary>
	/// Divisor used by SetupCoinSpeed, so a category of at least about 75 gold takes roughly 75
	/// steps to count up.
	/// </summary>
	private float fac = 75;

	/// <summary>
	/// Does the scene setup that ShowPostMatch depends on. It removes build-specific objects, looks
	/// up TrialManager, Analytics, AIStats and HUDPanel by name, and picks the victory effect for
	/// the language.
	/// </summary>
	void Start () {
		if (Constants.VERSION == Constants.VERSIONS.LITE) {
			foreach(var element in notInPremium) {
				Destroy(element);
			}
		}
		if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.OFFLINE) {
			foreach(var element in notInChina) {
				Destroy(element);
			}
		}
		if (Constants.VERSION == Constants.VERSIONS.PREMIUM) {
			Destroy(notInPremium[0]);
		}
		if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.AGGREGATOR || Constants.IAP_VERSION == Constants.IAP_VERSIONS.NEW_OFFLINE) {
			foreach(var element in notInChina) {
				Destroy(element);
			}
		}
		if (Constants.NO_ADS_BUTTON) {
			foreach(var element in notInRegular) {
				Destroy(element);
			}
		}
		// Looks the object up in the scene only when the inspector reference is empty, which
		// requires an object named TrialManager to exist.
		if(trialManager == null) {
			trialManager = GameObject.Find("TrialManager").GetComponent<TrialManager>();
		}
		won = false;
		rewardTitle.Text = Strings.POSTMATCH_REWARDS + ":";
		allQuestsText.Text = Strings.POSTMATCH_ALL_QUESTS + ":";
		analytics = GameObject.Find("Analytics").GetComponent<Analytics>();
		PostMatchWindow = transform;
		// The Brazilian Portuguese build uses the _br badges and the Victory_ptbr effect. The
		// unused pair is hidden and its victory icon is detached from the window.
		if(Constants.LANGUAGE == Constants.LANGUAGES.BR_PORTUGUESE) {
			victoryEffect = gameObject.transform.Find("PostMatch/RightSide/Victory_ptbr/FilledIcon/VictoryEffect").GetComponent<SimpleSprite>();
			victory.gameObject.SetActive(false);
			defeat.gameObject.SetActive(false);
			victory.transform.parent = null;
		} else {
			victoryEffect = gameObject.transform.Find("PostMatch/RightSide/Victory/FilledIcon/VictoryEffect").GetComponent<SimpleSprite>();
			victory_br.gameObject.SetActive(false);
			defeat_br.gameObject.SetActive(false);
			victory_br.transform.parent = null;
		}
		// Screens under 600 pixels tall get Setup values 120 and 110; all others get 100 and 65.
		if(Screen.height < 600) {
			victoryEffect.Setup(120f, 110f, new Vector2(0, 1024), new Vector2(1024, 1024));
		} else {
			victoryEffect.Setup(100f, 65f, new Vector2(0, 1024), new Vector2(1024, 1024));
		}
		victoryEffectTransform = victoryEffect.transform;
		victoryParent = victoryEffectTransform.parent;
		// Detached so the effect does not move with the window when Dismiss pushes the window
		// back.
		victoryEffectTransform.parent = null;

		aiStats = GameObject.Find("AIStats").GetComponent<AIStats>();
		HUDPanel = GameObject.Find("HUDPanel");

		// Sets starting position
		Dismiss();

		// Dismiss has just pushed the window back, and the black backdrop stays off until
		// ShowPostMatch turns it on.
		m_blackScreen.SetActive(false);


		// Card-offer buttons. Button 0 plays the card video and stops the countdown, so the offer
		// stays open while the video runs and OnRewardedWatched can grant the cards. Button 1
		// declines, closing the panel and running the cached callback.
		m_rewardedVideoCardButons[0].onClick.Add(new EventDelegate(delegate(){
			AdsManager.DisplayRewardVideo("card_video", null);
			StopCoroutine(routine);
		}));
		m_rewardedVideoCardButons[1].onClick.Add(new EventDelegate(delegate(){
			m_rewardedVideoCardContainer.SetActive(false);
			onRewardVideoCardFinish.Fire();
		}));
	}

	/// <summary>
	/// Subscribed only while enabled, so rewards from videos finished while this object is disabled
	/// are not handled here.
	/// </summary>
	void OnEnable() {
		AdsManager.onRewardedWatched += OnRewardedWatched;
	}

	void OnDisable() {
		AdsManager.onRewardedWatched -= OnRewardedWatched;
	}

	/// <summary>
	/// Handles every rewarded video completion and picks a branch by state. An open card offer
	/// comes first, then the first double-gold reward, and any later video gives 2 crystals.
	/// Example: with maxTotalGold 400 and crystalBonus 3 outside the arena, the first call shows
	/// 400 gold and 5 crystals and adds both.
	/// </summary>
	void OnRewardedWatched() {

		if(m_rewardedVideoCardContainer.activeSelf) {
			ChestUI.SetRewardedVideoCard((byte)heroAtt.heroStats.AutoID, Constants.rewardedVideoCard.amount);
			m_rewardedVideoCardContainer.SetActive(false);
			onRewardVideoCardFinish.Fire();

			return;
		}

		if(!doublePlayed) {
			// Marks the double as used before granting, so any later video falls through to the
			// crystal branch.
			chestPlayed = doublePlayed = true;
			string rewards = string.Empty;

			if(maxTotalGold > 0) {
				rewards += maxTotalGold + " [#00FF00]" + Strings.GOLD + "[#FFFFFF] ";
			}

			// Arena matches give no crystals here. Instead, the gold label is rewritten to show
			// the doubled part, for example 400 +400.
			if(!MapInfoLoader.isArenaMatch) {
				if(aiStats.crystalBonus + 2 > 0) {
					rewards += ", " + (aiStats.crystalBonus + 2) + " [#00FF00]" + Strings.CRYSTALS + "[#FFFFFF] ";
				}
			}

			Profile.instance.AddGold(maxTotalGold);

			if(!MapInfoLoader.isArenaMatch) {
				PopUpManager.instance.ShowMessage(string.Format(Strings.POPUP_RECEIVED, rewards));
				Profile.instance.AddCrystals((aiStats.crystalBonus + 2));
			} else {
				m_nguiPostMatchLabels[1].text = maxTotalGold + " [00FF00]+" + maxTotalGold + "[-]";
			}
		} else {
			PopUpManager.instance.ShowMessage((2) + Strings.ADCOLONY_RECEIVED);
			Profile.instance.AddCrystals(2);
		}
		// Hides the double-reward button after any grant.
		UpdateButtons();
	}

	/// <summary>
	/// Counting animation started by StartUpdate. Each step adds goldToAdd to both the current
	/// category counter and the running total. When a category reaches its maximum, the exact
	/// maximum is shown and FinishCount sets isWaiting, so the next step calls NextOrder to move
	/// on. Example: maxHeroGold 300 gives goldToAdd 4, so heroes finish after 75 steps.
	/// </summary>
	void Update() {
		if(updatePostMatch) {
			timer++;
			if(timer > timeToUpdate) {
				timer = 0;
				// Leaves one step of pause between categories: FinishCount sets isWaiting, and
				// this branch advances order on the following step before counting resumes.
				if(isWaiting) {
					NextOrder();
				}
				switch(order) {
					case 0:
						goldCounter += goldToAdd;

						if(goldCounter >= maxTowerGold) {
							towersGold.Text = maxTowerGold.ToString();
							FinishCount();
						} else {
							towersGold.Text = goldCounter.ToString();
						}
						break;
					case 1:
						goldCounter += goldToAdd;
						if(goldCounter >= maxHeroGold) {
							heroesGold.Text = maxHeroGold.ToString();
							FinishCount();
						} else {
							heroesGold.Text = goldCounter.ToString();
						}
						break;
					case 2:
						goldCounter += goldToAdd;
						if(goldCounter >= maxMinionGold) {
							minionsGold.Text = maxMinionGold.ToString();
							FinishCount();
						} else {
							minionsGold.Text = goldCounter.ToString();
						}
						break;
					case 3:
						goldCounter += goldToAdd;
						// Ticks the objective bar and starts its badge on each step of this pass
						// while the bonus is positive. A zero bonus reaches its maximum on the
						// first step and leaves the tick untouched.
						if(maxVictoryBonus > 0) {
							objectiveTick0.Value = 1;
							badge0.StartAnimation();
						}
						if(goldCounter >= maxVictoryBonus) {
							victoryGold.Text = maxVictoryBonus.ToString();
							FinishCount();
						} else {
							victoryGold.Text = goldCounter.ToString();
						}
						break;
					case 4:
						goldCounter += goldToAdd;
						if(maxObjGold1 > 0) {
							objectiveTick1.Value = 1;
							badge1.StartAnimation();
						}
						if(goldCounter >= maxObjGold1) {
							objective1Gold.Text = maxObjGold1.ToString();
							FinishCount();
						} else {
							objective1Gold.Text = goldCounter.ToString();
						}
						break;
					case 5:
						goldCounter += goldToAdd;
						if(maxObjGold2 > 0) {
							objectiveTick2.Value = 1;
							badge2.StartAnimation();
						}
						if(goldCounter >= maxObjGold2) {
							objective2Gold.Text = maxObjGold2.ToString();
							FinishCount();
						} else {
							objective2Gold.Text = goldCounter.ToString();
						}
						break;
				}
				// The total keeps counting across categories and is capped at maxTotalGold.
				// Counting ends only after order has passed 5 and the total has reached its cap,
				// through FinishCount(false).
				totalGoldCounter += goldToAdd;
				if(totalGoldCounter >= maxTotalGold) {
					totalGoldCounter = maxTotalGold;
					if(order > 5) {
						FinishCount(false);
					}
				}
				totalGold.Text = totalGoldCounter.ToString();

			}
		}
	}

	/// <summary>
	/// Closes a counting pass. With doNext it keeps updating but switches timeToUpdate to the
	/// between-pass value; without it, it stops Update entirely. In both cases it plays the finish
	/// coin sound, stops the looping one and resets the category counter.
	/// </summary>
	private void FinishCount(bool doNext = true) {
		if(doNext) {
			timeToUpdate = timeBetweenPasses;
			timer = 0;
		} else {
			updatePostMatch = false;
		}
		isWaiting = true;
		AudioManager.instance.Play(coinSource2, true);
		goldCounter = 0;

		AudioManager.instance.Stop(coinSource);
	}

	/// <summary>
	/// Starts the next category: it restores the step interval, advances order, picks the new step
	/// size and restarts the looping coin sound when one is assigned.
	/// </summary>
	private void NextOrder() {
		isWaiting = false;
		timeToUpdate = timeToUpdateOriginal;
		timer = 0;
		order++;
		updatePostMatch = true;
		SetupCoinSpeed(order);
		if(coinSource != null) {
			AudioManager.instance.Play(coinSource, coinSource.clip, true, true);
		}
	}

	/// <summary>
	/// Step size is the category maximum divided by fac, rounded and kept at 1 or more. Example:
	/// 300 / 75 gives 4, 50 / 75 = 0.67 rounds to 1, and 0 gives 0, which is raised to 1. Orders
	/// above 5 leave goldToAdd unchanged, so the total keeps counting at the last step size.
	/// </summary>
	void SetupCoinSpeed(int order) {
		switch(order) {
			case 0:
				goldToAdd = Mathf.Clamp(Mathf.RoundToInt(maxTowerGold / fac), 1, 999999999);
				break;
			case 1:
				goldToAdd = Mathf.Clamp(Mathf.RoundToInt(maxHeroGold / fac), 1, 999999999);
				break;
			case 2:
				goldToAdd = Mathf.Clamp(Mathf.RoundToInt(maxMinionGold / fac), 1, 999999999);
				break;
			case 3:
				goldToAdd = Mathf.Clamp(Mathf.RoundToInt(maxVictoryBonus / fac), 1, 999999999);
				break;
			case 4:
				goldToAdd = Mathf.Clamp(Mathf.RoundToInt(maxObjGold1 / fac), 1, 999999999);
				break;
			case 5:
				goldToAdd = Mathf.Clamp(Mathf.RoundToInt(maxObjGold2 / fac), 1, 999999999);
				break;
			default:
				break;
		}

	}

	// -------------------------------------------------------------------------------------------------------------------

	// Animation functions
	public void ShowPostMatch (List<GameObject> heroList, bool won) {
		// Runs when a match ends. heroList[0] is the hero whose trial, skin and stats are
		// processed. The method hides the HUD, branches into arena or campaign reward logic that
		// fills maxTotalGold, then credits that gold and records tutorial completion and feedback
		// data.
		inScreen = true;
		InputController.instance.feedbackNearDeathScreen.enabled = false;
		InputController.instance.ShowJoystickInput(false);

		ItemManager.instance.ShowSlots(false);

		m_blackScreen.SetActive(true);

		this.won=won;

		GameObject minimapCamera = GameObject.Find("MinimapCamera");
		if (minimapCamera != null) {
			minimapCamera.SetActive(false);
		}

		HUDPanel.SetActive(false);
		AudioManager.instance.LoopSounds(false);

		SceneInitializer.instance.HideMessage(true);

		// The win-loss ratio is recorded only outside the tutorial, and only once prematchCount
		// has reached PREMATCH_AMOUNT.
		if(MapInfoLoader.primaryObjective != MapInfoLoader.PrimaryObjective.TUTORIAL) {
			if(Profile.instance.prematchCount >= Constants.PREMATCH_AMOUNT) {
				Profile.instance.UpdateWLR(this.won);
			}
		}

		// TrialStuff and SkinRentStuff run before the reward logic. CheckRewardedVideoCard and
		// OnRewardedWatched also read heroAtt later, so this assignment must come before them.
		heroAtt = heroList[0].GetComponent<AttributesController>();
		TrialStuff(heroAtt);
		SkinRentStuff(heroAtt);

		if(MapInfoLoader.isArenaMatch) {
			ArenaPostMatchLogic(heroList);
			AnalyticsController.SendLevelFinished(MapInfoLoader.isArenaMatch, MapInfoLoader.id, this.won ? AnalyticsController.LevelFinishStatus.Won : AnalyticsController.LevelFinishStatus.Lost, this.won ? aiStats.enemyNexusDestroyed : aiStats.playerNexusDestroyed, aiStats.GetBlueTrophies(), aiStats.GetRedTrophies());
			AnalyticsController.SendArenaProgression((sbyte)MapInfoLoader.id, this.won ? AnalyticsController.LevelFinishStatus.Won : AnalyticsController.LevelFinishStatus.Lost);
		} else {
			CampainingPostMatchLogic(heroList);
			AnalyticsController.SendLevelFinished(MapInfoLoader.isArenaMatch, MapInfoLoader.id, this.won ? AnalyticsController.LevelFinishStatus.Won : AnalyticsController.LevelFinishStatus.Lost);
			AnalyticsController.SendCampainingProgression((sbyte)MapInfoLoader.id, this.won ? AnalyticsController.LevelFinishStatus.Won : AnalyticsController.LevelFinishStatus.Lost);
		}

		// Credited here, after the branch has set maxTotalGold. A rewarded double later adds the
		// same amount again in OnRewardedWatched.
		Profile.instance.AddGold(maxTotalGold, true);
		Profile.instance.Save(SaveKey.ACHIEVEMENT_GOLD_AMOUNT, maxTotalGold);
		if(MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL) {
			Profile.instance.Save(SaveKey.TUTORIAL_COMPLETED, 1, true);
		}

		// Stores the last hero, result and stage only when a feedback configuration exists.
		if (Constants.feedbackConfig != null) {
			Constants.feedbackConfig.lastHeroId = heroAtt.heroStats.AutoID;
			Constants.feedbackConfig.lastWon = won;
			Constants.feedbackConfig.lastStage = MapInfoLoader.id;
		}
		UpdateButtons();

	}

	/// <summary>
	/// Arena rewards: random gold scaled by PREMIUM_REWARD_MULTIPLIER, a random trophy change drawn
	/// from the win or lose range, badges, and on a win a chest in a free slot. It pauses the game
	/// by setting timeScale to 0 and fills the NGUI labels.
	/// </summary>
	private void ArenaPostMatchLogic(List<GameObject> heroList) {
		m_nguiPostMatch.SetActive(true);
		m_blackScreen.transform.position = new Vector3(0, 0, 210);
		Time.timeScale = 0;
		AudioManager.instance.PlayVictory(won);

		ArenaInfoLoader arenaInfo = MapInformation.arenas[(sbyte)MapInfoLoader.id];

		//Rewards
		maxTotalGold = Mathf.RoundToInt(GameRandom.Range(arenaInfo.rewards.goldRewardRange[0], arenaInfo.rewards.goldRewardRange[1]) * (won ? 1f : 1f)) * Constants.PREMIUM_REWARD_MULTIPLIER;
		int trophies = won ? Mathf.RoundToInt(GameRandom.Range(Constants.ARENA_TROPHIES_WIN_MIN, Constants.ARENA_TROPHIES_WIN_MAX)) : Mathf.RoundToInt(GameRandom.Range(Constants.ARENA_TROPHIES_LOSE_MIN, Constants.ARENA_TROPHIES_LOSE_MAX));
		Profile.instance.AddTrophies(trophies);

		Profile.instance.LastArenaTag = (int)arenaInfo.lootTag;

		// Counts wins toward PREMATCH_AMOUNT. The chest choice below reads the count after this
		// increment.
		if(won && Profile.instance.prematchCount < Constants.PREMATCH_AMOUNT) {
			Profile.instance.prematchCount++;
		}

		//Extras
		BadgesStuff();

		//GUI text
		m_nguiPostMatchLabels[0].text = won ? Strings.POSTMATCH_VICTORY : Strings.POSTMATCH_DEFEAT;
		m_nguiPostMatchLabels[1].text = maxTotalGold.ToString();
		// A win shows the change in green with a plus sign; a loss shows the number in red with no
		// sign added.
		m_nguiPostMatchLabels[5].text = (won ? "[00FF00]+" : "[FF0000]" ) + trophies;
		m_nguiPostMatchLabels[6].text = (aiStats.GetBlueTrophies()).ToString();
		m_nguiPostMatchLabels[7].text = (aiStats.GetRedTrophies()).ToString();

		if(won) {
			// On the tutorial map, a chest slot is sought only while the tutorial is not yet saved
			// as completed. On other maps any free slot is used, and a freeSlot of -1 means no
			// chest.
			bool isTutorialFase = MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL && Profile.instance.RestoreInt(SaveKey.TUTORIAL_COMPLETED)!=1;
			sbyte freeSlot = MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL ? (isTutorialFase ? Profile.instance.GetFreeChestSlot() : (sbyte)-1) : Profile.instance.GetFreeChestSlot();
			if(freeSlot >= 0 && arenaInfo.rewards.chestReward != null && arenaInfo.rewards.chestReward.Length > 0) {
				if(isTutorialFase || MapInfoLoader.primaryObjective != MapInfoLoader.PrimaryObjective.TUTORIAL) {
					var lootCellData = GameDataManager.GetDataBase<LootChestData>();

					bool isCampaignFirst = arenaInfo.id == -2 && Profile.instance.prematchCount >= Constants.PREMATCH_AMOUNT;
					// Arena id -2 gives chest 4 once prematchCount has reached PREMATCH_AMOUNT,
					// and chest 5 when prematchCount is exactly 2. Otherwise the arena's first
					// chest reward is used.
					byte chestId = isCampaignFirst ? (byte)4 : (arenaInfo.id == -2 && Profile.instance.prematchCount == 2 ? (byte)5 : arenaInfo.rewards.chestReward[0].id);
					LootChest chest = lootCellData.GetChest(chestId);
					if(chest != null) {
						// Schedules a 4-hour reminder notification for chests with openSecconds
						// above 30 when no other chest is unlocking.
						if(chest.openSecconds > 30 && !ChestUI.isOtherUnlocking) {
							Notification.SetNotification(Notification.Type.CHEST, new TimeSpan(4, 0, 0), Strings.NOTIFICATION_CHEST_REMINDER, string.Empty);
						}
						// AddChest returns the slot it used, which replaces the free-slot value
						// before ChestUI is told about the new chest.
						freeSlot = Profile.instance.AddChest(chest.id, (int)(arenaInfo.lootTag), arenaInfo.localizedName);
						m_nguiChest.SetChestSprite(chest.spriteId);
						m_nguiChest.SetOpenable(true);
						m_nguiPostMatchLabels[2].transform.parent.gameObject.SetActive(true);
						m_nguiPostMatchLabels[2].text = Strings.CHEST_NAMES[chest.name];
						ChestUI.SetNewChest((byte)freeSlot);
					}

					// Records the switch to the campaign flow only in builds whose game modes
					// include the campaign.
					if(isCampaignFirst) {
						if(Constants.GAME_MODES.HasFlagY(Constants.GameModes.CAMPAIGN)) {
							Profile.instance.Save(SaveKey.GAMEFLOW_FROM_CAMPAIGN, 1, true);
						}
					}
				}
			}
			m_nguiVicotryEffect.SetActive(true);
		}
		m_nguiPostMatchLabels[3].text = Strings.POPUP_OK;
		m_nguiPostMatchLabels[4].text = Strings.POSTMATCH_REWARD;
		m_nguiBadge[won ? 0 : 1].gameObject.SetActive(true);
		m_nguiBadge[won ? 0 : 1].Play();

		victoryEffect.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);

		m_nguiPostMatchGrid.Reposition();

		// Saves the posTutoPotion flag once, on arena id -2.
		if(MapInfoLoader.id == -2 && Profile.instance.RestoreInt("posTutoPotion") != 1) {
			Profile.instance.Save("posTutoPotion", 1, true);
		}
	}
	/// <summary>
	/// Campaign rewards are based on kill counts in AIStats. Example: 100 hero, 200 minion and 150
	/// tower gold plus a 250 victory bonus make 700. Each completed secondary objective adds 30% of
	/// that, so both objectives add 210 each, for a total of 910.
	/// </summary>
	private void CampainingPostMatchLogic(List<GameObject> heroList) {
		maxHeroGold     = (int)(aiStats.goldPerHero   * aiStats.GetMatchDeadRedHero());
		maxMinionGold   = (int)(aiStats.goldPerMinion * aiStats.GetMatchDeadRedMinion());
		maxTowerGold    = (int)(aiStats.goldPerTower  * aiStats.GetMatchDeadRedTower());
		// Records GAMEFLOW_LOSE_LASTBATTLE, which SendLeaderboards reads for the victory streak.
		// On a win it also marks the starter pack initialized once the stage id reaches the
		// configured afterStage.
		if(won) {
			maxVictoryBonus = MapInfoLoader.victoryBonus;
			Objective1 = "Victory";
			Profile.instance.Save(SaveKey.GAMEFLOW_LOSE_LASTBATTLE, 0, true);
			if(Constants.starterPackConfig != null) {
				if(NGShopStarterPack.isStarterPackValid && !NGShopStarterPack.isStarterPackInitialized && MapInfoLoader.id >= Constants.starterPackConfig.afterStage) {
					NGShopStarterPack.isStarterPackInitialized = true;
				}
			}
		} else {
			maxVictoryBonus = 0;
			Objective1 = "Defeat";
			Profile.instance.Save(SaveKey.GAMEFLOW_LOSE_LASTBATTLE, 1, true);
		}
		maxTotalGold = maxHeroGold + maxMinionGold + maxTowerGold;

		maxTotalGold += maxVictoryBonus;

		// Secondary objective flags are read per map from the profile, and the tutorial gets no
		// objective gold. Both shares are taken from the total before either is added.
		if(MapInfoLoader.primaryObjective != MapInfoLoader.PrimaryObjective.TUTORIAL) {
			if(Profile.instance.RestoreInt(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_ONE) == 1) {
				Objective2 = "1";
				maxObjGold1 = (int)(maxTotalGold * 0.3f);
			}

			if(Profile.instance.RestoreInt(SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_TWO) == 1) {
				Objective3 = "1";
				maxObjGold2 = (int)(maxTotalGold * 0.3f);
			}
		}

		maxTotalGold += maxObjGold1 + maxObjGold2;

		m_nguiPostMatch.SetActive(true);
		m_blackScreen.transform.position = new Vector3(0, 0, 210);
		Time.timeScale = 0;

		AudioManager.instance.PlayVictory(won);
		m_nguiPostMatchLabels[0].text = won ? Strings.POSTMATCH_VICTORY : Strings.POSTMATCH_DEFEAT;
		m_nguiPostMatchLabels[1].text = "+" + maxTotalGold.ToString();
		// Only TIMEDSOURCE maps award badges and show trophy counts in labels 6 and 7. Label 5,
		// the trophy change, is hidden for every campaign match.
		if(MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TIMEDSOURCE) {
			BadgesStuff();
		}

		//Extras
			sbyte freeSlot = Profile.instance.GetFreeChestSlot();
			// Every campaign match outside the tutorial, won or lost, gets chest 1 when a slot is
			// free. Its loot tag comes from CampainingChest, and its name from the stage number
			// and result.
			if(freeSlot >= 0 && MapInfoLoader.primaryObjective != MapInfoLoader.PrimaryObjective.TUTORIAL) {
				var lootCellData = GameDataManager.GetDataBase<LootChestData>();
				LootChest chest = lootCellData.GetChest(1);
				if(chest != null) {
					if(chest.openSecconds > 30 && !ChestUI.isOtherUnlocking) {
						Notification.SetNotification(Notification.Type.CHEST, new TimeSpan(4, 0, 0), Strings.NOTIFICATION_CHEST_REMINDER, string.Empty);
					}
					freeSlot = Profile.instance.AddChest(chest.id, (int)CampainingChest(MapInfoLoader.id, won), string.Format(Strings.MENU_STAGE + " " + (won ? Strings.POSTMATCH_VICTORY : Strings.POSTMATCH_DEFEAT), MapInfoLoader.id));
					m_nguiChest.SetChestSprite(chest.spriteId);
					m_nguiChest.SetOpenable(true);
					m_nguiPostMatchLabels[2].transform.parent.gameObject.SetActive(true);
					m_nguiPostMatchLabels[2].text = Strings.CHEST_NAMES[chest.name];
					ChestUI.SetNewChest((byte)freeSlot);
				}
			}

		m_nguiVicotryEffect.SetActive(true);

		m_nguiPostMatchLabels[3].text = Strings.POPUP_OK;
		m_nguiPostMatchLabels[4].text = Strings.POSTMATCH_REWARD;
		m_nguiBadge[won ? 0 : 1].gameObject.SetActive(true);
		m_nguiBadge[won ? 0 : 1].Play();
		m_nguiPostMatchLabels[5].parent.gameObject.SetActive(false);
		m_nguiPostMatchLabels[6].text = MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TIMEDSOURCE ? (aiStats.GetBlueTrophies()).ToString() : string.Empty;
		m_nguiPostMatchLabels[7].text = MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TIMEDSOURCE ? (aiStats.GetRedTrophies()).ToString() : string.Empty;
		victoryEffect.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);

		m_nguiPostMatchGrid.Reposition();
	}
	/// <summary>
	/// Maps stage and result to a loot tier. The amount is floor(0.35 × mapId), scaled by 0.21 on a
	/// loss, with a minimum of 2 on a win. Examples: a win on map 10 gives 3 and Arena_03; a win on
	/// map 3 gives 1, raised to 2, for Arena_02; a win on map 25 gives 8 and Arena_07; a loss on
	/// map 30 gives floor(2.205) = 2 and Arena_02; a loss on map 5 gives 0 and Arena_01.
	/// </summary>
	private LootTag CampainingChest(int mapId, bool victory) {
		LootTag tag = LootTag.Arena_01;
		int amount = Mathf.FloorToInt(0.35f * mapId * (victory ? 1f : 0.21f));
		if(victory) {
			amount = Mathf.Max(2, amount);
		}
		if(amount >= 7) tag = LootTag.Arena_07;
		else if(amount >= 6) tag = LootTag.Arena_06;
		else if(amount >= 5) tag = LootTag.Arena_05;
		else if(amount >= 4) tag = LootTag.Arena_04;
		else if(amount >= 3) tag = LootTag.Arena_03;
		else if(amount >= 2) tag = LootTag.Arena_02;
		if(DebugU.enabled) {
			Debug.Log("Camapining post reward chst: victor?" + victory + " map"+ mapId + " loot" + tag);
		}
		return tag;
	}
	/// <summary>
	/// Callback cached by CheckRewardedVideoCard. It runs when the card offer closes, whether by
	/// decline, by timeout or after the cards are granted.
	/// </summary>
	private System.Action onRewardVideoCardFinish;
	/// <summary>
	/// Checks if conditions to ask for a rewarded video to get some hero cards in exchange
	/// </summary>
	/// <param name="onFinish">Called when the card offer ends, whether or not the player got the cards</param>
	/// <returns>If the conditions are met</returns>
	public bool CheckRewardedVideoCard(System.Action onFinish) {
		//Checks if the reward container is there
		if(m_rewardedVideoCardContainer == null || Constants.VERSION == Constants.VERSIONS.LITE || !AdsManager.IsRewardAvailable()) {
			return false;
		}

		//Checks if post match was already present in the session
		if(Profile.instance.prematchCount < Constants.PREMATCH_AMOUNT) {
			return false;
		}

		//Checks if the player played a match
		if(Constants.GAME_MODES.HasFlagY(Constants.GameModes.CAMPAIGN) && PlayerPrefs.GetInt(SaveKey.GAMEFLOW_PLAYTIMES) < 1) {
			return false;
		}

		//Checks if the configuration fits the requisitions
		if(Constants.rewardedVideoCard == null || Constants.rewardedVideoCard.amount <= 0) {
			return false;
		}

		//Booleans to controll intervals
		bool isOnInterval = false;

		//Checks timers stuff
		if(Constants.rewardedVideoCard.intervalMinute > 0) {
			// The next allowed time is stored under rewardedVideoCardInterval as a UTC DateTime in
			// ToBinary form, and the offer is skipped while now is earlier. A missing or
			// unreadable value counts as no interval.
			long timeValue = 0;
			if(PlayerPrefs.HasKey("rewardedVideoCardInterval") && Int64.TryParse(PlayerPrefs.GetString("rewardedVideoCardInterval"), out timeValue)) {
				System.DateTime now = System.DateTime.UtcNow;
				System.DateTime datetime = System.DateTime.FromBinary(timeValue);

				isOnInterval = now < datetime;
			}
		}

		if(isOnInterval) {
			return false;
		}

		//Saving interval override timervalue
		System.DateTime datetimeToAdd = System.DateTime.UtcNow.AddMinutes(Constants.rewardedVideoCard.intervalMinute);
		PlayerPrefs.SetString("rewardedVideoCardInterval", datetimeToAdd.ToBinary().ToString());

		//cache methodCallback
		onRewardVideoCardFinish = onFinish;


		//Strings and sprites update
		m_nguiPostMatchLabels[8].text = Strings.POPUP_LEVELUPFASTER;
		m_nguiPostMatchLabels[9].text = Strings.POPUP_ADSFORCARDS;
		m_nguiPostMatchLabels[10].text = Strings.POPUP_ADSFORCARDSDESC;
		m_nguiPostMatchLabels[12].text = Strings.POSTMATCH_REWARD;
		m_nguiPostMatchLabels[13].text = Strings.POPUP_OK;;
		m_nguiPostMatchLabels[14].text = "+" + Constants.rewardedVideoCard.amount;
		var cardAmountDataBase = GameDataManager.GetDataBase<HeroesCardsAmount>();
		// Refreshes the hero's stats for the icon. cardsNextLevel is the unlock cost for a locked
		// or max-level hero, and the card count for the current level otherwise. This needs
		// heroAtt, which ShowPostMatch sets.
		heroAtt.heroStats.levelCurrent = heroAtt.levelCurrent;
		heroAtt.heroStats.cardsNextLevel = !heroAtt.heroStats.unlocked || heroAtt.heroStats.isMaxLevel ? heroAtt.heroStats.unlockCardsAmount : cardAmountDataBase.GetCardsAmount((byte)heroAtt.heroStats.levelCurrent);
		m_icon.Init(heroAtt.heroStats);

		m_rewardedVideoCardContainer.SetActive(true);
		// The countdown is kept in routine so the watch button can stop it.
		routine = StartCoroutine(RewardedVideoRoutine(Constants.rewardedVideoCard.skipTime));

		return true;
	}

	private Coroutine routine;
	/// <summary>
	/// Counts down in 0.5-second unscaled waits, since timeScale is 0 during the post-match. The
	/// label truncates, so with dur 5 it reads 5, then 4, 4, 3, 3 and so on. If the panel is still
	/// open when time runs out, the offer closes and the callback runs; if a button has already
	/// closed it, nothing more happens.
	/// </summary>
	private IEnumerator RewardedVideoRoutine(float dur) {
		float cur = 0f;

		m_nguiPostMatchLabels[11].text = Strings.MULTIPLAYER_TIME_REMAINING + ": " + (int)dur;

		while(cur < dur && m_rewardedVideoCardContainer.activeSelf) {
			cur+= 0.5f;
			m_nguiPostMatchLabels[11].text = Strings.MULTIPLAYER_TIME_REMAINING + ": " + (int)(dur - cur);
			yield return new WaitForUnscaledSeconds(0.5f);
		}

		//Button not pressed here
		if(m_rewardedVideoCardContainer.activeSelf) {
			m_rewardedVideoCardContainer.SetActive(false);
			onRewardVideoCardFinish.Fire();
		}
	}

	/// <summary>
	/// Starts the older SpriteText counting sequence. It pauses the game, plays the result sound
	/// and the language-specific victory or defeat badge, starts the coin loop, and resets order
	/// and the counter so Update counts from towers. goldToAdd is not recomputed here, so towers
	/// count with the step size left from before, which is 1 at first.
	/// </summary>
	public void StartUpdate () {
		Time.timeScale = 0;
		HUDPanel.SetActive(false);
		AudioManager.instance.LoopSounds(false);

		SceneInitializer.instance.HideMessage(true);
		if (won) {
			AudioManager.instance.PlayVictory(true);
			if(Constants.LANGUAGE == Constants.LANGUAGES.BR_PORTUGUESE) {
				victory_br.StartAnimation();
			} else {
				victory.StartAnimation();
			}
		} else {
			AudioManager.instance.PlayVictory(false);
			if(Constants.LANGUAGE == Constants.LANGUAGES.BR_PORTUGUESE) {
				defeat_br.StartAnimation();
			} else {
				defeat.StartAnimation();
			}

		}

		if(coinSource != null) {
			AudioManager.instance.Play(coinSource, coinSource.clip, true, true);
		}

		updatePostMatch = true;
		order = 0;
		goldCounter = 0;
		timeToUpdate = timeToUpdateOriginal;
	}

	/// <summary>
	/// Advances the hero's trial counter, stored under its name plus _trial. Values above 1 drop by
	/// one. At 1 the counter becomes -1, a trial offer flag and the local time are saved, and the
	/// hero is listed in trialManager. Zero or negative values are left alone. Example: 3 becomes
	/// 2, and 1 ends the trial.
	/// </summary>
	void TrialStuff(AttributesController attributes) {

		trialManager.tempHeroes.Clear();
		trialManager.heroesFinishedTrial = 0;

		if(Profile.instance.RestoreInt(attributes.sName + "_trial") > 1) {
			Profile.instance.Save(attributes.sName + "_trial", Profile.instance.RestoreInt(attributes.sName + "_trial") - 1, true);
		} else if(Profile.instance.RestoreInt(attributes.sName + "_trial") == 1) {
			Profile.instance.Save(attributes.sName + "_trial", -1, true);
			Profile.instance.Save(attributes.sName + "_trialOffer", 1, true);
			PlayerPrefs.SetString("_trialOfferTime" + attributes.sName, System.DateTime.Now.ToBinary().ToString());
			Debug.Log("Saving this date to prefs: " + System.DateTime.Now);
			trialManager.tempHeroes.Add("" + attributes.sName);
			trialManager.heroesFinishedTrial++;
		}
	}

	/// <summary>
	/// Finds the skin whose intIndex matches the hero's current skinIndex. If that skin has a
	/// rented key, the key is deleted and the hero's saved skin id is reset to 0, ending the rental
	/// at match end.
	/// </summary>
	void SkinRentStuff(AttributesController attributes) {
		SkinTemplate skin = null;
		for(byte i = 0, l = (byte)attributes.heroStats.skinAttList.Count; i < l; i++) {
			if(attributes.heroStats.skinAttList[i].intIndex == attributes.skinIndex) {
				skin = attributes.heroStats.skinAttList[i];
				break;
			}
		}
		if(skin != null && Profile.instance.HasKey(skin.skinID + SaveKey.RENTED_SKIN)) {
			Profile.instance.DeleteKey(skin.skinID + SaveKey.RENTED_SKIN);
			Profile.instance.Save(attributes.heroStats.sName + SaveKey.SKIN_ID, 0, true);
		}
	}

	/// <summary>
	/// Awards blue trophies as badges, but only while the matchChest timer exists with a positive
	/// value, server time is synced and the profile holds fewer than 200. The award is capped so
	/// the sum stays at 200: 180 held plus 30 earned gives 20. The first award after prematchCount
	/// reaches PREMATCH_AMOUNT is replaced by 100, once per device through a PlayerPrefs flag. The
	/// timer is disabled afterwards in every case.
	/// </summary>
	private void BadgesStuff() {
		int badges = aiStats.GetBlueTrophies();
		int current = Profile.instance.GetBadges();

		var timerChest = Melmera.Singleton<GameTimerManager>.instance.GetTimer("matchChest");
		if(timerChest != null && DateTimeLogic.instance.synced && timerChest.value > 0 && current < 200) {
			if(current + badges > 200) {
				badges = 200 - current;
			}

			if(badges > 0) {
				if(Profile.instance.prematchCount >= Constants.PREMATCH_AMOUNT) {
					if(!PlayerPrefs.HasKey("FirstBadgeChest")) {
						PlayerPrefs.SetInt("FirstBadgeChest", 1);
						badges = 100;
					}
				}
				Profile.instance.AddBadges(badges);
				// Schedules a 4-hour badge reminder once 100 or more badges are held.
				if(Profile.instance.GetBadges() >= 100) {
					Notification.SetNotification(Notification.Type.CHEST_BADGE, new TimeSpan(4, 0, 0), Strings.NOTIFICATION_BADGE_REMINDER, string.Empty);
				}
				if(Profile.instance.prematchCount >= Constants.PREMATCH_AMOUNT) {
					// ChestUI receives the count clamped to 0..255 so it fits a byte.
					ChestUI.SetNewBadges((byte)Mathf.Clamp(badges, 0, 255));
				}
			}
		}
		Melmera.Singleton<GameTimerManager>.instance.DisableTimer("matchChest");
	}

	/// <summary>
	/// Hides the window by moving it 2000 units back on z instead of disabling it. Each call moves
	/// it back by another 2000.
	/// </summary>
	public void Dismiss () {
		victoryEffect.SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
		PostMatchWindow.localPosition = new Vector3 (PostMatchWindow.localPosition.x, PostMatchWindow.localPosition.y, PostMatchWindow.localPosition.z - 2000f);
	}

	public void PlayVideo() {
		VungleVideo();
	}

	/// <summary>
	/// The first press plays the double-gold placement, whose reward arrives through
	/// OnRewardedWatched. Once doublePlayed is set, presses play the generic video, which grants 2
	/// crystals.
	/// </summary>
	public void DoubleRewardVideo() {
		if(doublePlayed) {
			PlayVideo();
			return;
		} else {
			AdsManager.DisplayRewardVideo("double-gold-end_match", null);
		}
		if(DebugU.enabled) {
			Debug.Log("doubling: g" + maxTotalGold + " c" + aiStats.crystalBonus);
		}
	}

	/// <summary>
	/// Buys the first hero in InputController.myHeroes if it is not yet unlocked. The string
	/// parameter is not read; it matches the OnPurchased handler signature. LITE builds always
	/// charge premiumGold as gold; other builds charge gold when the hero has a gold price, and
	/// crystals otherwise. The handler unsubscribes first and resubscribes only when sending the
	/// player to the store, so it retries once per completed purchase.
	/// </summary>
	public void UnlockHero(string id) {

		IAPManager.instance.OnPurchased -= UnlockHero;

		if(Profile.instance.RestoreInt(InputController.instance.myHeroes[0].heroStats.sName + SaveKey.HERO_UNLOCKED) != 1) {
			bool isGold = Constants.VERSION == Constants.VERSIONS.LITE ? true : InputController.instance.myHeroes[0].heroStats.gold > 0;
			int cost = Constants.VERSION == Constants.VERSIONS.LITE ? InputController.instance.myHeroes[0].heroStats.premiumGold : (isGold ? InputController.instance.myHeroes[0].heroStats.gold : InputController.instance.myHeroes[0].heroStats.crystals);
			if(Profile.instance.ChargeCurrency(isGold, cost, true, "purchase_" + InputController.instance.myHeroes[0].sName)) {
				InputController.instance.myHeroes[0].heroStats.unlocked = true;
				InputController.instance.myHeroes[0].SaveXpLevel();
				m_freeHeroWarn.Text = Strings.MENU_HERO_UNLOCKED;
				// On success, the warning switches to the unlocked text and the price area is
				// hidden.
				m_currencyIcons[0].transform.parent.gameObject.SetActive(false);
			}
			else if(isGold) {
				if(Constants.NO_IAP) {
					PopUpManager.instance.ShowMessage(Strings.GOLD_NOTENOUGH);
				} else {
					InGameStoreManager.instance.isGold = isGold;
					PopUpFrame popup = GameObject.Find("NotEnoughCash").GetComponent<PopUpFrame>();
					popup.CreatePopUpButtons(string.Empty, Strings.GOLD_NOTENOUGH + Strings.BUY_MORE, 100, 0, 0);
					popup.OnSelect();
					IAPManager.instance.OnPurchased += UnlockHero;
				}
			} else {
				if(Constants.NO_IAP) {
					PopUpManager.instance.ShowMessage(Strings.CRYSTALS_NOTENOUGH);
				} else {
					InGameStoreManager.instance.isGold = isGold;
					PopUpFrame popup = GameObject.Find("NotEnoughCash").GetComponent<PopUpFrame>();
					popup.CreatePopUpButtons(string.Empty, Strings.CRYSTALS_NOTENOUGH + Strings.BUY_MORE, 100, 0, 0);
					popup.OnSelect();
					IAPManager.instance.OnPurchased += UnlockHero;
				}
			}
		}
	}

	// Function to call vungle video (powerup, actually a button)
	void VungleVideo() {
		// Shows a rewarded video with an empty placement and no callback; any reward arrives
		// through OnRewardedWatched.
		AdsManager.DisplayRewardVideo(string.Empty, null);
	}

	/// <summary>
	/// Hides the double-reward button, repositions its grid to close the gap, and sets its caption
	/// using an empty format argument.
	/// </summary>
	void UpdateButtons() {
		m_doubleRewardButton.SetActive(false);

		m_doubleRewardButton.transform.parent.GetComponent<UIGrid>().Reposition();
		m_doubleRewardButton.GetComponentInChildren<UILabel>(true).text = string.Format(Strings.POPUP_DOUBLEGOLDREWARDS, string.Empty);
	}

	/// <summary>
	/// Runs the achievement checks first, then saves this match's kills and sends the totals to
	/// Game Center. On a win, the streak key is updated based on GAMEFLOW_LOSE_LASTBATTLE, and the
	/// best streak is sent only when the current streak beats the stored one.
	/// </summary>
	public void SendLeaderboards() {
		CheckAchievements();

		bool sendVictories = false;
		Profile.instance.Save(SaveKey.LEADERBOARD_HEROES_KILLED, aiStats.GetMatchDeadRedHero());
		Profile.instance.Save(SaveKey.LEADERBOARD_MINIONS_KILLED, aiStats.GetMatchDeadRedMinion());
		Profile.instance.Save(SaveKey.LEADERBOARD_TOWERS_DESTROYED, aiStats.GetMatchDeadRedTower());
		if(won) {
			Profile.instance.Save(SaveKey.LEADERBOARD_VICTORIES, 1);
			if (Profile.instance.RestoreInt(SaveKey.GAMEFLOW_LOSE_LASTBATTLE) == 0) {
				Profile.instance.Save(SaveKey.GAMEFLOW_VICTORIES_IN_A_ROW, 1, false);
			} else {
				Profile.instance.Save(SaveKey.GAMEFLOW_VICTORIES_IN_A_ROW, 0, true);
			}
			if (Profile.instance.RestoreInt(SaveKey.GAMEFLOW_VICTORIES_IN_A_ROW) > Profile.instance.RestoreInt(SaveKey.LEADERBOARD_VICTORIES_IN_A_ROW)) {
				sendVictories = true;
				Profile.instance.Save(SaveKey.LEADERBOARD_VICTORIES_IN_A_ROW, Profile.instance.RestoreInt(SaveKey.GAMEFLOW_VICTORIES_IN_A_ROW), true);
			}
		}
		GameCenter.instance.SendScore("LEADERBOARD_ID_HEROES_KILLED", (long)Profile.instance.RestoreInt(SaveKey.LEADERBOARD_HEROES_KILLED));
		GameCenter.instance.SendScore("LEADERBOARD_ID_MINIONS_KILLED", (long)Profile.instance.RestoreInt(SaveKey.LEADERBOARD_MINIONS_KILLED));
		GameCenter.instance.SendScore("LEADERBOARD_ID_TOWERS_DESTROYED", (long)Profile.instance.RestoreInt(SaveKey.LEADERBOARD_TOWERS_DESTROYED));
		if (won) {
			GameCenter.instance.SendScore("LEADERBOARD_ID_VICTORIES", (long)Profile.instance.RestoreInt(SaveKey.LEADERBOARD_VICTORIES));
			if (sendVictories) {
				GameCenter.instance.SendScore("LEADERBOARD_ID_VICTORIES_IN_A_ROW", (long)Profile.instance.RestoreInt(SaveKey.LEADERBOARD_VICTORIES_IN_A_ROW));
			}
		}

		// Each completed secondary objective of type DOMINANCE or INVENCIBILITY saves and sends
		// its leaderboard; other objective types send nothing.
		if(Objective2 == "1"){
			if(MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.DOMINANCE) {
				Profile.instance.Save(SaveKey.LEADERBOARD_DOMINANCE, 1);
				GameCenter.instance.SendScore("LEADERBOARD_ID_DOMINANCE", (long)Profile.instance.RestoreInt(SaveKey.LEADERBOARD_DOMINANCE));
			} else if(MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.INVENCIBILITY) {
				Profile.instance.Save(SaveKey.LEADERBOARD_INVENCIBILITY, 1);
				GameCenter.instance.SendScore("LEADERBOARD_ID_INVENCIBILITY", (long)Profile.instance.RestoreInt(SaveKey.LEADERBOARD_INVENCIBILITY));
			}
		}

		if(Objective3 == "1"){
			if(MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.DOMINANCE) {
				Profile.instance.Save(SaveKey.LEADERBOARD_DOMINANCE, 1);
				GameCenter.instance.SendScore("LEADERBOARD_ID_DOMINANCE", (long)Profile.instance.RestoreInt(SaveKey.LEADERBOARD_DOMINANCE));
			} else if(MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.INVENCIBILITY) {
				Profile.instance.Save(SaveKey.LEADERBOARD_INVENCIBILITY, 1);
				GameCenter.instance.SendScore("LEADERBOARD_ID_INVENCIBILITY", (long)Profile.instance.RestoreInt(SaveKey.LEADERBOARD_INVENCIBILITY));
			}
		}
	}

	public void CheckAchievements() {
		// ACHIEVEMENTS
		if(won) {
			// On a win, boss-map achievements are checked for stages 5, 10, 15, 20, 25, 30, 31 and
			// 32, with the all-objectives variant when both secondary objectives are done.
			switch(MapInfoLoader.id) {
				case 05:
					GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_BOSSMAP_1", SaveKey.ACHIEVEMENT_BOSSMAP_1, 1, 1, Strings.ACHIEVEMENT_BOSSMAP_1));
					if(Objective2 == "1" && Objective3 == "1") {
						GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_BOSSMAP_ALL_1", SaveKey.ACHIEVEMENT_BOSSMAP_ALL_1, 1, 1, Strings.ACHIEVEMENT_BOSSMAP_1));
					}
					break;
				case 10:
					GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_BOSSMAP_2", SaveKey.ACHIEVEMENT_BOSSMAP_2, 1, 1, Strings.ACHIEVEMENT_BOSSMAP_2));
					if(Objective2 == "1" && Objective3 == "1") {
						GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_BOSSMAP_ALL_2", SaveKey.ACHIEVEMENT_BOSSMAP_ALL_2, 1, 1, Strings.ACHIEVEMENT_BOSSMAP_ALL_2));
					}
					break;
				case 15:
					GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_BOSSMAP_3", SaveKey.ACHIEVEMENT_BOSSMAP_3, 1, 1, Strings.ACHIEVEMENT_BOSSMAP_3));
					if(Objective2 == "1" && Objective3 == "1") {
						GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_BOSSMAP_ALL_3", SaveKey.ACHIEVEMENT_BOSSMAP_ALL_3, 1, 1, Strings.ACHIEVEMENT_BOSSMAP_ALL_3));
					}
					break;
				case 20:
					GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_BOSSMAP_4", SaveKey.ACHIEVEMENT_BOSSMAP_4, 1, 1, Strings.ACHIEVEMENT_BOSSMAP_4));
					if(Objective2 == "1" && Objective3 == "1") {
						GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_BOSSMAP_ALL_4", SaveKey.ACHIEVEMENT_BOSSMAP_ALL_4, 1, 1, Strings.ACHIEVEMENT_BOSSMAP_ALL_4));
					}
					break;
				case 25:
					GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_BOSSMAP_5", SaveKey.ACHIEVEMENT_BOSSMAP_5, 1, 1, Strings.ACHIEVEMENT_BOSSMAP_5));
					if(Objective2 == "1" && Objective3 == "1") {
						GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_BOSSMAP_ALL_5", SaveKey.ACHIEVEMENT_BOSSMAP_ALL_5, 1, 1, Strings.ACHIEVEMENT_BOSSMAP_ALL_5));
					}
					break;
				case 30:
					GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_BOSSMAP_6", SaveKey.ACHIEVEMENT_BOSSMAP_6, 1, 1, Strings.ACHIEVEMENT_BOSSMAP_6));
					if(Objective2 == "1" && Objective3 == "1") {
						GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_BOSSMAP_ALL_6", SaveKey.ACHIEVEMENT_BOSSMAP_ALL_6, 1, 1, Strings.ACHIEVEMENT_BOSSMAP_ALL_6));
					}
					break;
				case 31:
					GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_BOSSMAP_7", SaveKey.ACHIEVEMENT_BOSSMAP_7, 1, 1, Strings.ACHIEVEMENT_BOSSMAP_7));
					if(Objective2 == "1" && Objective3 == "1") {
						GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_BOSSMAP_ALL_7", SaveKey.ACHIEVEMENT_BOSSMAP_ALL_7, 1, 1, Strings.ACHIEVEMENT_BOSSMAP_ALL_7));
					}
					break;
				case 32:
					GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_BOSSMAP_8", SaveKey.ACHIEVEMENT_BOSSMAP_8, 1, 1, Strings.ACHIEVEMENT_BOSSMAP_8));
					if(Objective2 == "1" && Objective3 == "1") {
						GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_BOSSMAP_ALL_8", SaveKey.ACHIEVEMENT_BOSSMAP_ALL_8, 1, 1, Strings.ACHIEVEMENT_BOSSMAP_ALL_8, false));
					}
					break;
			}
		}

		// Gold achievements compare the saved _gold total against 5000 and 25000.
		float gold = Profile.instance.RestoreInt("_gold");
		GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_GOLD_1", SaveKey.ACHIEVEMENT_GOLD_1, gold, 5000, Strings.ACHIEVEMENT_GOLD_1));
		GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_GOLD_2", SaveKey.ACHIEVEMENT_GOLD_2, gold, 25000, Strings.ACHIEVEMENT_GOLD_2));

		if(Objective2 == "1") {
			if(MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.DOMINANCE) {
				GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_DOMINANCE", SaveKey.ACHIEVEMENT_DOMINANCE, 1, 1, Strings.ACHIEVEMENT_DOMINANCE));
			}
			if(MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.INVENCIBILITY) {
				GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_INVINCIBILITY", SaveKey.ACHIEVEMENT_INVINCIBILITY, 1, 1, Strings.ACHIEVEMENT_INVINCIBILITY));
			}
		}

		if(Objective3 == "1") {
			if(MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.DOMINANCE) {
				GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_DOMINANCE", SaveKey.ACHIEVEMENT_DOMINANCE, 1, 1, Strings.ACHIEVEMENT_DOMINANCE));
			}
			if(MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.INVENCIBILITY) {
				GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_INVINCIBILITY", SaveKey.ACHIEVEMENT_INVINCIBILITY, 1, 1, Strings.ACHIEVEMENT_INVINCIBILITY));
			}
		}

		// Kill achievements compare stored totals against fixed targets, for example minions at
		// 20, 300, 2000 and 10000.
		int m = Profile.instance.RestoreInt(SaveKey.ACHIEVEMENT_MINIONS_QUANTITY);
		int h = Profile.instance.RestoreInt(SaveKey.ACHIEVEMENT_HEROES_QUANTITY);
		int t = Profile.instance.RestoreInt(SaveKey.ACHIEVEMENT_TOWERS_QUANTITY);
		GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_MINIONS_1", SaveKey.ACHIEVEMENT_MINIONS_1, m, 20, Strings.ACHIEVEMENT_MINIONS_1));
		GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_MINIONS_2", SaveKey.ACHIEVEMENT_MINIONS_2, m, 300, Strings.ACHIEVEMENT_MINIONS_2));
		GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_MINIONS_3", SaveKey.ACHIEVEMENT_MINIONS_3, m, 2000, Strings.ACHIEVEMENT_MINIONS_3));
		GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_MINIONS_4", SaveKey.ACHIEVEMENT_MINIONS_4, m, 10000, Strings.ACHIEVEMENT_MINIONS_4));

		GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_HEROES_1", SaveKey.ACHIEVEMENT_HEROES_1, h, 1, Strings.ACHIEVEMENT_HEROES_1));
		GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_HEROES_2", SaveKey.ACHIEVEMENT_HEROES_2, h, 8, Strings.ACHIEVEMENT_HEROES_2));
		GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_HEROES_3", SaveKey.ACHIEVEMENT_HEROES_3, h, 42, Strings.ACHIEVEMENT_HEROES_3));
		GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_HEROES_4", SaveKey.ACHIEVEMENT_HEROES_4, h, 300, Strings.ACHIEVEMENT_HEROES_4));

		GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_TOWERS_1", SaveKey.ACHIEVEMENT_TOWERS_1, t, 3, Strings.ACHIEVEMENT_TOWERS_1));
		GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_TOWERS_2", SaveKey.ACHIEVEMENT_TOWERS_2, t, 20, Strings.ACHIEVEMENT_TOWERS_2));
		GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_TOWERS_3", SaveKey.ACHIEVEMENT_TOWERS_3, t, 100, Strings.ACHIEVEMENT_TOWERS_3));
		GameCenter.instance.CheckAchievement(new GameCenterAchievementData("ACHIEVEMENT_ID_TOWERS_4", SaveKey.ACHIEVEMENT_TOWERS_4, t, 500, Strings.ACHIEVEMENT_TOWERS_4));
	}

	public void MoreGames () {
	}
}
