/*
 * Runs a scripted tutorial match as a singleton MonoBehaviour. It takes the player through
 * welcome, walking, attacking, levelling and casting a skill, then a camera tour of the objective,
 * the towers and finally the live match. AwakeTutorial prepares the heroes, minions, towers and
 * waypoints, and StartNextLesson then advances the TutorialLessons enum one step and calls the
 * matching Start method. Lesson events (touches seen in Update, input callbacks, kill and trigger
 * messages, camera tween completion) call CompleteLesson, whose Complete methods report progress
 * and usually start the next lesson. Camera moves are iTween value tweens on animatedCameraTarget
 * that switch inputs off until the return leg finishes. Pointer arrows and EZGUI highlights are
 * reused round-robin, while one NGUI highlight and a time-stopping "how to win" panel live under
 * UI Root/TutorialPanel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake; any later copy destroys itself in Awake.
	/// </summary>
	public static TutorialManager instance;
	/// <summary>
	/// True only on the instance that claimed the singleton in Awake.
	/// </summary>
	private bool bInstance;

	/// <summary>
	/// Key names for iTween.Hash. The ON_* values and the two method-name strings below are invoked
	/// by name on this GameObject, so renaming UpdateCameraPosition or FinishCameraAnimation needs
	/// these strings changed too.
	/// </summary>
	private const string ON_UPDATE = "onupdate";
	private const string ON_COMPLETE = "oncomplete";

	private const string TIME = "time";
	private const string DELAY = "delay";
	private const string EASE_TYPE = "easeType";
	private const string FROM = "from";
	private const string TO = "to";

	private const string UPDATE_CAMERA_POS = "UpdateCameraPosition";
	private const string FINISH_CAMERA_ANIMATION = "FinishCameraAnimation";

	/// <summary>
	/// Order matters: StartNextLesson advances with ++currentLesson, so lessons run in declaration
	/// order starting from _None at -1, and these numeric values are what gets reported to
	/// PlayEvents.
	/// </summary>
	public enum TutorialLessons { _None = -1, _Welcome, _WalkingLesson, _AttackLesson, _SelectSkillLesson, _CastSkillLesson, _ObjectiveLesson, _TowerLesson, _TowerWarningLesson, _Match }

	public GameObject TutorialElementsPrefab;
	public GameObject instructionsPopUp;
	public List<Transform> pointerArrows;
	public List<Transform> interfaceHighLights;
	public Transform directionPointer;
	public Transform pointerFinger;
	public GameObject minionPrefab;
	public Transform attackLessonPosition;
	public Transform skillLessonPosition;
	public Transform animatedCameraTarget;
	/// <summary>
	/// Count of scene objects named CameraWaypoint1 through CameraWaypointN to collect. Later code
	/// indexes cameraPath01[2] and cameraPath01[3], so it must be at least 4.
	/// </summary>
	public int totalPathPoints;
	/// <summary>
	/// Per-leg tween duration, delay and zoom for the objective camera tour, indexed by
	/// currentCameraPosition. The final return-to-hero leg reads index cameraPath01.Count, so the
	/// times and delays lists need one more entry than there are waypoints.
	/// </summary>
	public List<float> cameraAnimationEventTimes = new List<float>();
	public List<float> cameraAnimationEventDelays = new List<float>();
	public List<float> cameraAnimationEventZoom = new List<float>();
	public iTween.EaseType cameraEasyType;

	/// <summary>
	/// AwakeTutorial points this button's EZButtonParameters target at this object, and the cast
	/// lesson highlights it when joystick input is off.
	/// </summary>
	public EZGUIButton useSkill;
	public EZGUIButton itemSlot;

	public List<GameObject> TutorialHeroes01 = new List<GameObject>();
	public List<GameObject> TutorialHeroes02 = new List<GameObject>();

	public List<EZGUIButton> changeHeroButtons = new List<EZGUIButton>();

	public SmoothFollow mainCamera;

	public float walkingLessonTime = 5f;
	/// <summary>
	/// Skill slot whose level-up button and cast icon the two skill lessons enable and highlight.
	/// </summary>
	public byte skillIndex = 1;

	private List<AttributesController> HeroAttributes01 = new List<AttributesController>();
	private List<AttributesController> HeroAttributes02 = new List<AttributesController>();

	/// <summary>
	/// Filled in AwakeTutorial from the CameraWaypoint objects, in numeric order.
	/// </summary>
	private List<Transform> cameraPath01 = new List<Transform>();

	[SerializeField]
	private int currentCameraPosition = 0;

	/// <summary>
	/// Starts at _None so that the first StartNextLesson lands on _Welcome.
	/// </summary>
	private TutorialLessons currentLesson = TutorialLessons._None;
	/// <summary>
	/// Next slot to reuse in pointerArrows; it wraps to 0 after the last one.
	/// </summary>
	int pointerArrowIndex;
	int interfaceHighlightIndex;
	int pointerFingerIndex;
	bool pointingFinger;
	bool showingDirection;
	Vector3 directionTarget;

	GameObject baseWall;
	GameObject enemyBaseWall;
	Transform outOfBaseTrigger;
	Transform towerWarningTrigger;
	Transform firstEnemyTower;
	/// <summary>
	/// Seconds of held touch accumulated in the walking lesson; it grows only while isWalking is
	/// set.
	/// </summary>
	float walkingTime;
	/// <summary>
	/// Touch presses counted during the walking lesson. Three presses let the lesson finish after
	/// half a second of walking.
	/// </summary>
	byte walkTap;
	bool isWalking;
	bool walkingCompleted;

	List<GameObject> attackMinions = new List<GameObject>();
	[SerializeField]
	Transform[] minionsSpawnPoints;
	List<Transform> lstTutorialAttackSpawnPoints = new List<Transform>();
	int attackLessonKills;
	List<GameObject> skillMinions = new List<GameObject>();
	List<Transform> lstSkillLessonSpawnPoints = new List<Transform>();
	int skillLessonKills;
	/// <summary>
	/// Incremented when the hero is seen in a skill state after OnSkillUsed. The cast lesson passes
	/// only if this is above zero when its kill count is reached.
	/// </summary>
	int usedSkill = 0;
	bool isSkillSelected;
	SpawnMinion spawnController;
	EZGUIButton CloseButton;
	bool bStarted = false;
	Options options;

    [Header("NGUI")]
    private UIWidget matchTutorialObject;
    private UITexture tutorialHighlight;
    private TweenAlpha matchTutorialTween;
    [SerializeField]
    private UILabel[] labels;
    private UIButton matchTutorialButton;
    private InputController m_input;
    private bool continuedObjective = false;
    private bool matchTutorialActive = false;
    private bool matchTutorialInTween = false;
    /// <summary>
    /// Starts true, so CompleteCastSkillLesson takes its normal branch while it stays set. The OK
    /// button sets it to true.
    /// </summary>
    private bool matchTutorialClicked = true;
    /// <summary>
    /// Cleared in Start when the saved tutorial-completed flag is 1, so repeat runs send no
    /// progress events.
    /// </summary>
    private bool sendEvents = true;
    /// <summary>
    /// Z nudge added to EZGUI highlight positions.
    /// </summary>
    private Vector3 offset = new Vector3(0f, 0f, -0.21f);

	/// <summary>
	/// Keeps the first TutorialManager as the singleton and destroys any later one. Only the owner
	/// caches the Options component from the Pause object, which ToggleMatchTutorial later flags as
	/// paused.
	/// </summary>
	public void Awake()
	{
		if(instance == null)
		{
			instance = this;
			bInstance = true;

			options = GameObject.Find("Pause").GetComponent<Options>();
		}
		else
			Destroy(gameObject);
	}

    /// <summary>
    /// Hides the NGUI panel and highlight and hooks the tween end so the panel can finish hiding
    /// after a reverse play. It then fills the labels, wires the OK button and subscribes to input
    /// events. UpdateLabels runs before the button lookup, which goes through labels[7].
    /// </summary>
    void Start()
    {
        if (Profile.instance.RestoreInt(SaveKey.TUTORIAL_COMPLETED) == 1)
        {
            sendEvents = false;
        }
        Transform parent = GameObject.Find("UI Root/TutorialPanel").transform;
        matchTutorialObject = parent.Find("Tutorial").GetComponent<UIWidget>();
        tutorialHighlight = parent.Find("TutorialHighlight").GetComponent<UITexture>();
        tutorialHighlight.gameObject.SetActive(false);
        matchTutorialObject.gameObject.SetActive(false);
        matchTutorialTween = matchTutorialObject.GetComponent<TweenAlpha>();
        matchTutorialTween.AddOnFinished(new EventDelegate(OnMatchTutorialTweenEnd));
        UpdateLabels();
        matchTutorialButton = labels[7].transform.parent.GetComponent<UIButton>();
        // One-shot handler: it hides the panel, completes the current lesson, then clears its own
        // listeners so a second press does nothing.
        matchTutorialButton.onClick.Add(new EventDelegate(delegate ()
        {
            matchTutorialClicked = true;
            ToggleMatchTutorial();
            CompleteLesson();
            matchTutorialButton.onClick.Clear();
        }));
        m_input = InputController.instance;

        AddInputEvents();
    }	
	
	/// <summary>
	/// Entry point that prepares the scene and begins the lessons; Update does nothing until
	/// bStarted is set at the end. The pause and store buttons are hidden only while the saved
	/// completed flag is not 1.
	/// </summary>
	public void AwakeTutorial()
	{
		if(Profile.instance.RestoreInt(SaveKey.TUTORIAL_COMPLETED) != 1)
		{
            var pauseButton = GameObject.Find("PauseButton");

            if (pauseButton != null)
            {
                pauseButton.SetActive(false);
            }

			var store = GameObject.Find("BtnStore");

            if (store != null)
            {
                store.SetActive(false);
            }
		}

		HideHighlights();

		// The prefab field is replaced by its scene instance, so a second call would clone that
		// instance rather than the asset.
		TutorialElementsPrefab = Instantiate(TutorialElementsPrefab, Vector3.zero, Quaternion.identity) as GameObject;

		TutorialElementsPrefab.BroadcastMessage("AwakeCharacter", SendMessageOptions.DontRequireReceiver);

		TutorialHeroes01 = SceneInitializer.instance.Heroes01;
		TutorialHeroes02 = SceneInitializer.instance.Heroes02;
		
		for(int c = 0; c < TutorialHeroes01.Count; c++)
		{
			HeroAttributes01.Add(TutorialHeroes01[c].GetComponent<AttributesController>());
		}
		for(int c = 0; c < TutorialHeroes02.Count; c++)
		{
			if(TutorialHeroes02[c] != null)
				HeroAttributes02.Add(TutorialHeroes02[c].GetComponent<AttributesController>());
		}

		// Passes -5 to the player hero's SetCurrentHealth during setup.
		HeroAttributes01[0].SetCurrentHealth(-5, true);

		for(int c = 1; c <= totalPathPoints; c++)
		{
			cameraPath01.Add(GameObject.Find("CameraWaypoint" + c).transform);
		}

		spawnController = FindObjectOfType(typeof(SpawnMinion)) as SpawnMinion;
		ActivateSpawnController(false);

		// The first enemy hero gets 100 hp, 3 damage and no armor. All enemy heroes are then
		// hidden until StartMatch.
		HeroAttributes02[0].armor = 0f;
		HeroAttributes02[0].damage = 3f;
		HeroAttributes02[0].hpCurrent = 100;
		HeroAttributes02[0].hpMax = 100;
		HeroAttributes02[0].RefreshHpMax();
		HeroAttributes02[0].RefreshDamage();

		HeroAttributes01[0].skillPoints = 0;

		for(int c = 0, maxC = TutorialHeroes02.Count; c < maxC; c++)
		{
			if(TutorialHeroes02[c] != null)
				TutorialHeroes02[c].SetActive(false);
		}

		useSkill.GetComponent<EZButtonParameters>().Target = gameObject;

		baseWall = GameObject.Find("BaseWall");
		enemyBaseWall = GameObject.Find("EnemyBaseWall");
		outOfBaseTrigger = GameObject.Find("OutOfBase").transform;
		towerWarningTrigger = GameObject.Find("TowerWarning").transform;

		// The third camera waypoint doubles as the first enemy tower that the tower-warning lesson
		// points at.
		firstEnemyTower = cameraPath01[2];

		for(int i = 0, maxI = changeHeroButtons.Count; i < maxI; i++)
		{
			changeHeroButtons[i].GetComponent<EZButtonParameters>().Target = gameObject;
		}
		
		// Switches the level-up buttons off half a second after setup.
		Invoke("DisableSkillLevelUpButtons", 0.5f);

		// Every pre-placed minion becomes a level-0 unit with 15 hp, 0.1 damage and no armor.
		GameObject[] aux = GameObject.FindGameObjectsWithTag("Minion");
		for(int i = 0, maxI = aux.Length; i < maxI; i++)
		{
			AttributesController ac = aux[i].GetComponent<AttributesController>();
			ac.levelCurrent = 0;
			ac.hpMax = 15;
			ac.hpCurrent = 15;
			ac.RefreshHpMax();
			ac.damage = 0.1f;
			ac.armor = 0f;
			ac.RefreshDamage();
			ac.RefreshHPLabel();
			ac.RefreshHpMax();
		}

		HideDirection();
		HidePointers();

		if(pointerFinger != null)
			pointerFinger = Instantiate(pointerFinger) as Transform;

		ItemManager.instance.EnableItemUsage(false);

		if(GameObject.Find("loadingCamera") != null)
			Destroy(GameObject.Find("loadingCamera"));

		// Towers named BlueTower1 or RedTower1 are destroyed. Destroy is deferred to the end of
		// the frame, so the rest of the loop still runs on them. Red-layer towers get 70 hp, 5
		// damage and range 9, altars are hidden, and every tower is set so it cannot attack.
		aux = GameObject.FindGameObjectsWithTag("Tower");
		foreach(GameObject g in aux)
		{
			if(g.name.Equals("BlueTower1") || g.name.Equals("RedTower1"))
				Destroy(g);

			AttributesController ac = g.GetComponent<AttributesController>();
			
			if(g.layer == LayerMask.NameToLayer("RedStructures"))
			{
				ac.levelCurrent = 0;
				ac.hpMax = 70;
				ac.hpCurrent = 70;
				ac.damage = 5f;
				ac.armor = 0f;
				ac.attackRange = 9f;
				ac.RefreshDamage();
				ac.RefreshHPLabel();
				ac.RefreshHpMax();
			}
			else if(g.name.Contains("Altar"))
			{
				g.SetActive(false);
			}
			ac.cannotAttack = true;
		}

		bStarted = true;
		StartNextLesson();
	}

	/// <summary>
	/// Input callback. In the select-skill lesson any level-up finishes the lesson, whatever index
	/// was raised.
	/// </summary>
	void OnSkillLevelIncrease(byte index)
	{
		if (currentLesson == TutorialLessons._SelectSkillLesson)
		{
			CompleteLesson();
		}
	}

	/// <summary>
	/// Input callback. In the cast lesson it starts the finger hint and flags the cast, so
	/// UpdateLesson can count it once the hero enters a skill state.
	/// </summary>
	void OnSkillUsed(byte index)
	{
		if (currentLesson == TutorialLessons._CastSkillLesson)
		{
			PointWithFingerSkillLesson();
			isSkillSelected = true;
		}
	}

	/// <summary>
	/// Kill notifications for tutorial minions. In the attack lesson the lesson completes once
	/// kills reach attackMinions.Count. In the cast lesson the same count ends it if a skill was
	/// counted. Otherwise kills reset, a failure pop-up shows and StartCastSkillLesson runs again
	/// after 3.15 s, spawning a new pair.
	/// </summary>
	void OnKilledTutorialMinion()
	{
		switch(currentLesson)
		{
			case TutorialLessons._AttackLesson:
				attackLessonKills++;
				if(attackLessonKills >= attackMinions.Count)
					CompleteLesson();
				break;
			case TutorialLessons._CastSkillLesson:
				skillLessonKills++;
				if(skillLessonKills >= attackMinions.Count)
				{
					if(usedSkill > 0)
						CompleteLesson();
					else
					{
						skillLessonKills = 0;
						ShowPopUp(Strings.TUTO_LESSON_CASTSKILL_FAILED);
						Invoke("StartCastSkillLesson", 3.15f);
					}
				}
				break;
		}
		HidePointers();
	}

	/// <summary>
	/// Tower destruction advances the tutorial only during the tower-warning lesson.
	/// </summary>
	public void OnTowerDestroyed()
	{
		switch(currentLesson)
		{
			case TutorialLessons._TowerWarningLesson:
				CompleteLesson();
				break;
		}
	}

	/// <summary>
	/// Reports the tutorial achievement and sends currentLesson + 1; during _Match (8) that is 9,
	/// one past the last lesson.
	/// </summary>
	public void OnDestroyNexus()
	{
        GameCenter.instance.CheckAchievement(new GameCenterAchievementData(
               "ACHIEVEMENT_TUTORIAL_ID", SaveKey.ACHIEVEMENT_TUTORIAL, 1f, 1f, Strings.ACHIEVEMENT_TUTORIAL, false));
        if (sendEvents)
            PlayEvents.IncrementTutorialEvent((int)currentLesson + 1);
	}

	public void OnNexusTargeted()
	{
		HideDirection();
	}

	/// <summary>
	/// Leaving the base matters only during the tower lesson.
	/// </summary>
	void OnOutOfBase()
	{
		switch(currentLesson)
		{
			case TutorialLessons._TowerLesson:
				CompleteLesson();
				break;
		}
	}

	void OnDestroy()
	{
		if(bInstance == (bool)this)
		{
			RemoveInputEvents();
			instance = null;
		}
	}
	
	/// <summary>
	/// Each frame after AwakeTutorial has finished, Update aims the direction arrow and drives the
	/// finger hint. It then treats a touch while the game is running as a request to continue, and
	/// finally runs the current lesson's per-frame checks. Because ContinueLesson can start the
	/// next lesson, UpdateLesson may already see the new lesson in the same frame.
	/// </summary>
	void Update()
	{
		if(!bStarted)
			return;

		if(showingDirection)
		{
			directionPointer.LookAt(directionTarget);
		}

		if(pointingFinger)
		{
			// The finger hides on any touch, or once skill 1 is no longer being aimed (cast or
			// cancelled).
			if(m_input.TouchStart() || HeroAttributes01[0].skillController.skillState[1] != SkillController.state.Anticipation)
			{
				HidePointerFinger();
			}

			// Moves the finger a fraction of the way toward the chosen skill minion each frame.
			// With smoothDeltaTime near 0.016 it closes about 1.6% of the remaining gap per frame.
			pointerFinger.position = Vector3.Lerp(pointerFinger.position, skillMinions[pointerFingerIndex].transform.position, Time.smoothDeltaTime);
		}

		// The timeScale check keeps taps on the time-stopped match panel from advancing lessons.
		if (m_input.TouchStart() && Time.timeScale > 0)
		{
			ContinueLesson();
		}

		UpdateLesson();

	}

	/// <summary>
	/// Paired with RemoveInputEvents, which OnDestroy calls.
	/// </summary>
	void AddInputEvents()
    {
        m_input.onSkillLevelIncrease += OnSkillLevelIncrease;
        m_input.onSkillUsed += OnSkillUsed;
    }

    void RemoveInputEvents()
    {
        m_input.onSkillLevelIncrease -= OnSkillLevelIncrease;
        m_input.onSkillUsed -= OnSkillUsed;
    }

	/// <summary>
	/// Forwards the cast to InputController only while inputs are enabled, so it does nothing
	/// during camera moves, which switch inputs off.
	/// </summary>
	void UseSkill(int index)
	{
        if (m_input.EnableInputs)
        {
            m_input.UseSkill(index);
        }
	}

	/// <summary>
	/// Turns off the level-up buttons for skill slots 0 through 3.
	/// </summary>
	void DisableSkillLevelUpButtons()
	{
		for(byte i = 0, maxI = 4; i < maxI; i++)
		{
			m_input.SetSkillLevelUpButton(i, false);
		}
	}

	void ToggleHeroCanAttack()
	{
		HeroAttributes01[0].cannotAttack = !HeroAttributes01[0].cannotAttack;
	}

	void HighlightAttackButton()
	{
		HighlightInterfaceObject(m_input.attackButtonSprite, true, 0f, true);
	}

	void ActivateSkillLevelUpButton()
	{
		m_input.SetSkillLevelUpButton(skillIndex, true);
	}

	/// <summary>
	/// Parks the minions far away at x = 5000 instead of destroying them, so the lists keep valid
	/// references.
	/// </summary>
	void RemoveAttackMinions()
	{
		for(int c = 0, maxC = attackMinions.Count; c < maxC; c++)
		{
			attackMinions[c].transform.position = new Vector3(5000f, 0f, 0f);
		}
	}

	void RemoveSkillMinions()
	{
		for(int c = 0, maxC = skillMinions.Count; c < maxC; c++)
		{
			skillMinions[c].transform.position = new Vector3(5000f, 0f, 0f);
		}
	}

	/// <summary>
	/// Tap-driven completion: the welcome lesson ends on any tap, and the walking lesson only after
	/// UpdateLesson has set walkingCompleted.
	/// </summary>
	void ContinueLesson()
	{
		switch(currentLesson)
		{
			case TutorialLessons._Welcome:
				CompleteLesson();
				break;
			case TutorialLessons._WalkingLesson:
				if(walkingCompleted)
					CompleteLesson();
				break;
		}
	}

	#region Update
	void UpdateLesson()
	{
		switch(currentLesson)
		{
			case TutorialLessons._WalkingLesson:
				// Each new touch starts timing. The lesson completes after walkingLessonTime
				// seconds of held touch in total, or once three touches have been made and at
				// least 0.5 s has built up. For example, three taps held 0.2 s each reach 0.6 s
				// and pass. Lifting the finger pauses the timer without resetting it.
				if(!walkingCompleted && m_input.TouchStart())
				{
					isWalking = true;
					walkTap++;
				}

				if(isWalking)
				{
					walkingTime += Time.deltaTime;
					if(walkingTime >= walkingLessonTime || (walkTap >= 3 && walkingTime >= 0.5f))
					{
						walkingCompleted = true;
						ShowPopUp(Strings.TUTO_LESSON_WALK_COMPLETED);
						HighlightInterfaceObject(PopUpManager.instance.curFrame.bottomRightPos, true, 45f, false);
						isWalking = false;
					}
					if(m_input.TouchEnd())
					{
						isWalking = false;
					}
				}
				break;
			case TutorialLessons._CastSkillLesson:
				// Whenever the hero is below half health, passes the shortfall to
				// SetCurrentHealth. With hpMax 100 and hpCurrent 30 it passes 20.
				if(HeroAttributes01[0].hpCurrent < HeroAttributes01[0].hpMax / 2 )
				{
					HeroAttributes01[0].SetCurrentHealth(HeroAttributes01[0].hpMax / 2 - HeroAttributes01[0].hpCurrent, true);
				}
				// Pins skill slot 1's cooldown value at no less than 100000 every frame of the
				// cast lesson.
				if(HeroAttributes01[0].cooldownSkills[1] < 100000f)
				{
					HeroAttributes01[0].cooldownSkills[1] = 100000f;
				}
				// The cast counts once the hero's behavior reaches the anticipation or skill
				// state. Clearing the flag makes one selection count only once.
				if(isSkillSelected)
				{
					if(HeroAttributes01[0].behavior.ActiveStateName == "Skill Anticipation" || HeroAttributes01[0].behavior.ActiveStateName == "Skill")
					{
						isSkillSelected = false;
						usedSkill++;
					}
				}
				break;
			case TutorialLessons._AttackLesson:
				if(HeroAttributes01[0].hpCurrent < HeroAttributes01[0].hpMax / 2 )
				{
					HeroAttributes01[0].SetCurrentHealth(HeroAttributes01[0].hpMax / 2 - HeroAttributes01[0].hpCurrent, true);
				}
				break;
		}
	}
	#endregion

	#region Tutorial Manager
	/// <summary>
	/// Advances the enum before dispatching, so _None becomes _Welcome and each later call moves
	/// one step. After _Match the value matches no case and nothing starts.
	/// </summary>
	void StartNextLesson()
	{
		switch(++currentLesson)
		{
			case TutorialLessons._Welcome:
				StartWelcome();
				break;
			case TutorialLessons._WalkingLesson:
				StartWalkingLesson();
				break;
			case TutorialLessons._AttackLesson:
				StartAttackLesson();
				break;
			case TutorialLessons._SelectSkillLesson:
				StartSelectSkillLesson();
				break;
			case TutorialLessons._CastSkillLesson:
				StartCastSkillLesson();
				break;
			case TutorialLessons._ObjectiveLesson:
				StartObjectiveLesson();
				break;
			case TutorialLessons._TowerLesson:
				StartTowerLesson();
				break;
			case TutorialLessons._TowerWarningLesson:
				StartTowerWarning();
				break;
			case TutorialLessons._Match:
				StartMatch();
				break;
		}
	}

	/// <summary>
	/// Dispatches to the current lesson's Complete method; with _None or a value past _Match
	/// nothing happens.
	/// </summary>
	void CompleteLesson()
	{
		switch(currentLesson)
		{
			case TutorialLessons._Welcome:
				CompleteWelcome();
				break;
			case TutorialLessons._WalkingLesson:
				CompleteWalkingLesson();
				break;
			case TutorialLessons._AttackLesson:
				CompleteAttackLesson();
				break;
			case TutorialLessons._SelectSkillLesson:
				CompleteSelectSkillLesson();
				break;
			case TutorialLessons._CastSkillLesson:
				CompleteCastSkillLesson();
				break;
			case TutorialLessons._ObjectiveLesson:
				CompleteObjectiveLesson();
				break;
			case TutorialLessons._TowerLesson:
				CompleteTowerLesson();
				break;
			case TutorialLessons._TowerWarningLesson:
				CompleteTowerWarning();
				break;
			case TutorialLessons._Match:
				CompleteMatch();
				break;
		}
	}
	#endregion

	#region Lessons
	#region Welcome
	void StartWelcome()
	{
		currentLesson = TutorialLessons._Welcome;

		ShowPopUp(Strings.TUTO_WELCOME);
		HighlightInterfaceObject(PopUpManager.instance.curFrame.bottomRightPos, true, 45f, false);
	}

	void CompleteWelcome()
	{
		HideHighlights();
		// The Complete methods send the finished lesson's enum value, here 0 for _Welcome, and
		// only when sendEvents is set.
		if(sendEvents)
			PlayEvents.IncrementTutorialEvent((int)currentLesson);
		StartNextLesson();
	}
	#endregion

	#region Walking
	/// <summary>
	/// Joystick players get the joystick base highlighted and a joystick-specific text.
	/// </summary>
	void StartWalkingLesson()
	{
        HideHighlights();
		currentLesson = TutorialLessons._WalkingLesson;
        if(m_input.joystickInput)
		    HighlightInterfaceObject(m_input.joystickMovementBaseSprite, false, 0f, true);
        ShowPopUp(m_input.joystickInput ? Strings.TUTO_LESSON_WALK_JOYSTICK : Strings.TUTO_LESSON_WALK);
    }

	void CompleteWalkingLesson()
	{
		if(sendEvents)
			PlayEvents.IncrementTutorialEvent((int)currentLesson);
		StartNextLesson();
	}
	#endregion

	#region Attack
	/// <summary>
	/// Moves the attack waypoint group to the nearest suitable spawn point, then spawns two
	/// red-side minions at its child waypoints, each at full health with no debuffs, an arrow above
	/// it and attacks disabled. The hero's attack flag is flipped now and flipped back after 3.5 s.
	/// That window covers the camera pan to the first minion: 0.63 s out, a 2.1 s wait and 0.63 s
	/// back.
	/// </summary>
	void StartAttackLesson()
	{
		currentLesson = TutorialLessons._AttackLesson;
		ToggleHeroCanAttack();
		HideHighlights();
		GameObject.Find("TutorialAttackWaypoints").transform.position = NearestMinionSpawnPoint(HeroAttributes01[0].transform.position);
		for(int c = 0; c < 2; c++)
		{
			lstTutorialAttackSpawnPoints.Add(GameObject.Find("TutorialAttackMinionWaypoint" + (c + 1)).transform);
			GameObject aux = Instantiate(minionPrefab, lstTutorialAttackSpawnPoints[c].position, Quaternion.identity) as GameObject;
			attackMinions.Add(aux);
			aux.BroadcastMessage("FindPathManager", SendMessageOptions.DontRequireReceiver);
			aux.GetComponent<AttributesController>().SetLayers("RedSide");
			aux.SendMessage("AwakeCharacter", SendMessageOptions.DontRequireReceiver);
			PointToTarget(aux.transform);
			aux.transform.position = lstTutorialAttackSpawnPoints[c].position;
			AttributesController ac = aux.GetComponent<AttributesController>();
			ac.hpCurrent = ac.hpMax;
			ac.RefreshHpMax();
			ac.DebuffAll();
			ac.cannotAttack = true;
			ac.GetComponent<Rigidbody>().isKinematic = false;
			ac.target.transform.position = ac.transform.position;
			aux.GetComponent<PlayMakerFSM>().Fsm.Event("Spawn");
			aux.GetComponent<AttributesController>().readyToSpawn = false;
		}

		Invoke("ToggleHeroCanAttack", 3.5f);
		if(m_input.joystickInput)
			Invoke("HighlightAttackButton", 3.5f);

		ShowPopUp(m_input.joystickInput ? Strings.TUTO_LESSON_ATTACK_JOYSTICK : Strings.TUTO_LESSON_ATTACK);
		MoveCameraToTarget(lstTutorialAttackSpawnPoints[0], 0.63f, 2.1f);
	}

	void CompleteAttackLesson()
	{
		HideHighlights();
		if(sendEvents)
			PlayEvents.IncrementTutorialEvent((int)currentLesson);
		// Minions are parked 3.15 s later rather than at once.
		Invoke("RemoveAttackMinions", 3.15f);
		StartNextLesson();
	}
	#endregion

	#region Skills
	#region SelectSkill
	/// <summary>
	/// Gives the hero a level and leaves only skillIndex's level-up button enabled. It highlights
	/// that button as an NGUI sprite or an EZGUI button depending on input mode, and
	/// OnSkillLevelIncrease then completes the lesson.
	/// </summary>
	void StartSelectSkillLesson()
	{
		currentLesson = TutorialLessons._SelectSkillLesson;
		ShowPopUp(Strings.TUTO_LESSON_SELECTSKILL);

		HeroAttributes01[0].IncreaseLevel();

		DisableSkillLevelUpButtons();
		ActivateSkillLevelUpButton();

        if(m_input.joystickInput)
            HighlightInterfaceObject(m_input.GetSkillLevelUpButton(skillIndex).GetComponent<UISprite>(), true, 0f, true);
        else
            HighlightInterfaceObject(m_input.GetSkillLevelUpButton(skillIndex).GetComponent<EZGUIButton>(), true, 0f, true);
    }

	void CompleteSelectSkillLesson()
	{
		if(sendEvents)
			PlayEvents.IncrementTutorialEvent((int)currentLesson);
		m_input.SetSkillLevelUpButton(skillIndex, false);
		HideHighlights();
		DisableSkillLevelUpButtons();
		// Parks the attack minions now, ahead of the RemoveAttackMinions call that the attack
		// lesson scheduled.
		for(int c = 0, maxC = attackMinions.Count; c < maxC; c++)
		{
			attackMinions[c].transform.position = new Vector3(5000f, 0f, 0f);
		}
		StartNextLesson();
	}
	#endregion

	#region Cast Skill
	/// <summary>
	/// Highlights the cast control and spawns a fresh pair of red-side minions near the hero, set
	/// up like the attack lesson's but playing a run animation. Joystick movement is zeroed, and
	/// the hero's attack flag is flipped. This method also runs again after a failed attempt.
	/// </summary>
	void StartCastSkillLesson()
	{
		currentLesson = TutorialLessons._CastSkillLesson;
		ShowPopUp(Strings.TUTO_LESSON_CASTSKILL);

        if(m_input.joystickInput)
            HighlightInterfaceObject(m_input.GetSkillCastIcon(skillIndex), true, 0f, true);
        else
            HighlightInterfaceObject(useSkill, true, 0f, true);

        if (InputController.instance.joystickInput)
        {
            InputController.instance.joystickMovement.value = Vector2.zero;
        }
		GameObject.Find("TutorialSkillWaypoints").transform.position = NearestMinionSpawnPoint(HeroAttributes01[0].transform.position);
		for(int c = 0; c < 2; c++)
		{
			lstSkillLessonSpawnPoints.Add(GameObject.Find("TutorialSkillMinionWaypoint" + (c + 1)).transform);
			GameObject aux = Instantiate(minionPrefab, lstSkillLessonSpawnPoints[c].position, Quaternion.identity) as GameObject;
			skillMinions.Add(aux);
			aux.BroadcastMessage("FindPathManager", SendMessageOptions.DontRequireReceiver);
			aux.GetComponent<AttributesController>().SetLayers("RedSide");
			aux.SendMessage("AwakeCharacter", SendMessageOptions.DontRequireReceiver);
			aux.transform.position = lstSkillLessonSpawnPoints[c].position;
			PointToTarget(aux.transform);
			AttributesController ac = aux.GetComponent<AttributesController>();
			ac.hpCurrent = ac.hpMax;
			ac.RefreshHpMax();
			ac.DebuffAll();
			ac.cannotAttack = true;
			ac.GetComponent<Rigidbody>().isKinematic = false;
			ac.target.transform.position = ac.transform.position;
			ac.SetLayers("RedSide");
			aux.GetComponent<AttributesController>().readyToSpawn = false;
			aux.GetComponentInChildren<Animation>().CrossFade("run");
			aux.GetComponent<PlayMakerFSM>().Fsm.Event("Spawn");
		}

		MoveCameraToTarget(lstSkillLessonSpawnPoints[0], 0.63f, 2.1f);

		ToggleHeroCanAttack();
	}

	/// <summary>
	/// The normal path clears the hints and reports the lesson. It parks the skill minions after
	/// 3.15 s, flips back the attack flag that StartCastSkillLesson flipped, and moves on. When
	/// matchTutorialClicked is false it instead opens the match panel after 1.05 s, and the OK
	/// button later re-enters CompleteLesson with the flag set.
	/// </summary>
	void CompleteCastSkillLesson()
	{
        if (matchTutorialClicked)
        {
            HidePointerFinger();
            HideHighlights();
            ClosePopUp();
            if (sendEvents)
                PlayEvents.IncrementTutorialEvent((int)currentLesson);
            Invoke("RemoveSkillMinions", 3.15f);
            ToggleHeroCanAttack();
            StartNextLesson();
        }
        else
        {
            Invoke("ToggleMatchTutorial", 1.05f);
        }
	}
	#endregion
	#endregion

	#region Objective
	/// <summary>
	/// Pans the camera to the first waypoint over 0.84 s with no return leg, then starts the tour
	/// 1.05 s later.
	/// </summary>
	void StartObjectiveLesson()
	{
		MoveCameraToTarget(cameraPath01[0], 0.84f);

		currentLesson = TutorialLessons._ObjectiveLesson;
		Invoke("ContinueObjectiveLesson", 1.05f);
	}

	/// <summary>
	/// Guarded so the tour starts only once. It moves to waypoint 1 and starts the first leg;
	/// MoveCameraToNextPosition drives the later legs.
	/// </summary>
	void ContinueObjectiveLesson()
	{
		if(continuedObjective)
			return;
		
		continuedObjective = true;
		HideHighlights();

		currentCameraPosition++;

		StartCameraAnimation();            

	}

	void CompleteObjectiveLesson()
	{
		if(sendEvents)
			PlayEvents.IncrementTutorialEvent((int)currentLesson);
		StartNextLesson();
	}
	#endregion

	#region Tower
	void StartTowerLesson()
	{
		StartCoroutine(TowerLessonRoutine());			
	}

	/// <summary>
	/// Timed sequence. It shows the direction to the tower-warning trigger, and after 1.05 s pans
	/// to spawn point 9 (0.42 s each way with a 3.15 s wait). The pop-up follows 0.315 s later, and
	/// after another 0.21 s it enables minion spawning, opens the base wall, clears arrows and
	/// keeps every tower unable to attack. OnOutOfBase completes the lesson.
	/// </summary>
	IEnumerator TowerLessonRoutine()
	{
		currentLesson = TutorialLessons._TowerLesson;
		ShowDirection(towerWarningTrigger);
		yield return new WaitForSeconds(1.05f);
		MoveCameraToTarget(minionsSpawnPoints[9], 0.42f, 3.15f);
		yield return new WaitForSeconds(0.315f);
		ShowPopUp(Strings.TUTO_LESSON_TOWER);
		yield return new WaitForSeconds(0.21f);
		ActivateSpawnController(true);
		baseWall.SetActive(false);
		HidePointers();
		GameObject[] aux = GameObject.FindGameObjectsWithTag("Tower");
		for(int i = 0, maxI = aux.Length; i < maxI; i++)
		{
			AttributesController ac = aux[i].GetComponent<AttributesController>();
			ac.cannotAttack = true;
		}
	}

	void CompleteTowerLesson()
	{
		if(sendEvents)
			PlayEvents.IncrementTutorialEvent((int)currentLesson);
		StartNextLesson();
	}
	#endregion

	#region TowerWarning 
	/// <summary>
	/// Locks input, marks the first enemy tower with an arrow raised and shifted sideways, and pans
	/// to it; FinishCameraAnimation at the end of the return leg restores input. Arrows clear after
	/// 3.5 s, and OnTowerDestroyed completes the lesson.
	/// </summary>
	void StartTowerWarning()
	{
		currentLesson = TutorialLessons._TowerWarningLesson;

		m_input.EnableInputs = false;
		
		PointToTarget(firstEnemyTower, new Vector3(0.2f, 1f, -0.2f));
		HideDirection();
		ShowPopUp(Strings.TUTO_LESSON_TOWER_WARN);
		MoveCameraToTarget(firstEnemyTower, 0.63f, 2.1f);

		Invoke("HidePointers", 3.5f);
	}

	void CompleteTowerWarning()
	{
		if(sendEvents)
			PlayEvents.IncrementTutorialEvent((int)currentLesson);
		StartNextLesson();
	}
	#endregion

	#region Match
	/// <summary>
	/// Opens the final match. Enemy heroes appear and the enemy base wall drops, the arrow and
	/// camera point at waypoint index 3, and CompleteMatch closes the pop-up and reports 6.3 s
	/// later.
	/// </summary>
	void StartMatch()
	{
		currentLesson = TutorialLessons._Match;

		ShowPopUp(Strings.TUTO_LESSON_CHANGEHERO_COMPLETED);
		HideHighlights();

		currentLesson = TutorialLessons._Match;
		ActivateEnemyHeroes();
		enemyBaseWall.SetActive(false);
		ShowDirection(cameraPath01[3]);

		MoveCameraToTarget(cameraPath01[3], 0.84f, 2.1f);
		Invoke("CompleteMatch", 6.3f);
	}

	void CompleteMatch()
	{
		ClosePopUp();
		if(sendEvents)
			PlayEvents.IncrementTutorialEvent((int)currentLesson);
	}
	#endregion
	#endregion

	#region OnClick
	/// <summary>
	/// Activates the player heroes at indices 1 and 2 when present, so the list needs at least
	/// three entries.
	/// </summary>
	void ActivateHeroes1()
	{
		if(TutorialHeroes01[1] != null)
			TutorialHeroes01[1].SetActive(true);
		if(TutorialHeroes01[2] != null)
			TutorialHeroes01[2].SetActive(true);
	}

	void ActivateEnemyHeroes()
	{
		for(int c = 0, maxC = TutorialHeroes02.Count; c < maxC; c++)
		{
			if(TutorialHeroes02[c] != null)
				TutorialHeroes02[c].SetActive(true);
		}
	}
	#endregion

	void ActivateSpawnController(bool value)
	{
		spawnController.EnableSpawn(value);
	}
	
	#region Interfaces
	#region PopUp
    /// <summary>
    /// Width is 85% of screen width, doubled on screens under 360 px tall. For example, 640x320
    /// gives 2 * 640 * 0.85 = 1088, and 1280x720 gives 1088 as well. Screens over 800 px tall get a
    /// vertical offset of 10 instead of 0.5.
    /// </summary>
    public void ShowPopUp(string instruction)
    {
        float quotient = Screen.height < 360 ? 2 : 1;
        float aux = quotient * Screen.width * 0.85f;
        float vOffSet = 0.5f;
        if (Screen.height > 800)
        {
            vOffSet = 10f;
        }
        PopUpManager.instance.WaitingPopUp(instruction, aux, vOffSet);
    }

	public void ClosePopUp()
	{
        PopUpManager.instance.DismissWaiting();
	}
	#endregion
		
	/// <summary>
	/// The iTween onupdate target: each tween step writes the interpolated position here. The
	/// camera follows it because mainCamera.target points at animatedCameraTarget during moves.
	/// </summary>
	void UpdateCameraPosition(Vector3 newValue)
	{
		animatedCameraTarget.position = newValue;
	}
	
	/// <summary>
	/// Starts the first tour leg from wherever animatedCameraTarget is, which StartObjectiveLesson
	/// left at waypoint 0. It tweens to cameraPath01[currentCameraPosition] using that index's
	/// delay and time.
	/// </summary>
	void StartCameraAnimation()
	{
		m_input.EnableInputs = false;
		mainCamera.target = animatedCameraTarget;
		CameraZoomOut();
		
		iTween.ValueTo(gameObject, iTween.Hash(FROM, animatedCameraTarget.position, TO, cameraPath01[currentCameraPosition].position, DELAY, cameraAnimationEventDelays[currentCameraPosition], 
			                                   TIME, cameraAnimationEventTimes[currentCameraPosition], ON_UPDATE, UPDATE_CAMERA_POS, EASE_TYPE, cameraEasyType));
	}

	/// <summary>
	/// Advances the objective tour by one leg. It applies the zoom for the leg just finished and
	/// tweens to the next waypoint; past the last waypoint it tweens back to the hero, and
	/// FinishCameraAnimation ends the lesson. With four waypoints, calls made at index 1, 2 and 3
	/// go to waypoints 2 and 3, then to the hero using times[4] and delays[4]. Outside the
	/// objective lesson it does nothing.
	/// </summary>
	public void MoveCameraToNextPosition()
	{
		if(currentLesson == TutorialLessons._ObjectiveLesson)
		{
			CameraZoom(cameraAnimationEventZoom[currentCameraPosition]);
			currentCameraPosition++;
			
			if(currentCameraPosition < cameraPath01.Count)
			{
				iTween.ValueTo(gameObject, iTween.Hash(FROM, animatedCameraTarget.position, TO, cameraPath01[currentCameraPosition].position, DELAY, cameraAnimationEventDelays[currentCameraPosition], 
					                                   TIME, cameraAnimationEventTimes[currentCameraPosition], ON_UPDATE, UPDATE_CAMERA_POS, EASE_TYPE, cameraEasyType));
			}
			else
			{
				iTween.ValueTo(gameObject, iTween.Hash(FROM, animatedCameraTarget.position, TO, m_input.hero.transform.position, DELAY, cameraAnimationEventDelays[currentCameraPosition], 
					                                   TIME, cameraAnimationEventTimes[currentCameraPosition], ON_UPDATE, UPDATE_CAMERA_POS, ON_COMPLETE, FINISH_CAMERA_ANIMATION, EASE_TYPE, cameraEasyType));
			}
		}
	}

    /// <summary>
    /// Disables input, snaps the animated target to the hero's camera target and tweens it to
    /// target over movingTime. After movingTime + delayToReturn the coroutine tweens back over
    /// movingTime. With 0.63 and 2.1 the return starts at 2.73 s and input comes back about 3.36 s
    /// in.
    /// </summary>
    public void MoveCameraToTarget(Transform target, float movingTime, float delayToReturn)
    {
        m_input.EnableInputs = false;
        animatedCameraTarget.position = HeroAttributes01[0].cameraTarget.position;
        mainCamera.target = animatedCameraTarget;
        CameraZoomOut();

        iTween.ValueTo(gameObject, iTween.Hash(FROM, animatedCameraTarget.position, TO, target.position, TIME, movingTime, ON_UPDATE, UPDATE_CAMERA_POS, EASE_TYPE, cameraEasyType));
        StartCoroutine(TimeToMoveBack(movingTime + delayToReturn, movingTime));
    }

    /// <summary>
    /// The same outward move with no return leg. Input stays off until a later tween ends in
    /// FinishCameraAnimation, which in the objective lesson is the tour's final leg.
    /// </summary>
    public void MoveCameraToTarget(Transform target, float movingTime)
    {
        m_input.EnableInputs = false;
        animatedCameraTarget.position = HeroAttributes01[0].cameraTarget.position;
        mainCamera.target = animatedCameraTarget;
        CameraZoomOut();

        iTween.ValueTo(gameObject, iTween.Hash(FROM, animatedCameraTarget.position, TO, target.position, TIME, movingTime, ON_UPDATE, UPDATE_CAMERA_POS, EASE_TYPE, cameraEasyType));
    }
	
	IEnumerator TimeToMoveBack(float delay, float movingTime)
	{
		yield return new WaitForSeconds(delay);
		MoveCameraBackToHero(movingTime);
	}
	
	/// <summary>
	/// The return aims at m_input.hero's transform position, while the outward move started from
	/// HeroAttributes01[0].cameraTarget.
	/// </summary>
	void MoveCameraBackToHero(float movingTime)
	{
		iTween.ValueTo(gameObject, iTween.Hash(FROM, animatedCameraTarget.position, TO, m_input.hero.transform.position, TIME, movingTime, ON_UPDATE, UPDATE_CAMERA_POS, ON_COMPLETE, 
			                                   FINISH_CAMERA_ANIMATION, EASE_TYPE, cameraEasyType));
	}
	
	void FinishMovingToTarget()
	{
		mainCamera.target = HeroAttributes01[0].cameraTarget;
		CameraZoomOut();
		m_input.EnableInputs = true;
	}
	
	/// <summary>
	/// Gives the camera back to the hero, zooms out and re-enables input. It also advances
	/// currentCameraPosition, and in the objective lesson it closes the pop-up and completes the
	/// lesson.
	/// </summary>
	void FinishCameraAnimation()
	{
		mainCamera.target = HeroAttributes01[0].cameraTarget;
		currentCameraPosition++;
		CameraZoomOut();
		m_input.EnableInputs = true;
		switch(currentLesson)
		{
			case TutorialLessons._ObjectiveLesson:
				ClosePopUp();
				CompleteLesson();
				break;
		}
	}

	#region Camera Zoom
	/// <summary>
	/// The zoom methods write InputController.currentZoom: 0 and 1 are the two fixed values used
	/// here, and CameraZoom passes per-leg values from cameraAnimationEventZoom.
	/// </summary>
	public void CameraZoomIn()
	{
		m_input.currentZoom = 0f;
	}

	public void CameraZoomOut()
	{
		m_input.currentZoom = 1f;
	}

	public void CameraZoom(float zoom)
	{
		m_input.currentZoom = zoom;
	}
	#endregion
	#endregion

	#region Direction
	/// <summary>
	/// Parents the arrow to the hero at its origin so it travels with the hero, and Update turns it
	/// toward the stored point each frame. The target position is copied once, so a moving target
	/// is not followed.
	/// </summary>
	void ShowDirection(Transform target)
	{
		showingDirection = true;
		directionPointer.gameObject.SetActive(true);
        directionTarget = target.position;
		directionPointer.parent = m_input.hero.transform;
		directionPointer.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Reparents the arrow to the manager so it does not stay attached to the hero.
	/// </summary>
	void HideDirection()
	{
		showingDirection = false;
		directionPointer.gameObject.SetActive(false);
        directionPointer.parent = transform;
		directionPointer.localPosition = Vector3.zero;
	}
	#endregion

	#region Pointers
	public void PointToTarget(Transform target)
	{
		PointToTarget(target, Vector3.zero);
	}

	/// <summary>
	/// Uses the next arrow in round-robin order; with three arrows a fourth call takes over the
	/// first and removes its earlier mark.
	/// </summary>
	public void PointToTarget(Transform target, Vector3 offset)
	{
		pointerArrows[pointerArrowIndex].parent = target;
		pointerArrows[pointerArrowIndex].localPosition = offset;
		pointerArrows[pointerArrowIndex].gameObject.SetActive(true);
		pointerArrowIndex++;
		if(pointerArrowIndex >= pointerArrows.Count)
		{
			pointerArrowIndex = 0;
		}
	}

	/// <summary>
	/// Picks a random skill minion and restarts the finger at the first player hero, then repeats
	/// every 4 s until HidePointerFinger cancels it. Meanwhile Update glides the finger toward the
	/// chosen minion.
	/// </summary>
	public void PointWithFingerSkillLesson()
	{
		pointerFingerIndex = Random.Range(0, skillMinions.Count);
		pointerFinger.position = TutorialHeroes01[0].transform.position;
		pointingFinger = true;
		Invoke("PointWithFingerSkillLesson", 4f);
	}

	void HidePointerFinger()
	{
		CancelInvoke("PointWithFingerSkillLesson");
		pointingFinger = false;
		// Parked 5000 units below the scene rather than deactivated.
		pointerFinger.position = new Vector3(0f, -5000f, 0f);
	}

	public void HidePointers()
	{
		for(int c = 0, maxC = pointerArrows.Count; c < maxC; c++)
		{
			pointerArrows[c].parent = transform;
			pointerArrows[c].gameObject.SetActive(false);
		}
	}
	#endregion

	#region Highlight
	/// <summary>
	/// Sizes the next pooled highlight to 1.5 times the button, so a 100x60 button gives 150x90,
	/// and places it at the button plus offset. Activate or Deactivate is sent to choose the
	/// circle, left mirrors it with a negative x scale, and zRotation sets its z angle. The index
	/// wraps like the pointer arrows.
	/// </summary>
	public void HighlightInterfaceObject(EZGUIButton target, bool left = false, float zRotation = 0f, bool useCircle = true)
	{
		interfaceHighLights[interfaceHighlightIndex].GetComponent<SimpleSprite>().SetSize(target.width * 1.5f, target.height * 1.5f);
		interfaceHighLights[interfaceHighlightIndex].position = target.transform.position + offset;
		interfaceHighLights[interfaceHighlightIndex].gameObject.SetActive(true);
		interfaceHighLights[interfaceHighlightIndex].SendMessage(useCircle ? "Activate" : "Deactivate");
		Vector2 s = interfaceHighLights[interfaceHighlightIndex].transform.localScale;
		Vector3 r = interfaceHighLights[interfaceHighlightIndex].transform.localEulerAngles;
		s.x = Mathf.Abs(s.x) * (left ? -1 : 1);
		r.z = zRotation;
		interfaceHighLights[interfaceHighlightIndex].transform.localScale = s;
		interfaceHighLights[interfaceHighlightIndex].transform.localEulerAngles = r;
		interfaceHighlightIndex++;
		if(interfaceHighlightIndex >= interfaceHighLights.Count)
		{
			interfaceHighlightIndex = 0;
		}
	}

    /// <summary>
    /// The NGUI version has one shared highlight, so each call moves it. A circle is square at 1.5
    /// times the widget's width, so 80 wide gives 120x120, with full fill. Without a circle, fill
    /// is set to 0 and the size is left as it was.
    /// </summary>
    public void HighlightInterfaceObject(UIWidget target, bool left = false, float zRotation = 0f, bool useCircle = true)
    {
        if (!tutorialHighlight.gameObject.activeSelf)
        {
            tutorialHighlight.gameObject.SetActive(true);
        }
        tutorialHighlight.transform.position = target.transform.position;
        Vector3 s = tutorialHighlight.transform.localScale;
        Vector3 r = tutorialHighlight.transform.localEulerAngles;
        s.x = Mathf.Abs(s.x) * (left ? -1 : 1);
        r.z = zRotation;
        tutorialHighlight.transform.localScale = s;
        tutorialHighlight.transform.localEulerAngles = r;
        if (useCircle)
        {
            tutorialHighlight.SetDimensions((int)(target.localSize.x * 1.5f), (int)(target.localSize.x * 1.5f));
            tutorialHighlight.fillAmount = 1f;
        }
        else
        {
            tutorialHighlight.fillAmount = 0f;
        }
    }

	/// <summary>
	/// Clears both kinds: any pooled EZGUI highlight still active gets Deactivate before it is
	/// hidden, then the single NGUI highlight is hidden.
	/// </summary>
	public void HideHighlights()
	{
		for(int c = 0, maxC = interfaceHighLights.Count; c < maxC; c++)
		{
			if(interfaceHighLights[c].gameObject.activeSelf)
			{
				interfaceHighLights[c].SendMessage("Deactivate");
				interfaceHighLights[c].gameObject.SetActive(false);
			}
		}
        tutorialHighlight.gameObject.SetActive(false);
    }
	#endregion

	/// <summary>
	/// Returns the closest spawn point more than 2.1 units away; nearer points are skipped. For
	/// example, points at 1.5, 4 and 7 units give the one at 4. If none qualifies, the input
	/// position itself comes back.
	/// </summary>
	Vector3 NearestMinionSpawnPoint(Vector3 position)
	{
		Vector3 spawn = position;
		float dist = float.MaxValue;
		for(int c = 0, maxC = minionsSpawnPoints.Length; c < maxC; c++)
		{
			float cDist = (position - minionsSpawnPoints[c].position).magnitude;
			if(cDist < dist && cDist > 2.1f)
			{
				spawn = minionsSpawnPoints[c].position;
				dist = cDist;
			}
		}
		return spawn;
	}

    /// <summary>
    /// Ignores calls while a tween is playing. Showing activates the panel, sets timeScale to 0,
    /// flags Options as paused and fades in. Hiding only plays the fade in reverse, and
    /// OnMatchTutorialTweenEnd then deactivates the panel and resumes time.
    /// </summary>
    public void ToggleMatchTutorial()
    {
        if (matchTutorialInTween)
        {
            return;
        }
        matchTutorialActive = !matchTutorialObject.gameObject.activeSelf;
        matchTutorialInTween = true;
        if (matchTutorialActive)
        {
            matchTutorialObject.gameObject.SetActive(matchTutorialActive);
            Time.timeScale = 0;
            options.paused = matchTutorialActive;
            matchTutorialTween.PlayForward();
        }
        else
        {
            matchTutorialTween.PlayReverse();
        }
    }

    /// <summary>
    /// Runs at the end of either direction. Only after the reverse play does it hide the panel, set
    /// timeScale back to 1 and clear the pause flag.
    /// </summary>
    void OnMatchTutorialTweenEnd()
    {
        matchTutorialInTween = false;
        if (!matchTutorialActive)
        {
            matchTutorialObject.gameObject.SetActive(matchTutorialActive);
            Time.timeScale = 1;
            options.paused = matchTutorialActive;
        }
    }

    /// <summary>
    /// Fills the eight label slots; indices 4 to 6 show the badge amounts from Constants.
    /// </summary>
    void UpdateLabels()
    {
        labels[0].text = Strings.MENU_HOW_TO_WIN;
        labels[1].text = Strings.MENU_OR;
        labels[2].text = Strings.MENU_DESTROY_ENEMY_SOURCE;
        labels[3].text = Strings.MENU_HIGHER_SCORE;
        labels[4].text = Constants.badgePerSource.ToString();
        labels[5].text = Constants.badgePerTower.ToString();
        labels[6].text = Constants.badgePerHero.ToString();
        labels[7].text = Strings.POPUP_OK;
    }
}
