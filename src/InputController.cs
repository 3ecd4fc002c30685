/*
 * Turns touch, mouse and on-screen joystick input into commands for the player-controlled hero's
 * PlayMaker FSM, and moves player control between the heroes in myHeroes. Awake registers the
 * singleton and reads the saved control scheme. Start then wires either the NGUI joystick HUD or
 * the EZGUI tap HUD, and every later input path branches on that choice. Each frame, Update
 * detects taps, commits pending hero switches and times skill-button presses, and FixedUpdate
 * turns held taps or the movement stick into move and attack targets. LateUpdate clears the
 * skill-joystick state after a release. AwakeButtons must fill myHeroes before startHero, and
 * StartHero runs on the next Update to hand the first hero from its AI FSM to the player FSM.
 * ChangeHero does the same swap in both directions by copying FSM variables.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using System;
using Melmera;

public class InputController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and cleared in OnDestroy only by that same instance, so a duplicate
    /// being destroyed never clears it.
    /// </summary>
    public static InputController instance;

    [Header("Joystick")]
    [SerializeField]
    private bool m_joystickInput = true;

    private Transform m_joystickPanel;

    /// <summary>
    /// Movement stick, found in Start only in joystick mode; its changes reach OnJoystickChange,
    /// which caches the magnitude and moves the hero.
    /// </summary>
    private UICircleSlider m_joystickMovement;
    /// <summary>
    /// One aim slider per skill button, indexed by skill number minus one; the slider in use is
    /// tracked in m_currentSkillJoystick.
    /// </summary>
    private UICircleSlider[] m_joystickSkill = new UICircleSlider[4];
    /// <summary>
    /// Seven slots filled in Start only in joystick mode: 0 to 2 are the attack buttons and 3 to 6
    /// the four skill buttons, so attackButtonSprite only works in that mode.
    /// </summary>
    private UIEventTrigger[] m_joystickTriggers;
    private GameObject m_cancelButton;

    [Space]
    [SerializeField]
    private GameObject m_rangePrefab;
    [SerializeField]
    private Color32[] m_rangeFeedbackColors;
    /// <summary>
    /// Instance of m_rangePrefab that UpdateJoystickRangeFeedback re-parents under the current hero
    /// and scales to its attack range.
    /// </summary>
    private Transform m_rangeFeedback;
    private Renderer m_rangedFeedbackRenderer;

    private bool m_hoveringCancel;
    /// <summary>
    /// Set by OnReleaseSkill and consumed by LateUpdate, which then clears the whole skill-joystick
    /// state, so it stays true only for the rest of the release frame.
    /// </summary>
    private bool m_curSkillReleased;
    private UICircleSlider m_currentSkillJoystick;
    /// <summary>
    /// One-based skill number of the held skill button; LateUpdate resets it to 0 after a release.
    /// </summary>
    private byte m_currentSkillIndex;
    private Vector2 m_currentJoystickSkillLastValue;
    /// <summary>
    /// Tap timer for the held skill button: -1 means not timing, OnPressSkill starts it at 0, and
    /// Update adds frame time until it reaches m_skillJoystickTapDelay, then sets it back to -1.
    /// For example, with 0.084 s and frames of about 0.0167 s, five frames give 0.083 and the sixth
    /// crosses the threshold.
    /// </summary>
    private float m_currentSkillJoystickTapDelay = -1;
    [SerializeField]
    private float m_skillJoystickTapDelay = 0.084f;
    /// <summary>
    /// Makes CheckJoystick send the stop ray only once after the stick returns to rest. It is
    /// cleared again as soon as the stick moves.
    /// </summary>
    private bool lastStopChecked;

    [SerializeField]
    private UIAtlas m_skillIconAtlas;

    /// <summary>
    /// Mask for the GUI-camera raycasts that decide whether a press landed on the HUD before it is
    /// treated as a world tap.
    /// </summary>
    public LayerMask all;
    public LayerMask skillMask;
    /// <summary>
    /// Ground layers used by both the tap and the stick movement raycasts, and by the opponent
    /// search in CheckOpponentTap.
    /// </summary>
    public LayerMask movementMask;
    int guiLayer = 0;

    [Header("Input Controller")]
    public bool EnableInputs = true;

    //tap
    bool didTaped = false;
    bool didFirstTap = false;
    /// <summary>
    /// Object under the press on the GUI or NGUI layer, or null. In tap mode a non-null value stops
    /// the held press from moving the hero.
    /// </summary>
    public GameObject touchingGUIGO;

    //variables referencing player hero
    public GameObject hero;
    public AttributesController heroInfo;
    public Interaction_Chase interaction_Chase;
    /// <summary>
    /// Player FSM of the current hero; it stays null until StartHero, so FixedUpdate skips all tap
    /// handling until a hero is started.
    /// </summary>
    PlayMakerFSM playMakerFSM;

    //zoom
    public bool bStartedZoom = true;
    Vector2 tapPos = Vector2.zero;
    public float minDistance;
    public float maxDistance;
    public float minHeight;
    public float maxHeight;
    /// <summary>
    /// Zoom fraction, clamped to 0.01–1 by the pinch and scroll paths. Camera height and distance
    /// are min + (max - min) * currentZoom.
    /// </summary>
    public float currentZoom;
    public float ZoomSpeed = 0.05f;
    /// <summary>
    /// Finger distance of the previous pinch frame; the ratio of this to the current distance
    /// drives the zoom step.
    /// </summary>
    public float fTouchDistance;
    public bool DebugZoom;
    /// <summary>
    /// Cached in OnJoystickChange so that CheckJoystick can also run from FixedUpdate without
    /// reading the slider.
    /// </summary>
    float m_joystickMovementMagnitude;

    /// <summary>
    /// The enemy unit and structure layers are chosen per tap in CheckOpponentTap from the hero's
    /// side layer.
    /// </summary>
    int blueSideLayer, blueStructuresLayer, redSideLayer, redStructuresLayer, unitLayer, structureLayer;
    public SmoothFollow cam;
    public Camera cameraGUI;
    Camera cameraNGUI;

    //Fsm Variable strings
    const string IS_VALID = "isValid";
    const string OPPONENT = "Opponent";
    const string SET_CHASE = "SetChase";
    const string TARGET = "target";
    const string PLAYER_HERO = "PlayerHero";
    const string SKILL = "Skill";
    const string MOVE_TO_TARGET = "Move To Target";
    const string TARGET_SET = "Target Set";
    const string USE_SKILL = "UseSkill";
    const string LEVELUP_SKILL = "IncreaseSkillLevel";
    const int ZERO = 0;

    //Positions to calculate zoom distance between 2 touches
    Vector2 touch1;
    Vector2 touch2;
    float currentDistance;
    float dist, height, scrollheight, scrolldistance, distance;

    //raycastHits
    GameObject nextTarget;
    GameObject m_myOpponent;
    GameObject myLastOpponent;
    RaycastHit hit;
    Ray ray;
    Ray rayHUD;
    float tmpDist;
    /// <summary>
    /// Buffer reused for the overlap-sphere results of CheckOpponentTap and CheckMovement.
    /// </summary>
    Collider[] objectsAroundMe;

    //references
    GameObject target;

    //check for layers
    int colLayer;
    int obstacleLayer;

    //UI Related
    Transform skillPanel;

    //Cooldowns das Skills
    EZGUIProgressBar[] skillCooldownBarEzGUI = new EZGUIProgressBar[4];
    UISprite[] skillCooldownBarNGUI = new UISprite[4];

    //Botão mais do Upar
    GameObject[] skillLevelUpButton = new GameObject[4];

    //Level das Skills
    EZGUIProgressBar[] skillLevelBarEzGUI = new EZGUIProgressBar[4];
    UISprite[] skillLevelBarNGUI = new UISprite[4];

    //Thumbnails (aquelas que cruzam as skills com um X quando tá indisponível)
    SimpleSprite[] skillCastIconEzGUI = new SimpleSprite[4];
    /// <summary>
    /// Filled only from the EZGUI slots, yet UseSkill reads it in both modes to decide whether a
    /// cast attempt fails.
    /// </summary>
    Renderer[] skillCancelIcon = new Renderer[4];
    UISprite[] skillCastIconNGUI = new UISprite[4];

    public AttributesController[] myHeroes;
    /// <summary>
    /// Index into myHeroes. Many calls assume it points at a live entry, including
    /// curHeroAttackRange, NearDeath and UpdateJoystickRangeFeedback.
    /// </summary>
    public int curIndexHero = 0; //who's under control
    /// <summary>
    /// Set by startHero and consumed by the next enabled Update, which calls StartHero and clears
    /// it.
    /// </summary>
    bool heroStarted = false;
    /// <summary>
    /// Set when a hero-slot selection completes; Update then calls ChangeHero(heroIndex), or simply
    /// drops the flag if that hero is current or dead.
    /// </summary>
    bool changingHero = false;
    bool selectedHero = false;
    /// <summary>
    /// Counts physics time while a hero slot is held. A release before selectedHeroTimeToFlee
    /// switches to that hero, and reaching the limit sends that hero back to the altar instead.
    /// </summary>
    float selectedHeroTimer = 0;
    float selectedHeroTimeToFlee = 1.1f;
    int heroIndex = 0;
    /// <summary>
    /// These two flags are captured in ChangeHero and read 0.15 s later by UpdateReturningToAltar.
    /// </summary>
    bool currentIsReturningToAltar = false;
    bool selectedIsReturningToAltar = false;
    int lastSelected = 0;

    Transform heroesPanel;
    /// <summary>
    /// Vector3.zero means the position has not been recorded yet; ShowHeroesPanel records it on its
    /// first call.
    /// </summary>
    Vector3 originalHeroesPanelPosition;
    Renderer heroesPanelArrowUp;
    Renderer heroesPanelArrowDown;
    bool heroesPanelShowing;

    Renderer feedbackDeath;
    /// <summary>
    /// One marker per hero slot, indexed the same way as myHeroes, so the loops in NearDeath and
    /// FeedbackLevelUp need myHeroes to have at most three entries.
    /// </summary>
    Renderer[] feedbackNearDeath = new Renderer[3];
    /// <summary>
    /// Per-slot colours whose alpha AnimateFeedbacks rewrites every physics step.
    /// </summary>
    Color[] currentFeedbackColor = new Color[3];

    [HideInInspector]
    public Renderer feedbackNearDeathScreen;
    Color feedBackNearDeathScreenColor;

    public Color feedbackNearDeathColor;
    public Color feedbackLevelUpColor;
    public Color feedbackDeathColor;

    /// <summary>
    /// Set by NearDeath or FeedbackLevelUp when any warning or level-up marker is lit;
    /// AnimateFeedbacks only blinks markers while it is true.
    /// </summary>
    bool isFeedbackActive;
    public GameObject setas;

    Transform audioListener;

    [SerializeField]
    private GameObject[] m_xpRelated;

    [SerializeField]
    private UILabel[] m_labels;

    /// <summary>
    /// All three events pass zero-based indices: skill number minus one, or the new curIndexHero.
    /// </summary>
    public event Action<byte> onSkillLevelIncrease;
    public event Action<byte> onSkillUsed;
    public event Action<byte> onCharacterChanged;

    TriggerPlayer m_playerTrigger;

    /// <summary>
    /// The values are ordered so that PickTarget can count down from a priority to 0, falling back
    /// from heroes to minions to structures.
    /// </summary>
    public enum TargetPriority : byte
    {
        Structure = 0,
        MinionLowestHealth = 1,
        HeroLowestHealth = 2
    }

    public bool joystickInput
    {
        get { return m_joystickInput; }
    }

    public float curHeroAttackRange
    {
        // Base range of heroInfo plus the buff of myHeroes[curIndexHero]; StartHero and ChangeHero
        // point both at the same hero before reading it.
        get { return heroInfo.attackRange + myHeroes[curIndexHero].attackRangeBuff; }
    }

    public GameObject myOpponent
    {
        get { return m_myOpponent; }
        set { m_myOpponent = value; }
    }

    public bool hoveringCancel
    {
        get { return m_hoveringCancel; }
    }

    public bool curSkillReleased
    {
        get { return m_curSkillReleased; }
    }

    public bool curSkillJoystickTaped
    {
        // True only while the tap timer is running and still below the threshold; for example,
        // 0.05 against 0.084 is true, and -1 is false.
        get { return (m_currentSkillJoystickTapDelay >= 0) && m_currentSkillJoystickTapDelay < m_skillJoystickTapDelay; }
    }

    public UISprite attackButtonSprite
    {
        get { return m_joystickTriggers[0].GetComponent<UISprite>(); }
    }

    public UISprite joystickMovementBaseSprite
    {
        get { return m_joystickMovement.body.GetComponent<UISprite>(); }
    }

    public UICircleSlider joystickMovement
    {
        get { return m_joystickMovement; }
    }

    /// <summary>
    /// The first instance registers itself, finds the cameras and layer IDs, and loads the control
    /// scheme. A later instance destroys its own GameObject and returns before the cards-system
    /// block.
    /// </summary>
    void Awake()
    {
        //makes this a singleton
        if (instance == null)
        {
            instance = this;
            if (cameraGUI == null)
            {
                cameraGUI = GameObject.Find("GUICamera").GetComponent<Camera>();
            }
            if (cam == null)
            {
                cam = Camera.main.GetComponent<SmoothFollow>();
            }
            if (cameraNGUI == null)
            {
                cameraNGUI = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("NGUI"));
            }
            audioListener = GameObject.Find("AudioListener").transform;
            blueSideLayer = LayerMask.NameToLayer("BlueSide");
            blueStructuresLayer = LayerMask.NameToLayer("BlueStructures");
            redSideLayer = LayerMask.NameToLayer("RedSide");
            redStructuresLayer = LayerMask.NameToLayer("RedStructures");
            guiLayer = LayerMask.NameToLayer("GUI");
            feedbackDeathColor = Color.black;
            curIndexHero = 0;
            // PlayerPrefs.GetInt returns 0 for a missing key, so with no saved scheme the tap
            // controls are used.
            m_joystickInput = (PlayerPrefs.GetInt(SaveKey.CONTROL_SCHEME) == 1);
        }
        else
        {
            //destroys new instance of inputController
            Destroy(gameObject);
            return;
        }

        // With the cards system on, every XP-related HUD object is hidden.
        if (Constants.CARDS_SYSTEM)
        {
            for (int i = 0, len = m_xpRelated.Length; i < len; ++i)
            {
                m_xpRelated[i].SetActive(false);
            }
        }
    }

    void Start()
    {
        // Start depends on fixed scene object paths, and both HUD branches depend on the EZGUI
        // skill panel found here.
        skillPanel = GameObject.Find("HUDPanel/SkillPanel").transform;

        // Runs in both control modes: "Skill0" + (i + 1) gives "Skill01Slot" to "Skill04Slot", so
        // the EZGUI slots must exist even when joystick mode hides them.
        for (int i = 0; i < skillCooldownBarEzGUI.Length; ++i)
        {
            Transform t = skillPanel.transform.Find("Skill0" + (i + 1) + "Slot");
            skillCastIconEzGUI[i] = t.Find("Icon").GetComponent<SimpleSprite>();
            skillCancelIcon[i] = t.Find("Cancel").GetComponent<Renderer>();
            skillCooldownBarEzGUI[i] = t.Find("Cooldown").GetComponent<EZGUIProgressBar>();
            skillLevelUpButton[i] = t.Find("LevelUp").gameObject;
            skillLevelBarEzGUI[i] = t.Find("SkillLevelBar").GetComponent<EZGUIProgressBar>();
            skillCooldownBarEzGUI[i].Value = 1f;
        }

        m_joystickPanel = GameObject.Find("JoystickPanel").transform;

        //Body movement
        if (m_joystickInput)
        {
            // In joystick mode the EZGUI skill panel is moved 2000 units along z and deactivated,
            // and the joystick HUD takes its place.
            skillPanel.transform.localPosition += new Vector3(0f,0f, 2000f);
            skillPanel.transform.gameObject.SetActive(false);

            m_joystickMovement = m_joystickPanel.Find("MovementJoystick").GetComponent<UICircleSlider>();
            // The movement stick and all four skill sliders share OnJoystickChange, which tells
            // them apart through UICircleSlider.current.
            m_joystickMovement.onChange.Add(new EventDelegate(OnJoystickChange));

            m_joystickTriggers = new UIEventTrigger[7];
            m_joystickTriggers[0] = m_joystickPanel.Find("ButtonsContainer/AttackMainBtn").GetComponent<UIEventTrigger>();
            m_joystickTriggers[1] = m_joystickPanel.Find("ButtonsContainer/AttackLeftBtn").GetComponent<UIEventTrigger>();
            m_joystickTriggers[2] = m_joystickPanel.Find("ButtonsContainer/AttackRightBtn").GetComponent<UIEventTrigger>();

            // With this flag set, only the main attack button gets a press handler, using
            // hero-first priority with fallback. The left and right buttons are hidden, but all
            // three still get the release handler.
            bool singleButtonInput = true;
            if (!singleButtonInput)
            {
                m_joystickTriggers[0].onPress.Add(new EventDelegate(() => { OnAttackPress(TargetPriority.HeroLowestHealth); }));
                m_joystickTriggers[1].onPress.Add(new EventDelegate(() => { OnAttackPress(TargetPriority.MinionLowestHealth); }));
                m_joystickTriggers[2].onPress.Add(new EventDelegate(() => { OnAttackPress(TargetPriority.Structure); }));
            }
            else
            {
                m_joystickTriggers[0].onPress.Add(new EventDelegate(() => { OnAttackPress(TargetPriority.HeroLowestHealth); }));
                m_joystickTriggers[1].gameObject.SetActive(false);
                m_joystickTriggers[2].gameObject.SetActive(false);
            }
            m_joystickTriggers[0].onRelease.Add(new EventDelegate(OnAttackRelease));
            m_joystickTriggers[1].onRelease.Add(new EventDelegate(OnAttackRelease));
            m_joystickTriggers[2].onRelease.Add(new EventDelegate(OnAttackRelease));

            m_cancelButton = m_joystickPanel.Find("ButtonsContainer/CancelBtn").gameObject;
            m_cancelButton.SetActive(false);

            //Skills
            for (byte i = 0; i < 4; i++)
            {
                // skillIndex is one-based and declared inside the loop, so each lambda captures
                // its own value. "D2" pads it to "01"–"04" to match the button names.
                byte skillIndex = (byte) (i + 1);
                Transform mySkillButton = m_joystickPanel.Find("ButtonsContainer/Skill" + skillIndex.ToString("D2") + "Btn");
                UIPanel myIconPanel = mySkillButton.Find("IconPanel").GetComponent<UIPanel>();
                myIconPanel.clipping = UIDrawCall.Clipping.None;
                myIconPanel.clipping = UIDrawCall.Clipping.TextureMask;
                skillCastIconNGUI[i] = myIconPanel.transform.Find("Icon").GetComponent<UISprite>();
                // The "b" suffix is the grey sprite, as SetSkillCastIcon shows, so every icon
                // starts grey.
                skillCastIconNGUI[i].spriteName = "skill" + skillIndex + "b";

                UIEventTrigger myTrigger = mySkillButton.GetComponent<UIEventTrigger>();
                myTrigger.onPress.Add(new EventDelegate(() => { OnPressSkill(skillIndex); }));
                myTrigger.onDragStart.Add(new EventDelegate(OnDragSkill));
                myTrigger.onRelease.Add(new EventDelegate(() => { OnReleaseSkill(skillIndex); }));
                // The +3 offset places the four skill triggers after the three attack triggers.
                m_joystickTriggers[i + 3] = myTrigger;

                m_joystickSkill[i] = mySkillButton.GetComponent<UICircleSlider>();
                m_joystickSkill[i].onChange.Add(new EventDelegate(OnJoystickChange));
                // The aim circle stays hidden until OnPressSkillOverDelay shows it for an aimable
                // skill.
                m_joystickSkill[i].body.SetActive(false);

                skillCooldownBarNGUI[i] = myIconPanel.transform.Find("Icon/Cooldown").GetComponent<UISprite>();
                skillCooldownBarNGUI[i].spriteName = "skill" + skillIndex;

                skillLevelUpButton[i] = m_joystickPanel.Find("ButtonsContainer/Skill" + skillIndex.ToString("D2") + "LvlUpBtn").gameObject;
                skillLevelUpButton[i].GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(() => { IncreaseSkillLevel(skillIndex); }));

                skillLevelBarNGUI[i] = m_joystickPanel.Find("ButtonsContainer/SkillBorderPanel/Skill" + skillIndex.ToString("D2") + "Border").GetComponent<UISprite>();
            }

            // The child ring is fixed at 40 by 40 and lifted 0.15 above the ground. The root's x
            // and z scale is later set to the attack range, so the range only ever touches the
            // root.
            m_rangeFeedback = (Instantiate(m_rangePrefab) as GameObject).transform;
            Transform myChild = m_rangeFeedback.GetChild(0);
            myChild.localScale = new Vector3(40f, 40f, 0f);
            myChild.localPosition = new Vector3(0f, 0.15f, 0f);
            m_rangedFeedbackRenderer = myChild.GetComponent<Renderer>();
        }
        else
        {
            // In tap mode the joystick panel found above is only hidden, and the slider and
            // trigger fields stay null.
            ShowJoystickInput(false);
        }

        // The chained assignments set the maximum values and also start the camera at them.
        cam.distance = maxDistance = 6.86f;
        cam.height = maxHeight = 6.52f;

        cam.GetComponent<Camera>().fieldOfView = 42f;


        heroesPanel = GameObject.Find("HUDPanel/HeroSlots").transform;
        heroesPanelArrowUp = GameObject.Find("HUDPanel/HeroSlots/HeroButtonPanel/Up").GetComponent<Renderer>();
        heroesPanelArrowDown = GameObject.Find("HUDPanel/HeroSlots/HeroButtonPanel/Down").GetComponent<Renderer>();
        heroesPanelArrowUp.enabled = false;
        heroesPanelArrowDown.enabled = false;
        originalHeroesPanelPosition = Vector3.zero;


        feedbackDeath = GameObject.Find("FeedbackDeath_Player").GetComponent<Renderer>();
        feedbackDeath.enabled = false;

        feedbackNearDeathScreen = GameObject.Find("FeedbackNearDeath_Player").GetComponent<Renderer>();
        feedbackNearDeathScreen.enabled = false;

        feedbackNearDeath[0] = GameObject.Find("_PlayerSlot1/FeedbackNearDeath").GetComponent<Renderer>();
        feedbackNearDeath[0].enabled = false;
        feedbackNearDeath[1] = GameObject.Find("_PlayerSlot2/FeedbackNearDeath").GetComponent<Renderer>();
        feedbackNearDeath[1].enabled = false;
        feedbackNearDeath[2] = GameObject.Find("_PlayerSlot3/FeedbackNearDeath").GetComponent<Renderer>();
        feedbackNearDeath[2].enabled = false;

        obstacleLayer = LayerMask.NameToLayer("Obstaculo");

        // m_labels[0] is the cancel label; m_labels must have at least one element.
        m_labels[0].text = Strings.POPUP_CANCEL;
    }

    /// <summary>
    /// Only defers the work: StartHero runs on the next Update while EnableInputs is true, because
    /// a disabled Update returns before checking the flag.
    /// </summary>
    public void startHero()
    {
        heroStarted = true;
    }

    /// <summary>
    /// Hands the current hero from its AI FSM to its player FSM. Runtime values are copied from
    /// behavior, which is still the AI FSM here, into behaviorPlayer. Then behavior is repointed,
    /// the AI components are disabled, and the player trigger is enabled.
    /// </summary>
    void StartHero()
    {
        hero = myHeroes[curIndexHero].gameObject;
        heroInfo = myHeroes[curIndexHero];
        playMakerFSM = myHeroes[curIndexHero].behaviorPlayer;

        interaction_Chase = hero.GetComponent<Interaction_Chase>();

        if (cam != null)
        {
            cam.target = myHeroes[curIndexHero].cameraTarget;
        }

        myHeroes[curIndexHero].behaviorPlayer.enabled = true;
        // These copies must come before behavior is reassigned, because after that behavior is
        // behaviorPlayer and the values would be copied onto themselves.
        myHeroes[curIndexHero].behaviorPlayer.Fsm.GetFsmGameObject(TARGET).Value = myHeroes[curIndexHero].behavior.Fsm.GetFsmGameObject(TARGET).Value;
        myHeroes[curIndexHero].behaviorPlayer.Fsm.GetFsmGameObject("characterModel").Value = myHeroes[curIndexHero].characterModel;
        myHeroes[curIndexHero].behaviorPlayer.Fsm.GetFsmGameObject("statistics").Value = GameObject.Find("AIStats");

        myHeroes[curIndexHero].behaviorPlayer.Fsm.GetFsmInt("myLayer").Value = myHeroes[curIndexHero].myLayer;

        myHeroes[curIndexHero].behaviorPlayer.Fsm.GetFsmFloat("timeToRespawn").Value = myHeroes[curIndexHero].behavior.Fsm.GetFsmFloat("timeToRespawn").Value;
        myHeroes[curIndexHero].behaviorPlayer.Fsm.GetFsmGameObject("SpawnPoint").Value = myHeroes[curIndexHero].behavior.Fsm.GetFsmGameObject("SpawnPoint").Value;
        myHeroes[curIndexHero].behaviorPlayer.Fsm.GetFsmBool("started").Value = myHeroes[curIndexHero].behavior.Fsm.GetFsmBool("started").Value;
        myHeroes[curIndexHero].behaviorPlayer.Fsm.GetFsmBool("isDead").Value = myHeroes[curIndexHero].behavior.Fsm.GetFsmBool("isDead").Value;

        myHeroes[curIndexHero].behavior = myHeroes[curIndexHero].behaviorPlayer;


        myHeroes[curIndexHero].behaviorAI.enabled = false;
        myHeroes[curIndexHero].GetComponent<Brain>().isStarted = false;
        myHeroes[curIndexHero].GetComponent<Brain>().enabled = false;

        // m_playerTrigger supplies the enemy list for AutoAttackTarget and the enemy layers for
        // GetLowestTarget. ChangeHero moves it to the new hero.
        m_playerTrigger = myHeroes[curIndexHero].transform.Find("AttackRange").GetComponent<TriggerPlayer>();
        m_playerTrigger.enabled = true;
        myHeroes[curIndexHero].transform.Find("AttackRange").GetComponent<TriggerControllers>().enabled = false;
        myHeroes[curIndexHero].transform.Find("ViewRange").GetComponent<TriggerControllers>().enabled = false;
        myHeroes[curIndexHero].transform.Find("AISensor").GetComponent<AISensor>().enabled = false;
        myHeroes[curIndexHero].isPlayer = true;

        //audio listener control
        audioListener.parent = myHeroes[curIndexHero].cameraTarget;
        audioListener.transform.localPosition = new Vector3(0, 1, 0);
        audioListener.transform.localEulerAngles = Vector3.zero;

        //setinhas control
        setas.transform.parent = myHeroes[curIndexHero].target.transform;
        setas.transform.localPosition = Vector3.zero;
        setas.transform.localEulerAngles = Vector3.zero;
        setas.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        ItemManager.instance.playerHero = myHeroes[curIndexHero];

        foreach (Renderer r in setas.GetComponentsInChildren<Renderer>())
        {
            r.enabled = false;
        }

        myHeroes[curIndexHero].GetComponent<SkillController>().UpdateSkillController();
        // The player-controlled hero's map marker uses scale 20, and ChangeHero sets heroes
        // returned to AI back to 10.
        myHeroes[curIndexHero].healthManager.mapX.localScale = new Vector3(20, 20, 20);

        myHeroes[curIndexHero].BroadcastMessage("StartMe", SendMessageOptions.DontRequireReceiver);

        // Passing only a radius scales the ring; with no colour the ring renderer is switched off.
        UpdateJoystickRangeFeedback(curHeroAttackRange);

        foreach (AttributesController atrb in myHeroes)
        {
            atrb.ChangeUI();
        }
        // Cleared so that Update does not repeat the handover on the next frame.
        heroStarted = false;

        GameObject heroPO1 = GameObject.Find("_PlayerSlot2");
        GameObject heroPO2 = GameObject.Find("_PlayerSlot3");

        // When there are fewer than two or three heroes, the unused slots 2 and 3 are pushed back
        // 100 units on z.
        if (myHeroes.Length < 2)
        {
            heroPO1.transform.localPosition += new Vector3(0, 0, -100);
        }

        if (myHeroes.Length < 3)
        {
            heroPO2.transform.localPosition += new Vector3(0, 0, -100);
        }

    }

    /// <summary>
    /// For the movement stick, caches its magnitude and moves at once through CheckJoystick. For
    /// the active skill slider, keeps the last aim whose magnitude is above 0.01, so a centred
    /// stick does not erase the aim, and checks whether any touch is over the cancel button.
    /// </summary>
    void OnJoystickChange()
    {
        if (UICircleSlider.current == m_joystickMovement)
        {
            m_joystickMovementMagnitude = m_joystickMovement.value.magnitude;
            CheckJoystick();
        }
        else if (UICircleSlider.current == m_currentSkillJoystick)
        {
            if (m_currentSkillJoystick.value.magnitude > 0.01f)
            {
                m_currentJoystickSkillLastValue = m_currentSkillJoystick.value;
            }

            Camera myCam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("NGUI"));
            // Stops at the first touch over the cancel button; otherwise the result comes from the
            // last touch. With no touches, m_hoveringCancel keeps its previous value.
            for (byte i = 0, len = (byte) Input.touchCount; i < len; ++i)
            {
                ray = myCam.ScreenPointToRay(Input.GetTouch(i).position);
                if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("NGUI")))
                {
                    m_hoveringCancel = hit.collider.gameObject.Equals(m_cancelButton);
                }
                else
                {
                    m_hoveringCancel = false;
                }
                if (m_hoveringCancel)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Shows the range ring in colour 0, then picks and attacks a target with the given priority.
    /// </summary>
    void OnAttackPress(TargetPriority priority)
    {
        UpdateJoystickRangeFeedback(m_rangeFeedbackColors[0]);
        AutoAttackTarget(priority);
    }

    /// <summary>
    /// The call with no arguments passes a null colour, which switches the ring off.
    /// </summary>
    void OnAttackRelease()
    {
        UpdateJoystickRangeFeedback();
    }

    /// <summary>
    /// Ignored when the skill is not Ready or another skill button is already held. Instant casts
    /// fire at once; other skills start the tap timer that Update advances.
    /// </summary>
    void OnPressSkill(byte index)
    {
        if (heroInfo.skillController.skillState[index - 1] != SkillController.state.Ready || m_currentSkillJoystick != null)
        {
            return;
        }

        if (heroInfo.skillController.skillScripts[index - 1].isInstantCast)
        {
            UseSkill(index);
        }
        else
        {
            m_currentSkillIndex = index;
            m_currentSkillJoystick = m_joystickSkill[index - 1];
            m_currentSkillJoystickTapDelay = 0;
        }
    }

    /// <summary>
    /// A drag inside the tap window jumps the timer to the threshold, so the next Update treats the
    /// press as a hold and opens aiming. Outside the window the drag changes nothing.
    /// </summary>
    void OnDragSkill()
    {
        if (m_currentSkillJoystick == null || m_currentSkillJoystickTapDelay < 0 || m_currentSkillJoystickTapDelay >= m_skillJoystickTapDelay)
        {
            return;
        }
        m_currentSkillJoystickTapDelay = m_skillJoystickTapDelay;
    }

    /// <summary>
    /// Called by Update once the press outlasts the tap window, unless the button was already
    /// released. It shows the aim circle for aimable skills and the cancel button, then calls
    /// UseSkill with the held skill.
    /// </summary>
    void OnPressSkillOverDelay()
    {
        if (!m_curSkillReleased && m_currentSkillJoystick != null)
        {
            if (heroInfo.skillController.skillScripts[m_currentSkillIndex - 1].isAimable && !m_currentSkillJoystick.body.activeSelf)
            {
                m_currentSkillJoystick.body.SetActive(true);
            }
            if (!m_cancelButton.activeSelf)
            {
                m_cancelButton.gameObject.SetActive(true);
            }
            UseSkill(m_currentSkillIndex);
        }
    }

    /// <summary>
    /// Hides the released button's aim circle. When that button is the active one, a release still
    /// inside the tap window quick-casts a quick-castable skill. For example, releasing at 0.05 s
    /// of 0.084 casts here, while after the threshold UseSkill already ran from
    /// OnPressSkillOverDelay.
    /// </summary>
    void OnReleaseSkill(byte index)
    {
        UICircleSlider skillJoystick = m_joystickSkill[index - 1];
        if (skillJoystick.body.activeSelf)
        {
            skillJoystick.body.SetActive(false);
        }

        if (m_currentSkillJoystick != null && m_currentSkillJoystick.Equals(skillJoystick))
        {
            if ((m_currentSkillJoystickTapDelay >= 0) && m_currentSkillJoystickTapDelay < m_skillJoystickTapDelay && heroInfo.skillController.skillScripts[index - 1].isQuickCastable)
            {
                UseSkill(index);
            }
            // Marks the release; LateUpdate clears the held-skill state at the end of this frame.
            m_curSkillReleased = true;
        }
    }

    /// <summary>
    /// Only the registered instance clears the static reference and drops its EZGUI references.
    /// </summary>
    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            for (int i = 0; i < 4; ++i)
            {
                skillCooldownBarEzGUI[i] = null;
                skillCastIconEzGUI[i] = null;
                skillCancelIcon[i] = null;
            }
        }
    }
    /// <summary>
    /// Order matters here: a deferred hero start, then a pending switch, then tap begin and end,
    /// then the skill tap timer. All of it is skipped while EnableInputs is false.
    /// </summary>
    void Update()
    {
        if (!EnableInputs)
        {
            return;
        }

        //Inicia Hero quando tiver no chão
        if (heroStarted)
        {
            StartHero();
        }

        if (changingHero)
        {


            // The switch is skipped when heroIndex is already current or its hero is in the "Dead"
            // state. In both cases the flag is still cleared, and a successful ChangeHero clears
            // it too.
            if (heroIndex != curIndexHero && myHeroes[heroIndex].behavior.ActiveStateName != "Dead")
            {
                ChangeHero(heroIndex);
            }
            else
            {
                changingHero = false;
            }
        }
        // tap control

        if (TouchStart() && !didTaped)
        {
            didTaped = true;
            //cheGUILayer
            if (cameraGUI != null)
            {
                rayHUD = cameraGUI.ScreenPointToRay(TouchPosition());
                if (Physics.Raycast(rayHUD, out hit, 1000.0f, 1 << guiLayer))
                {
                    touchingGUIGO = hit.transform.gameObject;
                }
                else
                {
                    touchingGUIGO = null;
                }
            }
            //checkNGUILayer
            if (touchingGUIGO == null)
            {
                ray = cameraNGUI.ScreenPointToRay(TouchPosition());
                if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("NGUI")))
                {
                    touchingGUIGO = hit.transform.gameObject;
                }
                else
                {
                    touchingGUIGO = null;
                }
            }
        }

        // A release resets both tap flags. A hero-slot release before 1.1 s commits the switch for
        // the next Update. In tap mode, CheckOpponentTap re-targets at the release point; in
        // joystick mode it returns false at once.
        if (TouchEnd())
        {
            didTaped = false;
            didFirstTap = false;

            if (selectedHero && selectedHeroTimer < selectedHeroTimeToFlee)
            {
                selectedHero = false;
                changingHero = true;
            }
            CheckOpponentTap();
        }

        // Advances the held skill's tap timer. When it reaches the threshold it stops timing and
        // runs OnPressSkillOverDelay once.
        if (m_joystickInput && m_currentSkillJoystick != null && !m_curSkillReleased && m_currentSkillJoystickTapDelay >= 0)
        {
            if (m_currentSkillJoystickTapDelay < m_skillJoystickTapDelay)
            {
                m_currentSkillJoystickTapDelay += Time.deltaTime;
            }
            if (m_currentSkillJoystickTapDelay >= m_skillJoystickTapDelay)
            {
                m_currentSkillJoystickTapDelay = -1;
                OnPressSkillOverDelay();
            }
        }

    }
    /// <summary>
    /// Feedback animation and zoom run every physics step, but tap handling needs a player FSM
    /// whose isValid variable is true.
    /// </summary>
    void FixedUpdate()
    {
        AnimateFeedbacks();
        ZoomController();
        // Do not run inputcontroller
        if (playMakerFSM == null || !playMakerFSM.Fsm.GetFsmBool(IS_VALID).Value)
        {
            return;
        }
        if (EnableInputs)
        {
            // Counts how long a hero slot has been held. With a fixedDeltaTime of 0.02, 55 steps
            // reach 1.1 s, and the selection turns into a return to the altar.
            if (selectedHero)
            {
                if (selectedHeroTimer < selectedHeroTimeToFlee)
                {
                    selectedHeroTimer += Time.fixedDeltaTime;

                }
                else
                {
                    selectedHero = false;
                    selectedHeroTimer = 0;
                    ReturnToAltar();
                }
            }

            #region NoPlayMaker
            //won't execute these lines if still on first tap
            if (didTaped && !didFirstTap) //first touch
            {
                if (cameraGUI != null)
                {

                    ray = Camera.main.ScreenPointToRay(TouchPosition());
                    rayHUD = cameraGUI.ScreenPointToRay(TouchPosition());

                    bool touchedSomething = Physics.Raycast(rayHUD, out hit, 1000.0f, all);
                    if (touchedSomething) // if its on GUI
                    {
                        if (WasGUI(hit.collider.gameObject))
                        {
                            return;
                        }
                    }

                    if (CheckOpponentTap())
                    {
                        return;
                    }
                    didFirstTap = true;
                }
            }
            #endregion
            #region PlayMaker
            //Just if playmakerFSM isn't null.
            if (playMakerFSM.Fsm.ActiveState == null)
            {
                return;
            }
            #endregion
            // While the press is held after the first tap, movement is refreshed every physics
            // step. A hero in the ChaseSkill state gets its skill cancelled first.
            if (didTaped && didFirstTap) //first and second touch
            {
                if (cameraGUI != null)
                {
                    string currentState = heroInfo.behavior.ActiveStateName;
                    if (currentState.Equals("ChaseSkill"))
                    {
                        heroInfo.behavior.Fsm.Event("OnSkillCancel");
                    }


                    //it will refuse taps on Dead, ZeroHP an also Skill states
                    if (currentState.Equals(SKILL) || currentState.Equals("Stun") || currentState.Equals("Dead") || currentState.Equals("ZeroHP") || currentState.Equals("Skill Anticipation"))
                    {
                        return;
                    }

                    //Checks if tap is on enemy
                    if (CheckOpponentTap())
                    {
                        // Re-tapping the opponent the FSM already holds changes nothing.
                        if (playMakerFSM.Fsm.GetFsmGameObject(OPPONENT).Value == m_myOpponent)
                        {
                            return;
                        }
                    }

                    // Tap mode moves toward the pressed ground point unless the press began on
                    // HUD. Joystick mode re-runs CheckJoystick from the cached stick magnitude.
                    if (!m_joystickInput)
                    {
                        if (touchingGUIGO != null)
                        {
                            if (DebugU.enabled)
                            {
                                Debug.LogError("touchinuigo " + touchingGUIGO.name);
                            }
                            return;
                        }
                        ray = Camera.main.ScreenPointToRay(TouchPosition());
                        CheckMovement(ray);
                    }
                    else
                    {
                        CheckJoystick();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the held-skill state after Update and FixedUpdate have run, so curSkillReleased can
    /// be read during the whole release frame.
    /// </summary>
    void LateUpdate()
    {
        if (m_curSkillReleased)
        {
            if (m_cancelButton.activeSelf)
            {
                m_cancelButton.SetActive(false);
            }
            m_currentJoystickSkillLastValue = Vector2.zero;
            m_currentSkillIndex = 0;
            m_currentSkillJoystick = null;
            m_curSkillReleased = false;
        }
    }

    /// <summary>
    /// Runs 0.15 s after ChangeHero and repeats ReturnToAltar(false) to the hero at heroIndex and
    /// to the previous hero, when they were returning at the moment of the switch.
    /// </summary>
    void UpdateReturningToAltar()
    {
        if (selectedIsReturningToAltar)
        {
            myHeroes[heroIndex].SendMessage("ReturnToAltar", false);
        }
        if (currentIsReturningToAltar)
        {
            myHeroes[lastSelected].SendMessage("ReturnToAltar", false);
        }
    }

    //if on mobile, u get the first touch
    public Vector2 TouchPosition()
    {
        // On Android and iPhone the position of a single touch is cached. With zero or several
        // touches the last cached value is returned, which starts as zero.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.touchCount == 1)
            {
                tapPos = Input.GetTouch(0).position;
            }
            return tapPos;
        }
        else
            return Input.mousePosition;
    }

    /// <summary>
    /// On mobile, a tap only starts on a frame with exactly one touch in its Began phase, so
    /// multi-touch gestures never start a tap.
    /// </summary>
    public bool TouchStart()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
            return Input.GetMouseButtonDown(0);
    }

    /// <summary>
    /// Same single-touch rule as TouchStart, using the Ended phase or a mouse button release.
    /// </summary>
    public bool TouchEnd()
    {
        bool ret = false;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.touchCount == 1)
            {
                ret = Input.GetTouch(0).phase == TouchPhase.Ended;
            }
        }
        else
            ret = Input.GetMouseButtonUp(0);

        return ret;
    }

    /// <summary>
    /// Activates the panel only when its state actually changes.
    /// </summary>
    public void ShowJoystickInput(bool value)
    {
        if (m_joystickPanel.gameObject.activeSelf != value)
        {
            m_joystickPanel.gameObject.SetActive(value);
        }
    }

    public Vector2 MovementJoystickPosition()
    {
        return RotateVectorOnCamera(m_joystickMovement.value);
    }

    /// <summary>
    /// The aim is scaled by 0.9 after the camera rotation.
    /// </summary>
    public Vector2 SkillJoystickPosition()
    {
        return RotateVectorOnCamera(m_currentJoystickSkillLastValue) * 0.9f;
    }

    /// <summary>
    /// With the stick moved, casts a ray down from a point ahead of the hero. The offset factor is
    /// 1.25 + speed / 160 * 0.75, so a speed of 160 with no buff gives 2.0, and a full stick sets a
    /// target 2 units away. When the stick returns to zero, one stop ray just 0.1 in front of the
    /// hero holds it in place. Magnitudes above 0 and up to 0.01 do nothing.
    /// </summary>
    void CheckJoystick()
    {
        if (m_joystickMovementMagnitude > 0.01f)
        {
            lastStopChecked = false;
            // Speed is movement plus movementBuff, so faster heroes get targets further ahead.
            Vector2 value = MovementJoystickPosition() * (1.25f + (heroInfo.movement + heroInfo.movementBuff) / 160f * 0.75f);
            ray = new Ray(heroInfo.transform.position + new Vector3(value.x, 0.5f, value.y), Vector3.down);
            if (DebugU.enabled)
            {
                Debug.DrawRay(ray.origin, ray.direction, Color.red);
            }
            CheckMovement(ray);
        }
        else if (m_joystickMovementMagnitude <= 0 && !lastStopChecked)
        {
            lastStopChecked = true;
            ray = new Ray(heroInfo.transform.position + heroInfo.transform.forward * 0.1f + new Vector3(0f, 0.5f, 0f), Vector3.down);
            if (DebugU.enabled)
            {
                Debug.DrawRay(ray.origin, ray.direction, Color.red);
            }
            CheckMovement(ray);
        }
    }

    /// <summary>
    /// Rotates the stick vector by the negative of the camera's yaw so that stick-up follows the
    /// view. For example, at a yaw of 90, input (0, 1) becomes (1, 0), which is world +x, the
    /// camera's forward direction.
    /// </summary>
    Vector2 RotateVectorOnCamera(Vector2 input)
    {
        float angleToRotate = Mathf.Deg2Rad * Camera.main.transform.localEulerAngles.y * -1;
        input = new Vector2(input.x * Mathf.Cos(angleToRotate) - input.y * Mathf.Sin(angleToRotate),
                            input.x * Mathf.Sin(angleToRotate) + input.y * Mathf.Cos(angleToRotate));

        return input;
    }

    void UpdateJoystickRangeFeedback()
    {
        UpdateJoystickRangeFeedback(null, null);
    }

    void UpdateJoystickRangeFeedback(float radius)
    {
        UpdateJoystickRangeFeedback(radius, null);
    }

    void UpdateJoystickRangeFeedback(Color32 color)
    {
        UpdateJoystickRangeFeedback(null, color);
    }

    /// <summary>
    /// Applies only in joystick mode. Re-parents the ring under the current hero when needed and
    /// sets its x and z scale to the radius. A colour shows the ring and tints it, while a null
    /// colour hides it, so a radius-only call also hides the ring.
    /// </summary>
    void UpdateJoystickRangeFeedback(float? radius, Color32? color)
    {
        if (!m_joystickInput)
        {
            return;
        }

        if (m_rangeFeedback.parent != myHeroes[curIndexHero].transform)
        {
            m_rangeFeedback.parent = myHeroes[curIndexHero].transform;
            m_rangeFeedback.localPosition = Vector3.zero;
        }

        if (radius != null)
        {
            if (m_rangeFeedback.localScale.x != (float) radius)
            {
                m_rangeFeedback.localScale = new Vector3((float) radius, 1f, (float) radius);
            }
        }

        if (color != null)
        {
            if (!m_rangedFeedbackRenderer.enabled)
            {
                m_rangedFeedbackRenderer.enabled = true;
            }
            m_rangedFeedbackRenderer.material.color = (Color32) color;
        }
        else if (m_rangedFeedbackRenderer.enabled)
        {
            m_rangedFeedbackRenderer.enabled = false;
        }
    }

    /// <summary>
    /// Does nothing when the current hero cannot attack or is dead. Only hero priority falls back
    /// to lower priorities. A target on the "Morto" layer is ignored. A valid target becomes the
    /// FSM's Opponent, the feedback updates only when the target changes, and the FSM is put into
    /// Attack if it is not there already.
    /// </summary>
    public void AutoAttackTarget(TargetPriority priority)
    {
        if (myHeroes[curIndexHero].cannotAttack || myHeroes[curIndexHero].behavior.ActiveStateName.Equals("Dead"))
        {
            return;
        }

        bool isRecursive = priority == TargetPriority.HeroLowestHealth ? true : false;
        // Candidates come only from the enemy list of the current hero's player trigger.
        Collider target = PickTarget(priority, m_playerTrigger.enemiesAroundMe, isRecursive);
        if (target != null)
        {
            AttributesController attributes = target.GetComponent<AttributesController>();
            if (attributes.gameObject.layer != LayerMask.NameToLayer("Morto"))
            {
                m_myOpponent = attributes.gameObject;
                FsmGameObject MyOpponent = playMakerFSM.Fsm.GetFsmGameObject(OPPONENT);
                MyOpponent.Value = m_myOpponent;
                if (m_myOpponent != myLastOpponent)
                {
                    myLastOpponent = m_myOpponent;
                    heroInfo.target.transform.position = m_myOpponent.transform.position;
                    heroInfo.SetOpponentFeedback(m_myOpponent.transform);
                    if (TutorialManager.instance != null && m_myOpponent.CompareTag("Nexus"))
                    {
                        TutorialManager.instance.OnNexusTargeted();
                    }
                }
                if (!playMakerFSM.Fsm.ActiveStateName.Equals("Attack"))
                {
                    playMakerFSM.Fsm.SetState("Attack");
                }
            }
        }
    }

    public void SetSkillCooldownBar(byte index, float value)
    {
        // index is zero-based, and the value goes to the NGUI fill or the EZGUI bar depending on
        // the control scheme.
        if (joystickInput)
        {
            skillCooldownBarNGUI[index].fillAmount = value;
        }
        else
        {
            skillCooldownBarEzGUI[index].Value = value;
        }
    }

    public void SetSkillLevelBar(byte index, float value)
    {
        if (m_joystickInput)
        {
            skillLevelBarNGUI[index].fillAmount = value;
        }
        else
        {
            skillLevelBarEzGUI[index].Value = value;
        }
    }

    public void SetSkillLevelUpButton(byte index, bool value)
    {
        // Activates the button only when its state changes.
        if (skillLevelUpButton[index].activeSelf != value)
        {
            skillLevelUpButton[index].SetActive(value);
        }
    }

    public GameObject GetSkillLevelUpButton(byte index)
    {
        return skillLevelUpButton[index];
    }

    /// <summary>
    /// In joystick mode, index 0 with grey gives the sprite "skill1b" and without grey "skill1".
    /// When asked, the shared atlas also takes the hero's icon material. In tap mode, UV rectangles
    /// from Constants select the normal or sepia icon.
    /// </summary>
    public void SetSkillCastIcon(byte index, bool grey, bool updateMaterial = false)
    {
        if (joystickInput)
        {
            skillCastIconNGUI[index].spriteName = "skill" + (index + 1) + (grey ? "b" : string.Empty);

            if (updateMaterial && m_skillIconAtlas.spriteMaterial != heroInfo.heroStats.heroIconsMaterial)
            {
                m_skillIconAtlas.spriteMaterial = heroInfo.heroStats.heroIconsMaterial;
            }
            skillCastIconNGUI[index].SetDirty();
        }
        else
        {
            Rect r = grey ? Constants.UV_SKILL_ICONS_SEPIA[index] : Constants.UV_SKILL_ICONS[index];
            if (updateMaterial)
            {
                skillCastIconEzGUI[index].SetMaterial(myHeroes[curIndexHero].heroStats.heroIconsMaterial);
            }
            skillCastIconEzGUI[index].SetPixelDimensions(new Vector2(r.width, r.height));
            skillCastIconEzGUI[index].SetLowerLeftPixel(new Vector2(r.x, r.y));
        }
    }

    public UISprite GetSkillCastIcon(byte index)
    {
        return skillCastIconNGUI[index];
    }

    public void SetSkillCancelIcon(byte index, bool value)
    {
        if (skillCancelIcon[index].enabled != value)
        {
            skillCancelIcon[index].enabled = value;
        }
    }

    /// <summary>
    /// IndexSkill is one-based. Casting is refused when inputs are off, skills are disabled, or the
    /// hero is stunned or already casting. The ChaseSkill state is cancelled instead of casting. A
    /// skill in anticipation, or one whose cancel icon is shown, fails. Otherwise the skill must be
    /// Ready with a level above 0.
    /// </summary>
    public void UseSkill(int IndexSkill)
    {
        if (EnableInputs)
        {
            string currentState = playMakerFSM.ActiveStateName;

            if (IndexSkill <= 0 || heroInfo.disableSkills || currentState.Equals("Stun") || currentState.Equals(SKILL))
            {
                return;
            }
            if (currentState.Equals("ChaseSkill"))
            {
                heroInfo.behavior.Fsm.Event("OnSkillCancel");
                return;
            }

            SkillController.state currentSkillState = heroInfo.skillController.skillState[IndexSkill - 1];
            if (currentSkillState == SkillController.state.Anticipation || skillCancelIcon[IndexSkill - 1].enabled)
            {
                heroInfo.skillController.skillScripts[IndexSkill - 1].FailSKill();
                return;
            }

            if (currentSkillState == SkillController.state.Using || currentSkillState == SkillController.state.InCooldown || currentSkillState != SkillController.state.Ready || heroInfo.skillController.skillLevels[IndexSkill - 1] <= 0)
            {
                return;
            }

            if (heroInfo.returningToAltar)
            {
                // Any accepted cast attempt stops a return to the altar.
                heroInfo.returningToAltar = false;
            }

            SkillController sc = heroInfo.skillController;

            bool failedAnticipation = false;
            // If any of the four skills is in anticipation, all of those fail and this call casts
            // nothing.
            for (byte i = 0; i < 4; i++)
            {
                if (sc.skillState[i] == SkillController.state.Anticipation)
                {
                    sc.skill[i].GetComponent<Skill>().FailSKill();
                    failedAnticipation = true;
                }
            }

            if (failedAnticipation)
            {
                return;
            }

            if (sc.skillState[IndexSkill - 1] == SkillController.state.Ready)
            {
                // Listeners are notified with the zero-based index before the skill controller
                // starts the skill.
                if (onSkillUsed != null)
                {
                    onSkillUsed((byte) (IndexSkill - 1));
                }

                sc.UseSkill(IndexSkill - 1);
            }
        }
    }

    public void IncreaseSkillLevel(int IndexSkill)
    {
        // Only for a player-controlled hero. The zero-based index is sent by message, and the
        // event fires even when no component receives the message.
        if (EnableInputs && heroInfo.isPlayer)
        {
            hero.SendMessage(LEVELUP_SKILL, IndexSkill - 1, SendMessageOptions.DontRequireReceiver);
            if (onSkillLevelIncrease != null)
            {
                onSkillLevelIncrease((byte) (IndexSkill - 1));
            }
        }
    }

    public void UseItem(int itemIndex)
    {
        if (EnableInputs)
        {
            // The return to the altar is cancelled before the state check, so even a refused item
            // use stops the return.
            if (heroInfo.returningToAltar)
            {
                heroInfo.returningToAltar = false;
            }

            if (heroInfo.behavior.ActiveStateName == "Stun" || heroInfo.behavior.ActiveStateName == SKILL || heroInfo.behavior.FsmVariables.GetFsmBool("isDead").Value)
            {
                return;
            }

            // ItemManager takes a zero-based item index.
            ItemManager.instance.UseItem(itemIndex - 1, heroInfo.gameObject, false);
        }
    }

    /// <summary>
    /// Counts down from the given priority to 0 and returns the first non-null result. For example,
    /// HeroLowestHealth with recursion tries heroes, then minions, then structures. Without
    /// recursion only the given level is tried. An sbyte is used so that the loop can stop at -1.
    /// </summary>
    public Collider PickTarget(TargetPriority priority, System.Collections.Generic.IEnumerable<Collider> colliders, bool recursive = true)
    {
        Collider target = null;
        for (sbyte level = (sbyte) priority; level >= 0; --level)
        {
            target = GetLowestTarget((TargetPriority) level, colliders);
            if (!recursive || target != null)
            {
                break;
            }
        }
        return target;
    }

    /// <summary>
    /// Structure priority matches the enemy structure layer, and the other priorities match the
    /// enemy unit layer and then filter by character type. Only targets whose FSM reports isValid
    /// as true count. The lowest hpCurrent wins, ties keep the earlier collider, and an empty list
    /// returns null.
    /// </summary>
    private Collider GetLowestTarget(TargetPriority priority, System.Collections.Generic.IEnumerable<Collider> colliders)
    {
        Collider target = null;
        int lowestHealth = 0;

        foreach (Collider potentialTarget in colliders)
        {
            AttributesController attributes = potentialTarget.GetComponent<AttributesController>();
            if (attributes.gameObject.layer == (byte) (priority == TargetPriority.Structure ? m_playerTrigger.enemyStructureLayer : m_playerTrigger.enemyUnitLayer))
            {
                switch (priority)
                {
                    case TargetPriority.MinionLowestHealth:
                        if (attributes.characterType != AttributesController.CharacterType.Minion)
                        {
                            continue;
                        }
                        break;
                    case TargetPriority.HeroLowestHealth:
                        if (attributes.characterType != AttributesController.CharacterType.Hero)
                        {
                            continue;
                        }
                        break;
                }
                PlayMakerFSM fsm = attributes.behavior;
                // Without a behavior FSM, this fresh FsmBool keeps a false Value, so the collider
                // is skipped.
                FsmBool isValid = new FsmBool();
                if (fsm != null)
                {
                    isValid = fsm.Fsm.GetFsmBool(IS_VALID);
                }
                if (isValid.IsNone || !isValid.Value)
                {
                    continue;
                }
                if (target == null)
                {
                    target = potentialTarget;
                    lowestHealth = attributes.hpCurrent;
                }
                else if (attributes.hpCurrent < lowestHealth)
                {
                    target = potentialTarget;
                    lowestHealth = attributes.hpCurrent;
                }
            }
        }

        return target;
    }

    //Zooms camera
    void ZoomController()
    {
        if (cam != null && !m_joystickInput)
        {
            //Checks if its mobile
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                //If in a two finger touch
                if (Input.touchCount == 2)
                {
                    //get current touch positions
                    touch1 = Input.GetTouch(0).position;
                    touch2 = Input.GetTouch(1).position;

                    //calculate distance between tbem
                    currentDistance = Vector2.Distance(touch1, touch2);

                    //if didnt started to zoom, bStartZoom yet
                    if (!bStartedZoom)
                    {
                        //started zooming
                        bStartedZoom = true;

                        //Reset two finger touch distance
                        fTouchDistance = currentDistance;
                    }


                    //Devide the current finger distance by the last touch distance to get zoom ratio
                    dist = fTouchDistance / currentDistance;


                    //Apply ratio to dolly in(camera distance) and camera height 
                    currentZoom *= dist * dist * dist * dist;
                    currentZoom = Mathf.Clamp(currentZoom, 0.01f, 1.0f);



                    //Reset two finger touch distance
                    fTouchDistance = currentDistance;

                }
                //if started zoom, but not anymore
                else if (bStartedZoom)
                {
                    //just stop zooming, dont reset anything
                    bStartedZoom = false;
                    // After a pinch ends, the next pinch start overwrites this value, because
                    // bStartedZoom is false again.
                    fTouchDistance = 1;
                }


                height = (maxHeight - minHeight) * currentZoom;
                distance = (maxDistance - minDistance) * currentZoom;

                if (!Camera.main.enabled)
                {
                    Camera.main.enabled = true;
                }

                if (height != float.NaN && distance != float.NaN)
                {
                    float cameraHeight = minHeight + height;
                    float cameraDistance = minDistance + distance;
                    // The camera is only written when both values fall inside their ranges.
                    if (cameraHeight >= minHeight && cameraHeight <= maxHeight && cameraDistance >= minDistance &&
                        cameraDistance <= maxDistance)
                    {
                        cam.height = minHeight + height;
                        cam.distance = minDistance + distance;
                    }
                }
            }
            //If its emulator
            else
            {
                // Held keys change the zoom by ZoomSpeed per physics step, without clamping. The
                // values are applied only while in range, and the clamp just below brings
                // currentZoom back into range.
                if (Input.GetKey(KeyCode.Minus))
                {
                    currentZoom += ZoomSpeed;
                }
                if (Input.GetKey(KeyCode.Equals))
                {
                    currentZoom -= ZoomSpeed;
                }
                ////zooms cameera
                height = (maxHeight - minHeight) * currentZoom;
                distance = (maxDistance - minDistance) * currentZoom;

                if (!Camera.main.enabled)
                {
                    Camera.main.enabled = true;
                }

                if (height != float.NaN && distance != float.NaN)
                {
                    float cameraHeight = minHeight + height;
                    float cameraDistance = minDistance + distance;
                    if (cameraHeight >= minHeight && cameraHeight <= maxHeight && cameraDistance >= minDistance &&
                        cameraDistance <= maxDistance)
                    {
                        cam.height = minHeight + height;
                        cam.distance = minDistance + distance;
                    }
                }

                // Each scroll unit moves the zoom by 0.25, and the clamped result is written
                // straight to the camera.
                currentZoom -= Input.GetAxis("Mouse ScrollWheel") * 0.25f;
                currentZoom = Mathf.Clamp(currentZoom, 0.01f, 1.0f);
                scrollheight = (maxHeight - minHeight) * currentZoom;
                scrolldistance = (maxDistance - minDistance) * currentZoom;


                if (scrollheight != float.NaN && scrolldistance != float.NaN)
                {
                    cam.height = minHeight + scrollheight;
                    cam.distance = minDistance + scrolldistance;
                }



            }
        }
    }

    /// <summary>
    /// Fixed-index entry points for HUD buttons.
    /// </summary>
    public void ChangeHero0()
    {
        ChangeHero(0);
    }
    public void ChangeHero1()
    {
        ChangeHero(1);
    }

    public void ChangeHero2()
    {
        ChangeHero(2);
    }

    /// <summary>
    /// Refused for an invalid or current index, or when either hero is stunned or casting.
    /// Otherwise the new hero is handed from AI to player, and the old hero from player to AI, by
    /// copying FSM variables from behavior before repointing it. Each hero is then put into a state
    /// that matches the one it left. curIndexHero changes only near the end, so every use above it
    /// refers to the old hero.
    /// </summary>
    public void ChangeHero(int newIndex)
    {
        if (EnableInputs)
        {
            //checks if its a valid index
            if (newIndex < 0 || newIndex >= myHeroes.Length || newIndex == curIndexHero || myHeroes[newIndex].behavior.ActiveStateName == "Stun" || myHeroes[curIndexHero].behavior.ActiveStateName == "Stun" || myHeroes[newIndex].behavior.ActiveStateName == SKILL || myHeroes[curIndexHero].behavior.ActiveStateName == SKILL)
            {
                return;
            }

            Quaternion lastRotation = myHeroes[curIndexHero].transform.rotation;

            // Both state names are read before any behavior is repointed, because they decide the
            // restore events further down.
            string stateName = myHeroes[curIndexHero].behavior.Fsm.ActiveState.Name;
            string changedToStateName = myHeroes[newIndex].behavior.Fsm.ActiveState.Name;
            bool hadOpponentBackup = false;

            //New Hero
            myHeroes[newIndex].behaviorPlayer.enabled = true;

            // A dead hero's three FSMs all receive EndDead before its variables are copied.
            if (myHeroes[newIndex].behaviorPlayer.ActiveStateName == "Dead")
            {
                myHeroes[newIndex].behavior.Fsm.Event("EndDead");
                myHeroes[newIndex].behaviorAI.Fsm.Event("EndDead");
                myHeroes[newIndex].behaviorPlayer.Fsm.Event("EndDead");
            }

            myHeroes[newIndex].behaviorPlayer.Fsm.GetFsmGameObject("characterModel").Value = myHeroes[newIndex].characterModel;
            myHeroes[newIndex].behaviorPlayer.Fsm.GetFsmInt("damage").Value = myHeroes[newIndex].behavior.Fsm.GetFsmInt("damage").Value;
            myHeroes[newIndex].behaviorPlayer.Fsm.GetFsmBool("isDead").Value = myHeroes[newIndex].behavior.Fsm.GetFsmBool("isDead").Value;
            myHeroes[newIndex].behaviorPlayer.Fsm.GetFsmBool(IS_VALID).Value = myHeroes[newIndex].behavior.Fsm.GetFsmBool(IS_VALID).Value;
            myHeroes[newIndex].behaviorPlayer.Fsm.GetFsmGameObject("myGameObject").Value = myHeroes[newIndex].behavior.Fsm.GetFsmGameObject("myGameObject").Value;
            myHeroes[newIndex].behaviorPlayer.Fsm.GetFsmInt("myLayer").Value = myHeroes[newIndex].myLayer;
            myHeroes[newIndex].behaviorPlayer.Fsm.GetFsmGameObject(OPPONENT).Value = myHeroes[newIndex].behavior.Fsm.GetFsmGameObject(OPPONENT).Value;
            // A copied opponent is marked to be kept, and it is remembered as the hero's last
            // opponent.
            if (myHeroes[newIndex].behaviorPlayer.Fsm.GetFsmGameObject(OPPONENT).Value != null)
            {
                myHeroes[newIndex].mantainOpponent = true;
                myHeroes[newIndex].myLastOpponent = myHeroes[newIndex].behaviorPlayer.Fsm.GetFsmGameObject(OPPONENT).Value;
            }
            myHeroes[newIndex].behaviorPlayer.Fsm.GetFsmGameObject("SpawnPoint").Value = myHeroes[newIndex].behavior.Fsm.GetFsmGameObject("SpawnPoint").Value;
            myHeroes[newIndex].behaviorPlayer.Fsm.GetFsmBool("started").Value = myHeroes[newIndex].behavior.Fsm.GetFsmBool("started").Value;
            myHeroes[newIndex].behaviorPlayer.Fsm.GetFsmGameObject("statistics").Value = GameObject.Find("AIStats");
            myHeroes[newIndex].behaviorPlayer.Fsm.GetFsmGameObject(TARGET).Value = myHeroes[newIndex].target;
            myHeroes[newIndex].behaviorPlayer.Fsm.GetFsmFloat("timeToRespawn").Value = myHeroes[newIndex].behavior.Fsm.GetFsmFloat("timeToRespawn").Value;
            myHeroes[newIndex].behaviorPlayer.Fsm.GetFsmBool("isPlayer").Value = true;

            //Reseting script if another hero was trying to use a skill while changing
            for (int i = 0, len = myHeroes.Length; i < len; ++i)
            {
                for (int j = 0; j < 4; j++)
                {
                    SkillController sc = myHeroes[i].GetComponent<SkillController>();
                    if (sc.skillState[j] == SkillController.state.Anticipation)
                    {
                        sc.SendMessage("ResetScript");
                    }
                }
            }

            myHeroes[newIndex].behavior = myHeroes[newIndex].behaviorPlayer;

            myHeroes[newIndex].behaviorAI.Fsm.Event("AIIdle");

            myHeroes[newIndex].behaviorAI.enabled = false;
            myHeroes[newIndex].GetComponent<Brain>().isStarted = false;
            // The Brain's returningToAltar is read before the Brain is disabled, for the delayed
            // UpdateReturningToAltar.
            selectedIsReturningToAltar = myHeroes[newIndex].GetComponent<Brain>().returningToAltar;
            myHeroes[newIndex].GetComponent<Brain>().enabled = false;

            // The old hero's player trigger is switched off before the field moves to the new
            // hero's trigger.
            m_playerTrigger.enabled = false;
            m_playerTrigger = myHeroes[newIndex].transform.Find("AttackRange").GetComponent<TriggerPlayer>();
            m_playerTrigger.enabled = true;
            myHeroes[newIndex].transform.Find("AttackRange").GetComponent<TriggerControllers>().enabled = false;
            myHeroes[newIndex].transform.Find("ViewRange").GetComponent<TriggerControllers>().enabled = false;
            myHeroes[newIndex].transform.Find("AISensor").GetComponent<AISensor>().enabled = false;
            myHeroes[newIndex].isPlayer = true;

            // The new hero takes the old hero's facing direction.
            myHeroes[newIndex].transform.rotation = lastRotation;

            //audio listener control
            audioListener.parent = myHeroes[newIndex].cameraTarget;
            audioListener.transform.localPosition = new Vector3(0, 1, 0);
            audioListener.transform.localEulerAngles = Vector3.zero;

            myHeroes[newIndex].cameraTarget.transform.position = myHeroes[newIndex].cameraTarget.transform.position;

            //setinhas control
            setas.transform.parent = myHeroes[newIndex].target.transform;
            setas.transform.localPosition = Vector3.zero;
            setas.transform.localEulerAngles = Vector3.zero;
            setas.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

            foreach (Renderer r in setas.GetComponentsInChildren<Renderer>())
            {
                r.enabled = false;
            }

            // Recorded for UpdateReturningToAltar before the old hero loses player status.
            currentIsReturningToAltar = myHeroes[curIndexHero].returningToAltar;
            myHeroes[curIndexHero].isPlayer = false;

            myHeroes[newIndex].healthManager.mapX.localScale = new Vector3(20, 20, 20);
            myHeroes[newIndex].BroadcastMessage("StartMe", SendMessageOptions.DontRequireReceiver);

            //Old Hero
            myHeroes[curIndexHero].behaviorAI.enabled = true;
            myHeroes[curIndexHero].behaviorAI.Fsm.GetFsmGameObject("characterModel").Value = myHeroes[curIndexHero].characterModel;
            myHeroes[curIndexHero].behaviorAI.Fsm.GetFsmInt("damage").Value = myHeroes[curIndexHero].behavior.Fsm.GetFsmInt("damage").Value;
            myHeroes[curIndexHero].behaviorAI.Fsm.GetFsmBool("isDead").Value = myHeroes[curIndexHero].behavior.Fsm.GetFsmBool("isDead").Value;
            myHeroes[curIndexHero].behaviorAI.Fsm.GetFsmBool(IS_VALID).Value = myHeroes[curIndexHero].behavior.Fsm.GetFsmBool(IS_VALID).Value;
            myHeroes[curIndexHero].behaviorAI.Fsm.GetFsmGameObject("myGameObject").Value = myHeroes[curIndexHero].behavior.Fsm.GetFsmGameObject("myGameObject").Value;
            myHeroes[curIndexHero].behaviorAI.Fsm.GetFsmInt("myLayer").Value = myHeroes[curIndexHero].myLayer;
            myHeroes[curIndexHero].behaviorAI.Fsm.GetFsmGameObject(OPPONENT).Value = myHeroes[curIndexHero].behavior.Fsm.GetFsmGameObject(OPPONENT).Value;
            // When the old hero had an opponent, it is passed to its Brain, and mantainOpponent is
            // set below when the hero resumes attacking or chasing.
            if (myHeroes[curIndexHero].behaviorAI.Fsm.GetFsmGameObject(OPPONENT).Value != null)
            {
                hadOpponentBackup = true;
                myHeroes[curIndexHero].GetComponent<Brain>().myLastOpponent = myHeroes[curIndexHero].behaviorAI.Fsm.GetFsmGameObject(OPPONENT).Value;
            }
            myHeroes[curIndexHero].behaviorAI.Fsm.GetFsmGameObject("SpawnPoint").Value = myHeroes[curIndexHero].behavior.Fsm.GetFsmGameObject("SpawnPoint").Value;
            myHeroes[curIndexHero].behaviorAI.Fsm.GetFsmBool("started").Value = myHeroes[curIndexHero].behavior.Fsm.GetFsmBool("started").Value;
            myHeroes[curIndexHero].behaviorAI.Fsm.GetFsmGameObject("statistics").Value = GameObject.Find("AIStats");
            myHeroes[curIndexHero].behaviorAI.Fsm.GetFsmGameObject(TARGET).Value = myHeroes[curIndexHero].target;
            myHeroes[curIndexHero].behaviorAI.Fsm.GetFsmFloat("timeToRespawn").Value = myHeroes[curIndexHero].behavior.Fsm.GetFsmFloat("timeToRespawn").Value;
            myHeroes[curIndexHero].behaviorAI.Fsm.GetFsmBool("isPlayer").Value = false;

            myHeroes[curIndexHero].behavior = myHeroes[curIndexHero].behaviorAI;

            myHeroes[curIndexHero].behaviorPlayer.enabled = false;
            myHeroes[curIndexHero].transform.Find("AttackRange").GetComponent<TriggerControllers>().enabled = true;
            myHeroes[curIndexHero].transform.Find("ViewRange").GetComponent<TriggerControllers>().enabled = true;
            myHeroes[curIndexHero].transform.Find("AISensor").GetComponent<AISensor>().enabled = true;
            myHeroes[curIndexHero].isPlayer = false;
            myHeroes[curIndexHero].GetComponent<Brain>().enabled = true;

            myHeroes[curIndexHero].healthManager.mapX.localScale = new Vector3(10, 10, 10);
            myHeroes[curIndexHero].BroadcastMessage("StartMe", SendMessageOptions.DontRequireReceiver);

            //inputcontroller
            hero = myHeroes[newIndex].gameObject;
            heroInfo = myHeroes[newIndex];
            playMakerFSM = myHeroes[newIndex].behavior;

            interaction_Chase = hero.GetComponent<Interaction_Chase>();

            //inputcontroller
            myHeroes[newIndex].GetComponent<SkillController>().UpdateSkillController();

            if (cam != null)
            {
                cam.target = myHeroes[newIndex].cameraTarget;
            }
            foreach (AttributesController atrb in myHeroes)
            {
                atrb.ChangeUI();
            }

            // The new hero resumes attacking or chasing through the player FSM events. In any
            // other state it targets its own position, so it stands still, and its opponent
            // feedback is cleared.
            if (changedToStateName == "Attack")
            {
                myHeroes[newIndex].behavior.Fsm.Event("OnPlayerAttackRange");
            }
            else if (changedToStateName == "Chase")
            {
                myHeroes[newIndex].behavior.Fsm.Event(SET_CHASE);
            }
            else
            {
                myHeroes[newIndex].target.transform.position = myHeroes[newIndex].transform.position;
                myHeroes[newIndex].GetComponent<Interaction_Chase>().SetChaseTarget(myHeroes[newIndex].target);
                heroInfo.DisableOpponentFeedback();
            }

            // The old hero resumes attacking or chasing through the AI events. Otherwise it is
            // given its own position as a target.
            if (stateName == "Attack")
            {
                myHeroes[curIndexHero].behavior.Fsm.Event("AIAttack");
                if (hadOpponentBackup)
                {
                    myHeroes[curIndexHero].GetComponent<Brain>().mantainOpponent = true;
                }
            }
            else if (stateName == "Chase")
            {
                myHeroes[curIndexHero].behavior.Fsm.Event("AIChase");
                if (hadOpponentBackup)
                {
                    myHeroes[curIndexHero].GetComponent<Brain>().mantainOpponent = true;
                }
            }
            else
            {
                myHeroes[curIndexHero].target.transform.position = myHeroes[curIndexHero].transform.position;
                myHeroes[curIndexHero].GetComponent<Interaction_Chase>().SetChaseTarget(myHeroes[curIndexHero].target);
            }

            if (myHeroes[newIndex].skillPoints > 0)
            {
                SceneInitializer.instance.ShowMessage(myHeroes[newIndex].skillPoints + Strings.EVENT_FEEDBACK_INCREASE_SKILL_LEVEL);
            }

            // The altar return is re-sent after a short delay, once both FSMs have settled into
            // their new states.
            Invoke("UpdateReturningToAltar", 0.15f);

            myHeroes[curIndexHero].DisableOpponentFeedback();
            lastSelected = curIndexHero;
            // lastSelected keeps the old index for UpdateReturningToAltar.
            curIndexHero = newIndex;

            UpdateJoystickRangeFeedback(curHeroAttackRange);

            changingHero = false;
            ItemManager.instance.playerHero = myHeroes[curIndexHero];

            // Refreshes the warning overlays for the newly controlled hero.
            NearDeath();

            if (onCharacterChanged != null)
            {
                onCharacterChanged((byte) curIndexHero);
            }

            if (PosTutorialManager.instance != null)
            {
                PosTutorialManager.instance.OnHeroChanged();
            }
        }
    }

    /// <summary>
    /// Builds myHeroes with one slot per SceneInitializer.Heroes01 entry. Null entries stay null,
    /// and this must run before startHero.
    /// </summary>
    public void AwakeButtons()
    {
        int i_curNumberOfSomething;
        i_curNumberOfSomething = SceneInitializer.instance.Heroes01.Count;
        myHeroes = new AttributesController[i_curNumberOfSomething];
        for (int i = 0; i < i_curNumberOfSomething; i++)
        {
            if (SceneInitializer.instance.Heroes01[i] != null)
            {
                myHeroes[i] = SceneInitializer.instance.Heroes01[i].GetComponent<AttributesController>();
            }
        }
    }

    /// <summary>
    /// A press on a hero slot that is not dead starts the hold timer that FixedUpdate and TouchEnd
    /// read.
    /// </summary>
    public void Switch(int newIndex)
    {
        if (EnableInputs)
        {
            if (!myHeroes[newIndex].behavior.FsmVariables.GetFsmBool("isDead").Value)
            {
                heroIndex = newIndex;
                selectedHero = true;
                selectedHeroTimer = 0;
            }
        }
    }

    void SwitchRelease()
    {
        // Commits the switch only if a selection is still pending. Either way the selection and
        // its timer are cleared.
        if (EnableInputs)
        {
            if (!myHeroes[heroIndex].behavior.FsmVariables.GetFsmBool("isDead").Value)
            {
                if (selectedHero)
                {
                    changingHero = true;
                }
                selectedHero = false;
                selectedHeroTimer = 0;
            }
        }
    }

    /// <summary>
    /// A player-controlled hero gets InvalidOpponent and its own ReturnToAltar. An AI hero goes
    /// idle and returns through its Brain.
    /// </summary>
    void ReturnToAltar()
    {
        if (myHeroes[heroIndex].isPlayer)
        {
            myHeroes[heroIndex].behavior.Fsm.Event("InvalidOpponent");
            myHeroes[heroIndex].ReturnToAltar(true);
        }
        else
        {
            myHeroes[heroIndex].behavior.Fsm.Event("AIIdle");
            myHeroes[heroIndex].GetComponent<Brain>().ReturnToAltar(true);
        }
    }

    /// <summary>
    /// Blinks the screen overlay when the current hero's HP is above 0 and at or below 30%; for
    /// example, with hpMax 1000 that means HP from 1 to 300. At 0 HP the death overlay fades in.
    /// Other heroes get slot markers the same way. When no warning is lit, FeedbackLevelUp runs and
    /// schedules this check again after one second.
    /// </summary>
    public void NearDeath()
    {
        isFeedbackActive = false;

        //if player is near death but still alive
        if (myHeroes[curIndexHero].hpCurrent <= myHeroes[curIndexHero].hpMax * 0.3f && myHeroes[curIndexHero].hpCurrent > 0)
        {
            feedbackDeath.enabled = false;
            //if feedback is turned off
            if (!feedbackNearDeathScreen.enabled)
            {
                //set to blinking
                feedbackNearDeathScreen.enabled = true;
                feedbackNearDeathScreen.material.color = feedbackNearDeathColor;
                feedBackNearDeathScreenColor = feedbackNearDeathColor;
            }
            isFeedbackActive = true;
        }
        //If player is not near to death
        else
        {
            feedbackNearDeathScreen.enabled = false;
            //If player is dead
            if (myHeroes[curIndexHero].hpCurrent <= 0)
            {
                //activate feedback
                if (!feedbackDeath.enabled)
                {
                    feedbackDeath.enabled = true;
                    // Alpha starts at 0 so that AnimateFeedbacks fades the death overlay in toward
                    // 0.5.
                    feedbackDeathColor.a = 0f;
                }
            }
            else
            {
                feedbackDeath.enabled = false;
            }
        }

        //Other heroes
        for (int i = 0; i < myHeroes.Length; i++)
        {
            if (myHeroes[i].isPlayer == false)
            {
                //if player is near death but still alive
                if (myHeroes[i].hpCurrent <= myHeroes[i].hpMax * 0.3f && myHeroes[i].hpCurrent > 0)
                {
                    if (!feedbackNearDeath[i].enabled)
                    {
                        //set to blinking
                        feedbackNearDeath[i].enabled = true;
                        feedbackNearDeath[i].material.color = feedbackNearDeathColor;
                        currentFeedbackColor[i] = feedbackNearDeathColor;
                    }
                    isFeedbackActive = true;
                }
                //if player is ok
                else
                {
                    // A healthy hero with unspent skill points keeps its level-up marker.
                    if (myHeroes[i].skillPoints <= 0)
                    {
                        feedbackNearDeath[i].enabled = false;
                    }
                }
            }
        }

        if (isFeedbackActive == false)
        {
            CancelInvoke("NearDeath");
            FeedbackLevelUp();
        }
    }

    /// <summary>
    /// Lights the slot marker in the level-up colour for every hero with skill points, including
    /// the current one, and turns it off for the rest. It then schedules NearDeath after one
    /// second.
    /// </summary>
    public void FeedbackLevelUp()
    {
        for (int i = 0; i < myHeroes.Length; i++)
        {
            if (myHeroes[i].skillPoints > 0)
            {
                if (!feedbackNearDeath[i].enabled)
                {
                    //set to blinking
                    feedbackNearDeath[i].enabled = true;
                    feedbackNearDeath[i].material.color = feedbackLevelUpColor;
                    currentFeedbackColor[i] = feedbackLevelUpColor;
                }

                isFeedbackActive = true;
            }
            else
            {
                feedbackNearDeath[i].enabled = false;
            }
        }

        Invoke("NearDeath", 1);
    }

    /// <summary>
    /// Blink alpha is 0.105 + PingPong(time, 0.315), which swings between 0.105 and 0.42. The
    /// screen overlay runs at half speed. The death overlay eases its alpha toward 0.5.
    /// </summary>
    void AnimateFeedbacks()
    {
        if (isFeedbackActive)
        {
            for (int i = 0; i < feedbackNearDeath.Length; i++)
            {
                //Heroes
                if (feedbackNearDeath[i] != null && feedbackNearDeath[i].enabled == true)
                {
                    currentFeedbackColor[i].a = 0.105f + Mathf.PingPong(Time.time, 0.27f + 0.045f);
                    feedbackNearDeath[i].material.color = currentFeedbackColor[i];
                }
            }

            //Player
            if (feedbackNearDeathScreen != null && feedbackNearDeathScreen.enabled == true)
            {
                feedBackNearDeathScreenColor.a = 0.105f + Mathf.PingPong(Time.time * 0.5f, 0.27f + 0.045f);
                feedbackNearDeathScreen.material.color = feedBackNearDeathScreenColor;
            }
        }


        if (feedbackDeath.enabled)
        {
            feedbackDeathColor.a = Mathf.Lerp(feedbackDeathColor.a, .5f, Time.smoothDeltaTime);
            feedbackDeath.material.color = feedbackDeathColor;
        }
    }

    /// <summary>
    /// Toggles the hero slot panel. The first call records the shown position, hiding moves the
    /// panel down 17 units over one second with iTween, and showing moves it back. The arrows
    /// follow the state.
    /// </summary>
    void ShowHeroesPanel()
    {
        if (originalHeroesPanelPosition == Vector3.zero)
        {
            originalHeroesPanelPosition = heroesPanel.position;
        }

        if (heroesPanelShowing)
        {
            heroesPanelArrowUp.enabled = true;
            heroesPanelArrowDown.enabled = false;

            iTween.MoveTo(heroesPanel.gameObject, new Vector3(originalHeroesPanelPosition.x, originalHeroesPanelPosition.y - 17, originalHeroesPanelPosition.z), 1);

            heroesPanelShowing = false;
        }
        else
        {
            heroesPanelArrowUp.enabled = false;
            heroesPanelArrowDown.enabled = true;

            iTween.MoveTo(heroesPanel.gameObject, new Vector3(originalHeroesPanelPosition.x, originalHeroesPanelPosition.y, originalHeroesPanelPosition.z), 1);

            heroesPanelShowing = true;
        }
    }

    //Checks if the tap is on a valid target and toggles button according to that.
    bool CheckOpponentTap()
    {
        if (m_joystickInput)
        {
            return false;
        }

        if (EnableInputs && myHeroes[curIndexHero].gameObject.layer != LayerMask.NameToLayer("Morto"))
        {

            rayHUD = cameraGUI.ScreenPointToRay(TouchPosition());

            bool touchedSomething = Physics.Raycast(rayHUD, out hit, 1000.0f, all);

            if (touchedSomething) // if its on GUI
            {
                if (WasGUI(hit.collider.gameObject))
                {
                    return false;
                }
            }


            float shortestDistance = 100000f;
            GameObject ClosestCol = null;
            // Cleared before the ground ray, so if the ray misses, the tap falls through to the
            // ground-move branch.
            m_myOpponent = null;
            ray = Camera.main.ScreenPointToRay(TouchPosition());

            if (Physics.Raycast(ray, out hit, 1000.0f, movementMask))
            {
                objectsAroundMe = Physics.OverlapSphere(hit.point, 0.42f);
                for (int i = 0, len = objectsAroundMe.Length; i < len; ++i)
                {
                    Collider col = objectsAroundMe[i];
                    unitLayer = 0;
                    structureLayer = 0;

                    // The enemy layers depend on the hero's side; a hero on neither side layer
                    // matches no colliders.
                    if (hero.layer == blueSideLayer)
                    {
                        unitLayer = redSideLayer;
                        structureLayer = redStructuresLayer;
                    }
                    else if (hero.layer == redSideLayer)
                    {
                        unitLayer = blueSideLayer;
                        structureLayer = blueStructuresLayer;
                    }

                    if (col.gameObject != null)
                    {
                        colLayer = col.gameObject.layer;
                        PlayMakerFSM colFSM = col.GetComponent<PlayMakerFSM>();
                        FsmBool colValid = new FsmBool();

                        if (colFSM != null)
                        {
                            colValid = colFSM.Fsm.GetFsmBool(IS_VALID);
                        }
                        //if there's an opponent on this direction
                        if (((colLayer == unitLayer) || (colLayer == structureLayer)))
                        {

                            // When a collider has no FSM, colValid.Value is false and the
                            // condition stops before colFSM is read.
                            if (colValid.Value && colFSM.ActiveStateName != "Dead" && colLayer != LayerMask.NameToLayer("Morto"))
                            {
                                tmpDist = Vector3.Distance(hit.point, col.transform.position);
                                if (tmpDist < shortestDistance)
                                {
                                    shortestDistance = tmpDist;
                                    ClosestCol = col.gameObject;
                                    m_myOpponent = ClosestCol;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                    }
                }
                // Written even when nothing matched, which clears the FSM's opponent.
                FsmGameObject MyOpponent = playMakerFSM.Fsm.GetFsmGameObject("Opponent");
                MyOpponent.Value = m_myOpponent;
            }


            if (m_myOpponent != null && m_myOpponent.layer != LayerMask.NameToLayer("Morto"))
            {
                // Only a new opponent moves the target, starts the chase and updates the feedback;
                // re-tapping the same opponent just returns true.
                if (m_myOpponent != myLastOpponent)
                {
                    myLastOpponent = m_myOpponent;
                    heroInfo.target.transform.position = m_myOpponent.transform.position;
                    playMakerFSM.Fsm.Event(SET_CHASE);
                    heroInfo.SetOpponentFeedback(m_myOpponent.transform);
                    if (TutorialManager.instance != null && m_myOpponent.CompareTag("Nexus"))
                    {
                        TutorialManager.instance.OnNexusTargeted();
                    }
                }
                return true;
            }
            m_myOpponent = myLastOpponent = null;
            foreach (Renderer r in setas.GetComponentsInChildren<Renderer>())
            {
                r.enabled = true;
            }

            foreach (Animation a in setas.GetComponentsInChildren<Animation>())
            {
                a.Play();
            }
            heroInfo.target.transform.position = hit.point;
            playMakerFSM.Fsm.GetFsmGameObject(TARGET).Value = heroInfo.target;
            interaction_Chase.SetChaseTarget(heroInfo.target);
            heroInfo.returningToAltar = false;

            // Target Set is fired only when the hero is not already moving to a target or casting.
            if (playMakerFSM.Fsm.ActiveState != null && playMakerFSM.ActiveStateName != MOVE_TO_TARGET && playMakerFSM.Fsm.ActiveState.Name != SKILL)
            {
                playMakerFSM.Fsm.Event(TARGET_SET);
                heroInfo.DisableOpponentFeedback();
            }
            return false;
        }
        return false;
    }

    //Checks where the player tapped to move to.
    void CheckMovement(Ray raycast)
    {
        if (Physics.Raycast(raycast, out hit, 1000.0f, movementMask))
        {
            playMakerFSM.Fsm.GetFsmGameObject(TARGET).Value = heroInfo.target;
            target = playMakerFSM.Fsm.GetFsmGameObject(TARGET).Value;
            heroInfo.returningToAltar = false;
            heroInfo.mantainOpponent = false;
            if (target != null)
            {
                Vector3 normalizedTargetPos = hit.point;
                normalizedTargetPos.y = heroInfo.transform.position.y;
                target.transform.position = normalizedTargetPos;
                interaction_Chase.SetChaseTarget(target, true);
                if (playMakerFSM.ActiveStateName != MOVE_TO_TARGET && playMakerFSM.Fsm.ActiveState.Name != SKILL)
                {
                    playMakerFSM.Fsm.Event(TARGET_SET);
                    heroInfo.DisableOpponentFeedback();
                    m_myOpponent = myLastOpponent = null;
                    objectsAroundMe = Physics.OverlapSphere(hero.transform.position, 0.3f);
                    foreach (Collider col in objectsAroundMe)
                    {
                        if (col.gameObject.layer == redSideLayer || col.gameObject.layer == blueSideLayer)
                        {
                            col.SendMessage("DisableFootprint", SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Case-insensitive match on the layer name, so both "GUI" and "NGUI" layers count.
    /// </summary>
    bool WasGUI(GameObject go)
    {
        return LayerMask.LayerToName(go.layer).ToLower().Contains("gui");
    }
}
