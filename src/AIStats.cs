/*
 * Runs the bookkeeping for one red-versus-blue lane match: it counts minion, hero and tower deaths
 * per side, gives experience to the heroes of the side that scored, runs a once-a-second match
 * clock with its warnings and end-of-time outcomes, and raises red-side levels on timers. Start
 * must run first because it resolves the layer ids that every death report and bonus uses to tell
 * the sides apart. OnStartMatch then schedules SetLevels, which fills the tower and nexus
 * references, and starts the clock. Death reports move the object onto the dead layer, and the Get
 * methods expose the results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIStats : MonoBehaviour
{
	public AttributesController[] redHeroes;

	public AttributesController[] blueHeroes;

	public List<AttributesController> redTowers;

	public List<AttributesController> blueTowers;

	public AttributesController redNexus;

	public AttributesController blueNexus;

	public AttributesController[] redMinions;

	/// <summary>
	/// Lane rosters that GetMaxMinonWaypoint scans, picked by lane number and side layer.
	/// </summary>
	public List<AttributesController> redMinionsInLaneA;

	public List<AttributesController> redMinionsInLaneB;

	public AttributesController[] blueMinions;

	public List<AttributesController> blueMinionsInLaneA;

	public List<AttributesController> blueMinionsInLaneB;

	/// <summary>
	/// Applied with no set duration to every hero and minion on both sides once a timed mode has
	/// one minute left.
	/// </summary>
	[SerializeField]
	private IndependentBuffApplier timeBuff;

	/// <summary>
	/// In arena matches, applied to one whole side by SetLevels when the net streak crosses a tier.
	/// </summary>
	[SerializeField]
	private IndependentBuffApplier streakBuff;

	[SerializeField]
	public UITweener[] tweenScales;

	/// <summary>
	/// Each entry needs a SpriteText somewhere below it and a direct child named "unlocked_fx",
	/// because Start looks both up and caches them by the same index.
	/// </summary>
	[SerializeField]
	private GameObject[] badgeEffectBlue;

	private SpriteText[] badgeTextBlue;

	private GameObject[] badgeFXBlue;

	[SerializeField]
	private GameObject[] badgeEffectRed;

	private SpriteText[] badgeTextRed;

	private GameObject[] badgeFXRed;

	[SerializeField]
	private Camera uiCamera;

	private Camera gameCamera;

	/// <summary>
	/// Layer ids resolved by name in Start and compared against GameObject.layer to tell red units,
	/// blue units, structures and dead objects apart.
	/// </summary>
	private int redSideLayer;

	private int blueSideLayer;

	/// <summary>
	/// Dead units are moved to this layer, so a second death report for the same object matches
	/// neither side and counts nothing.
	/// </summary>
	private int mortoLayer;

	private int redStructuresLayer;

	private int blueStructuresLayer;

	private int maxValue;

	public float xpPerMinion;

	public float goldPerMinion;

	public float xpPerTower;

	public float goldPerTower;

	public float xpPerHero;

	public float goldPerHero;

	public float premiumBonusXp;

	public float goldDominance;

	public float goldInvincibility;

	public float goldKillingSpree;

	public float goldSpeedrun;

	/// <summary>
	/// Counts red heroes killed whose name matches the map's target hero, for GetSpecificHero.
	/// </summary>
	private int totalSpecificHeroKilll;

	public int crystalBonus;

	public bool enemyNexusDestroyed;

	public bool playerNexusDestroyed;

	[SerializeField]
	private SpriteText timerLabel;

	[SerializeField]
	private SpriteText redCounterLabel;

	[SerializeField]
	public SpriteText blueCounterLabel;

	[SerializeField]
	private GameObject timedSourceStats;

	[SerializeField]
	private GameObject redVictoryEffect;

	[SerializeField]
	private GameObject blueVictoryEffect;

	[SerializeField]
	private AudioClip timeSound;

	[SerializeField]
	private GameObject[] badgeFx;

	private int[] globalSkillCast;

	private int[] achievementSkillCast;

	private int[] matchSkillCast;

	/// <summary>
	/// Red heroes killed since the last blue hero died; blueKillingSpree keeps the best such run.
	/// </summary>
	private int tmpBlueKillingSpree;

	private int blueKillingSpree;

	/// <summary>
	/// The "global" counters only grow inside this instance, "achievement" values are re-read from
	/// the saved profile, and "match" counters cover this match only.
	/// </summary>
	private int globalDeadRedMinion;

	private int globalDeadRedHero;

	private int globalDeadRedTower;

	private int achievementDeadRedMinion;

	private int achievementDeadRedHero;

	private int achievementDeadRedTower;

	private int matchDeadRedMinion;

	private int matchDeadBlueMinion;

	private int matchDeadRedHero;

	private int matchDeadBlueHero;

	private int matchDeadRedTower;

	private int matchDeadBlueTower;

	private int globalMatchWins;

	private int achievementMatchWins;

	private bool winThisMatch;

	private float timeMatch;

	public float timeToBonus;

	private int random;

	public int matchTimer;

	/// <summary>
	/// Step added to matchTimer on each SubTimer tick: -1 counts down, 1 counts up, 0 freezes the
	/// clock.
	/// </summary>
	private int timeCount = -1;

	/// <summary>
	/// Seconds accumulated toward the next red level-up of each unit type, each against its own
	/// MapInfoLoader interval.
	/// </summary>
	private float redSourceLevelUpTime;

	private float redTowerLevelUpTime;

	private float redMinionLevelUpTime;

	private float redHeroesLevelUpTime;

	public BtnStoreGlowEffect glowEffect;

	/// <summary>
	/// Makes sure the "time running out" message appears only once per match.
	/// </summary>
	private bool bOutOfAttackWarn;

	public bool oneMinuteRemaining;

	private Analytics analytics;

	private AttributesController tempAttr;

	/// <summary>
	/// Next free slot in the blue and red badge pools; each wraps to 0 at the pool length so slots
	/// are reused round-robin.
	/// </summary>
	private byte blueI;

	private byte redI;

	/// <summary>
	/// The three skill-cast arrays hold four slots each, indexed by skill number minus one, so only
	/// skills 1 to 4 are valid.
	/// </summary>
	public AIStats()
	{
		globalSkillCast = new int[4];
		achievementSkillCast = new int[4];
		matchSkillCast = new int[4];
	}

	/// <summary>
	/// Stops once the match is over, so both the match time and the red level-up timers freeze at
	/// the end.
	/// </summary>
	private void Update()
	{
		if (!SceneInitializer.instance.matchOver)
		{
			if (InputController.instance != null && InputController.instance.heroInfo != null)
			{
				// The store glow pulses every 4 s while the player's hero is on the dead layer and
				// every 60 s otherwise; comparing first avoids rewriting the value every frame.
				if (InputController.instance.heroInfo.gameObject.layer == mortoLayer)
				{
					if (glowEffect != null && glowEffect.gapTime != 4f)
					{
						glowEffect.gapTime = 4f;
					}
				}
				else if (glowEffect != null && glowEffect.gapTime != 60f)
				{
					glowEffect.gapTime = 60f;
				}
			}
			float deltaTime = Time.deltaTime;
			timeMatch += deltaTime;
			// Timed-source matches skip the red level-up timers entirely.
			if (MapInfoLoader.primaryObjective != MapInfoLoader.PrimaryObjective.TIMEDSOURCE)
			{
				// An interval of zero or less disables this level-up.
				if (MapInfoLoader.enemyLevelUpTimeSource > 0)
				{
					redSourceLevelUpTime += deltaTime;
					if (redSourceLevelUpTime >= (float)MapInfoLoader.enemyLevelUpTimeSource)
					{
						redNexus.IncreaseLevel();
						// Subtracting the interval instead of zeroing keeps the overshoot: with a
						// 30 s interval and 30.4 s accumulated, 0.4 s carries over and the next
						// level comes 29.6 s later.
						redSourceLevelUpTime -= (float)MapInfoLoader.enemyLevelUpTimeSource;
					}
				}
				if (MapInfoLoader.enemyLevelUpTimeTower > 0)
				{
					redTowerLevelUpTime += deltaTime;
					if (redTowerLevelUpTime >= (float)MapInfoLoader.enemyLevelUpTimeTower)
					{
						int i = 0;
						for (int count = redTowers.Count; i < count; i++)
						{
							redTowers[i].IncreaseLevel();
						}
						redTowerLevelUpTime -= (float)MapInfoLoader.enemyLevelUpTimeTower;
					}
				}
				if (MapInfoLoader.enemyLevelUpTimeMinion > 0)
				{
					redMinionLevelUpTime += deltaTime;
					if (redMinionLevelUpTime >= (float)MapInfoLoader.enemyLevelUpTimeMinion)
					{
						int j = 0;
						for (int count = redMinions.Length; j < count; j++)
						{
							redMinions[j].IncreaseLevel();
						}
						redMinionLevelUpTime -= (float)MapInfoLoader.enemyLevelUpTimeMinion;
					}
				}
				if (MapInfoLoader.enemyLevelUpTimeHeroes > 0)
				{
					redHeroesLevelUpTime += deltaTime;
					if (redHeroesLevelUpTime >= (float)MapInfoLoader.enemyLevelUpTimeHeroes)
					{
						int k = 0;
						// Heroes02 is the red team's hero list here, matching how SetBonus picks
						// it for kills of blue units.
						for (int count2 = SceneInitializer.instance.Heroes02.Count; k < count2; k++)
						{
							SceneInitializer.instance.Heroes02[k].GetComponent<AttributesController>().IncreaseLevel();
						}
						redHeroesLevelUpTime -= (float)MapInfoLoader.enemyLevelUpTimeHeroes;
					}
				}
			}
		}
	}

	public float GetMatchTime()
	{
		return timeMatch;
	}

	public float GetTimeToBonus()
	{
		return timeToBonus;
	}

	/// <summary>
	/// Called once per second by InvokeRepeating from OnStartMatch; each call moves the clock one
	/// step, handles the objective-specific thresholds and redraws the label.
	/// </summary>
	private void SubTimer()
	{
		matchTimer += timeCount;
		bool timedSource = MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TIMEDSOURCE || MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL;
		// When counting down, the label is white above 30 s and yellow from 30 to 11; from 10 down
		// it blends from yellow to red by matchTimer / 10, so 5 s sits about halfway. A clock
		// counting up is always white.
		Color32 color = ((timeCount < 0) ? ((matchTimer > 10) ? ((matchTimer > 30) ? new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue) : new Color32(byte.MaxValue, byte.MaxValue, 0, byte.MaxValue)) : Color32.Lerp(new Color32(byte.MaxValue, 0, 0, byte.MaxValue), new Color32(byte.MaxValue, byte.MaxValue, 0, byte.MaxValue), (float)matchTimer / 10f)) : new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue));
		if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TIME_ATTACK || timedSource)
		{
			// The matchOver check keeps the end-of-time handling from running again if a tick
			// lands after the match has already ended.
			if (matchTimer <= 0 && !SceneInitializer.instance.matchOver)
			{
				if (timedSource)
				{
					// When OnSourceTimeOver returns false, the match gets 30 more seconds. The
					// 30-second warning flag is already set, so only the 10-second countdown
					// repeats.
					if (!SceneInitializer.instance.OnSourceTimeOver())
					{
						SceneInitializer.instance.ShowMessage(Strings.MULTIPLAYER_EXTRA_TIME, Color.yellow, 3f, 1.21f);
						matchTimer = 30;
					}
					else
					{
						// A tie in trophies falls to the red side.
						if (GetBlueTrophies() > GetRedTrophies())
						{
							if (blueVictoryEffect != null)
							{
								blueVictoryEffect.SetActive(value: true);
								blueVictoryEffect.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
							}
						}
						else if ((bool)redVictoryEffect)
						{
							redVictoryEffect.SetActive(value: true);
							redVictoryEffect.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
						}
						// CancelInvoke stops every pending Invoke on this behaviour, including the
						// clock, so the label keeps this tick's value.
						CancelInvoke();
					}
				}
				else
				{
					SceneInitializer.instance.OnTimeOver();
					CancelInvoke();
				}
			}
			else if (matchTimer <= 10 && timedSource)
			{
				SceneInitializer.instance.ShowMessage(matchTimer.ToString(), color, 1f, 1.42f);
				AudioManager.instance.Play(timeSound);
			}
			else if (!bOutOfAttackWarn && matchTimer <= 30)
			{
				bOutOfAttackWarn = true;
				SceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_TIME_RUNNING_OUT, Color.yellow, 3f, 1.21f);
			}
			else if (timedSource && matchTimer <= 60 && !oneMinuteRemaining)
			{
				oneMinuteRemaining = true;
				SceneInitializer.instance.ShowMessage(Strings.MULTIPLAYER_TIME_BUFF, Color.yellow, 5f, 1.1f);
				// Towers are not in this list, so the time buff reaches only heroes and minions.
				List<AttributesController> list = new List<AttributesController>();
				list.AddRange(redHeroes);
				list.AddRange(redMinions);
				list.AddRange(blueHeroes);
				list.AddRange(blueMinions);
				int i = 0;
				for (int count = list.Count; i < count; i++)
				{
					timeBuff.ApplyEffectBuffAgent(list[i].gameObject, -1);
				}
			}
		}
		else if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.SURVIVAL)
		{
			if (matchTimer <= 0 && !SceneInitializer.instance.matchOver)
			{
				CancelInvoke();
				SceneInitializer.instance.OnSurvive();
			}
			else if (!bOutOfAttackWarn && matchTimer <= 30)
			{
				bOutOfAttackWarn = true;
				SceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_TIME_RUNNING_OUT, Color.yellow, 3f, 1.21f);
			}
		}
		// Only the minutes and seconds arguments appear in the format, so 125 s shows as 02:05
		// after the leading character.
		TimeSpan timeSpan = TimeSpan.FromSeconds(matchTimer);
		timerLabel.SetColor(color);
		timerLabel.Text = string.Format("@{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds);
	}

	/// <summary>
	/// Invoked 0.1 s after OnStartMatch. It levels every structure and fills redTowers, blueTowers
	/// and both nexus fields from them, so anything reading those must wait for it. Calling it
	/// twice would add each tower to the lists twice.
	/// </summary>
	public void SetLevels()
	{
		GameObject structures = GameObject.Find("NEXUS E TORRES");
		// Children are told apart only by exact GameObject name; controllers under any other name
		// are left untouched.
		AttributesController[] componentsInChildren = structures.GetComponentsInChildren<AttributesController>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			AttributesController attributesController = componentsInChildren[i];
			switch (attributesController.gameObject.name)
			{
			case "RedTower":
				// Every structure uses the same rule: quick matches use the total heroes level,
				// arena matches use the map's level unless it is negative (then
				// minionsArenaLevel), and other matches use the map's level as is.
				if (MapInfoLoader.isQuickMatch)
				{
					attributesController.SetLevel((int)SceneInitializer.instance.totalHeroesLevel);
				}
				else if (MapInfoLoader.isArenaMatch)
				{
					attributesController.SetLevel((MapInfoLoader.enemyTowerLevel >= 0) ? MapInfoLoader.enemyTowerLevel : SceneInitializer.instance.minionsArenaLevel);
				}
				else
				{
					attributesController.SetLevel(MapInfoLoader.enemyTowerLevel);
				}
				redTowers.Add(attributesController);
				break;
			case "NexusRed":
				if (MapInfoLoader.isQuickMatch)
				{
					attributesController.SetLevel((int)SceneInitializer.instance.totalHeroesLevel);
				}
				else if (MapInfoLoader.isArenaMatch)
				{
					attributesController.SetLevel((MapInfoLoader.enemySourceLevel >= 0) ? MapInfoLoader.enemySourceLevel : SceneInitializer.instance.minionsArenaLevel);
				}
				else
				{
					attributesController.SetLevel(MapInfoLoader.enemySourceLevel);
				}
				// The tutorial overrides the red nexus to 40 hit points at full health, whatever
				// level it just got.
				if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL)
				{
					attributesController.hpMax = 40;
					attributesController.hpCurrent = attributesController.hpMax;
					attributesController.RefreshHpMax();
				}
				redNexus = attributesController;
				break;
			case "BlueTower":
				if (MapInfoLoader.isQuickMatch)
				{
					attributesController.SetLevel((int)SceneInitializer.instance.totalHeroesLevel);
				}
				else if (MapInfoLoader.isArenaMatch)
				{
					attributesController.SetLevel((MapInfoLoader.towerLevel >= 0) ? MapInfoLoader.towerLevel : SceneInitializer.instance.minionsArenaLevel);
				}
				else
				{
					attributesController.SetLevel(MapInfoLoader.towerLevel);
				}
				blueTowers.Add(attributesController);
				break;
			case "NexusBlue":
				if (MapInfoLoader.isQuickMatch)
				{
					attributesController.SetLevel((int)SceneInitializer.instance.totalHeroesLevel);
				}
				else if (MapInfoLoader.isArenaMatch)
				{
					attributesController.SetLevel((MapInfoLoader.sourceLevel >= 0) ? MapInfoLoader.sourceLevel : SceneInitializer.instance.minionsArenaLevel);
				}
				else
				{
					attributesController.SetLevel(MapInfoLoader.sourceLevel);
				}
				blueNexus = attributesController;
				break;
			}
		}
		// Quick matches also set red heroes to the total heroes level, then return before the
		// arena streak handling.
		if (MapInfoLoader.isQuickMatch)
		{
			int j = 0;
			for (int count = SceneInitializer.instance.Heroes02.Count; j < count; j++)
			{
				SceneInitializer.instance.Heroes02[j].GetComponent<AttributesController>().SetLevel((int)SceneInitializer.instance.totalHeroesLevel);
			}
			return;
		}
		if (MapInfoLoader.isArenaMatch)
		{
			// For example, map id 7 reads the key analyticsArena07Progression; a missing key
			// counts as 0 progression.
			string key = "analyticsArena" + MapInfoLoader.id.ToString("D2") + "Progression";
			int arenaProgression = PlayerPrefs.GetInt(key, 0);
			// Net streak is wins minus losses, so 3 wins and 1 loss gives 2.
			int netStreak = Profile.instance.winStreak - Profile.instance.loseStreak;
			if (arenaProgression >= Constants.PRESTREAK)
			{
				// Once arena progression reaches PRESTREAK, a high win streak buffs the whole red
				// side and a deep losing streak buffs the blue side. redTowers is usable here
				// because the loop above just filled it.
				if (netStreak >= Constants.WIN_STREAK_TIER_2)
				{
					List<AttributesController> redSide = new List<AttributesController>();
					redSide.AddRange(redHeroes);
					redSide.AddRange(redMinions);
					redSide.AddRange(redTowers);
					int k = 0;
					for (int count2 = redSide.Count; k < count2; k++)
					{
						streakBuff.ApplyEffectBuffAgent(redSide[k].gameObject, -1);
					}
				}
				else if (netStreak <= -Constants.LOSE_STREAK_TIER_1)
				{
					List<AttributesController> blueSide = new List<AttributesController>();
					blueSide.AddRange(blueHeroes);
					blueSide.AddRange(blueMinions);
					blueSide.AddRange(blueTowers);
					int l = 0;
					for (int count3 = blueSide.Count; l < count3; l++)
					{
						streakBuff.ApplyEffectBuffAgent(blueSide[l].gameObject, -1);
					}
				}
			}
		}
	}

	/// <summary>
	/// SetLevels is deferred by 0.1 s, so tower and nexus references are still unset when this
	/// returns.
	/// </summary>
	public void OnStartMatch()
	{
		Invoke("SetLevels", 0.1f);
		bool timedSource = (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TIMEDSOURCE || MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL);
		timedSourceStats.SetActive(timedSource);
		// The tutorial freezes the clock at 0 and hides it, and SubTimer is never scheduled.
		if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL)
		{
			matchTimer = 0;
			timeCount = 0;
			timerLabel.gameObject.SetActive(value: false);
		}
		else if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TIME_ATTACK || MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.SURVIVAL || timedSource)
		{
			matchTimer = MapInfoLoader.matchTime;
			timeCount = -1;
			// The first tick fires immediately and applies the step at once, so a 180 s match
			// first shows 179.
			InvokeRepeating("SubTimer", 0f, 1f);
		}
		else
		{
			matchTimer = 0;
			timeCount = 1;
			InvokeRepeating("SubTimer", 0f, 1f);
		}
	}

	private void Start()
	{
		// Analytics is optional; every use below checks for null.
		if (GameObject.Find("Analytics") != null)
		{
			analytics = GameObject.Find("Analytics").GetComponent<Analytics>();
		}
		redCounterLabel.Text = "0";
		blueCounterLabel.Text = "0";
		// NameToLayer returns -1 for an unknown layer name, and objects would then never match
		// that side.
		mortoLayer = LayerMask.NameToLayer("Morto");
		redSideLayer = LayerMask.NameToLayer("RedSide");
		blueSideLayer = LayerMask.NameToLayer("BlueSide");
		redStructuresLayer = LayerMask.NameToLayer("RedStructures");
		blueStructuresLayer = LayerMask.NameToLayer("BlueStructures");
		gameCamera = Camera.main;
		badgeTextBlue = new SpriteText[badgeEffectBlue.Length];
		badgeFXBlue = new GameObject[badgeEffectBlue.Length];
		int i = 0;
		for (int count = badgeEffectBlue.Length; i < count; i++)
		{
			badgeTextBlue[i] = badgeEffectBlue[i].GetComponentInChildren<SpriteText>();
			// Transform.Find returns null when the child is missing, and reading .gameObject then
			// throws, so every badge must have this child.
			badgeFXBlue[i] = badgeEffectBlue[i].transform.Find("unlocked_fx").gameObject;
		}
		badgeTextRed = new SpriteText[badgeEffectRed.Length];
		badgeFXRed = new GameObject[badgeEffectRed.Length];
		int j = 0;
		for (int count = badgeEffectRed.Length; j < count; j++)
		{
			badgeTextRed[j] = badgeEffectRed[j].GetComponentInChildren<SpriteText>();
			badgeFXRed[j] = badgeEffectRed[j].transform.Find("unlocked_fx").gameObject;
		}
	}

	/// <summary>
	/// Only a win by the blue side counts. Match time is reported in whole two-minute buckets, so
	/// 250 s reports as 2.
	/// </summary>
	public void SetMatchWin(int layer)
	{
		if (layer == blueSideLayer)
		{
			if (analytics != null)
			{
				analytics.ClearData();
				analytics.AddData(MapInfoLoader.id.ToString(), Mathf.FloorToInt(timeMatch / 120f).ToString());
				analytics.SendData(SaveKey.FLURRY_TIME);
			}
			globalMatchWins++;
			achievementMatchWins++;
			winThisMatch = true;
		}
	}

	/// <summary>
	/// Skill numbers start at 1; anything outside 1 to 4 throws when indexing the arrays.
	/// </summary>
	public void SetSkillCast(int skill)
	{
		globalSkillCast[skill - 1]++;
		achievementSkillCast[skill - 1]++;
		matchSkillCast[skill - 1]++;
	}

	/// <summary>
	/// Gives experience for a death to the opposing team's heroes: a victim on a red layer rewards
	/// Heroes01, a victim on a blue layer rewards Heroes02, and any other layer leaves the list
	/// empty. goldBonus is not read here.
	/// </summary>
	public void SetBonus(GameObject go, float xpBonus, float goldBonus)
	{
		List<GameObject> list = new List<GameObject>();
		if (go.layer == redSideLayer || go.layer == redStructuresLayer)
		{
			list = SceneInitializer.instance.Heroes01;
		}
		else if (go.layer == blueSideLayer || go.layer == blueStructuresLayer)
		{
			list = SceneInitializer.instance.Heroes02;
		}
		// The free version scales every experience award by premiumBonusXp.
		if (Constants.VERSION == Constants.VERSIONS.FREE)
		{
			xpBonus *= premiumBonusXp;
		}
		for (int i = 0; i < list.Count; i++)
		{
			AttributesController hero = list[i].GetComponent<AttributesController>();
			AttributesController victim = go.GetComponent<AttributesController>();
			float xp = xpBonus;
			// Hero level over victim level, rounded to two decimals, scales experience by 1 /
			// sqrt(ratio). A level 8 hero killing a level 2 victim has ratio 4 and gets half; a
			// level 2 hero killing a level 8 victim has ratio 0.25 and gets double.
			float levelRatio = hero.levelCurrent;
			levelRatio /= (float)victim.levelCurrent;
			levelRatio *= 100f;
			levelRatio = Mathf.Round(levelRatio);
			levelRatio /= 100f;
			if (!MapInfoLoader.isQuickMatch)
			{
				xp *= 1f / Mathf.Sqrt(levelRatio);
			}
			else
			{
				// Quick matches never award experience, although the level-up check below still
				// runs.
				xp = 0f;
			}
			if (xp > 0f)
			{
				if (hero.isPlayer)
				{
					// The player's heroes get a further multiplier of level / 5 + 1, which grows
					// with level.
					float levelMultiplier = hero.levelCurrent / 5 + 1f;
					hero.SetCurrentXP(levelMultiplier * xp);
					hero.RefreshXPLabel();
				}
				else
				{
					hero.SetCurrentXP(xp);
				}
			}
			// Taking one threshold's worth off before IncreaseLevel carries any overflow into the
			// next level; at most one level is gained per call.
			if (hero.xpCurrent >= hero.xpNextLevel)
			{
				hero.SetCurrentXP(0f - hero.xpNextLevel);
				if (hero.myLayer == blueSideLayer && analytics != null)
				{
					analytics.ClearData();
					// Adds one to the reported level because IncreaseLevel has not run yet.
					analytics.AddData(hero.sName, (hero.levelCurrent + 1).ToString());
					analytics.SendData(SaveKey.FLURRY_LEVEL_UP);
				}
				hero.IncreaseLevel();
				// Heroes not on the blue layer spend their skill points themselves: skill 3
				// whenever it can level, otherwise a randomly drawn skill. If that skill can't
				// level, the point is not spent on this pass.
				if (hero.myLayer != blueSideLayer && hero.skillPoints > 0)
				{
					for (int j = 0; j < hero.skillPoints; j++)
					{
						SkillController skillController = hero.GetComponent<SkillController>();
						if (skillController.CheckLevelUp(3))
						{
							skillController.LevelUpSkill(3);
							continue;
						}
						random = GameRandom.Range(0, 3);
						if (skillController.CheckLevelUp(random))
						{
							skillController.LevelUpSkill(random);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A red minion death counts as the player's kill; both sides' kills award experience to the
	/// other side.
	/// </summary>
	public void SetDeadMinion(GameObject go)
	{
		if (go.layer == redSideLayer)
		{
			globalDeadRedMinion++;
			matchDeadRedMinion++;
			SetBonus(go, xpPerMinion, goldPerMinion);
			if (MapInfoLoader.primaryObjective != MapInfoLoader.PrimaryObjective.TUTORIAL)
			{
				// Outside the tutorial, the saved total is read back after saving and checked
				// against the 20, 300, 2000 and 10000 achievement thresholds.
				Profile.instance.Save(SaveKey.ACHIEVEMENT_MINIONS_QUANTITY, 1, false);
				achievementDeadRedMinion = Profile.instance.RestoreInt(SaveKey.ACHIEVEMENT_MINIONS_QUANTITY);
				GameCenter.instance.CheckAchievement(new GameCenterAchievementData("YOUR_ACHIEVEMENT_ID_MINIONS_1", SaveKey.ACHIEVEMENT_MINIONS_1, achievementDeadRedMinion, 20f, Strings.ACHIEVEMENT_MINIONS_1));
				GameCenter.instance.CheckAchievement(new GameCenterAchievementData("YOUR_ACHIEVEMENT_ID_MINIONS_2", SaveKey.ACHIEVEMENT_MINIONS_2, achievementDeadRedMinion, 300f, Strings.ACHIEVEMENT_MINIONS_2));
				GameCenter.instance.CheckAchievement(new GameCenterAchievementData("YOUR_ACHIEVEMENT_ID_MINIONS_3", SaveKey.ACHIEVEMENT_MINIONS_3, achievementDeadRedMinion, 2000f, Strings.ACHIEVEMENT_MINIONS_3));
				GameCenter.instance.CheckAchievement(new GameCenterAchievementData("YOUR_ACHIEVEMENT_ID_MINIONS_4", SaveKey.ACHIEVEMENT_MINIONS_4, achievementDeadRedMinion, 10000f, Strings.ACHIEVEMENT_MINIONS_4));
			}
		}
		else if (go.layer == blueSideLayer)
		{
			matchDeadBlueMinion++;
			SetBonus(go, xpPerMinion, goldPerMinion);
		}
		// Moving to the dead layer last keeps SetBonus's side test working, and it stops repeat
		// reports for this object from counting again.
		if (go.layer != mortoLayer)
		{
			go.layer = mortoLayer;
		}
	}

	public void SetDeadHero(GameObject go)
	{
		tempAttr = go.GetComponent<AttributesController>();
		if (go.layer == redSideLayer)
		{
			globalDeadRedHero++;
			matchDeadRedHero++;
			// Each red hero death extends the current blue run; a blue hero death ends it below.
			tmpBlueKillingSpree++;
			SetBonus(go, xpPerHero, goldPerHero);
			// Badges fly only when the timed-source stats panel is active, which OnStartMatch sets
			// for timed-source and tutorial modes.
			if (timedSourceStats.activeSelf)
			{
				BadgeEarnEffect(go, 1, blue: true);
			}
			if (MapInfoLoader.primaryObjective != MapInfoLoader.PrimaryObjective.TUTORIAL)
			{
				Profile.instance.Save(SaveKey.ACHIEVEMENT_HEROES_QUANTITY, 1, false);
				achievementDeadRedHero = Profile.instance.RestoreInt(SaveKey.ACHIEVEMENT_HEROES_QUANTITY);
				GameCenter.instance.CheckAchievement(new GameCenterAchievementData("YOUR_ACHIEVEMENT_ID_HEROES_1", SaveKey.ACHIEVEMENT_HEROES_1, achievementDeadRedHero, 1f, Strings.ACHIEVEMENT_HEROES_1));
				GameCenter.instance.CheckAchievement(new GameCenterAchievementData("YOUR_ACHIEVEMENT_ID_HEROES_2", SaveKey.ACHIEVEMENT_HEROES_2, achievementDeadRedHero, 8f, Strings.ACHIEVEMENT_HEROES_2));
				GameCenter.instance.CheckAchievement(new GameCenterAchievementData("YOUR_ACHIEVEMENT_ID_HEROES_3", SaveKey.ACHIEVEMENT_HEROES_3, achievementDeadRedHero, 42f, Strings.ACHIEVEMENT_HEROES_3));
				GameCenter.instance.CheckAchievement(new GameCenterAchievementData("YOUR_ACHIEVEMENT_ID_HEROES_4", SaveKey.ACHIEVEMENT_HEROES_4, achievementDeadRedHero, 300f, Strings.ACHIEVEMENT_HEROES_4));
			}
			// Matched by name against the map's target hero for the kill-count objective.
			if (tempAttr.sName == MapInfoLoader.enemyHeroNameObjective)
			{
				totalSpecificHeroKilll++;
			}
		}
		else if (go.layer == blueSideLayer)
		{
			matchDeadBlueHero++;
			SetBonus(go, xpPerHero, goldPerHero);
			if (timedSourceStats.activeSelf)
			{
				BadgeEarnEffect(go, 1, blue: false);
			}
			// The run so far is kept if it beats the best before being reset to zero.
			if (tmpBlueKillingSpree > blueKillingSpree)
			{
				blueKillingSpree = tmpBlueKillingSpree;
			}
			tmpBlueKillingSpree = 0;
		}
		if (go.layer != mortoLayer)
		{
			go.layer = mortoLayer;
		}
	}

	public void SetDeadTower(GameObject go)
	{
		if (go.layer == redStructuresLayer)
		{
			globalDeadRedTower++;
			// This in-memory increment is overwritten by the saved total outside the tutorial, and
			// stands only in the tutorial.
			achievementDeadRedTower++;
			matchDeadRedTower++;
			SetBonus(go, xpPerTower, goldPerTower);
			if (timedSourceStats.activeSelf)
			{
				BadgeEarnEffect(go, 2, blue: true);
			}
			if (MapInfoLoader.primaryObjective != MapInfoLoader.PrimaryObjective.TUTORIAL)
			{
				Profile.instance.Save(SaveKey.ACHIEVEMENT_TOWERS_QUANTITY, 1, false);
				achievementDeadRedTower = Profile.instance.RestoreInt(SaveKey.ACHIEVEMENT_TOWERS_QUANTITY);
				GameCenter.instance.CheckAchievement(new GameCenterAchievementData("YOUR_ACHIEVEMENT_ID_TOWERS_1", SaveKey.ACHIEVEMENT_TOWERS_1, achievementDeadRedTower, 3f, Strings.ACHIEVEMENT_TOWERS_1));
				GameCenter.instance.CheckAchievement(new GameCenterAchievementData("YOUR_ACHIEVEMENT_ID_TOWERS_2", SaveKey.ACHIEVEMENT_TOWERS_2, achievementDeadRedTower, 20f, Strings.ACHIEVEMENT_TOWERS_2));
				GameCenter.instance.CheckAchievement(new GameCenterAchievementData("YOUR_ACHIEVEMENT_ID_TOWERS_3", SaveKey.ACHIEVEMENT_TOWERS_3, achievementDeadRedTower, 100f, Strings.ACHIEVEMENT_TOWERS_3));
				GameCenter.instance.CheckAchievement(new GameCenterAchievementData("YOUR_ACHIEVEMENT_ID_TOWERS_4", SaveKey.ACHIEVEMENT_TOWERS_4, achievementDeadRedTower, 500f, Strings.ACHIEVEMENT_TOWERS_4));
			}
			// Granted when the first red tower of this match falls within the first 60 s of match
			// time.
			if (matchDeadRedTower == 1 && timeMatch < 60f)
			{
				GameCenter.instance.CheckAchievement(new GameCenterAchievementData("YOUR_ACHIEVEMENT_ID_BLITZKRIEG", SaveKey.ACHIEVEMENT_BLITZKRIEG, 1f, 1f, Strings.ACHIEVEMENT_BLITZKRIEG, acumulate: false));
			}
		}
		else if (go.layer == blueStructuresLayer)
		{
			matchDeadBlueTower++;
			SetBonus(go, xpPerTower, goldPerTower);
			if (timedSourceStats.activeSelf)
			{
				BadgeEarnEffect(go, 2, blue: false);
			}
		}
		if (go.layer != mortoLayer)
		{
			go.layer = mortoLayer;
		}
	}

	/// <summary>
	/// Folds the current unbroken run into the best and returns it, as a count of red heroes
	/// killed. The current run is reset only when it was the larger.
	/// </summary>
	public int GetKillingSpreeBonus()
	{
		if (tmpBlueKillingSpree > blueKillingSpree)
		{
			blueKillingSpree = tmpBlueKillingSpree;
			tmpBlueKillingSpree = 0;
		}
		return blueKillingSpree;
	}

	public void BadgeEarnEffect(GameObject target, int quantity, bool blue)
	{
		StartCoroutine(BadgeEarnEffectRoutine(target, quantity, blue));
	}

	/// <summary>
	/// Animates one kill badge from the kill site into the counter, then updates the counter after
	/// 3 s. Slots are taken round-robin, so more than a pool's worth of badges within 3 s reuse a
	/// slot still in flight.
	/// </summary>
	private IEnumerator BadgeEarnEffectRoutine(GameObject target, int quantity, bool blue)
	{
		if (target == null)
		{
			yield break;
		}
		// Takes the current slot, then advances the counter, wrapping at pool length: with 3
		// badges, the slots go 0, 1, 2, 0.
		int index;
		if (blue)
		{
			byte b = blueI;
			blueI = (byte)(b + 1);
			index = b;
		}
		else
		{
			byte b = redI;
			redI = (byte)(b + 1);
			index = b;
		}
		if (blue)
		{
			if (blueI >= badgeEffectBlue.Length)
			{
				blueI = 0;
			}
		}
		else if (redI >= badgeEffectRed.Length)
		{
			redI = 0;
		}
		if (gameCamera == null)
		{
			gameCamera = Camera.main;
		}
		Vector2 viewportPoint = gameCamera.WorldToViewportPoint(target.transform.position);
		// A target outside the game camera's viewport is swapped for the first blue hero's
		// position as the badge's starting point.
		bool onScreen = viewportPoint.x <= 1f && viewportPoint.x >= 0f && viewportPoint.y >= 0f && viewportPoint.y <= 1f;
		// MoveFrom places the badge at the kill site, converted from game screen to UI space, and
		// tweens it back to its resting position over 3.15 s.
		iTween.MoveFrom(blue ? badgeEffectBlue[index] : badgeEffectRed[index], iTween.Hash("position", uiCamera.ScreenToWorldPoint(gameCamera.WorldToScreenPoint((!onScreen) ? blueHeroes[0].transform.position : target.transform.position)), "time", 3.15f, "easyType", iTween.EaseType.linear));
		if (blue)
		{
			badgeTextBlue[index].Text = quantity + "x";
			// Switching the effect off and on again restarts it even if it is still playing from
			// the last badge.
			badgeFXBlue[index].SetActive(value: false);
			badgeFXBlue[index].SetActive(value: true);
		}
		else
		{
			badgeTextRed[index].Text = quantity + "x";
			badgeFXRed[index].SetActive(value: false);
			badgeFXRed[index].SetActive(value: true);
		}
		yield return new WaitForSeconds(3f);
		// Index 0 of tweenScales and badgeFx belongs to blue and index 1 to red.
		tweenScales[(!blue) ? 1 : 0].ResetToBeginning();
		tweenScales[(!blue) ? 1 : 0].PlayForward();
		badgeFx[(!blue) ? 1 : 0].SetActive(value: false);
		badgeFx[(!blue) ? 1 : 0].SetActive(value: true);
		if (blue)
		{
			badgeTextBlue[index].Text = string.Empty;
			blueCounterLabel.Text = GetBlueTrophies().ToString();
		}
		else
		{
			badgeTextRed[index].Text = string.Empty;
			redCounterLabel.Text = GetRedTrophies().ToString();
		}
	}

	/// <summary>
	/// Red's trophies come from blue heroes and towers it destroyed; blue's below add the source
	/// bonus once the enemy nexus is destroyed.
	/// </summary>
	public int GetRedTrophies()
	{
		return GetMatchDeadBlueHero() * Constants.badgePerHero + GetMatchDeadBlueTower() * Constants.badgePerTower;
	}

	public int GetBlueTrophies()
	{
		return GetMatchDeadRedHero() * Constants.badgePerHero + GetMatchDeadRedTower() * Constants.badgePerTower + (enemyNexusDestroyed ? Constants.badgePerSource : 0);
	}

	public int GetGlobalDeadRedMinion()
	{
		return globalDeadRedMinion;
	}

	public int GetAchievementDeadRedMinion()
	{
		return achievementDeadRedMinion;
	}

	public int GetMatchDeadRedMinion()
	{
		return matchDeadRedMinion;
	}

	public int GetMatchDeadBlueMinion()
	{
		return matchDeadBlueMinion;
	}

	public int GetGlobalDeadRedHero()
	{
		return globalDeadRedHero;
	}

	public int GetAchievementDeadRedHero()
	{
		return achievementDeadRedHero;
	}

	public int GetMatchDeadBlueHero()
	{
		return matchDeadBlueHero;
	}

	public int GetMatchDeadRedHero()
	{
		return matchDeadRedHero;
	}

	public int GetGlobalDeadRedTower()
	{
		return globalDeadRedTower;
	}

	public int GetAchievementDeadRedTower()
	{
		return achievementDeadRedTower;
	}

	public int GetMatchDeadRedTower()
	{
		return matchDeadRedTower;
	}

	public int GetMatchDeadBlueTower()
	{
		return matchDeadBlueTower;
	}

	public int GetGlobalRedSkillCast(int skill)
	{
		return globalSkillCast[skill - 1];
	}

	public int GetAchievementRedSkillCast(int skill)
	{
		return achievementSkillCast[skill - 1];
	}

	public int GetMatchRedSkillCast(int skill)
	{
		return matchSkillCast[skill - 1];
	}

	public int GetGlobalMatchWins()
	{
		return globalMatchWins;
	}

	public int GetAchievementMatchWins()
	{
		return achievementMatchWins;
	}

	public bool GetMatchWin()
	{
		return winThisMatch;
	}

	public bool GetIntactNexus()
	{
		// True only while the blue nexus is at full health.
		if (blueNexus.hpCurrent == blueNexus.hpMax)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True if at least one blue tower is at full health; with no towers it returns false.
	/// </summary>
	public bool GetIntactTower()
	{
		int i = 0;
		for (int count = blueTowers.Count; i < count; i++)
		{
			AttributesController attributesController = blueTowers[i];
			if (attributesController.hpCurrent == attributesController.hpMax)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when no blue tower has lost health, including when there are none.
	/// </summary>
	public bool GetAllTowersIntact()
	{
		int i = 0;
		for (int count = blueTowers.Count; i < count; i++)
		{
			AttributesController attributesController = blueTowers[i];
			if (attributesController.hpCurrent < attributesController.hpMax)
			{
				return false;
			}
		}
		return true;
	}

	public bool GetSpecificHero()
	{
		if (totalSpecificHeroKilll >= MapInfoLoader.killsHeroQuantityObjective)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Integer ratio of red heroes killed to blue heroes lost, with zero losses treated as one; 5
	/// kills and 2 losses give 2.
	/// </summary>
	public bool GetDominance()
	{
		int denominator = GetMatchDeadBlueHero();
		if (GetMatchDeadBlueHero() == 0)
		{
			denominator = 1;
		}
		return GetMatchDeadRedHero() / denominator >= MapInfoLoader.dominanceObjective;
	}

	private bool GetInvincibility(int index)
	{
		if (SceneInitializer.instance.Heroes01[index].GetComponent<AttributesController>().totalDead == 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds goldInvincibility once for each hero in Heroes01 that has never died; with two such
	/// heroes out of three, the bonus is double.
	/// </summary>
	public float GetBonusInvincibility()
	{
		float bonus = 0f;
		for (int i = 0; i < SceneInitializer.instance.Heroes01.Count; i++)
		{
			if (GetInvincibility(i))
			{
				bonus += goldInvincibility;
			}
		}
		return bonus;
	}

	/// <summary>
	/// Lane 1 selects the lane A lists and any other value lane B; a side equal to the red layer
	/// selects red, anything else blue. Returns the furthest waypoint reached by a minion whose FSM
	/// marks it valid, or 0 when there is none.
	/// </summary>
	public int GetMaxMinonWaypoint(int lane, int side)
	{
		maxValue = 0;
		List<AttributesController> list = ((lane == 1) ? ((side == redSideLayer) ? redMinionsInLaneA : blueMinionsInLaneA) : ((side != redSideLayer) ? blueMinionsInLaneB : redMinionsInLaneB));
		int i = 0;
		for (int count = list.Count; i < count; i++)
		{
			AttributesController attributesController = list[i];
			if (attributesController.laneWayPoint > maxValue && attributesController.GetComponent<PlayMakerFSM>().Fsm.GetFsmBool("isValid").Value)
			{
				maxValue = attributesController.laneWayPoint;
			}
		}
		return maxValue;
	}
}
