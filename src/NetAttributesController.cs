/*
 * Holds the combat and progression state of one networked unit (hero, minion, tower or source) and
 * keeps it in step between a uLink server and its clients. AwakeCharacter wires the unit once. It
 * picks the PlayMaker FSM, builds the projectile pool, finds HUD widgets for the local player, and
 * pushes ranges, HP, damage and speed into the colliders, the FSM and the health manager.
 * FixedUpdate then drives the shared timers: skill and item cooldowns, buffs, health-over-time
 * effects, the respawn countdown and the return to the altar. HP changes go through
 * SetCurrentHealth, which acts only on the server and sends deaths, levels and cooldowns to the
 * other peers by RPC. In this class the buff totals are written only by RefreshBuffValues, which
 * sums the buff list and then re-applies every derived stat.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using Network = uLink.Network;

public class NetAttributesController : MonoBehaviour
{
	#region PUBLIC FIELDS

	/// <summary>
	/// The FSM that every state check and event in this class goes through. AwakeCharacter
	/// overwrites it with the single child FSM, or with behaviorPlayer for player and
	/// network-player units.
	/// </summary>
	public PlayMakerFSM behavior;
	public PlayMakerFSM behaviorPlayer;
	
	/// <summary>
	/// Carries FSM events and bools (NetEvent, SetNetBool) for respawn and the altar return.
	/// FixedUpdate calls it without a null check when a hero's respawn timer runs out, so it must
	/// be assigned for heroes.
	/// </summary>
	public NetFSMWrapper Wrapper;
	/// <summary>
	/// Projectile pool. The inspector supplies one template at index 0, and AwakeCharacter or
	/// ServerShot expands it to totalAmmunition inactive instances that are fired round-robin
	/// through shootIndex.
	/// </summary>
	public List<NetAmmunition> lstAmmunition = new List<NetAmmunition>();
	public int totalAmmunition = 10;
	/// <summary>
	/// Next pool slot to fire. It advances only after a successful Shoot and wraps to 0 past the
	/// end of the list.
	/// </summary>
	int shootIndex;
	
	Transform feedbackTransform;
	Vector3 disableFeedbackPosition;
	public CharacterType characterType;
	
	/// <summary>
	/// The FSM's "damage" int. RefreshDamage writes floor(damage) + damageBuff into it on the
	/// server, and ServerShot reads the same variable back as the projectile damage.
	/// </summary>
	public HutongGames.PlayMaker.FsmInt FSMDamage;

	public int hpMax;
	public int hpMaxIncreasePerLevel;

	/// <summary>
	/// Buff totals like this one are sums over listBuffAttributes, computed in RefreshBuffValues.
	/// The effective maximum used everywhere is hpMax + hpMaxBuff.
	/// </summary>
	public int hpMaxBuff;
	
	public int hpCurrent;
	public float xpCurrent;
	public float xpTotalAmount;
	/// <summary>
	/// Exponent of the XP curve. The threshold at level L is pow(L, this) * 100, rounded to a
	/// multiple of 10, so with 1.4 level 2 needs 260 and level 3 needs 470.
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
	
	/// <summary>
	/// Summed with abilityRegenerationBuff, this gives the rate in cooldown seconds per second at
	/// which skill cooldowns fill in FixedUpdate. At zero or below, cooldowns stop filling.
	/// </summary>
	public float abilityRegeneration;
	public float abilityRegenerationIncreasePerLevel;

	public float abilityRegenerationBuff;

	public float abilityCurrent;
	
	/// <summary>
	/// Melee hits deal -(int)(damage + damageBuff), so the fraction is truncated: 42.8 with a buff
	/// of 5 deals 47.
	/// </summary>
	public float damage;
	public float damageIncreasePerLevel;

	public int damageBuff;

	public bool isRanged;

	public float movement;
	public float movementIncreasePerLevel;
	
	public float movementBuff;
	
	/// <summary>
	/// SetCurrentHealth floors this value, adds armorBuff, and takes the sum off each incoming hit
	/// unless that hit ignores armor.
	/// </summary>
	public float armor;
	public float armorIncreasePerLevel;

	public int armorBuff;
	
	public float attackIncreasePerLevel;

	public float attackRangeBuff;
	
	/// <summary>
	/// IncreaseLevel caps this at 30, and at that cap SetCurrentXP stops XP just short of the
	/// threshold.
	/// </summary>
	public int levelCurrent;
	public int LaneNumber;
	
	public bool isPlayer;
	public bool isNetworkPlayer; 
	
	public GameObject target;
	
	#region SKILL COOLDOWN
	/// <summary>
	/// Cooldown progress in seconds for each skill slot. The slot is Ready again once it reaches
	/// cooldownToCast. The array's length sets how many slots FixedUpdate ticks.
	/// </summary>
	public float[] cooldownSkills;
	public float[] cooldownToCast;
	/// <summary>
	/// Item counterparts of the skill cooldowns. Awake sizes both item arrays to 5 slots, which
	/// matches the five item cooldown bars.
	/// </summary>
	public float[] cooldownItems;
	public float[] cooldownToUseItem;
	public bool[] resetSkill = new bool[4];
	#endregion
	
	#region LAYERS
	/// <summary>
	/// Awake resolves these layer numbers by name. Comparisons against myLayer decide a unit's team
	/// throughout the class.
	/// </summary>
	int blueLayer;
	int redLayer;
	int blueStructureLayer;
	int redStructureLayer;
	/// <summary>
	/// The layer named "Morto". FixedUpdate's ground clamps skip units on it, and ReturnToAltar
	/// does nothing while the player is on it.
	/// </summary>
	int mortoLayer;
	
	/// <summary>
	/// The unit's team layer as last set by Awake, by SetLayers or, for minions, by AwakeCharacter
	/// from minionSide. It is also copied into the FSM's "myLayer" variable.
	/// </summary>
	public int myLayer;
	public string myStringLayer;
	#endregion
	
	#region COMPONENTS
	public NetHealthManager NetHealthManager;
	private SteeringAgentComponent steeringAgent;
	#endregion
	
	#region MECANIMS
	HutongGames.PlayMaker.FsmBool isValid;
	#endregion
	
	#region ATTACK AND VIEW COMPONENTS
	/// <summary>
	/// Trigger spheres under the "AttackRange" and "ViewRange" children. RefreshAttackRange and
	/// RefreshViewAndChaseRange write the ranges into their radii.
	/// </summary>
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
	/// <summary>
	/// For minions, 1 selects the red layer in AwakeCharacter, and any other value selects the blue
	/// layer.
	/// </summary>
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
	/// Index of the lane waypoint the unit has reached. While the unit returns to the altar, its
	/// target goes to waypoint laneWayPoint - 1, or to the spawn point when this is 0.
	/// </summary>
	public int laneWayPoint;
	#endregion
	
	#region LEVEL UP SYSTEM
	/// <summary>
	/// IncreaseLevel sets this once the unit is awake.
	/// </summary>
	public bool bLeveledUp;
	#endregion
	
	#region AWAKE SYSTEM
	public bool bAwakened;
	#endregion
	
	
	#region KILL SYSTEM
	public int totalDead;
	#endregion
	
	#region LANE SETTINGS
	NetLaneWaypointController laneA;
	NetLaneWaypointController laneB;
	#endregion
	
	/// <summary>
	/// These tags decide the unit type. Awake and AwakeCharacter also compare against the literal
	/// tags "Tower" and "Nexus".
	/// </summary>
	const string TAG_MINION = "Minion";
	const string TAG_HERO = "Hero";
	
	Transform myTransform;
	/// <summary>
	/// AwakeCharacter sets this to 1 for heroes. heroSlot - 1 picks which of the three HUD player
	/// slots shows the hero's icon and level.
	/// </summary>
	int heroSlot;
	
	/// <summary>
	/// The player's index in the match. AI units get -1 (minion), -2 (tower) or -3 (source), and
	/// SetCurrentHealth gives no kill credit to negative aggressor indices.
	/// </summary>
	public int matchIndex;
	public int tmpHeroSlot;
	
	/// <summary>
	/// While this is set, every FixedUpdate clears the opponent and re-aims the target.
	/// OnSteeringRequestSucceeded clears it within 1.5 units of the spawn point, and death clears
	/// it too.
	/// </summary>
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
	
	/// <summary>
	/// When this is assigned, attacks on the client's own structures flash the minimap marker
	/// between it and the material saved in minimapOriginalMaterial.
	/// </summary>
	public Material minimapAlertMaterial;
	Material minimapOriginalMaterial;
	
	Transform stunEffect;
	
	#region UI
	SpriteText nameSprite;
	SpriteText hpText;
	SpriteText xpText;
	EZGUIProgressBar hpBar;
	EZGUIProgressBar xpBar;
	
	public EZGUIProgressBar[] cooldownBar = new EZGUIProgressBar[4];
	EZGUIProgressBar[] itemCooldownBar = new EZGUIProgressBar[5];
	
	GameObject[] levelUpButton = new GameObject[4];
	EZGUIProgressBar[] skillLevelBar = new EZGUIProgressBar[4];
	
	/// <summary>
	/// Seconds left before a dead hero is revived. FixedUpdate counts it down while the FSM's
	/// isDead is true. RespawnHero adds 5 to nextRespawnHero each time, so deaths wait 10, then 15,
	/// then 20 seconds.
	/// </summary>
	public float respawnHero = 10;
	float nextRespawnHero = 10;
	
	Transform[] heroIcons = new Transform[3];
	SimpleSprite[] heroIconsMaterial = new SimpleSprite[3];
	
	SpriteText[] levelSprite = new SpriteText[3];
	GameObject[] levelSpriteParent = new GameObject[3];
	
	Transform[] skillSlots = new Transform[4];
	
	#endregion
	
	#region CHARACTER MODEL
	[HideInInspector]
	public GameObject characterModel;
	#endregion
	
	#region SKILL SYSTEM
	public int skillPoints;
	#endregion
	
	#region SKILL CONTROLLER
	public NetSkillController skillController;
	#endregion
	
	int random;
	
	#region CHARACTER MATERIALS
	public List<Renderer> heroRenderer;
	#endregion
	
	public int nextUltimateSkill = 5;
	
	#region INVINCIBLE FLAGS
	public bool cannotAttack;
	public bool isInvincible;
	public bool isInvisible;
	public bool disableSkills;
	public bool mantainOpponent;
	#endregion
	
	#region TOWER DEBUFF VALUES
	/// <summary>
	/// Per-index offsets for SetTowerAttributes and SetSourceAttributes. Index 0 takes 120 HP and 4
	/// damage from a tower, and index 2 changes nothing. Indices outside 0..2 throw.
	/// </summary>
	public int[] TowerHp = new int[]{-120,-60,0};
	public int[] TowerDamage = new int[]{-4,-2,0};
	public int[] SourceHp = new int[]{-200,-100,0};
	#endregion
	
	#region TOWER UNDER ATTACK ALERT
	float feedbackTowerSourceAttackedInterval = 15;
	#endregion
	
	#region MINIMAP FEEDBACK
	/// <summary>
	/// Number of 0.3-second toggles in one minimap flash run; 12 of them make about 3.6 seconds.
	/// </summary>
	int minimapFeedbackTimes = 12;
	#endregion
	
	#region BUFF SYSTEM
	/// <summary>
	/// The live buffs. RefreshBuffList swaps this list with tmpListBuffAttributes instead of
	/// allocating, so a reference to it taken earlier may afterwards point to the scratch list.
	/// </summary>
	public List<BuffAttributes> listBuffAttributes = new List<BuffAttributes>();
	private List<BuffAttributes> tmpListBuffAttributes = new List<BuffAttributes>();
	
	/// <summary>
	/// Heal and damage effects over time. Entries are flagged expired, then
	/// RefreshHealthOverTimeList drops them using the same swap as the buff lists.
	/// </summary>
	private List<EffectHealthOverTime> listHealthOverTime = new List<EffectHealthOverTime>();
	private List<EffectHealthOverTime> tmpListHealthOverTime = new List<EffectHealthOverTime>();
	
	/// <summary>
	/// Per-step flags. BuffBehaviour and HealthOverTimeBehaviour clear them at their start and set
	/// them when a stack grows or an entry expires.
	/// </summary>
	private bool refreshBuffs;
	private bool refreshBuffList;
	private bool refreshHealthOverTimeList;
	
	public GameObject myLastOpponent;
	#endregion
	
	#region ALTAR ROTTED MINIONS
	/// <summary>
	/// The local player's client-side respawn countdown while dead. SetClientDeadTime lengthens it
	/// by 5 at each respawn, matching the server's respawnHero.
	/// </summary>
	public float spawnContClient = 10.0f;
	float nextTimeContClient = 10.0f;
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
	/// RefreshMovement softens speed above this value: the part beyond 175 counts half.
	/// </summary>
	float movementCap = 175;

	public Transform ancora1;
	
	#region BOSS SYSTEM
	public bool isBoss;
	#endregion
		
	#endregion
	
	#region ASSISTS SYSTEM
	/// <summary>
	/// The last opponent attacked or marked. FixedUpdate drops it, together with its feedback ring,
	/// once its HP reaches 0.
	/// </summary>
	GameObject targetOpponent;
    #endregion
	
	#region SOUND EFFECTS
	public AudioSource soundEffect;
	public AudioClip levelUpAudio;
	public AudioClip respawAudio;
	public AudioClip deathAudio;
	#endregion
	
	public HeroStats heroStats;
	
	
	#region FEEDBACKS
	Transform enemyFeedback;
	Transform sourceFeedback;
	Transform towerFeedback;
	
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
	/// Seconds until another under-attack alert may show. CheckDamagedMessages sets it to 15, and
	/// FixedUpdate counts it down.
	/// </summary>
	float lastTowerSourceAttackedTime;
	#endregion
	
	public bool isDead;
	
	#region SKINS
	public int skinIndex;
	#endregion
	
	#region ORBS
	SpriteText orbsText;
	
	/// <summary>
	/// Orbs to spend in the store. AwakeCharacter starts each unit at 300, and the server's BuyItem
	/// deducts the price.
	/// </summary>
	public float currOrbs;
	#endregion
	
	[HideInInspector]
	public bool demonRain;
	
	#region ONLINE_VARIABLES
	/// <summary>
	/// The opponent a client uses in ServerShot. On the server, ServerShot reads the FSM's Opponent
	/// instead.
	/// </summary>
	public GameObject netOpponent;
	public string accountID;
	public string userName;
	
	public bool waitForShopResponse;
	
	#endregion
	#region ENUM
	/// <summary>
	/// Awake and AwakeCharacter set this from the tag: "Minion", "Hero", "Tower" or "Nexus"
	/// (Source).
	/// </summary>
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

	public enum Connection_Status
	{
		CONNECTED = 0,
		QUIT = 1,//Quit the Game From the Game Screen
		BACKGROUNDED = 2,//Backgrounded from the Game
		LOST_CONNECTION = 3//Your or  Player Internet get lost
	}
	public Connection_Status connection_status;
	
	bool disconnected;
	
	#region BUFF_STRUCT
	/// <summary>
	/// Selects which stat a buff adds to in RefreshBuffValues; None adds to nothing.
	/// </summary>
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
	/// <summary>
	/// One buff instance. It contributes buffValue times applicationTimesCounter, so a buff of 5
	/// that has stacked 3 times adds 15. buffDurationTimer counts up toward buffDuration, and
	/// applicationIntervalTimer counts toward applicationInterval between stacks.
	/// </summary>
	public class BuffAttributes
	{
		public int ID;
		public int casterIndex;
		
		public GameObject buffer;
		
		public EffectManagement buffManagement;
		public BuffType buffType;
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
	/// One heal or damage over time. Each application passes effectValue + effectIncrease *
	/// applicationTimesCounter to SetCurrentHealth, so with -10 and -2 the ticks are -10, -12, -14
	/// and so on.
	/// </summary>
	public class EffectHealthOverTime
	{
		public int ID;
		public int casterIndex;
		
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
	/// Duration runs on its own timer. Aura stacks while in range and starts its timer once
	/// OutOfEffectRange marks it. Permanent health effects tick without end, while BuffBehaviour
	/// never steps Permanent buffs.
	/// </summary>
	public enum EffectManagement
	{
		Aura,
		Duration,
		Permanent
	}
	#endregion
	
    /// <summary>
    /// Shows or hides each listed renderer and the shadow together. RespawnHero and NetRespawnHero
    /// use it to bring a hero back into view.
    /// </summary>
    public void ActiveHeroRenderer(bool active)
    {
        foreach (Renderer heroRender in heroRenderer)
        {
            heroRender.enabled = active;
        }
        if (shadow != null)
        {
            shadow.enabled = active;
        }
    }
    /// <summary>
    /// Runs on the owner's client at each respawn. The first death counts down 10, then 15, 20 and
    /// so on, mirroring the server's nextRespawnHero.
    /// </summary>
    public void SetClientDeadTime()
    {
        nextTimeContClient += 5;
        spawnContClient = nextTimeContClient;
    }

    public void DisableNet()
    {
        Debug.Log(gameObject.name + " turning off statesync.");
    }
    /// <summary>uLink made this unit here (on the server and on each client): a minion wakes as it comes.</summary>
    void uLink_OnNetworkInstantiate(uLink.NetworkMessageInfo info)
    {
        if (gameObject.tag == TAG_MINION)
            AwakeCharacter();
    }
    /// <summary>
    /// The minimap marker is shown only once AwakeCharacter has run.
    /// </summary>
    public void SetReadyToSpawn()
    {
        readyToSpawn = true;
		if(bAwakened && NetHealthManager != null)
			NetHealthManager.mapX.GetComponent<Renderer>().enabled = true;
    }
    /// <summary>
    /// Units without a NetHealthManager skip the label.
    /// </summary>
    void RefreshLevelLabel()
    {	
		if(NetHealthManager == null)
			return;
		
		NetHealthManager.UpdateLevel(levelCurrent);
    }
    /// <summary>
    /// With overwrite the value replaces the balance; otherwise it is added, so a negative value
    /// spends. Only the owner's client has HUD labels to refresh.
    /// </summary>
    public void SetOrbs(float Orbs, bool overwrite)
    {
        if (overwrite)
        {
            currOrbs = Orbs;
        }
        else
        {
            currOrbs += Orbs;
        }
        Debug.Log("Set Orbs: "+ Orbs + " " + overwrite);
        if (isPlayer && Network.isClient)
        {
            RefreshXPLabel();
            RefreshOrbLabel();
        }
    }
    /// <summary>
    /// A client-side pre-check against the local balance. The server checks again in BuyItem, so a
    /// stale balance here only decides whether the request is sent. waitForShopResponse is set here
    /// and not cleared in this method.
    /// </summary>
    public void BuyItemClient(int indexStoreItem, int price)
    {
        if (currOrbs < price)
        {
            MultiPlayerStoreManager.instance.NotEnoughOrbsPopUp();
            return;
        }
        waitForShopResponse = true;
        GetComponent<uLink.NetworkView>().RPC("BuyItem", uLink.RPCMode.Server, indexStoreItem, price);
    }
    /// <summary>
    /// The server's side of a purchase: it charges the orbs and answers CreateItem with the slot that
    /// holds the item already, or the first free one.
    /// </summary>
    void BuyItem(int indexStoreItem, int price)
    {
        // The item is identified by the sName of the first NetSkill under the store prefab,
        // inactive children included.
        string item = MultiPlayerStoreManager.instance.inGameStoreItems[indexStoreItem].GetComponentsInChildren<NetSkill>(true)[0].sName;
        // An item that is already owned goes back into its own slot; otherwise the first Empty
        // slot is used. If neither exists, slot stays -1 and nothing is charged.
        int slot = Array.FindIndex(skillController.items, i => i != null && i.GetComponent<NetSkill>().sName == item);
        if (slot < 0)
            slot = Array.IndexOf(skillController.itemState, NetSkillController.state.Empty);
        if (!Network.isServer || currOrbs < price || slot < 0)
            return;
        currOrbs -= price;
        // The server creates the item locally first, then sends every other peer the same store
        // index and slot.
        skillController.CreateItem(indexStoreItem, slot);
        GetComponent<uLink.NetworkView>().RPC("CreateItem", uLink.RPCMode.Others, indexStoreItem, slot);
    }
    /// <summary>
    /// Values are truncated for the text: 150.7 of 260 reads "150/260" and fills the bar to about
    /// 0.58.
    /// </summary>
    public void RefreshXPLabel()
    {
        if (isPlayer && Network.isClient)
        {
            xpText.Text = ((int)xpCurrent + "/" + (int)xpNextLevel).ToString();
            xpBar.Value = xpCurrent / xpNextLevel;
        }
    }
    public void RefreshOrbLabel()
    {
        if (isPlayer && Network.isClient)
        {
            orbsText.Text = currOrbs.ToString();
        }
    }
    /// <summary>
    /// The text and the bar use the buffed maximum. For example, 300 HP with hpMax 350 and a buff
    /// of 50 shows "300/400" and a 0.75 bar.
    /// </summary>
    public void RefreshHPLabel()
    {
        if (isPlayer && Network.isClient)
        {
            hpText.Text = hpCurrent + "/" + (hpMax + hpMaxBuff);
            hpBar.Value = ((float)hpCurrent) / ((float)hpMax+hpMaxBuff);
        }
    }
    /// <summary>
    /// Raises the level one step at a time so that each step gets its stat growth. The loop runs
    /// (level - starting level) times, and a target at or below the current level does nothing.
    /// Steps past 30 stop inside IncreaseLevel.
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
    /// One level up: stats first, then the hero's level-up effect, label and message, then the new
    /// level is sent on (server) or shown on the owner's HUD (client).
    /// </summary>
    public void IncreaseLevel()
    {
        if (levelCurrent >= 30)
            return;

        IncreaseStats();

        if (gameObject.tag == TAG_HERO)
        {
            // Each component under Graphics/levelup that has Activate receives the call; missing
            // receivers are allowed.
            transform.Find("Graphics/levelup").BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);

            RefreshLevelLabel();

            CheckLevelUpMessages();
        }
		
		if(bAwakened)
			bLeveledUp = true;
		// The server's level goes to the clients (SetLevel), before the death that gave it is told.
		if(Network.isServer)
			GetComponent<uLink.NetworkView>().RPC("SetLevel", uLink.RPCMode.Others, levelCurrent);
		// the owner's HUD on its client: the "LV" label, the level-up buttons, the XP threshold
		else if(bAwakened && isPlayer)
		{
			levelSprite[0].Text = Strings.HUD_LV + levelCurrent;
			ChangeUI();
		}
    }
    /// <summary>
    /// The unit heals by the per-level HP gain, clamped to the new buffed maximum, and then the
    /// threshold is recomputed. At level 2 with exponent 1.4: 2^1.4 ≈ 2.64, times 10 is 26.4,
    /// rounded to 26, times 10 gives 260.
    /// </summary>
    public void IncreaseStats()
    {
        levelCurrent++;
        skillPoints++;
        IncreaseAttributes();
        hpCurrent += hpMaxIncreasePerLevel;
        if (hpCurrent > hpMax + hpMaxBuff)
            hpCurrent = hpMax + hpMaxBuff;
        // Convert.ToInt32 rounds to the nearest integer (halves to even), which makes the
        // threshold a multiple of 10.
        xpNextLevel = Convert.ToInt32(Mathf.Pow(levelCurrent, xpPowerPerLevel) * 100f / 10f) * 10;
    }
    /// <summary>
    /// Drops every buff and health effect at once. RefreshBuffValues then sums an empty list, so
    /// all buff totals return to 0 and the derived stats are re-applied.
    /// </summary>
    public void DebuffAll()
    {
        listBuffAttributes.Clear();
        tmpListBuffAttributes.Clear();
        listHealthOverTime.Clear();
        tmpListHealthOverTime.Clear();
        RefreshBuffValues();
    }
    /// <summary>
    /// attackRange grows by attackIncreasePerLevel, which LoadHeroStats fills from the hero's
    /// attack-range growth.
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
    /// The set-up runs once, guarded by bAwakened. Later calls only repeat the broadcasts, the
    /// label refresh and the feedback-ring lookup at the end.
    /// </summary>
    public void AwakeCharacter()
    {
        if (!bAwakened)
        {
            // Each unit type starts with 300 orbs.
            currOrbs = 300;
            if (gameObject.tag == TAG_MINION)
            {
                characterType = CharacterType.Minion;

                if (transform.Find("SoundEffect") != null)
                {
                    soundEffect = transform.Find("SoundEffect").GetComponent<AudioSource>();
                }

                soundEffect.dopplerLevel = 1f;
                soundEffect.minDistance = 3f;
                soundEffect.maxDistance = 22f;

                matchIndex = -1;
            }
            else if (gameObject.tag == TAG_HERO)
            {
                heroSlot = 1;

                SetSkin();

                characterType = CharacterType.Hero;

                soundEffect = transform.Find("SoundEffect").GetComponent<AudioSource>();

                soundEffect.dopplerLevel = 1f;
                soundEffect.minDistance = 3f;
                soundEffect.maxDistance = 22f;
            }
            else if (gameObject.tag == "Tower")
            {
                characterType = CharacterType.Tower;
                matchIndex = -2;
            }
            else if (gameObject.tag == "Nexus")
            {
                characterType = CharacterType.Source;
                matchIndex = -3;
            }

            ancora1 = transform.Find("ancora1");//object of the boss
            stunEffect = transform.Find("Graphics/stun");

            // Grows the pool from the single template. With totalAmmunition 10 it adds 9 inactive
            // copies, then replaces the template at index 0 with a tenth copy, so every entry is
            // an instance parked at (5000, 5000, 5000).
            if (lstAmmunition.Count > 0)
            {
                for (int i = 1; i < totalAmmunition; i++)
                {
                    GameObject objAmmunition = Instantiate(lstAmmunition[0].gameObject, new Vector3(5000, 5000, 5000), Quaternion.identity) as GameObject;
                    objAmmunition.SetActive(false);
                    lstAmmunition.Add(objAmmunition.GetComponent<NetAmmunition>());
                }
                GameObject ammunitionFix = Instantiate(lstAmmunition[0].gameObject, new Vector3(5000, 5000, 5000), Quaternion.identity) as GameObject;
                ammunitionFix.SetActive(false);
                lstAmmunition[0] = ammunitionFix.GetComponent<NetAmmunition>();
            }

            NetHealthManager = GetComponent<NetHealthManager>();
            steeringAgent = GetComponent<SteeringAgentComponent>();

            // With exactly one FSM, that FSM is used. With several, the one named "Player" is kept
            // in behaviorPlayer and used only by player units; other units keep the inspector's
            // behavior.
            PlayMakerFSM[] behaviours = GetComponentsInChildren<PlayMakerFSM>();
            if (behaviours.Length == 1)
            {
                behavior = behaviours[0];
            }
            else
            {
                foreach (PlayMakerFSM a in behaviours)
                {
                    if (a.FsmName == "Player")
                    {
                        behaviorPlayer = a;
                    }
                }
                if (isPlayer || isNetworkPlayer)
                {
                    behavior = behaviorPlayer;
                }
            }

            // These lookups need behavior to be set by now. RefreshDamage writes the damage
            // variable, and ServerShot reads it.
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

            SetLevel(levelCurrent);

            // GLOBAL LEVEl UP SYSTEM
            float n = Mathf.Pow(levelCurrent, xpPowerPerLevel);
            // Same curve as IncreaseStats: level 1 gives 1 * 100 / 10 = 10, which after conversion
            // and times 10 means 100 XP for the next level.
            float xpBase = 100f;
            float f = (n * (xpBase)) / 10f;

            xpNextLevel = Convert.ToInt32(f) * 10;

            // NextLevel: the quantity of XP needed to jump to the next level. Same principle had the CurrentXp, but this stores the maximum XP amount, a.k.a max bar.

            laneA = GameObject.Find("LaneA").GetComponent<NetLaneWaypointController>();
            // Both lane objects must exist in the scene, because FixedUpdate reads their waypoint
            // lists while the unit returns to the altar.
            laneB = GameObject.Find("LaneB").GetComponent<NetLaneWaypointController>();

            totalDead = 0;

            // CONFIGURE SKILL CONTROLLER
            if (GetComponent<NetSkillController>() != null)
            {
                skillController = GetComponent<NetSkillController>();
                // StartSkillController runs only inside this once-only block.
                skillController.StartSkillController();
            }

            if (isPlayer)
            {
                // HUD widgets are looked up by scene name and exist only for the local player's
                // hero. The later HUD writes in this class check isPlayer first.
                heroIcons[0] = GameObject.Find("_PlayerSlot1/HeroIcon").transform;
                heroIcons[1] = GameObject.Find("_PlayerSlot2/HeroIcon").transform;
                heroIcons[2] = GameObject.Find("_PlayerSlot3/HeroIcon").transform;

                heroIconsMaterial[0] = heroIcons[0].GetComponent<SimpleSprite>();
                heroIconsMaterial[1] = heroIcons[1].gameObject.GetComponent<SimpleSprite>();
                heroIconsMaterial[2] = heroIcons[2].gameObject.GetComponent<SimpleSprite>();

                levelSprite[0] = GameObject.Find("_PlayerSlot1/BackgroundLevel/HeroLevel").GetComponent<SpriteText>();
                levelSprite[1] = GameObject.Find("_PlayerSlot2/BackgroundLevel/HeroLevel").GetComponent<SpriteText>();
                levelSprite[2] = GameObject.Find("_PlayerSlot3/BackgroundLevel/HeroLevel").GetComponent<SpriteText>();

                for (int i = 0; i < levelSprite.Length; i++)
                {
                    levelSpriteParent[i] = levelSprite[i].gameObject.transform.parent.gameObject;
                }

                nameSprite = GameObject.Find("HeroHUDName").GetComponent<SpriteText>();
                hpText = GameObject.Find("HeroHUDHP").GetComponent<SpriteText>();
                xpText = GameObject.Find("HeroHUDXP").GetComponent<SpriteText>();

                hpBar = GameObject.Find("HPBar").GetComponent<EZGUIProgressBar>() as EZGUIProgressBar;
                xpBar = GameObject.Find("XPBar").GetComponent<EZGUIProgressBar>();

                orbsText = GameObject.Find("OrbLabel/Text").GetComponent<SpriteText>() as SpriteText;

                heroIconsMaterial[0].SetMaterial(heroStats.heroIconsMaterial);
                heroIconsMaterial[0].SetPixelDimensions(new Vector2(Constants.UV_HERO_ICON.width, Constants.UV_HERO_ICON.height));
                heroIconsMaterial[0].SetLowerLeftPixel(new Vector2(Constants.UV_HERO_ICON.x, Constants.UV_HERO_ICON.y));

                // Sprite instance to change text when hero level changes
                levelSprite[0].Text = Strings.HUD_LV + levelCurrent;
            }

            // HP is filled to the buffed maximum before the ranges, HP bar and damage are pushed
            // out below.
            StartHP();

            if (isPlayer)
            {
                GameObject targets = GameObject.Find("Targets");

                if (transform.Find("target") != null)
                {
                    // The child "target" is moved under the scene's "Targets" object, so placing
                    // it does not move the unit. The FSM's target variable points at it, and the
                    // lane, altar and steering code move it.
                    target = transform.Find("target").gameObject;
                    behavior.FsmVariables.GetFsmGameObject("target").Value = target;
                    target.transform.parent = targets.transform;
                }
            }
            else
            {
                GameObject targets = GameObject.Find("Targets");

                if (transform.Find("target") != null)
                {
                    target = transform.Find("target").gameObject;
                    behavior.FsmVariables.GetFsmGameObject("target").Value = target;
                    target.transform.parent = targets.transform;
                }
            }

            // SETUP HERO BEHAVIOUR
            if (gameObject.tag == TAG_HERO)
            {
                if (transform.Find("AISensor") != null)
                {
                    // Heroes get a 25-unit scale on their AI sensor.
                    transform.Find("AISensor").localScale = new Vector3(25, 25, 25);
                }

                if (isPlayer)
                {
                    if (heroSlot > 0)
                    {
                        heroIcons[0] = GameObject.Find("_PlayerSlot1/HeroIcon").transform;
                        heroIcons[1] = GameObject.Find("_PlayerSlot2/HeroIcon").transform;
                        heroIcons[2] = GameObject.Find("_PlayerSlot3/HeroIcon").transform;

                        heroIconsMaterial[0] = heroIcons[0].GetComponent<SimpleSprite>();
                        heroIconsMaterial[1] = heroIcons[1].gameObject.GetComponent<SimpleSprite>();
                        heroIconsMaterial[2] = heroIcons[2].gameObject.GetComponent<SimpleSprite>();

                        levelSprite[0] = GameObject.Find("_PlayerSlot1/BackgroundLevel/HeroLevel").GetComponent<SpriteText>();
                        levelSprite[1] = GameObject.Find("_PlayerSlot2/BackgroundLevel/HeroLevel").GetComponent<SpriteText>();
                        levelSprite[2] = GameObject.Find("_PlayerSlot3/BackgroundLevel/HeroLevel").GetComponent<SpriteText>();

                        for (int i = 0; i < levelSprite.Length; i++)
                        {
                            levelSpriteParent[i] = levelSprite[i].gameObject.transform.parent.gameObject;
                        }

                        nameSprite = GameObject.Find("HeroHUDName").GetComponent<SpriteText>();
                        hpText = GameObject.Find("HeroHUDHP").GetComponent<SpriteText>();
                        xpText = GameObject.Find("HeroHUDXP").GetComponent<SpriteText>();

                        hpBar = GameObject.Find("HPBar").GetComponent<EZGUIProgressBar>() as EZGUIProgressBar;
                        xpBar = GameObject.Find("XPBar").GetComponent<EZGUIProgressBar>();
                    }

                    // heroSlot is 1 here, so the icon and level text go into the first player
                    // slot.
                    heroIconsMaterial[heroSlot - 1].SetMaterial(heroStats.heroIconsMaterial);
                    heroIconsMaterial[heroSlot - 1].SetPixelDimensions(new Vector2(Constants.UV_HERO_ICON.width, Constants.UV_HERO_ICON.height));
                    heroIconsMaterial[heroSlot - 1].SetLowerLeftPixel(new Vector2(Constants.UV_HERO_ICON.x, Constants.UV_HERO_ICON.y));

                    // Sprite instance to change text when hero level changes
                    levelSprite[heroSlot - 1].Text = Strings.HUD_LV + levelCurrent;
                }
            }

            RefreshViewAndChaseRange();
            RefreshAttackRange();
            RefreshHpMax();
            RefreshDamage();
            RefreshMovement();

            RefreshLevelLabel();

            // MINIONS
            if (gameObject.tag == TAG_MINION)
            {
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
                // Non-minions keep the layer set in Awake or SetLayers and only copy it to the
                // FSM.
                behavior.FsmVariables.GetFsmInt("myLayer").Value = myLayer;
            }

            if (minimapAlertMaterial != null && NetHealthManager != null)
            {
                // The marker's current material is saved so that flashing can return to it.
                minimapOriginalMaterial = NetHealthManager.mapX.GetComponent<Renderer>().material;
            }

            bAwakened = true;

            // On the server, player units are scheduled for Disconnection after 30 s. The
            // no-argument CancelInvoke in RespawnHero removes pending calls like this one.
            if (Network.isClient && isPlayer)
            {
                Invoke("PingToServer", 15.0f);
            }
            else if (Network.isServer && isPlayer)
            {
                Invoke("Disconnection", 30.0f);
            }
        }
        // These broadcasts run on every call, including after set-up, so receivers of StartMe and
        // StartLayer must tolerate repeats.
        BroadcastMessage("StartMe", SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("StartLayer", SendMessageOptions.DontRequireReceiver);

        if (isPlayer)
        {
            RefreshXPLabel();
            RefreshOrbLabel();
        }

        if (transform.Find("Feedback"))
        {
            // The rings are looked up under the child "Feedback", and DisableOpponentFeedback
            // later parks them back under it.
            feedbackTransform = transform.Find("Feedback");

            blueEnemyFeedback = feedbackTransform.Find("SelectionRed");
            blueTowerFeedback = feedbackTransform.Find("SelectionRedTower");
            blueSourceFeedback = feedbackTransform.Find("SelectionRedSource");

            redEnemyFeedback = feedbackTransform.Find("SelectionBlue");
            redTowerFeedback = feedbackTransform.Find("SelectionBlueTower");
            redSourceFeedback = feedbackTransform.Find("SelectionBlueSource");

            // A blue unit marks its opponents with the red rings, and a red unit with the blue ones.
            enemyFeedback = myLayer == redLayer ? redEnemyFeedback : blueEnemyFeedback;
            towerFeedback = myLayer == redLayer ? redTowerFeedback : blueTowerFeedback;
            sourceFeedback = myLayer == redLayer ? redSourceFeedback : blueSourceFeedback;
        }
       
        if (gameObject.tag == TAG_HERO)
        {
            NetHealthManager.healthBar.gameObject.GetComponent<NetHealthBar>().SetLayerSide();
        }

        // Parked rings sit 5000 units below their parent.
        disableFeedbackPosition = new Vector3(0, -5000, 0);
    }

    /// <summary>
    /// Pushes every derived stat out after a buff total changes: trigger radii, the HP maximum to
    /// the health manager, FSM damage and speeds, then the level label.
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
    /// <summary>Receiver of NetInputController's "IncreaseSkillLevel" request on the server; the index is 0-based.</summary>
    void IncreaseSkillLevel(int skillIndex)
    {
        skillController.LevelUpSkill(skillIndex);
    }
    /// <summary>
    /// Redraws the owner's skill and item slots from the skill controller. A slot with no levels is
    /// grayed with empty bars. Otherwise it is gray unless Ready, its level bar shows level/max
    /// (level 2 of 4 gives 0.5), and its cooldown bar is full when Ready. The loop assumes at least
    /// four entries in the controller's skill arrays.
    /// </summary>
    public void ChangeUI()
    {
        if (isPlayer && Network.isClient)
        {
            nameSprite.Text = sName.ToUpper();

            RefreshHPLabel();
            RefreshXPLabel();

            for (int x = 0; x < skillSlots.Length; x++)
            {
                if (skillController.skillState[x] == NetSkillController.state.Ready)
                {
                    skillController.Grayscale(x, false);
                }
                else
                {
                    skillController.Grayscale(x, true);
                }

                // While the interface is hidden, the level-up buttons keep their current state.
                if (!Options.HideInterface)
                {
                    if (skillController.CheckLevelUp(x))
                    {
                        levelUpButton[x].SetActive(true);
                    }
                    else
                    {
                        levelUpButton[x].SetActive(false);
                    }
                }


                if (skillController.skillLevels[x] <= 0)
                {
                    skillController.Grayscale(x, true);
                    cooldownBar[x].Value = 0;
                    skillLevelBar[x].Value = 0f;
                }
                else
                {
                    if (skillController.skillState[x] == NetSkillController.state.Ready)
                    {
                        skillController.Grayscale(x, false);
                    }
                    else
                    {
                        skillController.Grayscale(x, true);
                    }

                    skillLevelBar[x].Value = ((float)skillController.skillLevels[x] / (float)skillController.maxSkillLevels[x]);

                    if (skillController.skillState[x] == NetSkillController.state.Ready)
                    {
                        cooldownBar[x].Value = 1f;
                    }
                    else
                    {
                        cooldownBar[x].Value = cooldownSkills[x] / cooldownToCast[x];
                    }
                }
            }

            // Only filled, non-empty item slots are redrawn. An item in cooldown keeps the bar
            // value FixedUpdate gave it.
            for (int i = 0; i < skillController.items.Length; i++)
            {
                if (skillController.items[i] != null && skillController.itemState[i] != NetSkillController.state.Empty)
                {
                    if (skillController.itemState[i] == NetSkillController.state.Ready)
                    {
                        skillController.ItemGrayscale(i, false);
                        itemCooldownBar[i].Value = 1;
                    }
                    else
                    {
                        skillController.ItemGrayscale(i, true);
                    }
                }
            }
        }
    }
	#region MONOBEHAVIOUR METHODS
	/// <summary>
	/// Direcionar camera para os pontos de referencia no personagem
	/// </summary>
	void Update()
	{
		if(Network.isClient && cameraTarget != null && isPlayer && !isDead)
		{
			if (transform.position.x < 1000)
			{
				// The camera target and the offset pivot are detached so they can be placed in
				// world space instead of moving with the hero's transform.
				if (cameraTarget.parent != null)
				{
					cameraTarget.parent = null;
				}

				if (PivotOffset.parent != null)
				{
					PivotOffset.parent = null;
				}
                
				// Both offsets grow with the follow camera's distance. At distance 10, the offset
				// pivot sits 2 units toward negative x and 2.4 toward negative z from the hero.
				float offsetYaw = -(0.25f*(Camera.main.GetComponent<SmoothFollow>().distance-2));
				float offsetPitch = -(0.30f*(Camera.main.GetComponent<SmoothFollow>().distance-2));
				
				PivotOffset.position = new Vector3(transform.position.x+offsetYaw, transform.position.y, transform.position.z+offsetPitch);
                
				if (PivotCamera != null)
				{
					// A heading between 30 and 150 degrees puts the camera pivot 1.5 ahead; a
					// heading between 210 and 330 degrees puts it 2.5 ahead. Other headings leave
					// it unchanged.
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

				// While the run animation plays, the camera target eases toward the pivot ahead of
				// the hero; otherwise it eases toward the offset pivot. Each frame it closes 2.5 ×
				// deltaTime of the gap.
				if (characterModel.GetComponent<Animation>().IsPlaying("run"))
				{
					if (cameraTarget.transform.position != PivotCamera.position)
					{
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

	void FixedUpdate()
	{
		// Nothing ticks until AwakeCharacter has run.
		if(bAwakened)
		{
            // A unit at 0 HP drops its assist target, and on the owner's client the input target
            // is cleared as well.
            if (hpCurrent <= 0)
            {
                if (isPlayer && Network.isClient)
                {
                    NetInputController.instance.targetOpponent = null;
                }

                targetOpponent = null;
            }

            // CHECK to Erase Assist Target
            if (targetOpponent != null && targetOpponent.GetComponent<NetAttributesController>().hpCurrent <= 0)
            {
                if (isPlayer)
                {
                    if (Network.isClient)
                    {
                        GameObject.Find("InputManager").GetComponent<NetInputController>().targetOpponent = null;
                    }
                    // Erase Enemy Feedback
                    DisableOpponentFeedback();
                }
                // The FSM is told its opponent is gone once that opponent's HP reaches 0, whether
                // or not this unit is a player.
                behavior.Fsm.Event("InvalidOpponent");
                targetOpponent = null;
            }
			
			// Speed and FSM damage are re-applied every physics step, so buff changes reach them
			// without an explicit refresh.
			RefreshMovement();
            RefreshDamage();

            BuffBehaviour();
            HealthOverTimeBehaviour();
			
			// Keeps living units at or above the ground. Units on the Morto layer that rise above
			// 1 are sent far off the map instead.
			if(myTransform.position.y < 0 && gameObject.layer != mortoLayer)
			{
				myTransform.position = new Vector3(transform.position.x, 0f, transform.position.z);
			}
			
			if(characterModel.transform.localPosition.y <= 0 && gameObject.layer != mortoLayer)
			{
				characterModel.transform.localPosition = new Vector3(0,0,0);
			}
			
			if(myTransform.position.y > 1 && gameObject.layer == mortoLayer)
			{
				myTransform.position = new Vector3(500000,500000,50000);
			}

			#region COOLDOWN SKILLS
            // Only heroes tick skill and item cooldowns.
            if (gameObject.tag == TAG_HERO)
			{
                if (cooldownSkills.Length > 0)
                {
                    for (int i = 0; i < cooldownSkills.Length; i++)
                    {
                        if (skillController.skillLevels[i] <= 0 && !skillController.inGray[i])
                        {
                            skillController.Grayscale(i, true);
                        }
                        // Skills show gray during these FSM states. In any other state, leveled
                        // skills that are Ready lose the gray.
                        if (behavior.ActiveStateName == "Skill" || behavior.ActiveStateName == "Skill Anticipation" || behavior.ActiveStateName == "Dead" || behavior.ActiveStateName == "ZeroHP" || behavior.ActiveStateName == "Stun")
                        {
                            if (!skillController.inGray[i])
                            {
                                skillController.Grayscale(i, true);
                            }
                        }
                        else if (behavior.ActiveStateName != "Skill" && behavior.ActiveStateName != "Skill Anticipation" && behavior.ActiveStateName != "Dead" && behavior.ActiveStateName != "ZeroHP" && behavior.ActiveStateName != "Stun")
                        {
                            if (skillController.skillLevels[i] > 0)
                            {
                                if (skillController.skillState[i] == NetSkillController.state.Ready && skillController.inGray[i])
                                {
                                    skillController.Grayscale(i, false);
                                }
                            }
                        }

                        // The cancel icon shows only while a skill is in Anticipation, and only
                        // for the owner.
                        if (isPlayer && skillController.initiated[i])
                        {
                            if (skillController.skillState[i] == NetSkillController.state.Anticipation)
                            {
                                if (skillController.cancelIcon[i].GetComponent<Renderer>().enabled == false)
                                {
                                    skillController.cancelIcon[i].GetComponent<Renderer>().enabled = true;
                                }
                            }
                            else
                            {
                                if (skillController.cancelIcon[i].GetComponent<Renderer>().enabled == true)
                                {
                                    skillController.cancelIcon[i].GetComponent<Renderer>().enabled = false;
                                }
                            }
                        }

                        // The fill rate is abilityRegeneration plus its buff per second, so a
                        // cooldown of 8 at a rate of 2 is Ready after about 4 seconds. When full,
                        // progress resets to 0 and the state turns Ready.
                        if (skillController.skillState[i] == NetSkillController.state.InCooldown)
                        {
                            if (cooldownSkills[i] < cooldownToCast[i])
                            {
                                if ((abilityRegeneration + abilityRegenerationBuff > 0))
                                {
                                    cooldownSkills[i] += (Time.fixedDeltaTime) * (abilityRegeneration+abilityRegenerationBuff);
									
									if(isPlayer)
                                    	cooldownBar[i].Value = cooldownSkills[i] / cooldownToCast[i];
                                }
                            }
                            else
                            {
                                cooldownSkills[i] = 0f;
                                skillController.skillState[i] = NetSkillController.state.Ready;

                                if (isPlayer)
								{
                                    cooldownBar[i].Value = 1;
								}
                            }
						}
					}
				}

                #region COOLDOWN ITEMS
                // Empty item slots are skipped.
                if (cooldownItems.Length > 0)
                {
                    for (int i = 0; i < cooldownItems.Length; i++)
                    {
                        if (skillController.itemState[i] == NetSkillController.state.Empty)
                        {
                            continue;
                        }

                        if (behavior.ActiveStateName == "Skill" || behavior.ActiveStateName == "Skill Anticipation" || behavior.ActiveStateName == "Dead" || behavior.ActiveStateName == "ZeroHP" || behavior.ActiveStateName == "Stun")
                        {
                            if (!skillController.itemInGray[i])
                            {
                                skillController.ItemGrayscale(i, true);
                            }
                        }
                        else if (behavior.ActiveStateName != "Skill" && behavior.ActiveStateName != "Skill Anticipation" && behavior.ActiveStateName != "Dead" && behavior.ActiveStateName != "ZeroHP" && behavior.ActiveStateName != "Stun")
                        {
                            if (skillController.itemState[i] != NetSkillController.state.Empty)
                            {
                                if (skillController.itemState[i] == NetSkillController.state.Ready)
                                {
                                    if (skillController.itemInGray[i])
                                    {
                                        skillController.ItemGrayscale(i, false);
                                    }
                                }
                            }
                        }

                        if (isPlayer)
                        {
                            if (skillController.itemState[i] == NetSkillController.state.Anticipation)
                            {
                                if (skillController.itemCancelIcon[i].GetComponent<Renderer>().enabled == false)
                                {
                                    skillController.itemCancelIcon[i].GetComponent<Renderer>().enabled = true;
                                }
                            }
                            else
                            {
                                if (skillController.itemCancelIcon[i].GetComponent<Renderer>().enabled == true)
                                {
                                    skillController.itemCancelIcon[i].GetComponent<Renderer>().enabled = false;
                                }
                            }
                            // Item cooldowns run only on the owner's instance. They fill at one
                            // second per second regardless of the regeneration rate, although
                            // nothing fills while regeneration plus buff is 0 or less.
                            // SetItemReady ends the cooldown.
                            if (skillController.itemState[i] == NetSkillController.state.InCooldown)
                            {
                                if (cooldownItems[i] < cooldownToUseItem[i])
                                {
                                    if ((abilityRegeneration + abilityRegenerationBuff > 0))
                                    {
                                        cooldownItems[i] += (Time.fixedDeltaTime);
                                        itemCooldownBar[i].Value = cooldownItems[i] / cooldownToUseItem[i];
                                    }
                                }
                                else
                                {
                                    itemCooldownBar[i].Value = 1;

                                    skillController.SetItemReady(i);
                                }
                            }
                        }
                    }
                }
				#endregion
			}
			#endregion
			
            // The owner's client counts its own respawn timer down to 0 while dead.
            if(Network.isClient && isDead && isPlayer)
            {
                if (spawnContClient > 0)
                {
                    spawnContClient = spawnContClient - Time.fixedDeltaTime;
                }
                else
                {
                    spawnContClient = 0;
                }
            }
			
			// respawnHero counts down while the FSM's isDead flag is set.
			if(behavior.Fsm.GetFsmBool("isDead").Value == true && respawnHero > 0)
			{
				respawnHero = respawnHero - Time.fixedDeltaTime;
			}
			
			// Once it runs out, an FSM in Dead is sent EndDead, and a hero in any other state
			// except Disconnected is marked alive and valid with no opponent. The value stays at
			// or below 0, so this repeats each step until it is reset, as RespawnHero does.
			if(respawnHero <= 0)
			{
				if(behavior.ActiveStateName == "Disconnected")
				{
					//skip
				}
				else if(behavior.ActiveStateName == "Dead")
				{
					Wrapper.NetEvent("EndDead");
				}
				else if(gameObject.tag == TAG_HERO)
				{
					Wrapper.SetNetBool("isDead", false);
					Wrapper.SetNetBool("isValid", true);
					
					behavior.Fsm.GetFsmGameObject("Opponent").Value = null;
				}
			}
			
			if(lastTowerSourceAttackedTime > 0)
			{
				lastTowerSourceAttackedTime -= Time.fixedDeltaTime;
			}
			
			//Retorno pra pontos de volta
			if(returningToAltar)
			{
				// While returning, the unit has no opponent, and each step its target goes one
				// waypoint back along its own lane for its team. LaneNumber 1 uses LaneA and any
				// other value uses LaneB; at waypoint 0 the target is the spawn point.
				behavior.Fsm.Variables.GetFsmGameObject("Opponent").Value = null;
		        if(laneWayPoint > 0)
		        {
					if(LaneNumber == 1)
					{
						if(myLayer == blueLayer)
						{
							target.transform.position = laneA.blueWaypoints[(laneWayPoint-1) ].transform.position;
							Wrapper.NetEvent("Target Set");
						}
						else if(myLayer == redLayer)
						{
							target.transform.position = laneA.redWaypoints[(laneWayPoint-1) ].transform.position;
							Wrapper.NetEvent("Target Set");
						}
					}
					else
					{
						if(myLayer == blueLayer)
						{
							target.transform.position = laneB.blueWaypoints[(laneWayPoint-1) ].transform.position;
							Wrapper.NetEvent("Target Set");
						}
						else if(myLayer == redLayer)
						{
							target.transform.position = laneB.redWaypoints[(laneWayPoint-1) ].transform.position;
							Wrapper.NetEvent("Target Set");
						}
					}
		        }
				else
				{
					target.transform.position = spawnPoint.position;
					Wrapper.NetEvent("Target Set");
				}
			}
			
			if(gameObject.tag == TAG_MINION && behavior.ActiveStateName == "Attack")
			{
				GetComponent<Rigidbody>().isKinematic = !GetComponent<Rigidbody>().isKinematic;
			}
		}
	}
	#endregion
	#region LIFE MECHANIC
	/// <summary>
	/// The entry point for damage and healing, and it acts only on the server: negative values
	/// hurt, positive values heal. Zero, hits blocked by invincibility, and anything that arrives
	/// while HP is already 0 are ignored. After clamping to the buffed maximum, it runs either the
	/// death sequence or the damaged reactions, then pushes HP to the health manager.
	/// </summary>
	public void SetCurrentHealth(int hpValue, int aggressorIndex, bool ignoreArmor, bool ignoreInvincibility)
	{
		if(Network.isServer)
		{            
			if(hpValue == 0 || (isInvincible == true && hpValue < 0 && !ignoreInvincibility))
				return;
			
	       	if(hpCurrent > 0)
	       	{
				if(!ignoreArmor && hpValue < 0)
				{
					 // Armor reduces a hit but never cancels or reverses it. A hit of -50 with
					 // armor 12.7 and buff 3 becomes -35. With armor 60 it would reach +10, is
					 // clamped to 0, and because Mathf.Sign(0) is 1 the sign check turns it into
					 // -1. Negative armor cannot make a hit worse, since the clamp's lower bound
					 // is the original hit.
					 float signDamage = Mathf.Sign(hpValue);
					 hpValue = Mathf.Clamp(hpValue + (Mathf.FloorToInt(armor)+armorBuff),hpValue,0);
					 if(Mathf.Sign(hpValue) != signDamage)
					 	hpValue = Mathf.RoundToInt(1*signDamage);
				}

	           hpCurrent += hpValue;

	           if(hpCurrent >= hpMax + hpMaxBuff)
	           {
	               hpCurrent = hpMax + hpMaxBuff;
	           }

	           if (hpCurrent <= 0)
	           {
	               hpCurrent = 0;

	               // Cancel any current skill
	               if (behavior.ActiveStateName == "Skill")
	               {
	                   // A skill in progress is told to reset, found through the FSM's indexSkill.
	                   GetComponent<NetSkillController>().skill[behavior.Fsm.GetFsmInt("indexSkill").Value].SendMessage("ResetScript");
	               }

                   if(stunEffect != null)
                       stunEffect.SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);

                   if (Wrapper != null)
                   {
                       Wrapper.NetEvent("ZeroHP");
                   }

				   // Death clears the pursuit and return state, so FixedUpdate stops steering the
				   // dead unit.
				   mantainOpponent = false;
				   returningToAltar = false;
				   myLastOpponent = null;
		           isDead = true;

                   // Minions are moved off the map after 2 s and heroes after 4 s; DeathFX plays
                   // after 1 s.
                   if (gameObject.tag == TAG_MINION)
                   {
                       Invoke("MoveFarAway", 2.0f);
                   }
                   else if (gameObject.tag == TAG_HERO)
                   {
                       Invoke("MoveFarAway", 4.0f);
                   }

	               // The health bar shows 0 of the buffed maximum, and the minimap marker stays
	               // hidden until respawn.
	               NetHealthManager.SetHp(hpMax + hpMaxBuff, 0);
				   NetHealthManager.mapX.GetComponent<Renderer>().enabled = false;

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
                       if (gameObject.layer != LayerMask.NameToLayer("Morto"))
                       {
                           cameraTarget.transform.position = transform.position;
                       }
                   }

                   // totalDead counts this unit's deaths.
                   totalDead++;

                   // CheckDeathMessages returns at once on the server; clients get their messages
                   // through the NetDead RPC.
                   CheckDeathMessages();
                   GetComponent<uLink.NetworkView>().RPC("NetDead", uLink.RPCMode.Others);

                   // The killer's matchIndex. AI killers pass -1, -2 or -3 and are not credited.
                   if (aggressorIndex >= 0)
                   {
                       PostMatchMP.instance.AddKill(matchIndex, aggressorIndex);
                   }
	           }
	           else
	           {
	               // Only AI heroes react to being hit. Every surviving unit goes through the
	               // damaged messages, which on the server forward structure alerts.
	               if(!isPlayer && gameObject.tag == TAG_HERO)
	               {
	                   gameObject.SendMessage("CheckAttackedReaction", SendMessageOptions.DontRequireReceiver);

	               }
	               CheckDamagedMessages();
	           }


               // Runs on both the death path and the survive path, so the health manager ends at
               // the final HP either way.
               NetHealthManager.SetHp(hpMax + hpMaxBuff, hpCurrent);
	           
               if(isPlayer)
                   RefreshHPLabel();
	       }
		}
	}
	
    /// <summary>
    /// HP as a percentage of the buffed maximum: 300 of 400 gives 75. With a maximum of 0, the
    /// float division yields infinity or NaN rather than an exception.
    /// </summary>
    public float GetPercentualHP()
    {
        return ((float)hpCurrent) / Convert.ToSingle(hpMax + hpMaxBuff)  *100f;
    }
	#endregion
	#region REQUESTOR
	/// <summary>
	/// Aims the target at waypoint 0 of the given lane for the unit's team. The condition is false
	/// only for a unit that is both a player and a network player. Units on neither team layer are
	/// left alone.
	/// </summary>
	public void StartLane(GameObject lane)
	{
        if (myLayer == blueLayer)
        {
            if (!isPlayer || !isNetworkPlayer)
            {
                target.transform.position = lane.GetComponent<NetLaneWaypointController>().blueWaypoints[0].transform.position;
                
            }
        }

        if (myLayer == redLayer)
        {
            if (!isPlayer || !isNetworkPlayer)
            {
                target.transform.position = lane.GetComponent<NetLaneWaypointController>().redWaypoints[0].transform.position;
            }
        }
	}
	#endregion
	#region CHARACTER MODEL
	/// <summary>
	/// The model is the first object, self or child, that has an Animation component. Update and
	/// FixedUpdate rely on it being found.
	/// </summary>
	public void StartCharacterModel()
	{
		characterModel = GetComponentInChildren<Animation>().gameObject;
	}
	/// <summary>
	/// Must run after behavior is chosen, as it does in AwakeCharacter.
	/// </summary>
	public void SetCharacterModelPlayMaker()
	{
		behavior.Fsm.GetFsmGameObject("characterModel").Value = characterModel;
	}
	#endregion
	#region START MECHANIC

	/// <summary>
	/// Fills HP to the buffed maximum without telling the health manager.
	/// </summary>
	void StartHP()
	{
		hpCurrent = hpMax + hpMaxBuff;
	}
	
	// Use this for initialization
	void Start()
	{
		// Minion prefabs, picked by name rather than by tag, take their sound sources here. Both
		// attack sounds come from the same "AttackMinion" source.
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
			
			soundEffect.dopplerLevel = 1f;
			soundEffect.minDistance = 3f;
			soundEffect.maxDistance = 22f;
		}
	}
        #endregion
        #region RESPAWN HERO
        /// <summary>
        /// Respawns the hero.
        /// </summary>
        void RespawnHero()
        {
			// Only the server respawns; the clients follow through the NetRespawnHero RPC.
			if(!Network.isServer)
				return;
			
			if(bAwakened)
			{
				if(NetHealthManager != null)
					NetHealthManager.ShowHealthBar();

	            SetLayers(myStringLayer);

	            // CancelInvoke with no arguments drops every pending Invoke on this component,
	            // such as MoveFarAway, DeathFX, Disconnection or the minimap flashing.
	            CancelInvoke();
				// Passives are switched off before DebuffAll empties the lists and switched on
				// again after it.
				skillController.DeactivateAllPassive();
				DebuffAll();
				
				skillController.ActivateAllPassive();
				
				// The maximum is re-sent after the buffs are cleared, and StartHP then fills HP to
				// it.
				RefreshHpMax();
				StartHP();
				
				RefreshMovement();
				
				RefreshAttackRange();
				RefreshViewAndChaseRange();
				
				// Each respawn adds 5 seconds to the next death's wait.
				nextRespawnHero += 5;
				respawnHero = nextRespawnHero;
	
	            behavior.Fsm.Event("OnFinishedSkill");
	            behavior.Fsm.Event("OnFailSkill");

	            NetRespawnHero();
				
				// The hero is placed at its spawn point at ground height.
				Vector3 nextSpawnPoint = spawnPoint.transform.position;
				nextSpawnPoint.y = 0;
				transform.position = nextSpawnPoint;
				
				if(NetHealthManager != null)
					NetHealthManager.mapX.GetComponent<Renderer>().enabled = true;
				
                if (gameObject.tag == TAG_HERO)
                {
                    ActiveHeroRenderer(true);
                }

				if(shadow != null)
				{
					shadow.enabled = true;
				}
			}
			else if(isNetworkPlayer)
			{
				// A network player that was never awakened only gets its health bar, layers and
				// marker back and loses its effects.
				if(NetHealthManager != null)
                    NetHealthManager.ShowHealthBar();

                SetLayers(myStringLayer);

                CancelInvoke();

				DebuffAll();
				
				if(NetHealthManager != null)
					NetHealthManager.mapX.GetComponent<Renderer>().enabled = true;
			}
        }
        #endregion
        #region HP MECHANIC

        /// <summary>
        /// Resets the health manager to the buffed maximum, then re-sends the current HP against
        /// it.
        /// </summary>
        public void RefreshHpMax()
		{
            if (NetHealthManager != null)
            {
                NetHealthManager.StartHealth(hpMax + hpMaxBuff);
                NetHealthManager.SetHp(hpMax + hpMaxBuff, hpCurrent);
            }
		}
		#endregion
		#region DAMAGE MECHANIC
		/// <summary>
		/// Only the server writes the FSM's damage. The fraction of damage is floored, so 42.8 with
		/// a buff of 5 gives 47.
		/// </summary>
		public void RefreshDamage()
		{
			if(Network.isServer)
			{
				FSMDamage.Value = Mathf.FloorToInt(damage)+damageBuff;
			}
		}
		#endregion
		#region MOVEMENT MECHANIC
		/// <summary>
		/// For the steering agent, speed is (movement + movementBuff) / 70, so 140 gives 2, and a
		/// total of 0 or less stops it. With a NetSmoothRigidbody, movementTotal gets a soft cap
		/// where speed above 175 counts half (215 becomes 195), and maxSpeed is set from
		/// movementCap / 70.
		/// </summary>
		public void RefreshMovement()
		{
	        if (GetComponent<NetSmoothRigidbody>() != null)
	        {
				if(movement + movementBuff > 0)
				{
					movementTotal = (movement+movementBuff);
					if(movementTotal > movementCap)
					{
						movementTotal = ((movementTotal-movementCap)/2f) + movementCap;
					}
	                GetComponent<NetSmoothRigidbody>().maxSpeed = ((movementCap / 70f));
	                GetComponent<NetSmoothRigidbody>().maxDistance = 10.0f;	
				}
				else
				{
					GetComponent<NetSmoothRigidbody>().maxSpeed = 0;
					GetComponent<NetSmoothRigidbody>().maxDistance = 10.0f;
				}
	        }
			if(steeringAgent != null)
			{
	            if (movement + movementBuff > 0)
	            {	
	                steeringAgent.m_maxSpeed = ((movement + movementBuff) / 70f);
	            }
				else
				{
					steeringAgent.m_maxSpeed = 0;
				}
			}
		}
		#endregion
		#region ATTACK AND VIEW MECHANIC
		/// <summary>
		/// Attack range includes its buff; view range has no buff term.
		/// </summary>
		public void RefreshAttackRange()
		{
			if (myAttackRange != null)
		    {
		        myAttackRange.radius = attackRange+attackRangeBuff;
		    }
		}
		public void RefreshViewAndChaseRange()
		{
			if(myViewRange != null)
		    {
		        myViewRange.radius = viewRange;
		    }
		}
		#endregion
		#region SKILL MECHANIC AND COOLDOWNS
		/// <summary>
		/// Starts the cooldown of a skill: it fills in FixedUpdate and the skill is Ready again when it is
		/// full. The server's cooldown goes on to the clients, so the owner's HUD shows it filling.
		/// </summary>
		public void SetCooldown(int indexSkill, float coollingTime)
		{
			// Indices out of range are ignored, and then the RPC is not sent either.
			if (indexSkill < 0 || indexSkill >= cooldownSkills.Length)
				return;

			cooldownSkills[indexSkill] = 0f;
			cooldownToCast[indexSkill] = coollingTime;
			skillController.skillState[indexSkill] = NetSkillController.state.InCooldown;
			skillController.Grayscale(indexSkill, true);

			if (isPlayer)
				cooldownBar[indexSkill].Value = 0f;

			// Clients receive this same call through the RPC. There Network.isServer is false, so
			// they do not send it again.
			if (Network.isServer)
				GetComponent<uLink.NetworkView>().RPC("SetCooldown", uLink.RPCMode.Others, indexSkill, coollingTime);
		}
		/// <summary>Starts the cooldown of an item slot on the owner's instance, where FixedUpdate fills it.</summary>
		public void SetCooldownItem(int indexItem, float coollingTime)
		{
			// There is no bounds check here, so indexItem must be 0 to 4, the size Awake gives the
			// item arrays.
			cooldownItems[indexItem] = 0f;
			cooldownToUseItem[indexItem] = coollingTime;
			skillController.itemState[indexItem] = NetSkillController.state.InCooldown;
			skillController.ItemGrayscale(indexItem, true);

			if (isPlayer)
				itemCooldownBar[indexItem].Value = 0f;
        }
		#endregion
		#region SETUP MECHANIC
		/// <summary>
		/// Runs before AwakeCharacter. It resolves layers, skins and pivots and, for the local
		/// player, the HUD slot widgets that later methods write to without null checks.
		/// </summary>
		void Awake()
		{
            skillController = GetComponent<NetSkillController>();
            
			cooldownItems = new float[5];
			cooldownToUseItem = new float[5];

            if (transform.Find("Skins") != null)
            {
                SkinAttributes[] listSkinMinions = transform.Find("Skins").GetComponentsInChildren<SkinAttributes>();
                foreach (SkinAttributes a in listSkinMinions)
                {
                    skinsList.Add(a);
                }
            }
			
            // Layer ids come from names, so a missing layer name gives -1.
            redLayer = LayerMask.NameToLayer("RedSide");
            blueLayer = LayerMask.NameToLayer("BlueSide");

            redStructureLayer = LayerMask.NameToLayer("RedStructures");
            blueStructureLayer = LayerMask.NameToLayer("BlueStructures");

			mortoLayer = LayerMask.NameToLayer("Morto");

            // The unit starts on whatever layer its prefab has; SetLayers or AwakeCharacter may
            // change it.
            myLayer = gameObject.layer;

			if(transform.Find("Graphics/_high/shadow")!= null)
                shadow = transform.Find("Graphics/_high/shadow").GetComponent<Renderer>();
			
			if(isPlayer)
			{				
		        for (int i = 0; i < skillSlots.Length; i++)
		        {
		            // Slot names are built as Skill01Slot to Skill04Slot here, and Item01Slot to
		            // Item05Slot below.
		            skillSlots[i] = GameObject.Find("Skill0"+(i+1).ToString()+"Slot").transform as Transform;
		            cooldownBar[i] = skillSlots[i].Find("Cooldown").GetComponent<EZGUIProgressBar>() as EZGUIProgressBar;
		            levelUpButton[i] = skillSlots[i].Find("LevelUp").gameObject as GameObject;

		            skillLevelBar[i] = skillSlots[i].Find("SkillLevelBar").GetComponent<EZGUIProgressBar>() as EZGUIProgressBar;
		        }
				
				for(int j = 0; j < itemCooldownBar.Length; j++)
			    {
			        itemCooldownBar[j] = GameObject.Find("Item0"+(j+1).ToString()+"Slot/Cooldown").GetComponent<EZGUIProgressBar>() as EZGUIProgressBar;
			    }
			}
			
	        // Each AnchorPivot fills one named pivot. When two share a kind, the last one found
	        // wins.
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
				matchIndex = -1;
				characterType = CharacterType.Minion;
			}
			else if(gameObject.tag == "Tower")
			{
				characterType = CharacterType.Tower;
				matchIndex = -2;
			}
			else if(gameObject.tag == "Nexus")
			{
				characterType = CharacterType.Source;
				matchIndex = -3;
			}
			
			if(fxDeath != null)
			{
				// The death effect is replaced by a scene instance at local origin, attached to
				// the head pivot if there is one. DeathFX activates it.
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
		/// <summary>
		/// Moves the unit to the team whose layer name matches sLayer, puts both trigger spheres on
		/// that team's trigger layer and activates them. A name that matches neither team changes
		/// only myStringLayer. RespawnHero re-applies the stored name.
		/// </summary>
		public void SetLayers(string sLayer)
		{
            myStringLayer = sLayer;

			myAttackRange = transform.Find("AttackRange").GetComponent<SphereCollider>();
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
            
            // SET NetHealthBar Color because of NetAttributesController's Layers
            if (!isPlayer)
            {
                (GetComponent<NetHealthManager>().healthBar.gameObject.GetComponent<NetHealthBar>() as NetHealthBar).SetLayerSide();
            }

            // ESTRITO DO CLIENTE
            if(Network.isClient && spawnPoint == null)
            {
                // A client with no spawn point takes BlueSpawn1 or RedSpawn1 by team; any layer
                // that is not blue counts as red here.
                if (myLayer == blueLayer)
                {
                    spawnPoint = GameObject.Find("BlueSpawn1").transform;
                }
                else
                {
                    spawnPoint = GameObject.Find("RedSpawn1").transform;
                }
            }
		}
		#endregion
		#region SKILL USAGE/GRAYSCALE
		
        /// <summary>
        /// For the player, the given skill must be Ready and the FSM outside Skill and Skill
        /// Anticipation. For AI the index is ignored: any skill that is Using or in Anticipation,
        /// or an FSM in Skill, Attack or Skill Anticipation, blocks every skill.
        /// </summary>
        public bool GetCanUseSkill(int skill)
		{
            if (isPlayer)
            {
                return (skillController.skillState[skill] == NetSkillController.state.Ready && (behavior.ActiveStateName != "Skill" && behavior.ActiveStateName != "Skill Anticipation"));
            }
            else
            {
                bool skillAvailable = true;
                foreach (NetSkillController.state q in skillController.skillState)
                {
                    if (q == NetSkillController.state.Using || q == NetSkillController.state.Anticipation)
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

        /// <summary>Puts the ring that fits the opponent (tower, source or unit) under it, as AttributesController does.</summary>
        public void SetOpponentFeedback(Transform opponent)
        {
            // Clearing first keeps at most one ring attached. targetOpponent is set even when no
            // ring exists.
            DisableOpponentFeedback();
            targetOpponent = opponent.gameObject;
            // Towers get the tower ring, "Nexus" objects get the source ring, and anything else
            // gets the unit ring. The ring is parented to the opponent so it follows it.
            Transform ring = opponent.CompareTag("Tower") ? towerFeedback : opponent.CompareTag("Nexus") ? sourceFeedback : enemyFeedback;
            if (ring == null)
                return;
            ring.parent = opponent;
            ring.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Units without a Feedback child have no rings, so the method returns at once. Otherwise
        /// all three rings are parked under Feedback, 5000 units below it. It assumes that when the
        /// enemy ring exists, the tower and source rings exist too.
        /// </summary>
        public void DisableOpponentFeedback()
        {
            if (enemyFeedback == null)
            {
                return;
            }

            enemyFeedback.parent = feedbackTransform;
            enemyFeedback.localPosition = disableFeedbackPosition;

            towerFeedback.parent = feedbackTransform;
            towerFeedback.localPosition = disableFeedbackPosition;

            sourceFeedback.parent = feedbackTransform;
            sourceFeedback.localPosition = disableFeedbackPosition;
        }

		#endregion
		#region ORDER OF ATTACK ANIMATION
        /// <summary>
        /// Fires the next pooled projectile at the opponent. The server takes the opponent from the
        /// FSM, a client takes it from netOpponent. The server's shot carries the FSM damage
        /// negated; a client's shot carries 0.
        /// </summary>
        public void ServerShot()
        {
            if(Network.isServer)
                targetOpponent = behavior.Fsm.GetFsmGameObject("Opponent").Value;
            else
                targetOpponent = netOpponent;

            if (targetOpponent == null)
                return;
            // PlayAttackSound(0) plays attackSound2, because only index 1 selects attackSound1.
            if (Network.isClient)
                PlayAttackSound(0);
            // A pool that still holds only its template is expanded here, the same way
            // AwakeCharacter does it.
            if (lstAmmunition.Count == 1)
            {
                for (int i = 1; i < totalAmmunition; i++)
                {
                    GameObject objAmmunition = Instantiate(lstAmmunition[0].gameObject, new Vector3(5000, 5000, 5000), Quaternion.identity) as GameObject;
                    objAmmunition.SetActive(false);
                    lstAmmunition.Add(objAmmunition.GetComponent<NetAmmunition>());
                }
                GameObject ammunitionFix = Instantiate(lstAmmunition[0].gameObject, new Vector3(5000, 5000, 5000), Quaternion.identity) as GameObject;
                ammunitionFix.SetActive(false);
                lstAmmunition[0] = ammunitionFix.GetComponent<NetAmmunition>();
            }

            lstAmmunition[shootIndex].gameObject.SetActive(true);
            if(Network.isServer)
                hasShot = lstAmmunition[shootIndex].Shoot(transform.position, targetOpponent.transform, -behavior.Fsm.Variables.GetFsmInt("damage").Value, matchIndex);
            else
                hasShot = lstAmmunition[shootIndex].Shoot(transform.position, targetOpponent.transform, 0, matchIndex);

            // A failed shot deactivates the projectile and keeps shootIndex, so the same slot is
            // tried next time. With 10 slots, a successful shot from slot 9 wraps to 0.
            if (hasShot)
            {
                shootIndex++;
                if (shootIndex >= lstAmmunition.Count)
                {
                    shootIndex = 0;
                }
            }
            else
            {
                lstAmmunition[shootIndex].gameObject.SetActive(false);
            }
        }
        public void PlayAttackSound(int index)
        {
            if (Network.isServer)
                return;
            if (index == 1)
            {
                if (attackSound1 != null)
                {
                    AudioManager.instance.Play(attackSound1);
                }
            }
            else
            {
                if (attackSound2 != null)
                {
                    AudioManager.instance.Play(attackSound2);
                }
            }
        }
		/// <summary>
		/// Ranged units shoot only on the server. Melee units hit the FSM's opponent directly when
		/// that opponent's FSM reports isValid, and on clients SetCurrentHealth ignores the call.
		/// </summary>
		public void Attack(int idxSound, bool isRangedObsolete)
		{
            if (isRanged)
            {
                if(Network.isServer)
                    ServerShot();
            }
            else
            {
                targetOpponent = behavior.Fsm.GetFsmGameObject("Opponent").Value;

                if (targetOpponent != null)
                {
                    bool opponentIsValid = targetOpponent.GetComponent<NetAttributesController>().behavior.FsmVariables.GetFsmBool("isValid").Value;

                    if (opponentIsValid)
                    {
                        targetOpponent.GetComponent<NetAttributesController>().SetCurrentHealth(-(int)(damage + damageBuff), matchIndex, false, false);
                    }
                }
            }
		}

        /// <summary>
        /// Works like ServerShot, but without the pool check, and the damage comes from damage +
        /// damageBuff on whichever peer calls it. The pool must already hold an entry at
        /// shootIndex.
        /// </summary>
        public void RangedAttack()
        {
            targetOpponent = behavior.Fsm.GetFsmGameObject("Opponent").Value;

            if (targetOpponent == null)
                return;

            lstAmmunition[shootIndex].gameObject.SetActive(true);
            hasShot = lstAmmunition[shootIndex].Shoot(transform.position, targetOpponent.transform, -(int)(damage + damageBuff), matchIndex);

            if (hasShot)
            {
                shootIndex++;
                if (shootIndex >= lstAmmunition.Count)
                {
                    shootIndex = 0;
                }
            }
            else
            {
                lstAmmunition[shootIndex].gameObject.SetActive(false);
            }
        }
		#endregion			
		#region AVATAR FEEDBACK
		/// <summary>
		/// Death messages on clients only. Towers are judged by whether they sit on the client's
		/// own structures layer; heroes are compared with the local hero's layer and identity.
		/// </summary>
		void CheckDeathMessages()
		{
			if(Network.isServer)
                return;
            	
			
			if(characterType == CharacterType.Tower)
			{
				if (myLayer != OwnStructureLayer)
				{
					NetSceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_ENEMY_TOWER_DESTROYED);
				}
				else
				{
					NetSceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_ALLY_TOWER_DESTROYED);
				}
			}
			
			if(characterType == CharacterType.Hero)
			{
				if (myLayer != NetInputController.instance.heroInfo.myLayer)
				{
                    NetSceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_ENEMY_HERO_KILLED + sName);
				}
				else if(gameObject != NetInputController.instance.hero)
				{
                    NetSceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_ALLY_HERO_KILLED + sName);
				}
				else
				{
                    NetSceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_SELECTED_HERO_KILLED);
				}
			}
		}
		
		/// <summary>The structures' layer of this client's own team, as the blue one is the player's in single player.</summary>
		int OwnStructureLayer { get { return NetInputController.instance.heroInfo.myLayer == blueLayer ? blueStructureLayer : redStructureLayer; } }
		
		/// <summary>
		/// Each call toggles the marker between the alert material and the saved one, and the
		/// twelfth call stops the repetition and restores the original. CheckDamagedMessages starts
		/// it every 0.3 s, and the 15 s gap between alerts keeps two runs from overlapping.
		/// </summary>
		void MinimapAttackedFeedback()
		{
			if (NetHealthManager == null)
				return;
			
			minimapFeedbackRepeated++;
			if(NetHealthManager.mapX.GetComponent<Renderer>().material == minimapOriginalMaterial)
			{
				NetHealthManager.mapX.GetComponent<Renderer>().material = minimapAlertMaterial;
			}
			else
			{
				NetHealthManager.mapX.GetComponent<Renderer>().material = minimapOriginalMaterial;
			}
			
			if(minimapFeedbackRepeated >= minimapFeedbackTimes)
			{
				CancelInvoke("MinimapAttackedFeedback");
				minimapFeedbackRepeated = 0;
				NetHealthManager.mapX.GetComponent<Renderer>().material = minimapOriginalMaterial;
			}
		}
		
		void CheckDamagedMessages()
		{
			// The server hands a structure's alert to the clients.
			if(Network.isServer)
			{
				if(characterType == CharacterType.Tower || characterType == CharacterType.Source)
					GetComponent<uLink.NetworkView>().RPC("CheckDamagedMessages", uLink.RPCMode.Others);
				return;
			}
			// The alert is shown at most once per feedbackTowerSourceAttackedInterval seconds
			// (15), and only for the client's own towers and sources. FixedUpdate counts the timer down.
			if(lastTowerSourceAttackedTime <= 0)
			{
				if(characterType == CharacterType.Tower)
				{
					if (myLayer == OwnStructureLayer)
					{
						NetSceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_ALLY_TOWER_UNDER_ATTACK);
						lastTowerSourceAttackedTime = feedbackTowerSourceAttackedInterval;
						
						if(minimapAlertMaterial != null)
						{
							InvokeRepeating("MinimapAttackedFeedback",0.3f,0.3f);
						}
					}
				}
				else if(characterType == CharacterType.Source)
				{
					if(myLayer == OwnStructureLayer)
					{
                        NetSceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_ALLY_SOURCE_UNDER_ATTACK);
						lastTowerSourceAttackedTime = feedbackTowerSourceAttackedInterval;
						
						if(minimapAlertMaterial != null)
						{
							InvokeRepeating("MinimapAttackedFeedback",0.3f,0.3f);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// On clients, the local hero gets its own message and other heroes on the blue layer get
		/// the ally one. Red-layer heroes get no message.
		/// </summary>
		void CheckLevelUpMessages()
		{
			if(Network.isServer)
				return;
			
			if(gameObject == NetInputController.instance.hero)
			{
                NetSceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_SELECTED_HERO_LEVEL_UP);
			}
			else if(gameObject.layer == blueLayer)
			{
                NetSceneInitializer.instance.ShowMessage(sName + Strings.EVENT_FEEDBACK_ALLY_HERO_LEVEL_UP);
			}
		}
		#endregion
		/// <summary>
		/// Invoked 1 s after death.
		/// </summary>
		void DeathFX()
		{
            if (fxDeath != null)
            {
                fxDeath.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
            }
		}
		#region LOAD STATS OF CHARACTER

        /// <summary>
        /// Copies the base and per-level stats from heroStats; buff totals and orbs are not
        /// touched. heroStats must be assigned, because the next line reads it even after the error
        /// is logged.
        /// </summary>
        public void LoadHeroStats()
        {
            if (heroStats == null)
                Debug.LogError("Missing HeroStats Prefab");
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
		/// <summary>
		/// AI heroes following minions switch to idle when a steering request completes. During an
		/// altar return the FSM is told, and the return ends within 1.5 units of the spawn point.
		/// </summary>
		void OnSteeringRequestSucceeded()
		{
			if(gameObject.tag == TAG_HERO)
			{
				if(!isPlayer)
				{
					if(behavior.ActiveStateName == "Follow Minions")
					{
						transform.Find("Graphics").GetComponent<Animation>().CrossFade("idle");
					}
				}
			}
			
			if(returningToAltar)
			{
				Wrapper.NetEvent("OnNavigationRequestSucceeded");
				if(Vector3.Distance(myTransform.position, spawnPoint.position) < 1.5f)
				{
					returningToAltar = false;
				}
			}
		}
		
		/// <summary>
		/// AI heroes following minions start the run animation once a path is found.
		/// </summary>
		void OnPathRequestSucceeded()
		{
			if(gameObject.tag == TAG_HERO)
			{
				if(!isPlayer)
				{
					if(behavior.ActiveStateName == "Follow Minions")
					{
						transform.Find("Graphics").GetComponent<Animation>().CrossFade("run");
					}
				}
			}
		}
		#region SET XP
		/// <summary>
		/// Only adds XP and does not level up by itself. At level 30, XP that would pass the
		/// threshold stops one short: with 1000 needed, 990 plus 50 becomes 999.
		/// </summary>
		public void SetCurrentXP(float bonusXP)
        {
            if (levelCurrent >= 30 && (xpCurrent + bonusXP) > xpNextLevel)
                xpCurrent = xpNextLevel - 1; 
            else
                xpCurrent += bonusXP;
        }
		#endregion
	/// <summary>
	/// Only the local player's hero, and only when it is not on the Morto layer, is sent back. The
	/// chase target and the opponent are cleared, the target is placed at the spawn point and
	/// chased, and FixedUpdate keeps re-aiming while returningToAltar is set.
	/// </summary>
	public void ReturnToAltar(bool showMessage)
	{
		if(isPlayer)
		{
			if(gameObject.layer == mortoLayer)
			{
				//nothing happens
			}
			else
			{
				if(showMessage)
				{
                    NetSceneInitializer.instance.ShowMessage(Strings.EVENT_FEEDBACK_RETURN_TO_ALTAR_PLAYER);
				}

				returningToAltar = true;

				GetComponent<NetInteraction_Chase>().ClearChaseTarget();
				behavior.Fsm.Variables.GetFsmGameObject("Opponent").Value = null;
				target.transform.position = spawnPoint.position;
				GetComponent<NetInteraction_Chase>().SetChaseTarget(target);
	    	    Wrapper.NetEvent("Target Set");
			}
		}
	}
    /// <summary>
    /// Parks the dead unit far outside the map and hides its health bar; it runs 2 s (minion) or 4
    /// s (hero) after death.
    /// </summary>
    void MoveFarAway()
    {
        myTransform.position = new Vector3(-6000, 100001, -60001);

        if(NetHealthManager != null)
        	NetHealthManager.HideHealthBar();
    }

    /// <summary>The server's respawn on the clients: the hero alive again, and the owner's next dead time.</summary>
    void NetRespawnHero()
    {
        // isDead is cleared on the server too, before the RPC. Clients then restart the owner's
        // countdown and show the health bar and renderers.
        isDead = false;
        if (Network.isServer)
        {
            GetComponent<uLink.NetworkView>().RPC("NetRespawnHero", uLink.RPCMode.Others);
            return;
        }
        if (isPlayer)
            SetClientDeadTime();
        NetHealthManager.ShowHealthBar();
        ActiveHeroRenderer(true);
    }

    /// <summary>The server's death of this unit on a client: the camera stops following it, and its death messages.</summary>
    void NetDead()
    {
        isDead = true;
        CheckDeathMessages();
    }

    /// <summary>
    /// skinIndex must fall within the skins found under the "Skins" child; units without skins skip
    /// this.
    /// </summary>
    public void SetSkin()
    {
        if (skins != null && skins.Count > 0)
        {
                skins[skinIndex].InitSkin(null);
        }
    }
	public void SetMatchIndex(int index)
	{
		matchIndex = index;
	}
	
	/// <summary>
	/// An ID of the form "id_||||||_name" is split into account ID and user name, and pieces after
	/// the second are ignored. Without the separator, both fields get the whole string.
	/// </summary>
	public void SetAccountID(string ID)
	{
		if(ID.Contains("_||||||_"))
		{
			string[] userInfos = ID.Split(new string[]{"_||||||_"}, StringSplitOptions.None);
			accountID = userInfos[0];
			userName = userInfos[1];
		}
		else
		{
			accountID = ID;
			userName = ID;
		}
	}

	/// <summary>
	/// Acts only on clients and returns false on the server. It also returns false in the
	/// multiplayer beta and while the server time is before DateTimeExpire. Otherwise it spends a
	/// free match if any remain, saving -1 under that key and returning true, or it charges the
	/// stored crystal price and returns ChargeCurrency's result.
	/// </summary>
	public bool DecreaseFreeMatchOrCrystal()
	{
		if(Network.isClient)
		{
            //MULTIPLAYER BETA: always free match
            if (Constants.MULTIPLAYER_BETA)
                return false;

			if(MultiplayerSetupMatch.ServerTime < MultiplayerSetupMatch.DateTimeExpire)
           		return false;

	        //There still remain free matches
			if(Profile.instance.RestoreInt(SaveKey.MULTIPLAYER_FREE_MATCHS_REMAINING) > 0)
	        {
				Profile.instance.Save(SaveKey.MULTIPLAYER_FREE_MATCHS_REMAINING,-1,false);
	            return true;
	        }
	        else
	        {
	            //there is no match to spend, charge the match in crystal
				int matchPrice = Profile.instance.RestoreInt(SaveKey.MULTIPLAYER_CRYSTAL_MATCH_PRICE);
				return Profile.instance.ChargeCurrency(false,matchPrice, true, null);
	        }
		}
		
		return false;
	}
	
	void PingToServer()
	{
		Invoke("PingToServer", 5);
	}
	
	
	/// <summary>
	/// Marks the unit disconnected and parks it off the map. It is scheduled 30 s after awakening
	/// for server-side player units.
	/// </summary>
	void Disconnection()
	{
		disconnected = true;
		CancelInvoke("Disconnection");
		transform.position = new Vector3(-5000, 2000, 8000);
	}
	
	public void OnApplicationPause(bool paused)
	{
	}
	
	/// <summary>
	/// Applies a tower's offsets for the index, refills HP to the new base maximum and updates the
	/// health manager, fetching the manager first if AwakeCharacter has not stored it yet.
	/// </summary>
	public void SetTowerAttributes(int index)
	{
		hpMax += TowerHp[index];
		hpCurrent = hpMax;
		damage += TowerDamage[index];

        if (NetHealthManager != null)
        {
            NetHealthManager.SetHp(hpMax + hpMaxBuff, hpCurrent);
        }
        else
        {
            NetHealthManager = GetComponent<NetHealthManager>();
            if (NetHealthManager != null)
            {
                NetHealthManager.SetHp(hpMax + hpMaxBuff, hpCurrent);
            }
        }
	}
	/// <summary>
	/// Same as SetTowerAttributes, but with the source HP table and no damage change: index 0
	/// removes 200 HP and index 1 removes 100.
	/// </summary>
	public void SetSourceAttributes(int index)
	{
		hpMax += SourceHp[index];
		hpCurrent = hpMax;

        if (NetHealthManager != null)
        {
            NetHealthManager.SetHp(hpMax + hpMaxBuff, hpCurrent);
        }
        else
        {
            NetHealthManager = GetComponent<NetHealthManager>();
            if (NetHealthManager != null)
            {
                NetHealthManager.SetHp(hpMax + hpMaxBuff, hpCurrent);
            }
        }
	}
	#region BUFF SYSTEM
	/// <summary>
	/// Steps every buff once per physics step and batches the work: the list is rebuilt and the
	/// values re-summed only when something expired or stacked. Permanent buffs have no case here,
	/// so they keep their initial stacks and never expire on their own.
	/// </summary>
	private void BuffBehaviour()
	{
		refreshBuffs = false;
		refreshBuffList = false;
		
		for(int i = 0; i < listBuffAttributes.Count; i++)
		{
			switch(listBuffAttributes[i].buffManagement)
			{
			case EffectManagement.Duration:
				listBuffAttributes[i].buffDurationTimer += Time.fixedDeltaTime;
				// A Duration buff stacks once per interval until applicationTimes. With value 5, 3
				// times, a 1 s interval and an immediate first stack, it gives 5, then 10 after 1
				// s, then 15.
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
				
				// Expiry depends on total time, not on how many stacks were reached.
				if(listBuffAttributes[i].buffDurationTimer > listBuffAttributes[i].buffDuration)
				{
                    listBuffAttributes[i].expired = true;
                    refreshBuffs = true;
                    refreshBuffList = true;
				}
				break;
			case EffectManagement.Aura:
				// An aura in range keeps stacking. Once out of range, its duration timer runs;
				// SetBuff with the same ID puts it back in range and resets that timer.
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
	
    /// <summary>
    /// Handling of an existing ID: an Aura is refreshed and nothing new is added, a non-stackable
    /// Duration buff is expired and replaced, and a stackable Duration buff gets a second entry
    /// beside the first. The new buff starts with one stack if applyBeforeFirstInterval is set,
    /// otherwise with zero, which adds nothing until its first interval.
    /// </summary>
    public void SetBuff(int ID, int casterIndex, GameObject buffer, BuffType buffType, float buffValue, EffectManagement buffManagement, float buffDuration, int applicationTimes, float applicationInterval, bool applyBeforeFirstInterval, bool isStackable)
    {
		for(int i = 0; i < listBuffAttributes.Count; i++)
		{
			if(listBuffAttributes[i].ID == ID)
			{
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
		
		if(refreshBuffList)
		{
			RefreshBuffList();
		}
		
		print(gameObject.name+" Received Buff: "+buffType+" : "+buffValue);
		
		//Instada nova instancia de buffs
		BuffAttributes newBuff = new BuffAttributes();
		
		//Configura os parametros do buff
		newBuff.ID = ID;
		newBuff.casterIndex = casterIndex;
		
		newBuff.buffer = buffer;
		
		newBuff.buffType = buffType;
		newBuff.buffValue = buffValue;
		newBuff.buffManagement = buffManagement;
		
		newBuff.buffDuration = buffDuration;
		newBuff.isStackable = isStackable;
		
		newBuff.applicationTimes = applicationTimes;
		newBuff.applicationInterval = applicationInterval;
		
		if(applyBeforeFirstInterval)
		{
			newBuff.applicationTimesCounter = 1;
		}
		else
		{
			newBuff.applicationTimesCounter = 0;
		}
		
		listBuffAttributes.Add(newBuff);

		// The totals are summed straight away, so the new buff's initial stack takes effect within
		// this call.
		RefreshBuffValues();
	}
	
	/// <summary>
	/// Starts the leave-range timer for every buff and health effect with this ID. Only Aura
	/// entries act on the flag.
	/// </summary>
	public void OutOfEffectRange(int ID)
	{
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

	/// <summary>
	/// Copies the unexpired buffs into the scratch list, then swaps the two lists so no new list is
	/// allocated.
	/// </summary>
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
		
        List<BuffAttributes> previousBuffAttributes = listBuffAttributes;
        listBuffAttributes = tmpListBuffAttributes;
        tmpListBuffAttributes = previousBuffAttributes;
	}
	
	/// <summary>
	/// Recomputes each buff total from zero as value times stacks, truncating to int for HP, armor
	/// and damage (2.5 times 3 gives 7). It then re-applies the derived stats through RefreshBuffs.
	/// </summary>
	void RefreshBuffValues()
	{
		hpMaxBuff = 0;
		damageBuff = 0;
		armorBuff = 0;
		movementBuff = 0;
		attackRangeBuff = 0;
		abilityRegenerationBuff = 0;
		
		for(int i = 0; i < listBuffAttributes.Count; i++)
		{
			switch(listBuffAttributes[i].buffType)
			{
			case BuffType.HealthBuff:
				hpMaxBuff += (int)(listBuffAttributes[i].buffValue*listBuffAttributes[i].applicationTimesCounter);
				break;
			case BuffType.ArmorBuff:
				armorBuff += (int)(listBuffAttributes[i].buffValue*listBuffAttributes[i].applicationTimesCounter);
				break;
			case BuffType.DamageBuff:
				damageBuff += (int)(listBuffAttributes[i].buffValue*listBuffAttributes[i].applicationTimesCounter);
				break;
			case BuffType.AbilityRegenerationBuff:
				abilityRegenerationBuff += (float)(listBuffAttributes[i].buffValue*listBuffAttributes[i].applicationTimesCounter);
				break;
			case BuffType.AttackRangeBuff:
				attackRangeBuff += (float)(listBuffAttributes[i].buffValue*listBuffAttributes[i].applicationTimesCounter);
				break;
			case BuffType.MovementBuff:
				movementBuff += (float)(listBuffAttributes[i].buffValue*listBuffAttributes[i].applicationTimesCounter);
				break;
			default:
				break;
			}
		}
		
		RefreshBuffs();
	}

    /// <summary>
    /// Removes only the first buff with the ID and recomputes the totals. With no match, nothing
    /// changes.
    /// </summary>
    public void RemoveBuff(int ID)
    {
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
	/// <summary>
	/// Removes the first health effect with the ID. No totals depend on these effects, so nothing
	/// is recomputed.
	/// </summary>
	public void RemoveHOT(int ID)
	{
		for(int i = 0; i < listHealthOverTime.Count; i++)
		{
			if(listHealthOverTime[i].ID == ID)
			{
				listHealthOverTime.RemoveAt(i);
				break;
			}
		}
	}
	
	/// <summary>
	/// Handling of an existing ID: an Aura effect is put back in range with its timer reset and
	/// nothing new is added. A non-stackable Duration effect is flagged expired and dropped at the
	/// next HealthOverTimeBehaviour step. With applyBeforeFirstInterval, the first application
	/// lands at once with the counter at 1, so the next tick already adds effectIncrease once.
	/// </summary>
	public void SetHealthOverTime(int ID, int casterIndex, GameObject caster, EffectManagement effectManagement, float effectValue, float effectIncrease, int applicationTimes ,float applicationInterval, float effectDuration, bool ignoreArmor, bool ignoreInvincibility, bool applyBeforeFirstInterval, bool isStackable)
	{
		for(int i = 0; i < listHealthOverTime.Count; i++)
		{
			if(listHealthOverTime[i].ID == ID)
			{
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
		newHealthOverTime.casterIndex = casterIndex;
		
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
			// This immediate tick goes through SetCurrentHealth, so it takes effect only on the
			// server.
			SetCurrentHealth((int)effectValue, casterIndex, ignoreArmor, ignoreInvincibility);
		}
		else
		{
			newHealthOverTime.applicationTimesCounter = 0;
		}
		
		listHealthOverTime.Add(newHealthOverTime);
	}
	
	/// <summary>
	/// Steps each effect by one physics step. An entry already flagged expired only triggers the
	/// rebuild. Applications go through SetCurrentHealth, so HP changes happen only on the server,
	/// while the timers run on every peer.
	/// </summary>
	private void HealthOverTimeBehaviour()
	{
		refreshHealthOverTimeList = false;
		
		for(int i = 0; i < listHealthOverTime.Count; i++)
		{
            if (listHealthOverTime[i].expired)
            {
                refreshHealthOverTimeList = true;
            }
            else
            {
                switch (listHealthOverTime[i].effectManagement)
                {
                // A Duration effect ticks each interval until it reaches applicationTimes or its
                // time runs out, whichever comes first. The (int) cast truncates toward zero, so
                // -10.7 applies -10.
                case EffectManagement.Duration:
                    if (listHealthOverTime[i].effectDurationTimer < listHealthOverTime[i].effectDuration)
                    {
                        listHealthOverTime[i].effectDurationTimer += Time.fixedDeltaTime;
                        if (listHealthOverTime[i].applicationTimesCounter < listHealthOverTime[i].applicationTimes)
                        {
                            listHealthOverTime[i].applicationIntervalTimer += Time.fixedDeltaTime;
                            if (listHealthOverTime[i].applicationIntervalTimer > listHealthOverTime[i].applicationInterval)
                            {
                                SetCurrentHealth((int)(listHealthOverTime[i].effectValue + (listHealthOverTime[i].effectIncrease * listHealthOverTime[i].applicationTimesCounter)), listHealthOverTime[i].casterIndex, listHealthOverTime[i].ignoreArmor, listHealthOverTime[i].ignoreInvincibility);
                                listHealthOverTime[i].applicationTimesCounter++;
                                listHealthOverTime[i].applicationIntervalTimer = 0;
                            }
                        }
                        else
                        {
                            listHealthOverTime[i].expired = true;
                            refreshHealthOverTimeList = true;
                        }
                    }
                    else
                    {
                        listHealthOverTime[i].expired = true;
                        refreshHealthOverTimeList = true;
                    }
                    break;
                // An Aura keeps ticking while out of range; leaving range only starts its duration
                // timer. Reaching applicationTimes also ends it.
                case EffectManagement.Aura:
                    if (listHealthOverTime[i].outrangedAura)
                    {
                        if (listHealthOverTime[i].effectDurationTimer < listHealthOverTime[i].effectDuration)
                        {
                            listHealthOverTime[i].effectDurationTimer += Time.fixedDeltaTime;
                        }
                        else
                        {
                            listHealthOverTime[i].expired = true;
                            refreshHealthOverTimeList = true;
                        }
                    }

                    if (listHealthOverTime[i].applicationTimesCounter < listHealthOverTime[i].applicationTimes)
                    {
                        listHealthOverTime[i].applicationIntervalTimer += Time.fixedDeltaTime;
                        if (listHealthOverTime[i].applicationIntervalTimer > listHealthOverTime[i].applicationInterval)
                        {
                            SetCurrentHealth((int)(listHealthOverTime[i].effectValue + (listHealthOverTime[i].effectIncrease * listHealthOverTime[i].applicationTimesCounter)), listHealthOverTime[i].casterIndex, listHealthOverTime[i].ignoreArmor, listHealthOverTime[i].ignoreInvincibility);
                            listHealthOverTime[i].applicationTimesCounter++;
                            listHealthOverTime[i].applicationIntervalTimer = 0;
                        }
                    }
                    else
                    {
                        listHealthOverTime[i].expired = true;
                        refreshHealthOverTimeList = true;
                    }
                    break;
                // Permanent effects tick every interval without limit, adding effectIncrease once
                // more with each tick.
                case EffectManagement.Permanent:
                    listHealthOverTime[i].applicationIntervalTimer += Time.fixedDeltaTime;
                    if (listHealthOverTime[i].applicationIntervalTimer > listHealthOverTime[i].applicationInterval)
                    {
                        SetCurrentHealth((int)(listHealthOverTime[i].effectValue + (listHealthOverTime[i].effectIncrease * listHealthOverTime[i].applicationTimesCounter)), listHealthOverTime[i].casterIndex, listHealthOverTime[i].ignoreArmor, listHealthOverTime[i].ignoreInvincibility);
                        listHealthOverTime[i].applicationTimesCounter++;
                        listHealthOverTime[i].applicationIntervalTimer = 0;
                    }
                    break;
                }
            }
		}

        if (refreshHealthOverTimeList)
            RefreshHealthOverTimeList();
    }

	/// <summary>
	/// Uses the same list swap as RefreshBuffList.
	/// </summary>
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
        List<EffectHealthOverTime> previousHealthOverTime = listHealthOverTime;
        listHealthOverTime = tmpListHealthOverTime;
        tmpListHealthOverTime = previousHealthOverTime;
	}
	
	/// <summary>
	/// Same as RemoveHOT.
	/// </summary>
	public void RemoveHealthOverTime(int ID)
	{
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
