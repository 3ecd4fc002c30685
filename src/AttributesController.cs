/*
 * Holds the combat stats of a hero, minion, tower or nexus and connects them to the unit's
 * PlayMaker FSMs, HUD, minimap marker and steering agent. Awake gathers child components, layers
 * and pivots. AwakeCharacter then finishes setup once, guarded by bAwakened: it finds the FSMs,
 * levels the unit, fills its HP and pushes every stat into the scene. Damage, healing and
 * health-over-time ticks all land through SetCurrentHealth. Buffs live in a list whose totals are
 * rebuilt into the *Buff fields, and the Refresh* methods copy base-plus-buff values into the FSM
 * damage variable, collider radii, health bar and steering speed. FixedUpdate advances buffs,
 * health-over-time effects, skill cooldowns, the respawn countdown and the return to the altar.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;

public class AttributesController : MonoBehaviour
{
	#region PUBLIC FIELDS

	public PlayMakerFSM behavior;
	public PlayMakerFSM behaviorPlayer;
	public PlayMakerFSM behaviorAI;
	
	/// <summary>
	/// Projectile pool for ranged units. While it holds exactly one entry, that entry is still the
	/// template, and BuildAmmunitionPool grows it to totalAmmunition inactive copies.
	/// </summary>
	public List<Ammunition> lstAmmunition = new List<Ammunition>();
	public int totalAmmunition = 10;
	/// <summary>
	/// Round-robin position in lstAmmunition. It moves forward only after a shot succeeds and wraps
	/// to 0 past the last entry.
	/// </summary>
	int shootIndex;
	
	Transform feedbackTransform;
	/// <summary>
	/// Local offset of (0, -5000, 0) under feedbackTransform, where selection rings that are not in
	/// use are parked. It is set at the end of AwakeCharacter.
	/// </summary>
	Vector3 disableFeedbackPosition;
	public CharacterType characterType;
	
	/// <summary>
	/// The FSM's "damage" int. RefreshDamage writes the floored damage plus damageBuff into it.
	/// </summary>
	public HutongGames.PlayMaker.FsmInt FSMDamage;

	public int hpMax;
	public int hpMaxIncreasePerLevel;

	/// <summary>
	/// Total that RefreshBuffValues rebuilds from HealthBuff entries. Maximum HP is always read as
	/// hpMax + hpMaxBuff.
	/// </summary>
	public int hpMaxBuff;
	
	public int hpCurrent;
	public float xpCurrent;
	public float xpTotalAmount;
	/// <summary>
	/// Exponent used by RefreshXPNextLevel. LoadHeroStats overwrites it with the value from
	/// heroStats.
	/// </summary>
	float XpPowerPerLevel = 1.4f;
	public float xpPowerPerLevel
	{
		get
		{
			return XpPowerPerLevel;
		}
		set
		{
			XpPowerPerLevel = value;
		}
	}
	public float xpNextLevel;
	
	public float abilityRegeneration;
	public float abilityRegenerationIncreasePerLevel;

	public float abilityRegenerationBuff;

	public float damage;
	public float damageIncreasePerLevel;

	public int damageBuff;

	public bool isRanged;

	public float movement;
	public float movementIncreasePerLevel;
	
	public float movementBuff;
	
	public float armor;
	public float armorIncreasePerLevel;

	/// <summary>
	/// Integer armor from buffs. SetCurrentHealth adds it to the floored armor when reducing
	/// incoming damage.
	/// </summary>
	public int armorBuff;
	
	public float attackIncreasePerLevel;

	public float attackRangeBuff;
	
	public int levelCurrent;
	/// <summary>
	/// A value of 1 selects laneA for the return to the altar; any other value selects laneB.
	/// </summary>
	public int LaneNumber;
	
	public bool isPlayer;
	
	public GameObject target;
	
	#region SKILL COOLDOWN
	/// <summary>
	/// cooldownSkills fills from 0 toward the matching cooldownToCast entry in FixedUpdate. Awake
	/// makes sure both arrays hold at least 4 entries, so skill indices 0 to 3 are always valid.
	/// </summary>
	public float[] cooldownSkills;
	public float[] cooldownToCast;
	public bool[] resetSkill = new bool[4];
	#endregion
	
	#region LAYERS
	int blueLayer;
	int redLayer;
	int blueStructureLayer;
	int redStructureLayer;
	/// <summary>
	/// Index of the "Morto" layer. FixedUpdate, ReturnToAltar and SetCurrentHealth handle units on
	/// this layer apart from the others.
	/// </summary>
	int mortoLayer;
	
	/// <summary>
	/// myLayer is the GameObject's layer index and is mirrored into the FSM's "myLayer" int.
	/// myStringLayer is the name last given to SetLayers, and RespawnHero applies it again.
	/// </summary>
	public int myLayer;
	public string myStringLayer;
	#endregion
	
	#region COMPONENTS
	public HealthManager healthManager;
	private SteeringAgentComponent steeringAgent;
	#endregion
	
	#region MECANIMS
	HutongGames.PlayMaker.FsmBool isValid;
	#endregion
	
	#region ATTACK AND VIEW COMPONENTS
	SphereCollider myAttackRange;
	SphereCollider myViewRange;
	
	public float attackRange;
	public float viewRange;
	public float chaseRange;
	#endregion
	
	#region SPAWN SETTINGS
	public bool readyToSpawn;
	#endregion
	
	#region MINION SETTINGS
	public int minionSide;
	#endregion
	
	#region HERO SETTINGS
	public string sName;
	
	public bool playable;
	
	public int crystals;
	public float gold;
	public int crystalLevelUp;
	#endregion
	
	#region LANE AND WAYPOINT SETTINGS 
	/// <summary>
	/// 1-based index into the lane's waypoint arrays for this unit's side. A value of 0 sends the
	/// return to the altar to spawnPoint.
	/// </summary>
	public int laneWayPoint;
	#endregion
	
	#region LEVEL UP SYSTEM
	public bool bLeveledUp;
	#endregion
	
	#region AWAKE SYSTEM
	public bool bAwakened;
	#endregion
	
	#region KILL SYSTEM
	/// <summary>
	/// AwakeCharacter resets totalDead, but deathCount is not reset there. Both grow by one on
	/// every death in SetCurrentHealth.
	/// </summary>
	public int totalDead;
	public int deathCount;
	#endregion
	
	#region LANE SETTINGS
	LaneWaypointController laneA;
	LaneWaypointController laneB;
	#endregion
	
	const string TAG_MINION = "Minion";
	const string TAG_HERO = "Hero";
	
	Transform myTransform;
	[HideInInspector]
	public int heroSlot;
	
	public bool returningToAltar;
	#region PIVOTS
	public Transform PivotTop;
	public Transform PivotHead;
	public Transform PivotRip;
	public Transform PivotFeet;
	public Transform PivotCamera;
	public Transform PivotOffset;
	#endregion
	
	public Transform cameraTarget;
	public Transform fxDeath;
	
	public Material minimapAlertMaterial;
	Material minimapOriginalMaterial;
	
	Transform stunEffect;
	
	#region UI
	SpriteText nameSprite;
	SpriteText hpText;
	SpriteText xpText;
	EZGUIProgressBar hpBar;
	EZGUIProgressBar xpBar;
	
	/// <summary>
	/// Respawn countdown in seconds, which FixedUpdate lowers while the FSM's isDead is true. Each
	/// respawn adds 5 to nextRespawnHero and restarts the countdown from it: the first death waits
	/// 10 s, the next 15 s, then 20 s.
	/// </summary>
	public float respawnHero = 10;
	float nextRespawnHero = 10;
	
	SimpleSprite[] heroIconsMaterial = new SimpleSprite[3];
	SpriteText[] levelSprite = new SpriteText[3];
	#endregion
	
	#region CHARACTER MODEL
	[HideInInspector]
	public GameObject characterModel;
	#endregion
	
	#region SKILL SYSTEM
	public int skillPoints;
	#endregion
	
	#region SKILL CONTROLLER
	public SkillController skillController;
	#endregion
	
	#region CHARACTER MATERIALS
	public List<Renderer> heroRenderer = new List<Renderer>();
	#endregion
	
	public int nextUltimateSkill = 5;
	
	#region INVINCIBLE FLAGS
	public bool cannotAttack;
	public bool isInvincible;
	public bool isInvisible;
	public bool disableSkills;
	public bool mantainOpponent;
	#endregion
	
	#region TOWER UNDER ATTACK ALERT
	/// <summary>
	/// Seconds that must pass before another "under attack" message can be shown for a blue tower
	/// or source.
	/// </summary>
	float feedbackTowerSourceAttackedInterval = 15;
	#endregion
	
	#region MINIMAP FEEDBACK
	int minimapFeedbackTimes = 12;
	#endregion
	
	#region BUFF SYSTEM
	/// <summary>
	/// Each list has a spare twin. RefreshBuffList and RefreshHealthOverTimeList copy the entries
	/// that have not expired into the spare list and then swap the two references, so the lists are
	/// never reallocated.
	/// </summary>
	public List<BuffAttributes> listBuffAttributes = new List<BuffAttributes>();
	private List<BuffAttributes> tmpListBuffAttributes = new List<BuffAttributes>();
	
	private List<EffectHealthOverTime> listHealthOverTime = new List<EffectHealthOverTime>();
	private List<EffectHealthOverTime> tmpListHealthOverTime = new List<EffectHealthOverTime>();
	
	private bool refreshBuffs;
	private bool refreshBuffList;
	private bool refreshHealthOverTimeList;
	
	public GameObject myLastOpponent;
	#endregion
	
	#region ATTACK LIST SYSTEM
	List<SkinAttributes> skinsList = new List<SkinAttributes>();
	public List<SkinAttributes> skins
	{
		get 
		{
			return skinsList;
		}
	}
	#endregion
	
	/// <summary>
	/// Movement above this value counts only half. RefreshMovement shows the arithmetic.
	/// </summary>
	float movementCap = 175;

	public Transform ancora1;
	
	#region BOSS SYSTEM
	public bool isBoss;
	#endregion
		
	#endregion
	
	#region ASSISTS SYSTEM
	/// <summary>
	/// Opponent set by SetOpponentFeedback or a melee or ranged attack. FixedUpdate watches its HP
	/// so it can report the opponent's death once.
	/// </summary>
	GameObject targetOpponent;
	#endregion
	
	#region SOUND EFFECTS
	public AudioSource soundEffect;
	public AudioClip respawAudio;
	#endregion
	
	public HeroStats heroStats;
	
	#region FEEDBACKS
	Transform enemyFeedback;
	Transform sourceFeedback;
	Transform towerFeedback;
	
	/// <summary>
	/// Rings found under "SelectionRed..." names are stored as the blue* set, because a blue unit
	/// marks enemies with red rings, and the reverse holds for red units. SetFeedbackSide picks one
	/// set.
	/// </summary>
	Transform blueEnemyFeedback;
	Transform blueSourceFeedback;
	Transform blueTowerFeedback;
	Transform redEnemyFeedback;
	Transform redSourceFeedback;
	Transform redTowerFeedback;
	#endregion
		
	#region SPAWN POINT
	public Transform spawnPoint;
	#endregion
	
	#region ATTACK SOUND
	public AudioSource attackSound1;
	public AudioSource attackSound2;
	#endregion
	
	#region MATERIAL SHADOW
	[HideInInspector]
	public Renderer shadow;
	#endregion
		
	#region MINIMAP FEEDBACK
	/// <summary>
	/// Countdown in seconds until the next "under attack" message is allowed. It is set to
	/// feedbackTowerSourceAttackedInterval and lowered in FixedUpdate.
	/// </summary>
	float lastTowerSourceAttackedTime;
	#endregion
	
	public bool isDead;
	
	#region SKINS
	public int skinIndex;
	#endregion
	
	[HideInInspector]
	public bool demonRain;
	
	#region EVENTS
	/// <summary>
	/// onAttack and onReceiveDamage carry positive amounts: the damage dealt, and the damage taken
	/// after armor.
	/// </summary>
	public event Action<int> onAttack;
	public event Action<int> onReceiveDamage;
	public event Action onOpponentDeath;
	public event Action onRefreshDamage;
	public event Action onRespawn;
	public event Action onLevelUp;
	#endregion
	
	#region ENUM
	public enum CharacterType
	{
		Hero,
		Minion,
		Tower,
		Source
	}
	#endregion
	
	float movementTotal;

	bool hasShot;
	
	int minimapFeedbackRepeated;
	
	#region BUFF_STRUCT
	public enum BuffType
	{
		None,
		HealthBuff,
		ArmorBuff,
		DamageBuff,
		MovementBuff,
		AbilityRegenerationBuff,
		AttackRangeBuff
	}
	
	public enum BuffCalculationType
	{
		Absolute,
		Percentage
	}
	
	/// <summary>
	/// One active buff. Its timers add up fixedDeltaTime. Its value is multiplied by
	/// applicationTimesCounter, so a buff whose counter is still 0 adds nothing yet.
	/// </summary>
	public class BuffAttributes
	{
		public int ID;
		
		public GameObject buffer;
		
		public EffectManagement buffManagement;
		public BuffType buffType;
		public BuffCalculationType calculationType;
		public bool isStackable;
		
		public float buffValue;
		
		public float buffDuration;
		public float buffDurationTimer;
		
		public int applicationTimes;
		public int applicationTimesCounter;
		
		public float applicationInterval;
		public float applicationIntervalTimer;
		
		public bool outrangedAura;
		public bool expired;
	}
	
	/// <summary>
	/// One health change repeated over time. Each application changes HP by effectValue +
	/// effectIncrease × the number of applications so far, and a negative value deals damage.
	/// </summary>
	public class EffectHealthOverTime
	{
		public int ID;
		
		public GameObject caster;
		public bool isStackable;
		
		public float effectValue;
		public float effectIncrease;
		
		public EffectManagement effectManagement;
		
		public float effectDuration;
		public float effectDurationTimer;
		
		public int applicationTimes;
		public int applicationTimesCounter;
		
		public float applicationInterval;
		public float applicationIntervalTimer;
		
		public bool ignoreArmor;
		public bool ignoreInvincibility;
		
		public bool outrangedAura;
		public bool expired;
	}
	
	/// <summary>
	/// Duration entries expire after their set time. Aura entries last while in range and start
	/// their countdown only after OutOfEffectRange. Permanent entries have no expiry branch in
	/// BuffBehaviour or HealthOverTimeBehaviour.
	/// </summary>
	public enum EffectManagement
	{
		Aura,
		Duration,
		Permanent
	}
	#endregion
	
	/// <summary>
	/// Looked up with GetComponent on every access; the result is not cached.
	/// </summary>
	public Rigidbody rigidbody
	{
		get
		{
			return GetComponent<Rigidbody>();
		}
	}
	
	/// <summary>
	/// Null renderers in the list are skipped. The shadow is switched along with the hero's
	/// renderers.
	/// </summary>
	public void ActiveHeroRenderer(bool active)
	{
		foreach (Renderer heroRender in heroRenderer)
		{
			if (heroRender != null)
				heroRender.enabled = active;
		}
		if (shadow != null)
		{
			shadow.enabled = active;
		}
	}
	/// <summary>
	/// The minimap marker is switched on again only for a unit that has already finished
	/// AwakeCharacter.
	/// </summary>
	public void SetReadyToSpawn()
	{
		readyToSpawn = true;
		if(bAwakened && healthManager != null && healthManager.mapX != null)
			healthManager.mapX.GetComponent<Renderer>().enabled = true;
	}
	/// <summary>
	/// heroSlot is 1-based, so slot 1 writes to levelSprite[0].
	/// </summary>
	void RefreshLevelLabel()
	{
		if(heroSlot > 0 && heroSlot <= levelSprite.Length && levelSprite[heroSlot - 1] != null)
			levelSprite[heroSlot - 1].Text = Strings.HUD_LV + levelCurrent;
	}
	/// <summary>
	/// Both values are cut to whole numbers for the label. The bar is skipped while xpNextLevel is
	/// 0, which keeps the division from running by zero.
	/// </summary>
	public void RefreshXPLabel()
	{
		if (isPlayer && xpText != null)
		{
			xpText.Text = ((int)xpCurrent + "/" + (int)xpNextLevel).ToString();
		}
		if (isPlayer && xpBar != null && xpNextLevel > 0)
		{
			xpBar.Value = xpCurrent / xpNextLevel;
		}
	}
	/// <summary>
	/// The bar shows the share of the buffed maximum. Example: 250 HP with hpMax 450 and hpMaxBuff
	/// 50 gives 250 / 500 = 0.5.
	/// </summary>
	public void RefreshHPLabel()
	{
		if (isPlayer && hpText != null)
		{
			hpText.Text = hpCurrent + "/" + (hpMax + hpMaxBuff);
		}
		if (isPlayer && hpBar != null)
		{
			hpBar.Value = ((float)hpCurrent) / ((float)hpMax+hpMaxBuff);
		}
	}
	/// <summary>
	/// The level can only rise. IncreaseLevel runs once per missing level, so each level's effects
	/// apply in turn. Example: level 3 with SetLevel(6) runs it three times and ends at level 6.
	/// </summary>
	public void SetLevel(int level)
	{
		if (levelCurrent >= level)
			return;

		for (int i = levelCurrent; i < level; i++)
		{
			IncreaseLevel();
		}
	}
	/// <summary>
	/// Level 30 is the cap. Level-up effects and labels apply only to heroes, and UI and buff
	/// refreshes only after AwakeCharacter. onLevelUp is raised in every case where the level rose.
	/// </summary>
	public void IncreaseLevel()
	{
		if (levelCurrent >= 30)
			return;

		IncreaseStats();

		if (gameObject.tag == TAG_HERO)
		{
			Transform levelUpFx = transform.Find("Graphics/levelup");
			if (levelUpFx != null)
				levelUpFx.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);

			RefreshLevelLabel();

			if (bAwakened)
				CheckLevelUpMessages();
		}
		
		if(bAwakened)
		{
			bLeveledUp = true;
			RefreshBuffs();
			RefreshHPLabel();
			RefreshXPLabel();
			ChangeUI();
		}

		if (onLevelUp != null)
			onLevelUp();
	}
	/// <summary>
	/// One level up: the level, a skill point, every per-level increment and the next XP step.
	/// Current HP rises with max HP, so missing HP carries over.
	/// </summary>
	public void IncreaseStats()
	{
		levelCurrent++;
		skillPoints++;

		IncreaseAttributes();

		// Example: 300 of 500 HP with +50 per level becomes 350 of 550, so the 200 missing HP stay
		// missing.
		hpCurrent += hpMaxIncreasePerLevel;
		if (hpCurrent > hpMax + hpMaxBuff)
			hpCurrent = hpMax + hpMaxBuff;

		RefreshXPNextLevel();
	}
	/// <summary>
	/// Adds one level's increments to the base stats without touching the level itself.
	/// </summary>
	public void IncreaseAttributes()
	{
		hpMax += hpMaxIncreasePerLevel;
		abilityRegeneration += abilityRegenerationIncreasePerLevel;
		damage += damageIncreasePerLevel;
		movement += movementIncreasePerLevel;
		armor += armorIncreasePerLevel;
		attackRange += attackIncreasePerLevel;
	}
	/// <summary>
	/// xpNextLevel = round(levelCurrent^power × 100 / 10) × 10, so it is always a multiple of 10.
	/// Example: level 2 with power 1.4 gives 2.639 × 100 / 10 = 26.39, which rounds to 26, so the
	/// threshold is 260. Level 0 gives 0.
	/// </summary>
	void RefreshXPNextLevel()
	{
		// GLOBAL LEVEl UP SYSTEM
		float n = Mathf.Pow(levelCurrent, xpPowerPerLevel);
		float xpBase = 100f;
		float f = (n * (xpBase)) / 10f;

		xpNextLevel = Convert.ToInt32(f) * 10;
	}
	/// <summary>
	/// The map's modifiers are added on top of the current stats, and the HP change goes to both
	/// the maximum and the current value. A null argument changes nothing. Current HP is then kept
	/// within 1 to hpMax, without the buff.
	/// </summary>
	public void AddHeroAttributes(HeroConfig.HERO_ATTRIBUTES attributes)
	{
		if (attributes == null)
			return;

		hpMax += (int)attributes.HP;
		hpCurrent += (int)attributes.HP;
		damage += attributes.Damage;
		armor += attributes.Armor;
		movement += attributes.Move;
		abilityRegeneration += attributes.Ability;
		attackRange += attributes.Range;

		// A stat is never pushed below zero by the map's modifiers.
		hpMax = Mathf.Max(1, hpMax);
		hpCurrent = Mathf.Clamp(hpCurrent, 1, hpMax);
		damage = Mathf.Max(0f, damage);
		armor = Mathf.Max(0f, armor);
		movement = Mathf.Max(0f, movement);
		abilityRegeneration = Mathf.Max(0f, abilityRegeneration);
		attackRange = Mathf.Max(0f, attackRange);
	}
	/// <summary>
	/// Saves the hero's level, experience and learned skill levels. A hero that is not unlocked
	/// keeps no progress.
	/// </summary>
	public void SaveXpLevel()
	{
		if (heroStats == null || !heroStats.unlocked)
			return;

		// The keys start with the hero's sName, so every hero keeps its own saved values.
		Profile.instance.Save(sName + SaveKey.HERO_CURRENT_LEVEL, levelCurrent, true);
		Profile.instance.Save(sName + SaveKey.HERO_CURRENT_EXPERIENCE, (int)xpCurrent, true);

		if (skillController != null)
		{
			for (int i = 0; i < skillController.skillLevels.Length; i++)
			{
				// Skill levels only grow, so a level saved before this match is never lowered.
				if (skillController.skillLevels[i] > Profile.instance.RestoreInt(sName + SaveKey.HERO_SKILL_LEVEL_PREFIX + i))
				{
					Profile.instance.Save(sName + SaveKey.HERO_SKILL_LEVEL_PREFIX + i, skillController.skillLevels[i], true);
				}
			}
		}
	}
	/// <summary>
	/// Removes every buff and health-over-time effect and rebuilds the buff totals.
	/// </summary>
	public void DebuffAll()
	{
		// RefreshBuffValues sets every buff total back to 0 and pushes the base stats out through
		// RefreshBuffs.
		listBuffAttributes.Clear();
		tmpListBuffAttributes.Clear();
		listHealthOverTime.Clear();
		tmpListHealthOverTime.Clear();

		RefreshBuffValues();
	}
	/// <summary>
	/// Everything inside the bAwakened block runs only on the first call. The StartMe broadcast,
	/// the player labels and the feedback-ring lookup after the block run on every call.
	/// </summary>
	public void AwakeCharacter()
	{
		if (!bAwakened)
		{
			if (gameObject.tag == TAG_MINION)
			{
				characterType = CharacterType.Minion;

				if (transform.Find("SoundEffect") != null)
				{
					soundEffect = transform.Find("SoundEffect").GetComponent<AudioSource>();
				}

				if (soundEffect != null)
				{
					soundEffect.dopplerLevel = 1f;
					soundEffect.minDistance = 3f;
					soundEffect.maxDistance = 22f;
				}
			}
			else if (gameObject.tag == TAG_HERO)
			{
				SetSkin();

				characterType = CharacterType.Hero;

				if (transform.Find("SoundEffect") != null)
				{
					soundEffect = transform.Find("SoundEffect").GetComponent<AudioSource>();
				}

				if (soundEffect != null)
				{
					soundEffect.dopplerLevel = 1f;
					soundEffect.minDistance = 3f;
					soundEffect.maxDistance = 22f;
				}
			}
			else if (gameObject.tag == "Tower")
			{
				characterType = CharacterType.Tower;
			}
			else if (gameObject.tag == "Nexus")
			{
				characterType = CharacterType.Source;
			}

			ancora1 = transform.Find("ancora1");//object of the boss
			stunEffect = transform.Find("Graphics/stun");

			// A single entry means the pool is still only the template, so the copies are made now
			// and not on the first shot.
			if (lstAmmunition.Count == 1)
			{
				BuildAmmunitionPool();
			}

			healthManager = GetComponent<HealthManager>();
			steeringAgent = GetComponent<SteeringAgentComponent>();

			// behavior must be set by this point, because the FSM variable reads that follow use
			// it without a null check.
			FindBehaviours();

			isValid = behavior.FsmVariables.GetFsmBool("isValid");
			FSMDamage = behavior.FsmVariables.GetFsmInt("damage");
			behavior.FsmVariables.GetFsmGameObject("statistics").Value = GameObject.Find("AIStats");

			myTransform = transform;

			if (transform.Find("AttackRange") != null)
			{
				myAttackRange = transform.Find("AttackRange").GetComponent<SphereCollider>();
			}
			if (transform.Find("ViewRange") != null)
			{
				myViewRange = transform.Find("ViewRange").GetComponent<SphereCollider>();
			}
			
			StartCharacterModel();
			SetCharacterModelPlayMaker();

			// Stats are raised to the current level first. The XP threshold is then worked out for
			// that level.
			SetLevel(levelCurrent);

			// NextLevel: the quantity of XP needed to jump to the next level. Same principle had the CurrentXp, but this stores the maximum XP amount, a.k.a max bar.
			RefreshXPNextLevel();

			if (GameObject.Find("LaneA") != null)
				laneA = GameObject.Find("LaneA").GetComponent<LaneWaypointController>();
			if (GameObject.Find("LaneB") != null)
				laneB = GameObject.Find("LaneB").GetComponent<LaneWaypointController>();

			totalDead = 0;

			// CONFIGURE SKILL CONTROLLER
			if (GetComponent<SkillController>() != null)
			{
				skillController = GetComponent<SkillController>();
				skillController.StartSkillController();
			}

			if (spawnPoint == null)
			{
				// Without a spawnPoint set in the Inspector, the FSM's "SpawnPoint" object is used
				// when it has one.
				FsmGameObject fsmSpawnPoint = behavior.FsmVariables.GetFsmGameObject("SpawnPoint");
				if (fsmSpawnPoint != null && fsmSpawnPoint.Value != null)
				{
					spawnPoint = fsmSpawnPoint.Value.transform;
				}
			}

			// HP is filled after levelling, so the unit starts at the full maximum for its level,
			// including any buff already counted.
			StartHP();

			GameObject targets = GameObject.Find("Targets");

			// The child "target" marker is shared by all three FSMs. It is moved under "Targets"
			// so it no longer follows the unit, and the unit can then walk toward it.
			if (transform.Find("target") != null)
			{
				target = transform.Find("target").gameObject;
				behavior.FsmVariables.GetFsmGameObject("target").Value = target;
				if (behaviorAI != null && behaviorAI != behavior)
					behaviorAI.FsmVariables.GetFsmGameObject("target").Value = target;
				if (behaviorPlayer != null && behaviorPlayer != behavior)
					behaviorPlayer.FsmVariables.GetFsmGameObject("target").Value = target;
				if (targets != null)
					target.transform.parent = targets.transform;
			}

			// SETUP HERO BEHAVIOUR
			if (gameObject.tag == TAG_HERO)
			{
				if (transform.Find("AISensor") != null)
				{
					transform.Find("AISensor").localScale = new Vector3(25, 25, 25);
				}

				FindHUD();

				// Blue heroes show their icon and level in their own HUD slot (1 to 3).
				if (heroSlot > 0 && heroSlot <= heroIconsMaterial.Length && heroIconsMaterial[heroSlot - 1] != null && heroStats != null)
				{
					heroIconsMaterial[heroSlot - 1].SetMaterial(heroStats.heroIconsMaterial);
					heroIconsMaterial[heroSlot - 1].SetPixelDimensions(new Vector2(Constants.UV_HERO_ICON.width, Constants.UV_HERO_ICON.height));
					heroIconsMaterial[heroSlot - 1].SetLowerLeftPixel(new Vector2(Constants.UV_HERO_ICON.x, Constants.UV_HERO_ICON.y));
				}
			}

			// These calls copy the levelled stats into the collider radii, health bar, FSM damage
			// value and steering speed.
			RefreshViewAndChaseRange();
			RefreshAttackRange();
			RefreshHpMax();
			RefreshDamage();
			RefreshMovement();

			RefreshLevelLabel();

			// MINIONS
			if (gameObject.tag == TAG_MINION)
			{
				// For a minion, minionSide 1 means red and any other value means blue. Other units
				// keep the layer that Awake read from their GameObject.
				if (minionSide == 1)
				{
					behavior.FsmVariables.GetFsmInt("myLayer").Value = redLayer;
					myLayer = redLayer;
				}
				else
				{
					behavior.FsmVariables.GetFsmInt("myLayer").Value = blueLayer;
					myLayer = blueLayer;
				}
			}
			else
			{
				behavior.FsmVariables.GetFsmInt("myLayer").Value = myLayer;
			}

			if (minimapAlertMaterial != null && healthManager != null && healthManager.mapX != null)
			{
				// The original marker material is stored so MinimapAttackedFeedback can switch
				// back to it, and only when an alert material is set.
				minimapOriginalMaterial = healthManager.mapX.GetComponent<Renderer>().material;
			}

			bAwakened = true;
		}
		BroadcastMessage("StartMe", SendMessageOptions.DontRequireReceiver);

		if (isPlayer)
		{
			RefreshHPLabel();
			RefreshXPLabel();
		}

		if (transform.Find("Feedback"))
		{
			feedbackTransform = transform.Find("Feedback");

			blueEnemyFeedback = feedbackTransform.Find("SelectionRed");
			blueTowerFeedback = feedbackTransform.Find("SelectionRedTower");
			blueSourceFeedback = feedbackTransform.Find("SelectionRedSource");

			redEnemyFeedback = feedbackTransform.Find("SelectionBlue");
			redTowerFeedback = feedbackTransform.Find("SelectionBlueTower");
			redSourceFeedback = feedbackTransform.Find("SelectionBlueSource");

			SetFeedbackSide();
		}

		// Parked rings sit far below their parent, which takes them out of view without switching
		// them off.
		disableFeedbackPosition = new Vector3(0, -5000, 0);
	}

	void FindBehaviours()
	{
		PlayMakerFSM[] behaviours = GetComponentsInChildren<PlayMakerFSM>();
		// A unit with a single FSM uses it as its behaviour. A hero has two: the one named
		// "Player" takes the player's orders and the other is the AI. The AI one runs until
		// InputController hands the hero to the player.
		if (behaviours.Length == 1)
		{
			if (behavior == null)
				behavior = behaviours[0];
		}
		else if (behaviours.Length > 1)
		{
			// Fields already set, whether in the Inspector or by the earlier call from Awake, are
			// kept, so calling again only fills gaps. Any FSM not named "Player" can become the AI
			// one, and the first one found wins.
			foreach (PlayMakerFSM a in behaviours)
			{
				if (a.FsmName == "Player")
				{
					if (behaviorPlayer == null)
						behaviorPlayer = a;
				}
				else if (behaviorAI == null)
				{
					behaviorAI = a;
				}
			}
			if (behavior == null)
			{
				behavior = behaviorAI != null ? behaviorAI : behaviorPlayer;
			}
		}
	}

	/// <summary>
	/// HUD objects are found by path name. Any object that is missing leaves its field as it was,
	/// and every later use checks for null.
	/// </summary>
	void FindHUD()
	{
		for (int i = 0; i < heroIconsMaterial.Length; i++)
		{
			GameObject icon = GameObject.Find("_PlayerSlot" + (i + 1) + "/HeroIcon");
			if (icon != null)
				heroIconsMaterial[i] = icon.GetComponent<SimpleSprite>();

			GameObject level = GameObject.Find("_PlayerSlot" + (i + 1) + "/BackgroundLevel/HeroLevel");
			if (level != null)
				levelSprite[i] = level.GetComponent<SpriteText>();
		}

		GameObject go = GameObject.Find("HeroHUDName");
		if (go != null)
			nameSprite = go.GetComponent<SpriteText>();
		go = GameObject.Find("HeroHUDHP");
		if (go != null)
			hpText = go.GetComponent<SpriteText>();
		go = GameObject.Find("HeroHUDXP");
		if (go != null)
			xpText = go.GetComponent<SpriteText>();
		go = GameObject.Find("HPBar");
		if (go != null)
			hpBar = go.GetComponent<EZGUIProgressBar>();
		go = GameObject.Find("XPBar");
		if (go != null)
			xpBar = go.GetComponent<EZGUIProgressBar>();
	}

	/// <summary>
	/// Example with totalAmmunition 10: the loop adds 9 copies, giving 10 entries. The template in
	/// slot 0 is then replaced by a tenth copy, so every entry is a parked, inactive instance and
	/// the template itself is never fired.
	/// </summary>
	void BuildAmmunitionPool()
	{
		for (int i = 1; i < totalAmmunition; i++)
		{
			GameObject objAmmunition = Instantiate(lstAmmunition[0].gameObject, new Vector3(5000, 5000, 5000), Quaternion.identity) as GameObject;
			objAmmunition.SetActive(false);
			lstAmmunition.Add(objAmmunition.GetComponent<Ammunition>());
		}
		GameObject ammunitionFix = Instantiate(lstAmmunition[0].gameObject, new Vector3(5000, 5000, 5000), Quaternion.identity) as GameObject;
		ammunitionFix.SetActive(false);
		lstAmmunition[0] = ammunitionFix.GetComponent<Ammunition>();
	}

	/// <summary>
	/// Pushes the current base-plus-buff totals out to the scene. It does not recompute them;
	/// RefreshBuffValues does that and then calls this method.
	/// </summary>
	public void RefreshBuffs()
	{
		RefreshViewAndChaseRange();
		RefreshAttackRange();
		RefreshHpMax();
		RefreshDamage();
		RefreshMovement();

		RefreshLevelLabel();
	}
	/// <summary>
	/// For the player's hero, each skill gets its level-up button, grayscale state, level bar
	/// (level ÷ max level) and cooldown bar. Example: 3 of 12 cooldown seconds filled shows 0.25,
	/// and a Ready skill or a zero cooldown shows a full bar.
	/// </summary>
	public void ChangeUI()
	{
		RefreshLevelLabel();

		if (isPlayer && skillController != null && InputController.instance != null)
		{
			if (nameSprite != null)
				nameSprite.Text = sName.ToUpper();

			RefreshHPLabel();
			RefreshXPLabel();

			for (int x = 0; x < skillController.skillLevels.Length; x++)
			{
				if (!Options.HideInterface)
				{
					InputController.instance.SetSkillLevelUpButton((byte)x, skillController.CheckLevelUp(x));
				}

				if (skillController.skillLevels[x] <= 0)
				{
					skillController.Grayscale(x, true);
					InputController.instance.SetSkillCooldownBar((byte)x, 0f);
					InputController.instance.SetSkillLevelBar((byte)x, 0f);
				}
				else
				{
					skillController.Grayscale(x, skillController.skillState[x] != SkillController.state.Ready);

					InputController.instance.SetSkillLevelBar((byte)x, (float)skillController.skillLevels[x] / (float)skillController.maxSkillLevels[x]);

					if (skillController.skillState[x] == SkillController.state.Ready || cooldownToCast[x] <= 0f)
					{
						InputController.instance.SetSkillCooldownBar((byte)x, 1f);
					}
					else
					{
						InputController.instance.SetSkillCooldownBar((byte)x, cooldownSkills[x] / cooldownToCast[x]);
					}
				}
			}
		}
	}
	/// <summary>
	/// Receiver of InputController's and the pause panel's "IncreaseSkillLevel" message; the index
	/// is 0-based.
	/// </summary>
	void IncreaseSkillLevel(int skillIndex)
	{
		if (skillController == null)
			return;

		skillController.LevelUpSkill(skillIndex);
		ChangeUI();
	}
	#region MONOBEHAVIOUR METHODS
	/// <summary>
	/// Direcionar camera para os pontos de referencia no personagem
	/// </summary>
	void Update()
	{
		if(bAwakened && cameraTarget != null && isPlayer && !isDead && PivotOffset != null && Camera.main != null)
		{
			if (transform.position.x < 1000)
			{
				if (cameraTarget.parent != null)
				{
					// cameraTarget and PivotOffset are detached so they stop following the hero's
					// transform and can be moved on their own below.
					cameraTarget.parent = null;
				}

				if (PivotOffset.parent != null)
				{
					PivotOffset.parent = null;
				}
				
				SmoothFollow follow = Camera.main.GetComponent<SmoothFollow>();
				float distance = follow != null ? follow.distance : 10f;
				// The offsets grow with the camera distance. Example: distance 10 gives −0.25 × 8
				// = −2 on x and −0.30 × 8 = −2.4 on z. Without the follow script, a distance of 10
				// is assumed.
				float offsetYaw = -(0.25f*(distance-2));
				float offsetPitch = -(0.30f*(distance-2));
				
				PivotOffset.position = new Vector3(transform.position.x+offsetYaw, transform.position.y, transform.position.z+offsetPitch);
				
				if (PivotCamera != null)
				{
					// Headings between 30° and 150° set the pivot's local z to 1.5, and headings
					// between 210° and 330° set it to 2.5. Other headings leave it where it was.
					if (transform.localEulerAngles.y > 30)
					{
						if (transform.localEulerAngles.y < 150)
						{
							if (PivotCamera.localPosition.z != 1.8f)
							{
								PivotCamera.localPosition = new Vector3 (0, 0, 1.5f);
							}
						}
					}
					if (transform.localEulerAngles.y > 210)
					{
						if (transform.localEulerAngles.y < 330)
						{
							if (PivotCamera.localPosition.z != 2.1f)
							{
								PivotCamera.localPosition = new Vector3 (0, 0, 2.5f);
							}
						}
					}
				}

				Animation modelAnimation = characterModel != null ? characterModel.GetComponent<Animation>() : null;
				if (modelAnimation != null && modelAnimation.IsPlaying("run") && PivotCamera != null)
				{
					if (cameraTarget.transform.position != PivotCamera.position)
					{
						// Each frame the target moves 2.5 × deltaTime of the way, about 4% of the
						// gap at 60 fps, so the camera eases in. While running it follows
						// PivotCamera; otherwise it follows PivotOffset.
						cameraTarget.transform.position = Vector3.Lerp(cameraTarget.transform.position, PivotCamera.position, 2.5f * Time.deltaTime);
					}
				}
				else
				{
					if (cameraTarget.transform.position != PivotOffset.position)
					{
						cameraTarget.transform.position = Vector3.Lerp(cameraTarget.transform.position, PivotOffset.position, 2.5f * Time.deltaTime);
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs only after AwakeCharacter. Each step it checks the opponent's death, pushes movement
	/// and damage, advances effects, keeps the unit's height in range, updates skill cooldowns,
	/// counts down the respawn and steers a hero returning to the altar.
	/// </summary>
	void FixedUpdate()
	{
		if(bAwakened)
		{
			if (hpCurrent <= 0)
			{
				targetOpponent = null;
			}

			// CHECK to Erase Assist Target
			if (targetOpponent != null && targetOpponent.GetComponent<AttributesController>() != null && targetOpponent.GetComponent<AttributesController>().hpCurrent <= 0)
			{
				if (isPlayer)
				{
					// Erase Enemy Feedback
					DisableOpponentFeedback();
				}
				behavior.Fsm.Event("InvalidOpponent");
				targetOpponent = null;

				if (onOpponentDeath != null)
					onOpponentDeath();
			}
			
			// Refreshing every step means buff changes reach the steering agent and the FSM
			// without any other call.
			RefreshMovement();
			RefreshDamage();

			BuffBehaviour();
			HealthOverTimeBehaviour();
			
			// Units that are not on the Morto layer are lifted back to y = 0 if they sink. Units
			// on that layer that rise above y = 1 are sent to a far-off point instead.
			if(myTransform.position.y < 0 && gameObject.layer != mortoLayer)
			{
				myTransform.position = new Vector3(transform.position.x, 0f, transform.position.z);
			}
			
			if(characterModel != null && characterModel.transform.localPosition.y <= 0 && gameObject.layer != mortoLayer)
			{
				characterModel.transform.localPosition = new Vector3(0,0,0);
			}
			
			if(myTransform.position.y > 1 && gameObject.layer == mortoLayer)
			{
				myTransform.position = new Vector3(500000,500000,50000);
			}

			#region COOLDOWN SKILLS
			if (gameObject.tag == TAG_HERO && skillController != null && skillController.skillState != null)
			{
				// The loop stops at the shorter of the two arrays. Skills not yet learned, and
				// every skill while the FSM is in a skill, dead, zero-HP or stun state, are
				// grayed. A learned skill that is Ready is un-grayed.
				for (int i = 0; i < cooldownSkills.Length && i < skillController.skillState.Length; i++)
				{
					if (skillController.skillLevels[i] <= 0 && !skillController.inGray[i])
					{
						skillController.Grayscale(i, true);
					}
					string state = behavior.ActiveStateName;
					if (state == "Skill" || state == "Skill Anticipation" || state == "Dead" || state == "ZeroHP" || state == "Stun")
					{
						if (!skillController.inGray[i])
						{
							skillController.Grayscale(i, true);
						}
					}
					else if (skillController.skillLevels[i] > 0)
					{
						if (skillController.skillState[i] == SkillController.state.Ready && skillController.inGray[i])
						{
							skillController.Grayscale(i, false);
						}
					}

					if (isPlayer && InputController.instance != null)
					{
						InputController.instance.SetSkillCancelIcon((byte)i, skillController.skillState[i] == SkillController.state.Anticipation);
					}

					if (skillController.skillState[i] == SkillController.state.InCooldown)
					{
						if (cooldownSkills[i] < cooldownToCast[i])
						{
							// The cooldown fills at abilityRegeneration + buff per second.
							// Example: 10 s to cast with a rate of 2 is ready after 5 s. A rate of
							// 0 or less stops the cooldown where it is.
							if ((abilityRegeneration + abilityRegenerationBuff > 0))
							{
								cooldownSkills[i] += (Time.fixedDeltaTime) * (abilityRegeneration+abilityRegenerationBuff);
								
								if(isPlayer && InputController.instance != null)
									InputController.instance.SetSkillCooldownBar((byte)i, cooldownSkills[i] / cooldownToCast[i]);
							}
						}
						else
						{
							cooldownSkills[i] = 0f;
							skillController.skillState[i] = SkillController.state.Ready;

							if (isPlayer && InputController.instance != null)
							{
								InputController.instance.SetSkillCooldownBar((byte)i, 1f);
							}
						}
					}
				}
			}
			#endregion
			
			// The countdown runs only while the FSM's isDead flag is set. Once it reaches 0 the
			// branch below repeats every step until RespawnHero resets respawnHero.
			if(behavior.Fsm.GetFsmBool("isDead").Value == true && respawnHero > 0)
			{
				respawnHero = respawnHero - Time.fixedDeltaTime;
			}
			
			if(respawnHero <= 0)
			{
				// A unit in the FSM's "Dead" state gets "EndDead". A hero in any other state has
				// its FSM flags set back to alive and its opponent cleared directly.
				if(behavior.ActiveStateName == "Dead")
				{
					behavior.Fsm.Event("EndDead");
				}
				else if(gameObject.tag == TAG_HERO)
				{
					behavior.Fsm.GetFsmBool("isDead").Value = false;
					behavior.Fsm.GetFsmBool("isValid").Value = true;
					
					behavior.Fsm.GetFsmGameObject("Opponent").Value = null;
				}
			}
			
			if(lastTowerSourceAttackedTime > 0)
			{
				lastTowerSourceAttackedTime -= Time.fixedDeltaTime;
			}
			
			//Retorno pra pontos de volta
			if(returningToAltar && isPlayer && target != null)
			{
				behavior.Fsm.Variables.GetFsmGameObject("Opponent").Value = null;
				LaneWaypointController lane = LaneNumber == 1 ? laneA : laneB;
				if(laneWayPoint > 0 && lane != null)
				{
					if(myLayer == blueLayer)
					{
						target.transform.position = lane.blueWaypoints[(laneWayPoint-1)].transform.position;
						behavior.Fsm.Event("Target Set");
					}
					else if(myLayer == redLayer)
					{
						target.transform.position = lane.redWaypoints[(laneWayPoint-1)].transform.position;
						behavior.Fsm.Event("Target Set");
					}
				}
				else if(spawnPoint != null)
				{
					target.transform.position = spawnPoint.position;
					behavior.Fsm.Event("Target Set");
				}
			}
			
			if(gameObject.tag == TAG_MINION && behavior.ActiveStateName == "Attack" && GetComponent<Rigidbody>() != null)
			{
				// Switches isKinematic on and off on every fixed step that a minion spends in the
				// "Attack" state.
				GetComponent<Rigidbody>().isKinematic = !GetComponent<Rigidbody>().isKinematic;
			}
		}
	}
	#endregion
	#region LIFE MECHANIC
	public void SetCurrentHealth(int hpValue, bool ignoreArmor)
	{
		SetCurrentHealth(hpValue, ignoreArmor, false);
	}
	
	public void SetCurrentHealth(int hpValue, bool ignoreArmor, bool ignoreInvincibility)
	{
		// A zero change is ignored. Damage is dropped while invincible unless the caller passes
		// ignoreInvincibility, and healing is always allowed through.
		if(hpValue == 0 || (isInvincible == true && hpValue < 0 && !ignoreInvincibility))
			return;
		
		// Changes apply only while HP is above 0, so a unit already at 0 takes no further damage
		// or healing.
		if(hpCurrent > 0)
		{
			if(!ignoreArmor && hpValue < 0)
			{
				// Example: −30 damage against armor 8.6 (floored to 8) plus armorBuff 2 becomes
				// −20. Against armor 40 the sum is clamped to 0, and because Mathf.Sign(0) is 1,
				// the hit becomes −1.
				float signDamage = Mathf.Sign(hpValue);
				hpValue = Mathf.Clamp(hpValue + (Mathf.FloorToInt(armor)+armorBuff),hpValue,0);
				// Any hit that armor fully absorbs still lands as 1 point of damage.
				if(Mathf.Sign(hpValue) != signDamage)
					hpValue = Mathf.RoundToInt(1*signDamage);
			}

			hpCurrent += hpValue;

			if(hpCurrent >= hpMax + hpMaxBuff)
			{
				hpCurrent = hpMax + hpMaxBuff;
			}

			// The death path runs once, because HP is set to 0 and the check above then blocks any
			// later change.
			if (hpCurrent <= 0)
			{
				hpCurrent = 0;

				// Cancel any current skill
				if (behavior.ActiveStateName == "Skill" && skillController != null)
				{
					int indexSkill = behavior.Fsm.GetFsmInt("indexSkill").Value;
					if (indexSkill >= 0 && indexSkill < skillController.skill.Length && skillController.skill[indexSkill] != null)
						skillController.skill[indexSkill].SendMessage("ResetScript", SendMessageOptions.DontRequireReceiver);
				}

				if(stunEffect != null)
					stunEffect.SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);

				behavior.Fsm.Event("ZeroHP");

				mantainOpponent = false;
				returningToAltar = false;
				myLastOpponent = null;
				isDead = true;

				// MoveFarAway runs 2 s later for a minion and 4 s later for a hero. Other unit
				// types stay where they died.
				if (gameObject.tag == TAG_MINION)
				{
					Invoke("MoveFarAway", 2.0f);
				}
				else if (gameObject.tag == TAG_HERO)
				{
					Invoke("MoveFarAway", 4.0f);
				}

				// The health bar is set to zero first, and MoveFarAway hides it 2 s later for
				// minions or 4 s later for heroes.
				if (healthManager != null)
				{
					healthManager.StartHealth(hpMax + hpMaxBuff);
					healthManager.SetHp(0);
					if (healthManager.mapX != null)
						healthManager.mapX.GetComponent<Renderer>().enabled = false;
				}

				// DeathFX runs 1 s after the death.
				Invoke("DeathFX", 1.0f);

				if (soundEffect != null)
				{
					AudioManager.instance.Stop(soundEffect, true);
				}

				if (shadow != null)
				{
					shadow.enabled = false;
				}

				DisableOpponentFeedback();

				if (cameraTarget != null)
				{
					// Placing the camera target on the body keeps the camera where the unit fell,
					// and is skipped for units on the Morto layer.
					if (gameObject.layer != mortoLayer)
					{
						cameraTarget.transform.position = transform.position;
					}
				}

				totalDead++;
				deathCount++;

				CheckDeathMessages();
			}
			else
			{
				// Damage that does not kill an AI-controlled hero sends "CheckAttackedReaction" to
				// its scripts.
				if(!isPlayer && gameObject.tag == TAG_HERO)
				{
					gameObject.SendMessage("CheckAttackedReaction", SendMessageOptions.DontRequireReceiver);
				}
				if (hpValue < 0)
				{
					CheckDamagedMessages();
				}
			}

			if (healthManager != null)
			{
				healthManager.StartHealth(hpMax + hpMaxBuff);
				healthManager.SetHp(hpCurrent);
			}
			
			if(isPlayer)
			{
				RefreshHPLabel();
				if (InputController.instance != null && InputController.instance.myHeroes != null)
					InputController.instance.NearDeath();
			}

			// The event receives the damage after armor as a positive number. Healing does not
			// raise it.
			if (hpValue < 0 && onReceiveDamage != null)
				onReceiveDamage(-hpValue);
		}
	}
	
	public float GetPercentualHP()
	{
		// Returns health as a percentage from 0 to 100 of the buffed maximum. Example: 250 out of
		// 500 gives 50.
		return ((float)hpCurrent) / Convert.ToSingle(hpMax + hpMaxBuff)  *100f;
	}
	#endregion
	#region CHARACTER MODEL
	public void StartCharacterModel()
	{
		// Takes the first Animation found on the object or its children, and leaves characterModel
		// unchanged when there is none.
		Animation modelAnimation = GetComponentInChildren<Animation>();
		if (modelAnimation != null)
			characterModel = modelAnimation.gameObject;
	}
	public void SetCharacterModelPlayMaker()
	{
		behavior.Fsm.GetFsmGameObject("characterModel").Value = characterModel;
	}
	#endregion
	#region START MECHANIC

	void StartHP()
	{
		// Fills HP to the buffed maximum.
		hpCurrent = hpMax + hpMaxBuff;
	}
	
	// Use this for initialization
	void Start()
	{
		// Checks the object's name and not its tag. Both attack sounds are set to the same
		// AudioSource.
		if(name.Contains(TAG_MINION))
		{
			if(transform.Find("SoundEffect"))
			{
				soundEffect = transform.Find("SoundEffect").GetComponent<AudioSource>();
			}
			
			if(transform.Find("AttackMinion"))
			{
				attackSound1 = transform.Find("AttackMinion").GetComponent<AudioSource>();
				attackSound2 = transform.Find("AttackMinion").GetComponent<AudioSource>();
			}
			
			if (soundEffect != null)
			{
				soundEffect.dopplerLevel = 1f;
				soundEffect.minDistance = 3f;
				soundEffect.maxDistance = 22f;
			}
		}
	}
	#endregion
	#region RESPAWN HERO
	/// <summary>
	/// Respawns the hero.
	/// </summary>
	void RespawnHero()
	{
		if(bAwakened)
		{
			if(healthManager != null)
				healthManager.ShowHealthBar();

			if (!string.IsNullOrEmpty(myStringLayer))
				SetLayers(myStringLayer);

			// Cancelling every pending Invoke stops a delayed MoveFarAway, DeathFX or minimap
			// blink from the death that just ended.
			CancelInvoke();

			if (skillController != null)
			{
				// Passives are disabled before DebuffAll and enabled again after it, so their
				// buffs are cleared and then applied again from scratch. HP is filled only after
				// RefreshHpMax.
				foreach (Skill s in skillController.skillScripts)
				{
					if (s != null)
						s.DisablePassive();
				}
			}
			DebuffAll();
			if (skillController != null)
			{
				foreach (Skill s in skillController.skillScripts)
				{
					if (s != null)
						s.EnablePassive();
				}
			}
			
			RefreshHpMax();
			StartHP();
			
			RefreshMovement();
			
			RefreshAttackRange();
			RefreshViewAndChaseRange();
			
			// The wait grows by 5 s on each respawn; see respawnHero.
			nextRespawnHero += 5;
			respawnHero = nextRespawnHero;
			isDead = false;

			// Both events are sent so the FSM leaves any skill state it died in, whether that
			// skill finished or failed.
			behavior.Fsm.Event("OnFinishedSkill");
			behavior.Fsm.Event("OnFailSkill");
			
			if (spawnPoint != null)
			{
				Vector3 nextSpawnPoint = spawnPoint.transform.position;
				// The spawn height is forced to 0 so the hero lands on the ground plane.
				nextSpawnPoint.y = 0;
				transform.position = nextSpawnPoint;
			}
			
			if(healthManager != null)
			{
				healthManager.StartHealth(hpMax + hpMaxBuff);
				healthManager.SetHp(hpCurrent);
				if (healthManager.mapX != null)
					healthManager.mapX.GetComponent<Renderer>().enabled = true;
			}
			
			if (gameObject.tag == TAG_HERO)
			{
				ActiveHeroRenderer(true);
			}

			if(shadow != null)
			{
				shadow.enabled = true;
			}

			if (isPlayer)
			{
				RefreshHPLabel();
				ChangeUI();
			}

			if (onRespawn != null)
				onRespawn();
		}
	}
	#endregion
	#region HP MECHANIC

	public void RefreshHpMax()
	{
		// healthManager is fetched here if it has not been set yet, so this method can run before
		// AwakeCharacter.
		if (healthManager == null)
			healthManager = GetComponent<HealthManager>();

		if (healthManager != null)
		{
			healthManager.StartHealth(hpMax + hpMaxBuff);
			healthManager.SetHp(hpCurrent);
		}
	}
	#endregion
	#region DAMAGE MECHANIC
	public void RefreshDamage()
	{
		if (FSMDamage == null && behavior != null)
		{
			FSMDamage = behavior.FsmVariables.GetFsmInt("damage");
		}
		if (FSMDamage != null)
		{
			// Example: damage 42.7 with damageBuff 5 writes 42 + 5 = 47.
			FSMDamage.Value = Mathf.FloorToInt(damage)+damageBuff;
		}

		if (onRefreshDamage != null)
			onRefreshDamage();
	}
	#endregion
	#region MOVEMENT MECHANIC
	public void RefreshMovement()
	{
		if(steeringAgent != null)
		{
			// Example: 215 movement is over the 175 cap, so it counts as (215 − 175) / 2 + 175 =
			// 195, giving a max speed of 195 / 70 ≈ 2.79. A total of 140 gives 2.0, and a total of
			// 0 or less stops the unit.
			if (movement + movementBuff > 0)
			{
				movementTotal = (movement + movementBuff);
				if(movementTotal > movementCap)
				{
					movementTotal = ((movementTotal-movementCap)/2f) + movementCap;
				}
				steeringAgent.m_maxSpeed = (movementTotal / 70f);
			}
			else
			{
				steeringAgent.m_maxSpeed = 0;
			}
		}
	}
	#endregion
	#region ATTACK AND VIEW MECHANIC
	public void RefreshAttackRange()
	{
		if (myAttackRange != null)
		{
			// The attack trigger's radius is the base range plus the buff.
			myAttackRange.radius = attackRange+attackRangeBuff;
		}
	}
	public void RefreshViewAndChaseRange()
	{
		if(myViewRange != null)
		{
			// No buff applies to the view radius.
			myViewRange.radius = viewRange;
		}
	}
	#endregion
	#region SKILL MECHANIC AND COOLDOWNS
	/// <summary>
	/// Starts the cooldown of a skill: it fills from 0 up to coollingTime in FixedUpdate, and the
	/// skill is Ready again when it is full.
	/// </summary>
	public void SetCooldown(int indexSkill, float coollingTime)
	{
		// An index outside the cooldown arrays is ignored.
		if (indexSkill < 0 || indexSkill >= cooldownSkills.Length)
			return;

		cooldownSkills[indexSkill] = 0f;
		cooldownToCast[indexSkill] = coollingTime;

		if (skillController != null)
		{
			skillController.skillState[indexSkill] = SkillController.state.InCooldown;
			skillController.Grayscale(indexSkill, true);
		}

		if (isPlayer && InputController.instance != null)
		{
			InputController.instance.SetSkillCooldownBar((byte)indexSkill, 0f);
		}
	}
	#endregion
	#region SETUP MECHANIC
	void Awake()
	{
		skillController = GetComponent<SkillController>();
		healthManager = GetComponent<HealthManager>();
		
		// Arrays shorter than 4 are replaced with new zeroed ones, so skill indices 0 to 3 can
		// always be used.
		if (cooldownSkills == null || cooldownSkills.Length < 4)
			cooldownSkills = new float[4];
		if (cooldownToCast == null || cooldownToCast.Length < 4)
			cooldownToCast = new float[4];

		if (transform.Find("Skins") != null)
		{
			SkinAttributes[] listSkinMinions = transform.Find("Skins").GetComponentsInChildren<SkinAttributes>();
			foreach (SkinAttributes a in listSkinMinions)
			{
				skinsList.Add(a);
			}
		}
		
		// Layer indices are looked up by name once and then compared with myLayer and
		// gameObject.layer throughout the class.
		redLayer = LayerMask.NameToLayer("RedSide");
		blueLayer = LayerMask.NameToLayer("BlueSide");

		redStructureLayer = LayerMask.NameToLayer("RedStructures");
		blueStructureLayer = LayerMask.NameToLayer("BlueStructures");

		mortoLayer = LayerMask.NameToLayer("Morto");

		myLayer = gameObject.layer;
		myTransform = transform;

		if(transform.Find("Graphics/_high/shadow")!= null)
			shadow = transform.Find("Graphics/_high/shadow").GetComponent<Renderer>();
		
		// The FSMs are looked up early so other scripts can reach behavior before AwakeCharacter
		// runs.
		FindBehaviours();
		
		foreach (AnchorPivot q in gameObject.GetComponentsInChildren<AnchorPivot>())
		{
			switch(q.pivotPosition)
			{
				case AnchorPivot.PivotPosition.head:
					PivotHead = q.transform;
					break;
				case AnchorPivot.PivotPosition.top:
					PivotTop = q.transform;
					break;
				case AnchorPivot.PivotPosition.rip:
					PivotRip = q.transform;
					break;
				case AnchorPivot.PivotPosition.feet:
					PivotFeet = q.transform;
					break;
				case AnchorPivot.PivotPosition.cameraTarget:
					cameraTarget = q.transform;
					break;
				case AnchorPivot.PivotPosition.cameraPivot:
					PivotCamera = q.transform;
					break;
				case AnchorPivot.PivotPosition.offsetPivot:
					PivotOffset = q.transform;
					break;
				default:
					break;
			}
		}

		if(gameObject.tag == TAG_MINION)
		{
			characterType = CharacterType.Minion;
		}
		else if(gameObject.tag == "Tower")
		{
			characterType = CharacterType.Tower;
		}
		else if(gameObject.tag == "Nexus")
		{
			characterType = CharacterType.Source;
		}
		
		if(fxDeath != null)
		{
			// The prefab reference is replaced by a new instance placed at PivotHead, or at the
			// unit's own root when there is none.
			fxDeath = Instantiate(fxDeath) as Transform;
			
			if(PivotHead != null)
			{
				fxDeath.parent = PivotHead;
			}
			else
			{
				fxDeath.parent = transform;
			}
			
			fxDeath.localPosition = Vector3.zero;
		}
	}
	#endregion
	#region LAYERS
	public void SetLayers(string sLayer)
	{
		// The name is stored even when it matches neither side. In that case the layers are left
		// as they were, and myLayer, the FSM value and the ring side are refreshed.
		myStringLayer = sLayer;

		if (transform.Find("AttackRange") != null)
			myAttackRange = transform.Find("AttackRange").GetComponent<SphereCollider>();
		if (transform.Find("ViewRange") != null)
			myViewRange = transform.Find("ViewRange").GetComponent<SphereCollider>();

		if (sLayer == LayerMask.LayerToName(blueLayer))
		{
			gameObject.layer = blueLayer;

			if(myViewRange != null)
			{
				myViewRange.gameObject.layer = LayerMask.NameToLayer("TriggerBlue");
				myViewRange.gameObject.SetActive(true);
			}
			
			if (myAttackRange != null)
			{
				myAttackRange.gameObject.layer = LayerMask.NameToLayer("TriggerBlue");
				myAttackRange.gameObject.SetActive(true);
			}
		}
		else if (sLayer == LayerMask.LayerToName(redLayer))
		{
			gameObject.layer = redLayer;

			if(myViewRange != null)
			{
				myViewRange.gameObject.layer = LayerMask.NameToLayer("TriggerRed");
				myViewRange.gameObject.SetActive(true);
			}
			
			if (myAttackRange != null)
			{
				myAttackRange.gameObject.layer = LayerMask.NameToLayer("TriggerRed");
				myAttackRange.gameObject.SetActive(true);
			}
		}
		
		myLayer = gameObject.layer;

		if (behavior != null)
			behavior.FsmVariables.GetFsmInt("myLayer").Value = myLayer;

		SetFeedbackSide();
	}

	void SetFeedbackSide()
	{
		// A blue unit marks its opponents with the red rings, and a red unit with the blue ones.
		if (myLayer == redLayer || myLayer == redStructureLayer)
		{
			enemyFeedback = redEnemyFeedback;
			towerFeedback = redTowerFeedback;
			sourceFeedback = redSourceFeedback;
		}
		else
		{
			enemyFeedback = blueEnemyFeedback;
			towerFeedback = blueTowerFeedback;
			sourceFeedback = blueSourceFeedback;
		}
	}
	#endregion
	#region SKILL USAGE/GRAYSCALE
	
	public bool GetCanUseSkill(int skill)
	{
		if (isPlayer)
		{
			// For the player, only the asked-for skill's Ready state counts, together with the FSM
			// not being in a skill state. For AI the index is not checked: any skill in Using or
			// Anticipation, or an Attack or skill state, blocks every skill.
			return (skillController.skillState[skill] == SkillController.state.Ready && (behavior.ActiveStateName != "Skill" && behavior.ActiveStateName != "Skill Anticipation"));
		}
		else
		{
			bool skillAvailable = true;
			foreach (SkillController.state q in skillController.skillState)
			{
				if (q == SkillController.state.Using || q == SkillController.state.Anticipation)
				{
					skillAvailable = false;
				}
			}

			if (behavior.ActiveStateName == "Skill" || behavior.ActiveStateName == "Attack" || behavior.ActiveStateName == "Skill Anticipation")
			{
				skillAvailable = false;
			}

			return skillAvailable;
		}
	}

	/// <summary>
	/// Puts the selection ring that fits the opponent (tower, source or unit) under it, and keeps
	/// it as the target whose death is reported through onOpponentDeath.
	/// </summary>
	public void SetOpponentFeedback(Transform opponent)
	{
		// The ring that was in use is parked first. The right ring is then placed under the
		// opponent so it follows it. When no ring exists for that side, the opponent is still
		// tracked.
		if (opponent == null)
			return;

		DisableOpponentFeedback();

		targetOpponent = opponent.gameObject;

		Transform ring = enemyFeedback;
		if (opponent.CompareTag("Tower"))
		{
			ring = towerFeedback;
		}
		else if (opponent.CompareTag("Nexus"))
		{
			ring = sourceFeedback;
		}

		if (ring == null)
			return;

		ring.parent = opponent;
		ring.localPosition = Vector3.zero;
	}

	public void DisableOpponentFeedback()
	{
		// When enemyFeedback is not set, none of the rings are parked.
		if (enemyFeedback == null)
		{
			return;
		}

		enemyFeedback.parent = feedbackTransform;
		enemyFeedback.localPosition = disableFeedbackPosition;

		if (towerFeedback != null)
		{
			towerFeedback.parent = feedbackTransform;
			towerFeedback.localPosition = disableFeedbackPosition;
		}

		if (sourceFeedback != null)
		{
			sourceFeedback.parent = feedbackTransform;
			sourceFeedback.localPosition = disableFeedbackPosition;
		}
	}

	#endregion
	#region ORDER OF ATTACK ANIMATION
	public void Attack(int idxSound, bool isRangedObsolete)
	{
		if (cannotAttack)
			return;

		if (isRanged)
		{
			RangedAttack();
		}
		else
		{
			// A melee hit lands at once. Example: damage 30.6 with damageBuff 4 is cut to 34. The
			// hit goes through SetCurrentHealth, so the target's armor applies, and it lands only
			// if the opponent's FSM isValid flag is set.
			targetOpponent = behavior.Fsm.GetFsmGameObject("Opponent").Value;

			if (targetOpponent != null)
			{
				AttributesController opponentAttributes = targetOpponent.GetComponent<AttributesController>();
				bool opponentIsValid = opponentAttributes != null && opponentAttributes.behavior.FsmVariables.GetFsmBool("isValid").Value;

				if (opponentIsValid)
				{
					int hit = (int)(damage + damageBuff);
					opponentAttributes.SetCurrentHealth(-hit, false);

					if (onAttack != null)
						onAttack(hit);
				}
			}
		}
	}

	public void RangedAttack()
	{
		if (cannotAttack)
			return;

		targetOpponent = behavior.Fsm.GetFsmGameObject("Opponent").Value;

		if (targetOpponent == null || lstAmmunition.Count == 0)
			return;

		// A count of exactly 1 means the pool was never built, so it is built here on the first
		// shot.
		if (lstAmmunition.Count == 1)
		{
			BuildAmmunitionPool();
		}

		int hit = (int)(damage + damageBuff);
		lstAmmunition[shootIndex].gameObject.SetActive(true);
		// A failed Shoot turns the projectile off again and leaves shootIndex where it is, so the
		// same slot is tried on the next shot.
		hasShot = lstAmmunition[shootIndex].Shoot(transform.position, targetOpponent.transform, -hit);

		if (hasShot)
		{
			shootIndex++;
			if (shootIndex >= lstAmmunition.Count)
			{
				shootIndex = 0;
			}

			if (onAttack != null)
				onAttack(hit);
		}
		else
		{
			lstAmmunition[shootIndex].gameObject.SetActive(false);
		}
	}
	#endregion			
	#region AVATAR FEEDBACK
	void CheckDeathMessages()
	{
		if (SceneInitializer.instance == null)
			return;
		
		// Red structures and red heroes count as enemies. A blue hero's death is reported with its
		// name, unless it is the selected hero, which gets a message of its own.
		if(characterType == CharacterType.Tower)
		{
			if (myLayer == redStructureLayer)
			{
				SceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_ENEMY_TOWER_DESTROYED);
			}
			else
			{
				SceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_ALLY_TOWER_DESTROYED);
			}
		}
		
		if(characterType == CharacterType.Hero)
		{
			if (myLayer == redLayer)
			{
				SceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_ENEMY_HERO_KILLED + sName);
			}
			else if(InputController.instance == null || gameObject != InputController.instance.hero)
			{
				SceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_ALLY_HERO_KILLED + sName);
			}
			else
			{
				SceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_SELECTED_HERO_KILLED);
			}
		}
	}
	
	void MinimapAttackedFeedback()
	{
		if (healthManager == null || healthManager.mapX == null)
			return;
		
		minimapFeedbackRepeated++;
		// Each call swaps between the alert and normal minimap materials. After
		// minimapFeedbackTimes calls (12 x 0.3 s, about 3.6 s), the blinking stops and the normal
		// material is restored.
		Renderer mapRenderer = healthManager.mapX.GetComponent<Renderer>();
		if(mapRenderer.material == minimapOriginalMaterial)
		{
			mapRenderer.material = minimapAlertMaterial;
		}
		else
		{
			mapRenderer.material = minimapOriginalMaterial;
		}
		
		if(minimapFeedbackRepeated >= minimapFeedbackTimes)
		{
			CancelInvoke("MinimapAttackedFeedback");
			minimapFeedbackRepeated = 0;
			mapRenderer.material = minimapOriginalMaterial;
		}
	}
	
	void CheckDamagedMessages()
	{
		if (SceneInitializer.instance == null)
			return;

		// Only blue towers and sources send alerts, at most once per interval. The minimap marker
		// then blinks every 0.3 s when an alert material is set.
		if(lastTowerSourceAttackedTime <= 0)
		{
			if(characterType == CharacterType.Tower)
			{
				if (myLayer == blueStructureLayer)
				{
					SceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_ALLY_TOWER_UNDER_ATTACK);
					lastTowerSourceAttackedTime = feedbackTowerSourceAttackedInterval;
					
					if(minimapAlertMaterial != null)
					{
						InvokeRepeating("MinimapAttackedFeedback",0.3f,0.3f);
					}
				}
			}
			else if(characterType == CharacterType.Source)
			{
				if(myLayer == blueStructureLayer)
				{
					SceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_ALLY_SOURCE_UNDER_ATTACK);
					lastTowerSourceAttackedTime = feedbackTowerSourceAttackedInterval;
					
					if(minimapAlertMaterial != null)
					{
						InvokeRepeating("MinimapAttackedFeedback",0.3f,0.3f);
					}
				}
			}
		}
	}
	
	void CheckLevelUpMessages()
	{
		if (SceneInitializer.instance == null || InputController.instance == null)
			return;

		// The selected hero gets its own message. Other blue heroes are named, and red heroes get
		// no message.
		if(gameObject == InputController.instance.hero)
		{
			SceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_SELECTED_HERO_LEVEL_UP);
		}
		else if(gameObject.layer == blueLayer)
		{
			SceneInitializer.instance.ShowMessage(sName + Strings.EVENT_FEEDBACK_ALLY_HERO_LEVEL_UP);
		}
	}
	#endregion
	void DeathFX()
	{
		if (fxDeath != null)
		{
			fxDeath.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
		}
	}
	#region LOAD STATS OF CHARACTER

	public void LoadHeroStats()
	{
		if (heroStats == null)
		{
			Debug.LogError("Missing HeroStats Prefab");
			return;
		}
		// Copies every base stat and its per-level increment from heroStats. The xpNextLevel
		// copied here is worked out again by RefreshXPNextLevel when AwakeCharacter runs
		// afterwards.
		sName = heroStats.sName;

		hpMax = heroStats.hpMax;
		hpMaxIncreasePerLevel = heroStats.hpMaxIncreasePerLevel;

		hpCurrent = heroStats.hpCurrent;

		xpCurrent = heroStats.xpCurrent;
		xpNextLevel = heroStats.xpNextLevel;
		xpPowerPerLevel = heroStats.xpPowerPerLevel; // Incremento de XP

		abilityRegeneration = heroStats.abilityRegeneration;
		abilityRegenerationIncreasePerLevel = heroStats.abilityRegenerationIncreasePerLevel;

		damage = heroStats.damage;
		damageIncreasePerLevel = heroStats.damageIncreasePerLevel;

		movement = heroStats.movement;
		movementIncreasePerLevel = heroStats.movementIncreasePerLevel;

		armor = heroStats.armor;
		armorIncreasePerLevel = heroStats.armorIncreasePerLevel;

		attackRange = heroStats.attackRange;
		viewRange = heroStats.viewRange;
		chaseRange = heroStats.chaseRange;

		attackIncreasePerLevel = heroStats.attackRangeIncreasePerLevel;

		levelCurrent = heroStats.levelCurrent;
	}
	#endregion
	#region SET XP
	public void SetCurrentXP(float bonusXP)
	{
		// Only XP is added here and the level never changes. At level 30, XP stops one short of
		// the threshold. Example: threshold 8000, 7950 XP plus 100 gives 7999.
		if (levelCurrent >= 30 && (xpCurrent + bonusXP) > xpNextLevel)
			xpCurrent = xpNextLevel - 1; 
		else
			xpCurrent += bonusXP;
	}
	#endregion
	public void ReturnToAltar(bool showMessage)
	{
		if(isPlayer)
		{
			// Nothing happens for a unit on the Morto layer or one without a spawnPoint or target.
			// Non-player units are never sent back.
			if(gameObject.layer == mortoLayer || spawnPoint == null || target == null)
			{
				//nothing happens
			}
			else
			{
				if(showMessage && SceneInitializer.instance != null)
				{
					SceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR_PLAYER);
				}

				// The flag keeps FixedUpdate steering the hero toward the altar every step, until
				// the hero's death clears it.
				returningToAltar = true;

				Interaction_Chase chase = GetComponent<Interaction_Chase>();
				if (chase != null)
					chase.ClearChaseTarget();
				behavior.Fsm.Variables.GetFsmGameObject("Opponent").Value = null;
				target.transform.position = spawnPoint.position;
				if (chase != null)
					chase.SetChaseTarget(target);
				behavior.Fsm.Event("Target Set");
			}
		}
	}
	void MoveFarAway()
	{
		// Moves the body to a far-off point and hides the health bar instead of destroying the
		// unit, so it can respawn later.
		myTransform.position = new Vector3(-6000, 100001, -60001);

		if(healthManager != null)
			healthManager.HideHealthBar();
	}

	public void SetSkin()
	{
		// skinIndex must be within the skins list; the skin's own buffs go to this hero.
		if (skins != null && skinIndex >= 0 && skinIndex < skins.Count)
		{
			skins[skinIndex].InitSkin(gameObject);
		}
	}
	#region BUFF SYSTEM
	private void BuffBehaviour()
	{
		refreshBuffs = false;
		refreshBuffList = false;
		
		// For Duration buffs, both timers advance. The counter rises each time an interval passes,
		// up to applicationTimes. Example: interval 1 s, 3 applications, applied before the first
		// interval: the counter is 1 at once, 2 after 1 s and 3 after 2 s. Buffs that expire are
		// removed once the loop ends.
		for(int i = 0; i < listBuffAttributes.Count; i++)
		{
			switch(listBuffAttributes[i].buffManagement)
			{
			case EffectManagement.Duration:
				listBuffAttributes[i].buffDurationTimer += Time.fixedDeltaTime;
				if(listBuffAttributes[i].applicationTimesCounter < listBuffAttributes[i].applicationTimes)
				{
					listBuffAttributes[i].applicationIntervalTimer += Time.fixedDeltaTime;
					if(listBuffAttributes[i].applicationIntervalTimer > listBuffAttributes[i].applicationInterval)
					{
						listBuffAttributes[i].applicationIntervalTimer = 0;
						listBuffAttributes[i].applicationTimesCounter++;
						refreshBuffs = true;
					}
				}
				
				if(listBuffAttributes[i].buffDurationTimer > listBuffAttributes[i].buffDuration)
				{
					listBuffAttributes[i].expired = true;
					refreshBuffs = true;
					refreshBuffList = true;
				}
				break;
			case EffectManagement.Aura:
				// An aura out of range counts down its duration. An aura in range keeps adding
				// applications and is never flagged as expired.
				if(listBuffAttributes[i].outrangedAura)
				{
					listBuffAttributes[i].buffDurationTimer += Time.fixedDeltaTime;
					if(listBuffAttributes[i].buffDurationTimer > listBuffAttributes[i].buffDuration)
					{
						listBuffAttributes[i].expired = true;
						refreshBuffs = true;
						refreshBuffList = true;
					}
				}
				else
				{
					if(listBuffAttributes[i].applicationTimesCounter < listBuffAttributes[i].applicationTimes)
					{
						listBuffAttributes[i].applicationIntervalTimer += Time.fixedDeltaTime;
						if(listBuffAttributes[i].applicationIntervalTimer > listBuffAttributes[i].applicationInterval)
						{
							listBuffAttributes[i].applicationIntervalTimer = 0;
							listBuffAttributes[i].applicationTimesCounter++;
							refreshBuffs = true;
						}
					}
				}
				break;
			}
		}
		
		if(refreshBuffList)
		{
			RefreshBuffList();
		}
		if(refreshBuffs)
		{
			RefreshBuffValues();
		}
	}
	
	public void SetBuff(int ID, GameObject buffer, BuffType buffType, BuffCalculationType calculationType, float buffValue, EffectManagement buffManagement, float buffDuration, int applicationTimes, float applicationInterval, bool applyBeforeFirstInterval, bool isStackable)
	{
		for(int i = 0; i < listBuffAttributes.Count; i++)
		{
			if(listBuffAttributes[i].ID == ID)
			{
				// Renewing an aura with the same ID only resets its countdown and puts it back in
				// range; no second copy is added. A non-stackable Duration buff with the same ID
				// is flagged as expired and replaced by the new one, while stackable buffs build
				// up side by side.
				if(listBuffAttributes[i].buffManagement == EffectManagement.Aura)
				{
					listBuffAttributes[i].outrangedAura = false;
					listBuffAttributes[i].buffDurationTimer = 0;
					listBuffAttributes[i].expired = false;
					return;
				}
				else if(listBuffAttributes[i].buffManagement == EffectManagement.Duration && !listBuffAttributes[i].isStackable)
				{
					listBuffAttributes[i].expired = true;
					refreshBuffList = true;
					refreshBuffs = true;
				}
			}
		}
		
		//Instada nova instancia de buffs
		BuffAttributes newBuff = new BuffAttributes();
		
		//Configura os parametros do buff
		newBuff.ID = ID;
		
		newBuff.buffer = buffer;
		
		newBuff.buffType = buffType;
		newBuff.calculationType = calculationType;
		newBuff.buffValue = buffValue;
		newBuff.buffManagement = buffManagement;
		
		newBuff.buffDuration = buffDuration;
		newBuff.isStackable = isStackable;
		
		newBuff.applicationTimes = applicationTimes;
		newBuff.applicationInterval = applicationInterval;
		
		// A counter of 1 makes the buff count at once. A counter of 0 adds nothing until the first
		// interval passes.
		if(applyBeforeFirstInterval)
		{
			newBuff.applicationTimesCounter = 1;
		}
		else
		{
			newBuff.applicationTimesCounter = 0;
		}
		
		listBuffAttributes.Add(newBuff);

		// Expired entries are removed before the totals are rebuilt, so a replaced buff does not
		// count twice.
		if (refreshBuffList)
		{
			RefreshBuffList();
			refreshBuffList = false;
		}

		RefreshBuffValues();
	}
	
	public void OutOfEffectRange(int ID)
	{
		// Every buff and health-over-time entry with this ID is marked, which starts its
		// out-of-range countdown.
		for(int i = 0; i < listBuffAttributes.Count; i++)
		{
			if(listBuffAttributes[i].ID == ID)
			{
				listBuffAttributes[i].outrangedAura = true;
			}
		}
		
		for(int f = 0; f < listHealthOverTime.Count; f++)
		{
			if(listHealthOverTime[f].ID == ID)
			{
				listHealthOverTime[f].outrangedAura = true;
			}
		}
	}

	void RefreshBuffList()
	{
		tmpListBuffAttributes.Clear();
		for (int i = 0; i < listBuffAttributes.Count; i++)
		{
			if (!listBuffAttributes[i].expired)
			{
				tmpListBuffAttributes.Add(listBuffAttributes[i]);
			}
		}
		
		// The lists swap references, so the old list becomes the spare that is cleared on the next
		// call.
		List<BuffAttributes> previousBuffAttributes = listBuffAttributes;
		listBuffAttributes = tmpListBuffAttributes;
		tmpListBuffAttributes = previousBuffAttributes;
	}
	
	float BuffAmount(BuffAttributes buff, float baseValue)
	{
		// A Percentage buff is a share of the unit's base stat; an Absolute one is the value
		// itself. Either is multiplied by the applications so far.
		float value = buff.buffValue;
		if (buff.calculationType == BuffCalculationType.Percentage)
		{
			// Example: 10% of a base of 300 with 2 applications adds 60.
			value = baseValue * buff.buffValue / 100f;
		}
		return value * buff.applicationTimesCounter;
	}
	
	void RefreshBuffValues()
	{
		// Totals are rebuilt from 0 on every call, so removing or expiring a buff needs no
		// subtraction.
		hpMaxBuff = 0;
		damageBuff = 0;
		armorBuff = 0;
		movementBuff = 0;
		attackRangeBuff = 0;
		abilityRegenerationBuff = 0;
		
		for(int i = 0; i < listBuffAttributes.Count; i++)
		{
			BuffAttributes buff = listBuffAttributes[i];
			switch(buff.buffType)
			{
			case BuffType.HealthBuff:
				// Health, armor and damage values are cut down to whole numbers one buff at a
				// time. Example: 7.5 applied 3 times adds 22.
				hpMaxBuff += (int)BuffAmount(buff, hpMax);
				break;
			case BuffType.ArmorBuff:
				armorBuff += (int)BuffAmount(buff, armor);
				break;
			case BuffType.DamageBuff:
				damageBuff += (int)BuffAmount(buff, damage);
				break;
			case BuffType.AbilityRegenerationBuff:
				abilityRegenerationBuff += BuffAmount(buff, abilityRegeneration);
				break;
			case BuffType.AttackRangeBuff:
				attackRangeBuff += BuffAmount(buff, attackRange);
				break;
			case BuffType.MovementBuff:
				movementBuff += BuffAmount(buff, movement);
				break;
			default:
				break;
			}
		}

		
		// The new totals are pushed to the colliders, health bar, FSM and steering agent straight
		// away.
		RefreshBuffs();

		if (isPlayer)
			RefreshHPLabel();
	}

	public void RemoveBuff(int ID)
	{
		// Only the first entry with a matching ID is removed.
		for (int i = 0; i < listBuffAttributes.Count; i++)
		{
			if (listBuffAttributes[i].ID == ID)
			{
				listBuffAttributes.RemoveAt(i);
				RefreshBuffValues();
				break;
			}
		}
	}
	#endregion
	#region HEALTH OVER TIME SYSTEM
	public void RemoveHOT(int ID)
	{
		for(int i = 0; i < listHealthOverTime.Count; i++)
		{
			if(listHealthOverTime[i].ID == ID)
			{
				// Only the first entry with a matching ID is removed, and HP is not changed.
				listHealthOverTime.RemoveAt(i);
				break;
			}
		}
	}
	
	public void SetHealthOverTime(int ID, GameObject caster, EffectManagement effectManagement, float effectValue, float effectIncrease, int applicationTimes ,float applicationInterval, float effectDuration, bool ignoreArmor, bool ignoreInvincibility, bool applyBeforeFirstInterval, bool isStackable)
	{
		for(int i = 0; i < listHealthOverTime.Count; i++)
		{
			if(listHealthOverTime[i].ID == ID)
			{
				// Renewing an aura with the same ID resets its countdown and puts it back in range
				// without adding a copy. A non-stackable Duration entry is flagged as expired, and
				// the next HealthOverTimeBehaviour removes it.
				if(listHealthOverTime[i].effectManagement == EffectManagement.Aura)
				{
					listHealthOverTime[i].effectDurationTimer = 0;
					listHealthOverTime[i].outrangedAura = false;
					return;
				}
				else if(listHealthOverTime[i].effectManagement == EffectManagement.Duration && !listHealthOverTime[i].isStackable)
				{
					listHealthOverTime[i].expired = true;
					refreshHealthOverTimeList = true;
				}
			}
		}
		
		//Instada nova instancia de HealthOverTime
		EffectHealthOverTime newHealthOverTime = new EffectHealthOverTime();
		
		//Configura os parametros do buff
		newHealthOverTime.ID = ID;
		
		newHealthOverTime.caster = caster;
		newHealthOverTime.effectManagement = effectManagement;
		newHealthOverTime.effectValue = effectValue;
		newHealthOverTime.effectIncrease = effectIncrease;
		
		newHealthOverTime.applicationTimes = applicationTimes;
		newHealthOverTime.applicationInterval = applicationInterval;
		newHealthOverTime.ignoreArmor = ignoreArmor;
		newHealthOverTime.isStackable = isStackable;
		newHealthOverTime.ignoreInvincibility = ignoreInvincibility;
		
		newHealthOverTime.effectDuration = effectDuration;
		newHealthOverTime.effectDurationTimer = 0;
		
		if(applyBeforeFirstInterval)
		{
			newHealthOverTime.applicationTimesCounter = 1;
			// The first application uses effectValue alone, because the counter is still 0 at that
			// point, and then the counter is set to 1.
			SetCurrentHealth((int)effectValue, ignoreArmor, ignoreInvincibility);
		}
		else
		{
			newHealthOverTime.applicationTimesCounter = 0;
		}
		
		listHealthOverTime.Add(newHealthOverTime);
	}
	
	private void HealthOverTimeBehaviour()
	{
		refreshHealthOverTimeList = false;
		
		for(int i = 0; i < listHealthOverTime.Count; i++)
		{
			EffectHealthOverTime hot = listHealthOverTime[i];
			if (hot.expired)
			{
				refreshHealthOverTimeList = true;
			}
			else
			{
				switch (hot.effectManagement)
				{
				case EffectManagement.Duration:
					// A Duration effect expires when its time runs out or when all its
					// applications are used, whichever happens first.
					if (hot.effectDurationTimer < hot.effectDuration)
					{
						hot.effectDurationTimer += Time.fixedDeltaTime;
						if (hot.applicationTimesCounter < hot.applicationTimes)
						{
							hot.applicationIntervalTimer += Time.fixedDeltaTime;
							if (hot.applicationIntervalTimer > hot.applicationInterval)
							{
								ApplyHealthOverTime(hot);
							}
						}
						else
						{
							hot.expired = true;
							refreshHealthOverTimeList = true;
						}
					}
					else
					{
						hot.expired = true;
						refreshHealthOverTimeList = true;
					}
					break;
				case EffectManagement.Aura:
					if (hot.outrangedAura)
					{
						if (hot.effectDurationTimer < hot.effectDuration)
						{
							hot.effectDurationTimer += Time.fixedDeltaTime;
						}
						else
						{
							hot.expired = true;
							refreshHealthOverTimeList = true;
						}
					}

					// Auras keep applying whether in range or not, and they expire when their
					// applications run out or, once out of range, when the countdown ends.
					if (hot.applicationTimesCounter < hot.applicationTimes)
					{
						hot.applicationIntervalTimer += Time.fixedDeltaTime;
						if (hot.applicationIntervalTimer > hot.applicationInterval)
						{
							ApplyHealthOverTime(hot);
						}
					}
					else
					{
						hot.expired = true;
						refreshHealthOverTimeList = true;
					}
					break;
				// Permanent effects apply on every interval and only leave through RemoveHOT or
				// RemoveHealthOverTime.
				case EffectManagement.Permanent:
					hot.applicationIntervalTimer += Time.fixedDeltaTime;
					if (hot.applicationIntervalTimer > hot.applicationInterval)
					{
						ApplyHealthOverTime(hot);
					}
					break;
				}
			}
		}

		if (refreshHealthOverTimeList)
			RefreshHealthOverTimeList();
	}

	void ApplyHealthOverTime(EffectHealthOverTime hot)
	{
		// Example: effectValue −10 with increase −2 deals −10, −12, −14 on counters 0, 1 and 2.
		// The (int) cast cuts toward zero, and the armor and invincibility flags pass through
		// unchanged.
		SetCurrentHealth((int)(hot.effectValue + (hot.effectIncrease * hot.applicationTimesCounter)), hot.ignoreArmor, hot.ignoreInvincibility);
		hot.applicationTimesCounter++;
		hot.applicationIntervalTimer = 0;
	}

	void RefreshHealthOverTimeList()
	{
		tmpListHealthOverTime.Clear();
		for (int i = 0; i < listHealthOverTime.Count; i++)
		{
			if (!listHealthOverTime[i].expired)
			{
				tmpListHealthOverTime.Add(listHealthOverTime[i]);
			}
		}
		// The lists swap references, so the old list becomes the spare for the next call.
		List<EffectHealthOverTime> previousHealthOverTime = listHealthOverTime;
		listHealthOverTime = tmpListHealthOverTime;
		tmpListHealthOverTime = previousHealthOverTime;
	}
	
	public void RemoveHealthOverTime(int ID)
	{
		// Only the first entry with a matching ID is removed, and HP is not changed.
		for(int i = 0; i < listHealthOverTime.Count; i++)
		{
			if(listHealthOverTime[i].ID == ID)
			{
				listHealthOverTime.RemoveAt(i);
				break;
			}
		}
	}
	#endregion
}
