/*
 * Turns touch or mouse input into commands for the local player's networked hero, and drives the
 * HUD that goes with it. Update only records press and release, plus release-time pings and
 * opponent taps. FixedUpdate then uses those flags for two passes: on the first tap it looks for
 * an enemy unit or structure near the hit point, and while the press is held it moves the hero's
 * target point and asks the server to chase it. Skills, items and skill level-ups go to the server
 * as RPCs on the hero's network view. SetObject must supply the hero before most paths work,
 * because heroInfo, playMakerFSM and Wrapper all come from it. Up to two allies and three enemies
 * are taken from registered proxies, and the ally HUD is refreshed once a second.
 */
using UnityEngine;
using System.Collections.Generic;
using Melmera;

public class NetInputController : MonoBehaviour 
{
	
	/// <summary>
	/// Set by the first Awake and cleared in OnDestroy, so it is null before Awake and after
	/// destruction. GetInstance returns this same value.
	/// </summary>
	public static NetInputController instance;

	/// <summary>
	/// When false, Update ignores presses and releases and FixedUpdate skips all command handling.
	/// Awake sets it false, so another component has to turn input back on.
	/// </summary>
	public bool EnableInputs = true;
	
	//Configurações de Raycast
	public LayerMask all;
	public LayerMask skillMask;
	/// <summary>
	/// Ground layers for move and ping raycasts. The first-tap enemy search uses `all` instead.
	/// </summary>
	public LayerMask movementMask;
	
	//Variaveis "cliques"
	private bool didTaped;
	/// <summary>
	/// Set after FixedUpdate's first-tap pass has run for the current press. It stays set together
	/// with didTaped while the press lasts, which gates the held-press move pass. Both flags are
	/// cleared on release.
	/// </summary>
	private bool didFirstTap;
	
	public GameObject hero;
	private float timer;
	/// <summary>
	/// The throttle flag for the held-press pass. FixedUpdate clears it each time that pass runs.
	/// </summary>
	private bool doFixedUpdate;
	
	//Acesso a FSM do personagem
	private PlayMakerFSM playMakerFSM;
	/// <summary>
	/// Seconds after which Update's timer wraps back to zero.
	/// </summary>
	private float timeToFixedUpdate = 0.1f;
	
	//Controle de Zoom e Camera
	public float minDistance;
	public float maxDistance;
	public float minHeight;
	public float maxHeight;
	/// <summary>
	/// Fraction from 0.01 to 1 of the height and distance ranges. The camera sits at min + (max -
	/// min) * currentZoom, so minHeight 10, maxHeight 30 and zoom 0.5 give a height of 20.
	/// </summary>
	public float currentZoom;
	public bool bStartedZoom;
	/// <summary>
	/// Finger spacing from the previous pinch step, used as the numerator of the zoom ratio.
	/// </summary>
	public float fTouchDistance;
	public bool DebugZoom;
	public float ZoomSpeed = 0.05f;
	private int blueSideLayer;
	private int blueStructuresLayer;
	private int redSideLayer;
	private int redStructuresLayer;
	/// <summary>
	/// Enemy layers, recomputed for each collider from the hero's side. Both stay 0 when the hero
	/// is on neither side. The held-press pass reuses whatever the last search left here.
	/// </summary>
	private int unitLayer;
	private int structureLayer;

	public GameObject targetOpponent;
	public SmoothFollow cam;
	public Camera cameraGUI;
	
	//Constante de  variieis da FSM
	private const string IS_VALID = "isValid";
	private const string OPPONENT = "Opponent";
	private const string SET_CHASE = "SetChase";
	private const string TARGET	= "target";
	
	/// <summary>
	/// Last single-finger position. TouchPosition returns it when no single touch is present, so a
	/// release frame still has a point.
	/// </summary>
	private Vector2 tapPos = Vector2.zero;
	private Vector2 touch1, 
					touch2;
	private float currentDistance,
				  dist,
				  height,
				  scrollheight,
				  scrolldistance,
				  distance;
	private GameObject nextTarget;
	/// <summary>
	/// The enemy chosen by the latest search, or null. It is shared by the tap passes and
	/// CheckOpponentTap.
	/// </summary>
	private GameObject myOpponent;
	
	RaycastHit hit;
	Ray ray;
	Ray rayHUD;
	
	
	private float tmpDist;
	
	/// <summary>
	/// Reused buffer for the OverlapSphere results of each search.
	/// </summary>
	Collider[] objectsAroundMe;
	
	const string PLAYER_HERO = "PlayerHero";
	const string SKILL		= "Skill";
	const string MOVE_TO_TARGET	= "Move To Target";
	const string TARGET_SET		= "Target Set";
	const string USE_SKILL	= "UseSkill";
	const string USE_ITEM	= "UseItem";
	const string LEVELUP_SKILL = "IncreaseSkillLevel";
	const string SET_SKILL_AIM = "SetSkillAim";
	/// <summary>
	/// One-based index of a skill waiting for its aim tap, or 0 when none is waiting. UseSkill sets
	/// it and the next first-tap pass consumes it.
	/// </summary>
	private int aimSkill;
	
	private GameObject target;
	private int colLayer;
	private int obstacleLayer;
	
	/// <summary>
	/// The four cooldown bars built in Start. OnDestroy clears them.
	/// </summary>
	private EZGUIProgressBar[] skillCooldown;
	private const int ZERO = 0;		
	
	public int curIndexHero;
	
	/// <summary>
	/// While this is true, Update calls StartHero on every frame.
	/// </summary>
	private bool heroStarted;
	private bool changingHero;
	private bool selectedHero;
	/// <summary>
	/// Seconds since a hero was selected. FixedUpdate advances it up to selectedHeroTimeToFlee.
	/// </summary>
	private float selectedHeroTimer;
	private int heroIndex;
	private bool currentIsReturningToAltar;
	private bool selectedIsReturningToAltar;
	private int lastSelected;
	
	private Transform heroesPanel;
	/// <summary>
	/// Vector3.zero here marks that ShowHeroesPanel has not yet captured the panel's real position.
	/// </summary>
	private Vector3 originalHeroesPanelPosition;
	private Renderer heroesPanelArrowUp;
	private Renderer heroesPanelArrowDown;
	
	public Renderer feedbackDeath;
	private Renderer feedbackNearDeathScreen;
	private Color feedBackNearDeathScreenColor;
	
	/// <summary>
	/// At most two entries. Index i drives ally HUD slot i and near-death renderer i + 1.
	/// </summary>
	private List<NetAttributesController> myAllies = new List<NetAttributesController>();
	/// <summary>
	/// At most three entries, filled from proxies that do not go into myAllies.
	/// </summary>
	private List<NetAttributesController> myEnemies = new List<NetAttributesController>();
	/// <summary>
	/// Every proxy registered through SetProxy, in arrival order.
	/// </summary>
	public List<NetAttributesController> myProxies = new List<NetAttributesController>();
	private List<SpriteText> allyLevelLabels = new List<SpriteText>();
	private List<SpriteText> allyRespawnTimeLabels = new List<SpriteText>();
	/// <summary>
	/// Index 0 is _PlayerSlot2 and index 1 is _PlayerSlot3, matching the order of myAllies.
	/// </summary>
	private List<GameObject> allyPlayerSlots = new List<GameObject>();
	private List<Renderer> allyRespawnBlackScreens = new List<Renderer>();
	
	/// <summary>
	/// Clears the four cooldown references and the static instance. It relies on Start having built
	/// the skillCooldown array.
	/// </summary>
	void OnDestroy(){
		for(int j = 0; j < 4; j++)
		{
			skillCooldown[j] = null;
		}
		
		instance = null;
	}
	
	/// <summary>
	/// Only the first instance keeps itself. It resolves the GUI camera, the main camera follower,
	/// AI stats and the audio listener, and caches the layer indices. Any later copy destroys its
	/// own GameObject.
	/// </summary>
	void Awake()
	{
		if(instance == null)
		{
			
			instance = this;
			
			// An inspector-assigned camera is kept. The lookup by name runs only when none was
			// set.
			if(this.cameraGUI == null)
			{
				this.cameraGUI = GameObject.Find ("GUICamera").GetComponent<Camera>();
				
			}
			
			if(this.cam == null)
			{
				this.cam = Camera.main.GetComponent<SmoothFollow>();
			}
			
			this.netAIStats = GameObject.Find("AIStats").GetComponent<NetAIStats>();
			this.audioListener = GameObject.Find("AudioListener").transform;
			
			this.blueSideLayer = LayerMask.NameToLayer("BlueSide");
			this.blueStructuresLayer = LayerMask.NameToLayer("BlueStructures");
			this.redSideLayer = LayerMask.NameToLayer("RedSide");
			this.redStructuresLayer = LayerMask.NameToLayer("RedStructures");
			this.guiLayer = LayerMask.NameToLayer("GUI");
			// Starts opaque black, but NearDeath resets its alpha to 0 when the death overlay is
			// first shown.
			this.feedbackDeathColor = Color.black;
			
			this.curIndexHero = 0;
			
			//Setas no chao
			setas = GameObject.Find("setas");

			// Input stays off until another component enables it.
			EnableInputs = false;
		}else{
			Destroy(gameObject);
		}
	}
		
	
	// Use this for initialization
	void Start () 
	{
		// Slots are looked up by name, from Skill01Slot to Skill04Slot. For j = 0 the name is
		// "Skill0" + "1" + "Slot". Setting Value to 1 starts each bar full.
		skillCooldown = new EZGUIProgressBar[4];
		for(int j = 0; j < skillCooldown.Length; j++)
		{
			skillCooldown[j] = GameObject.Find("Skill0"+(j+1).ToString()+"Slot").transform.Find("Cooldown").GetComponent<EZGUIProgressBar>();
			skillCooldown[j].Value = 1;
		}
		
		
		heroesPanel = GameObject.Find("HUDPanel/HeroSlots").transform;
		// A zero marker, so ShowHeroesPanel records the actual position on its first call.
		originalHeroesPanelPosition = Vector3.zero;
		
		//feedback
		feedbackDeath = GameObject.Find("FeedbackDeath_Player").GetComponent<Renderer>();
		feedbackDeath.enabled = false;
		
		feedbackNearDeathScreen = GameObject.Find("FeedbackNearDeath_Player").GetComponent<Renderer>();
		feedbackNearDeathScreen.enabled = false;
		
		// Index 0 is the local player's slot. Indices 1 and 2 belong to the ally slots, matching
		// myAllies[j] at j + 1.
		feedbackNearDeath[0] = GameObject.Find("_PlayerSlot1/FeedbackNearDeath").GetComponent<Renderer>();
		feedbackNearDeath[0].enabled = false;
		
		feedbackNearDeath[1] = GameObject.Find("_PlayerSlot2/FeedbackNearDeath").GetComponent<Renderer>();
		feedbackNearDeath[1].enabled = false;
		
		feedbackNearDeath[2] = GameObject.Find("_PlayerSlot3/FeedbackNearDeath").GetComponent<Renderer>();
		feedbackNearDeath[2].enabled = false;
		
		this.obstacleLayer = LayerMask.NameToLayer ("Obstaculo");
		
		//UI de aliados
		this.allyLevelLabels.Add(GameObject.Find("_PlayerSlot2/BackgroundLevel/HeroLevel").GetComponent<SpriteText>());
		this.allyLevelLabels.Add(GameObject.Find("_PlayerSlot3/BackgroundLevel/HeroLevel").GetComponent<SpriteText>());
		
		// Must be added in the same order as allyLevelLabels and the respawn lists, since all of
		// them are indexed alike.
		this.allyPlayerSlots.Add(GameObject.Find("_PlayerSlot2"));
		this.allyPlayerSlots.Add(GameObject.Find("_PlayerSlot3"));
		
		// Ally slots stay hidden until UpdateProxies assigns an ally to them.
		foreach(GameObject slot in this.allyPlayerSlots)
		{
			foreach(Renderer renderer in slot.GetComponentsInChildren<Renderer>(true))
			{
				renderer.enabled = false;
			}
		}
		
		this.myRespawnTimeLabel = GameObject.Find("_PlayerSlot1/RespawnHero").GetComponent<SpriteText>();
		this.myRespawnBlackScreen = GameObject.Find("_PlayerSlot1/RespawnBlackScreen").GetComponent<Renderer>();
		
		this.allyRespawnTimeLabels.Add(GameObject.Find("_PlayerSlot2/RespawnHero").GetComponent<SpriteText>());
		this.allyRespawnTimeLabels.Add(GameObject.Find("_PlayerSlot3/RespawnHero").GetComponent<SpriteText>());
		
		this.allyRespawnBlackScreens.Add(GameObject.Find("_PlayerSlot2/RespawnBlackScreen").GetComponent<Renderer>());
		this.allyRespawnBlackScreens.Add(GameObject.Find("_PlayerSlot3/RespawnBlackScreen").GetComponent<Renderer>());
		
		// Used by ShowPing. Null if the scene has no PingManager.
		this.pingManager = FindObjectOfType(typeof(PingManager)) as PingManager;
	}
	
	/// <summary>
	/// On Android or iOS it returns the position of a single touch. With zero or several fingers it
	/// returns the last stored tapPos. On other platforms it returns the mouse position.
	/// </summary>
	public Vector2 TouchPosition()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(Input.touchCount == 1)
			{
				tapPos = Input.GetTouch(0).position;
				return tapPos;
			}
		}else{
			return Input.mousePosition;
		}
		
		return tapPos;
	}
	
	/// <summary>
	/// On mobile, true only for exactly one finger in its Began phase, so a two-finger pinch never
	/// starts a tap. Elsewhere it is true on a left-button press.
	/// </summary>
	public bool TouchStart(){
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began)
			{
				return true;
			}
			else
			{
				return false;
			}
		}else{
			return Input.GetMouseButtonDown(0);
		}
	}
	
	/// <summary>
	/// Mirrors TouchStart: one finger in its Ended phase, or a left-button release.
	/// </summary>
	public bool TouchEnd(){
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if(Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				return true;
			}
			else
			{
				return false;
			}
		}else{
			return Input.GetMouseButtonUp(0);
		}
	}
	
	/// <summary>
	/// Binds the local hero and its network wrapper. StartHero runs first because it sets heroInfo,
	/// which UpdateAlliesHUD reads. The arrow marker is parented to the hero's move target at scale
	/// 0.1, so it follows every move order. Proxies registered earlier are then sorted, and the
	/// once-a-second HUD loop starts.
	/// </summary>
	public void SetObject(GameObject go, NetFSMWrapper wrapper){
		this.myHero = go;
		this.Wrapper = wrapper;
		this.StartHero();

		//Setas no chao
		this.setas.transform.parent = this.myHero.GetComponent<NetAttributesController>().target.transform;
		this.setas.transform.localPosition = Vector3.zero;
		this.setas.transform.localEulerAngles = Vector3.zero;
		this.setas.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		
		this.UpdateProxies();
		this.UpdateAlliesHUD();
	}
	
	/// <summary>
	/// Proxies can arrive before the hero. UpdateProxies sorts nothing until myHero is set, and
	/// SetObject sorts them again.
	/// </summary>
	public void SetProxy(NetAttributesController proxyAttributes)
	{
		this.myProxies.Add(proxyAttributes);
		this.UpdateProxies();
	}
	
	/// <summary>
	/// A proxy on the hero's layer becomes an ally while fewer than two are held. Otherwise it
	/// becomes an enemy while fewer than three are held. The Contains checks let repeated calls
	/// skip proxies already placed.
	/// </summary>
	private void UpdateProxies()
	{
		if (this.myHero != null)
		{
			foreach(NetAttributesController proxy in this.myProxies)
			{
				if (proxy.gameObject.layer == this.myHero.layer && this.myAllies.Count < 2)
				{
					if (!this.myAllies.Contains(proxy))
					{
						// After the Add, Count - 1 is the new ally's slot. The first ally gets
						// index 0, which is _PlayerSlot2.
						this.myAllies.Add(proxy);

						//activating slot hud
						foreach(Renderer renderer in this.allyPlayerSlots[this.myAllies.Count-1].GetComponentsInChildren<Renderer>(true))
						{
							renderer.enabled = true;
						}
						
						//assigning correct material to hero icon
						this.allyPlayerSlots[this.myAllies.Count-1].transform.Find ("HeroIcon").GetComponent<SimpleSprite>().SetMaterial(proxy.heroStats.heroIconsMaterial);
						// Crops the proxy's icon material to the hero-icon region given in
						// Constants.
						this.allyPlayerSlots[this.myAllies.Count-1].transform.Find ("HeroIcon").GetComponent<SimpleSprite>().SetPixelDimensions(new Vector2(Constants.UV_HERO_ICON.width, Constants.UV_HERO_ICON.height));
						this.allyPlayerSlots[this.myAllies.Count-1].transform.Find ("HeroIcon").GetComponent<SimpleSprite>().SetLowerLeftPixel(new Vector2(Constants.UV_HERO_ICON.x, Constants.UV_HERO_ICON.y));
						
						//Updating level UI
						this.allyLevelLabels[this.myAllies.Count-1].Text = Strings.HUD_LV + proxy.levelCurrent;
					
					}
				}
				else if (this.myEnemies.Count < 3 && !this.myEnemies.Contains(proxy))
				{
					this.myEnemies.Add(proxy);
				}
			}
		}
		
	}
	
	/// <summary>
	/// Shows the local respawn countdown from spawnContClient and each ally's from respawnHero,
	/// with a black screen while dead. Then it schedules itself again one second later, so each
	/// call starts a 1 Hz loop.
	/// </summary>
	public void UpdateAlliesHUD()
	{
		// For example, hpCurrent 0 with a respawnHero above 0 and spawnContClient 4.6 shows "5". A
		// live hero clears the label.
		if (this.heroInfo.hpCurrent <= 0 && this.heroInfo.respawnHero > 0)
		{
			this.myRespawnTimeLabel.Text = Mathf.RoundToInt(this.heroInfo.spawnContClient).ToString();
			this.myRespawnBlackScreen.enabled = true;
		}
		else
		{
			this.myRespawnTimeLabel.Text = string.Empty;
			this.myRespawnBlackScreen.enabled = false;
		}
		if(this.myAllies.Count > 0)
		{
			for (int i = 0; i < this.myAllies.Count; i++)
			{
				this.allyLevelLabels[i].Text = Strings.HUD_LV + this.myAllies[i].levelCurrent;
				
				if (this.myAllies[i].hpCurrent <= 0 && this.myAllies[i].respawnHero > 0)
				{
					this.allyRespawnTimeLabels[i].Text = Mathf.RoundToInt(this.myAllies[i].respawnHero).ToString();
					this.allyRespawnBlackScreens[i].enabled = true;
				}
				else
				{
					this.allyRespawnTimeLabels[i].Text = string.Empty;
					this.allyRespawnBlackScreens[i].enabled = false;
				}
			}
		}
		
		this.Invoke("UpdateAlliesHUD", 1.0f);
	}

	// Update is called once per frame
	void Update () 
	{
		// A stun or disabled input skips release handling too. A press recorded earlier therefore
		// stays armed until a release is seen here.
		if(this.inStun)
		{
			return;
		}
		
		if(!EnableInputs)
			return;
		
		if(heroStarted)
		{
			StartHero();
		}
		
		// Accumulates frame time and wraps at timeToFixedUpdate.
		timer += Time.deltaTime;
		
		if(timer >= timeToFixedUpdate){
			doFixedUpdate = true;
			timer = 0;
		} else {
			doFixedUpdate = true;
		}
		
		//Detecta toque na tela
		if(TouchStart())
		{
			Debug.Log("touched");
			
			// While a ping is pending, a press does not arm a tap.
			if(pingSelected)
				return;
			
			if(!didTaped)
				didTaped = true;
		}
		
		//Verifica o fim do toque na tela
		if(TouchEnd())
		{
			// A release while a ping is selected raycasts from the main camera onto the ground and
			// places the ping there. The tap flags stay untouched.
			if(pingSelected)
			{
				rayHUD = Camera.main.ScreenPointToRay (TouchPosition());
				
				if (Physics.Raycast(rayHUD, out hit, 2000.0f, movementMask))
				{
					ShowPing(hit.point);
				}
				
				
				return;
			}
			
			didTaped = false;
			didFirstTap = false;
			
			// A release within selectedHeroTimeToFlee of selecting a hero turns into a hero
			// change.
			if(this.selectedHero && this.selectedHeroTimer < this.selectedHeroTimeToFlee)
			{
				this.selectedHero = false;
				this.changingHero = true;
			}
			
			// A release over a GUI-layer object stops here, so pressing HUD buttons does not also
			// issue a move.
			if(cameraGUI != null)
			{
				rayHUD = cameraGUI.ScreenPointToRay (TouchPosition());
				if (Physics.Raycast(rayHUD, out hit,1000f, movementMask))
				{
					if(hit.transform.gameObject.layer == this.guiLayer)
					{
						return;
					}
				}
			}
			
			// Every release that is not on the GUI ends in an opponent-or-move decision.
			CheckOpponentTap();
			
		}
		
	}
	
	/// <summary>
	/// Clears pingSelected first, so each selection places one ping tagged with the hero's match
	/// index.
	/// </summary>
	private void ShowPing(Vector3 position)
	{
		this.pingSelected = false;
		this.pingManager.ShowPing(position, this.heroInfo.matchIndex);
	}
	
	/// <summary>
	/// Refused while the FSM is in its skill anticipation state.
	/// </summary>
	private void SelectPing()
	{
		if(playMakerFSM.ActiveStateName == "Skill Anticipation")
			return;

		this.pingSelected = true;
	}
	
	/// <summary>
	/// Called from FixedUpdate. A pinch scales the zoom on mobile; on other platforms the minus and
	/// equals keys and the scroll wheel set it directly.
	/// </summary>
	private void ZoomControl()
	{
		if(cam != null)
		{
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if(Input.touchCount == 2)
				{
					touch1 = Input.GetTouch(0).position;
					touch2 = Input.GetTouch(1).position;
					
					currentDistance = Vector2.Distance(touch1, touch2);
					
					// The first frame of a pinch captures the base spacing, giving a ratio of 1
					// and no change.
					if(!this.bStartedZoom)
					{
						this.bStartedZoom = true;
						this.fTouchDistance = currentDistance;
					}
					
					dist = this.fTouchDistance / currentDistance;
					
					// The ratio is raised to the fourth power to speed up the pinch. Spreading
					// fingers from 100 to 110 pixels gives a ratio of about 0.909 and a factor of
					// about 0.683, so zoom shrinks and the camera moves closer.
					currentZoom *= dist * dist * dist * dist;
					currentZoom = Mathf.Clamp(currentZoom, 0.01f, 1f);	
					
					height   = (maxHeight - minHeight) * currentZoom;
					distance = (maxDistance - minDistance) * currentZoom;
					
					if(Camera.main.enabled == false) 
					{
						Camera.main.enabled = true;
					}
					
					if(height != System.Single.NaN && distance != System.Single.NaN)
					{
						// New values apply only when height and distance stay within their min and
						// max.
						if((this.minHeight + height) >= this.minHeight && (this.minHeight + height) <= this.maxHeight)
						{
							if((this.minDistance + distance) >= this.minDistance && (this.minDistance + distance) <= this.maxDistance)
							{
								cam.height = this.minHeight + height;
								cam.distance = this.minDistance + distance;
							}
						}
					}
					
					// Stores this step's spacing, so the next ratio measures only the change since
					// now.
					fTouchDistance = currentDistance;
				}
				else
				{
					// Lifting a finger resets the pinch, so the next pinch recaptures its base
					// spacing.
					if(this.bStartedZoom)
					{
						this.bStartedZoom = false;
						this.fTouchDistance = 1.0f;
					}
				}
			}
			else
			{	//PC
				// Minus raises the fraction and moves the camera out, Equals lowers it. The key
				// change is clamped only by the scroll step below.
				if(Input.GetKey(KeyCode.Minus))
					currentZoom += ZoomSpeed;
				
				if(Input.GetKey(KeyCode.Equals))
					currentZoom -= ZoomSpeed;
					
				height   = (maxHeight - minHeight) * currentZoom;
				distance = (maxDistance - minDistance) * currentZoom;
	
				if(Camera.main.enabled == false) 
				{
					Camera.main.enabled = true;
				}
				
				if(height != System.Single.NaN && distance != System.Single.NaN)
				{
					if((this.minHeight + height) >= this.minHeight && (this.minHeight + height) <= this.maxHeight)
					{
						if((this.minDistance + distance) >= this.minDistance && (this.minDistance + distance) <= this.maxDistance)
						{
							cam.height = this.minHeight + height;
							cam.distance = this.minDistance + distance;
						}
					}
				}				
				
				//zoom da camera na camera, scroll do mouse
				this.currentZoom -= Input.GetAxis("Mouse ScrollWheel") * 0.25f;
				// A positive scroll value zooms in. An axis value of 0.1 lowers zoom by 0.025.
				// This step runs every frame and writes the camera again after the key step.
				this.currentZoom = Mathf.Clamp(currentZoom, 0.01f, 1f);	
				
				scrollheight   = (maxHeight - minHeight) * currentZoom;
				scrolldistance = (maxDistance - minDistance) * currentZoom;
				
				if(scrollheight != System.Single.NaN && scrolldistance != System.Single.NaN)
				{
					cam.height = this.minHeight + scrollheight;
					cam.distance = this.minDistance + scrolldistance;
				}
				
			}
		}
	}
	
	public GameObject heroCreator;
	public GameObject heroProxy;

	/// <summary>
	/// Caches heroInfo and the FSM from myHero and broadcasts AwakeCharacter. It then moves the
	/// audio listener to 1 unit above the hero and points the camera at the hero's cameraTarget. It
	/// must run before any use of heroInfo or playMakerFSM.
	/// </summary>
	private void StartHero()
	{
		hero = myHero;
		this.heroInfo = myHero.GetComponent<NetAttributesController>();
		this.playMakerFSM = myHero.GetComponent<PlayMakerFSM>();
		hero.BroadcastMessage("AwakeCharacter", SendMessageOptions.DontRequireReceiver);
		
		this.audioListener.parent = myHero.transform;
		this.audioListener.transform.localPosition = new Vector3(0.0f, 1.0f, 0.0f);
		this.audioListener.transform.localEulerAngles = Vector3.zero;
		
		//target camera on my hero
		if(cam != null)
		{
			cam.target = myHero.GetComponent<NetAttributesController>().cameraTarget;
		}
	}
	
	private void UpdateReturningToAltar()
	{
	}
	
	public GameObject myHero;
	public NetFSMWrapper Wrapper;
	bool spawnedNet = false;
	
	SpriteText myRespawnTimeLabel = null;
	Renderer myRespawnBlackScreen = null;
	
	NetAIStats netAIStats;

	/// <summary>
	/// Zoom and near-death checks run on every step. A stun, a missing FSM or an FSM isValid of
	/// false ends the step there, and so does any return below, skipping AnimateFeedbacks at the
	/// end.
	/// </summary>
	void FixedUpdate()
	{
		ZoomControl();
		NearDeath();

		if(this.inStun)
		{
			return;
		}
		if(playMakerFSM == null || !playMakerFSM.Fsm.GetFsmBool("isValid").Value)
		{
			return;
		}
		
		
		if(this.EnableInputs){
			
			// A hero selection expires after selectedHeroTimeToFlee seconds.
			if(this.selectedHero)
			{
				if(this.selectedHeroTimer < this.selectedHeroTimeToFlee)
				{
					this.selectedHeroTimer += Time.deltaTime;
				}
				else
				{
					this.selectedHero = false;
					this.selectedHeroTimer = 0.0f;
				}
			}
			
			//skipping input if user is selecting a ping
			if(this.pingSelected)
				return;
			
			// The first-tap pass runs once per press, unless it returns early below without
			// setting didFirstTap.
			if(didTaped && !didFirstTap)
			{
				if(cameraGUI != null)
				{
					Debug.Log("TAP");
					// distance is shared with ZoomControl, which has just written it on this step.
					// It is reset to a large sentinel before serving as the best-so-far distance.
					distance = 100000.0f;
					nextTarget = null;
					myOpponent = null;
					
					
					ray = Camera.main.ScreenPointToRay (TouchPosition());
					rayHUD = cameraGUI.ScreenPointToRay (TouchPosition());
					if (Physics.Raycast(rayHUD, out hit,1000f, all))
					{
						if(hit.transform.gameObject.layer == this.guiLayer)
						{
							return;
						}
					}
					
					if(Physics.Raycast(ray, out hit, 1000f, all))
					{
						// Picks the enemy collider nearest the hit point within 0.25 units. With
						// enemies 0.1 and 0.2 away, the first one wins.
						objectsAroundMe = Physics.OverlapSphere(hit.point,0.25f);
					
						foreach (Collider col in objectsAroundMe)
						{
								unitLayer = 0;
								structureLayer = 0;
								
								if(this.hero.layer == this.blueSideLayer)
								{
									unitLayer = this.redSideLayer;
									structureLayer = this.redStructuresLayer;
								}
								else if(this.hero.layer == this.redSideLayer)
								{
									unitLayer = this.blueSideLayer;
									structureLayer = this.blueStructuresLayer;
								}
								
								if(col.gameObject != null)
								{
									colLayer = col.gameObject.layer;
									
									// Dead units are marked by the "Morto" layer, the one
									// CheckOpponentTap checks for the hero.
									bool isAlive = !(colLayer == LayerMask.NameToLayer("Morto"));

									if(colLayer == unitLayer || colLayer == structureLayer)
									{
										if(isAlive)
										{
											tmpDist = Vector3.Distance (hit.point, col.transform.position);
											if(tmpDist < distance)
											{
												distance = tmpDist;
												
												nextTarget = col.gameObject;
												myOpponent = nextTarget;
											}
										}
									}
								}
						}

						// A pending aim takes this tap. The server gets the 0-based skill index
						// and the opponent's position if one was found, otherwise the ground
						// point.
						if(aimSkill > 0)
						{
							myHero.GetComponent<uLink.NetworkView>().RPC(SET_SKILL_AIM, uLink.RPCMode.Server, aimSkill - 1, myOpponent != null ? myOpponent.transform.position : hit.point);
							aimSkill = 0;
							return;
						}

						// Tapping the current opponent again re-sends it and marks the first tap
						// as done.
						if(myOpponent != null && playMakerFSM.Fsm.GetFsmGameObject(OPPONENT).Value == myOpponent)
						{
							this.targetOpponent = myOpponent;							
							this.Wrapper.SetNetOpponent(myOpponent);

							Debug.Log((heroInfo.gameObject));
							didFirstTap = true;
							return;
						}

						//Chase
						if(myOpponent != null)
						{
							// A new opponent is sent to the server and shown with feedback.
							// didFirstTap stays false.
							this.Wrapper.SetNetOpponent(myOpponent);
							this.targetOpponent = myOpponent;
							heroInfo.SetOpponentFeedback(myOpponent.transform);
							return;
						}
						
					}

					// Reached when the ray missed or found no enemy. It marks the first tap as
					// handled, so the held-press pass can run.
					didFirstTap = true;
				}
			}
			
			//Atualiza o estado das FSMs quando acontece a fixedupdate inferior a 0.1s
			if(doFixedUpdate)
			{
				if(playMakerFSM.Fsm.ActiveState == null)
				{
					return;
				}
				
				doFixedUpdate = false;
				

				
				// Each throttled step while the press is held can cancel a chase-skill. Nothing
				// more happens while the FSM is in Skill, Stun, Dead or ZeroHP.
				if(didTaped && didFirstTap){
					if(cameraGUI != null)
					{
						if(playMakerFSM.ActiveStateName == "ChaseSkill")
						{
							Wrapper.NetEvent("OnSkillCancel");
						}
						
						if(playMakerFSM.ActiveStateName == SKILL ||
							playMakerFSM.ActiveStateName == "Stun"  ||
							playMakerFSM.ActiveStateName == "Dead" || playMakerFSM.ActiveStateName == "ZeroHP")
						{
							return;
						}
						
						distance = 100000.0f;
						nextTarget = null;
						myOpponent = null;
						
						ray = Camera.main.ScreenPointToRay (TouchPosition());
						if(Physics.Raycast(ray, out hit,1000f, all))
						{
							// A tighter 0.1 radius than the first pass, reusing the enemy layers
							// left by that pass.
							objectsAroundMe = Physics.OverlapSphere(hit.point,0.1f);
							
							foreach (Collider col in objectsAroundMe)
							{
								if(col.gameObject.layer == unitLayer || col.gameObject.layer == structureLayer)
								{
									if(col.gameObject.layer != LayerMask.NameToLayer("Morto"))
									{
										tmpDist = Vector3.Distance (hit.point, base.transform.position);
										if(tmpDist < distance)
										{
											distance = tmpDist;
											
											nextTarget = col.gameObject;
											myOpponent = nextTarget;
											
											if(myOpponent != null)
											{
												this.Wrapper.SetNetOpponent(myOpponent);
											}
										}
									}
								}
							}

							if(myOpponent != null && playMakerFSM.Fsm.GetFsmGameObject(OPPONENT).Value == myOpponent)
							{
								return;
							}
						}
						
						ray = Camera.main.ScreenPointToRay (TouchPosition());	
						rayHUD = cameraGUI.ScreenPointToRay (TouchPosition());
						if (Physics.Raycast(rayHUD, out hit,1000f, all))
						{
							if(hit.transform.gameObject.layer == this.guiLayer)
							{
								return;
							}
						}
						
						// A ground hit moves the hero's target object to the point. It clears the
						// returning-to-altar and keep-opponent flags, then asks the server to
						// chase.
						if(Physics.Raycast(ray, out hit,1000f, movementMask))
						{
							
							playMakerFSM.Fsm.GetFsmGameObject(TARGET).Value = heroInfo.target;
							target = heroInfo.target;
							
							heroInfo.returningToAltar = false;
							heroInfo.mantainOpponent = false;
							

							if(target != null)
							{
								target.transform.position = hit.point;
								
								//Coloca sempre a fsm no estado Chase
								Wrapper.SetChaseOnServer(hit.point);
							
								// Footprints of nearby side-layer colliders within 0.3 units are
								// turned off only when the hero is not already moving to a target
								// or casting.
								if(playMakerFSM.ActiveStateName != MOVE_TO_TARGET && playMakerFSM.Fsm.ActiveState.Name != SKILL)
								{
									heroInfo.DisableOpponentFeedback();
									
									//Remove as pegadas da footballTrail
									objectsAroundMe = Physics.OverlapSphere(hero.transform.position,0.3f);
									foreach(Collider col in objectsAroundMe)
									{
										//Encontra se estiver em volta a torre ..
										if (col.gameObject.layer == redSideLayer || col.gameObject.layer == blueSideLayer)
										{
											col.SendMessage("DisableFootprint",SendMessageOptions.DontRequireReceiver);
										}
									}
								}
							}
						}
					}
				}
			}
		}
		
		AnimateFeedbacks();
	}
	
	/// <summary>
	/// IndexSkill is 1-based and the server receives it 0-based. UseSkill(2) sends 1 and reads
	/// skill[1]. HeroLocal and HeroStay skills need no aim, so aimSkill becomes 0; any other type
	/// stores 2 so the next tap sends its aim.
	/// </summary>
	public void UseSkill(int IndexSkill)
	{
		if(this.EnableInputs)
		{
			if(DebugU.enabled)
			{
                print("NetInputController: UseSkill(" + IndexSkill.ToString() + ");");
			}
			myHero.GetComponent<uLink.NetworkView>().RPC(USE_SKILL, uLink.RPCMode.Server, IndexSkill - 1);
			// A skill aimed at a unit or a point takes the next tap as its aim.
			NetSkill cast = myHero.GetComponent<NetSkillController>().skill[IndexSkill - 1].GetComponent<NetSkill>();
			playMakerFSM.Fsm.GetFsmGameObject("currentSkill").Value = cast.gameObject;
			// The chained assignment writes the same 0-based index into the FSM int and into the
			// skill.
			playMakerFSM.Fsm.GetFsmInt("indexSkill").Value = cast.indexSkill = IndexSkill - 1;
			aimSkill = cast.positionType == NetSkill.typePosition.HeroLocal || cast.positionType == NetSkill.typePosition.HeroStay ? 0 : IndexSkill;
		}
	}
	
	public void IncreaseSkillLevel(int IndexSkill)
	{
		// Level-ups are sent only when heroInfo.isPlayer is true.
		if(this.EnableInputs && heroInfo.isPlayer)
		{
			if(DebugU.enabled)
			{
                print("NetInputController: IncreaseSkillLevel(" + IndexSkill.ToString() + ");");
			}
			myHero.GetComponent<uLink.NetworkView>().RPC(LEVELUP_SKILL, uLink.RPCMode.Server, IndexSkill - 1);
		}
	}
	
	/// <summary>
	/// itemIndex is 1-based. The RPC goes out even when the item slot is empty; only the local item
	/// and FSM update are skipped then.
	/// </summary>
	public void UseItem(int itemIndex)
	{
		if(this.EnableInputs)
		{
			if(DebugU.enabled)
			{
                print("NetInputController: UseItem(" + itemIndex + ");");
			}
			myHero.GetComponent<uLink.NetworkView>().RPC(USE_ITEM, uLink.RPCMode.Server, itemIndex - 1);
			// The owner's hero shows the item it used (its stock and cooldown) when the server sends it to "Skill".
			GameObject item = heroInfo.skillController.items[itemIndex - 1];
			if(item != null)
			{
				item.GetComponent<NetSkill>().UseItem(itemIndex - 1);
				playMakerFSM.Fsm.GetFsmGameObject("currentSkill").Value = item;
			}
		}
	}
	
	/// <summary>
	/// Only raises the flag that makes Update call the private StartHero.
	/// </summary>
	public void startHero()
	{
		heroStarted = true;
	}
	
	/// <summary>
	/// Seconds a hero selection lasts. A release within this window becomes a hero change.
	/// </summary>
	private float selectedHeroTimeToFlee = 1.1f;
	public NetAttributesController heroInfo;
	
	/// <summary>
	/// Toggles the heroes panel. When it is showing, it slides down 17 units over one second;
	/// otherwise it returns to its first recorded position. The arrows swap to match.
	/// </summary>
	private void ShowHeroesPanel()
	{
		if(this.originalHeroesPanelPosition == Vector3.zero)
			this.originalHeroesPanelPosition = heroesPanel.position;
		
		if(heroesPanelShowing)
		{
			heroesPanelArrowUp.enabled = true;
			heroesPanelArrowDown.enabled = false;
			iTween.MoveTo(heroesPanel.gameObject, new Vector3(this.originalHeroesPanelPosition.x, this.originalHeroesPanelPosition.y - 17.0f, this.originalHeroesPanelPosition.z), 1.0f);
			heroesPanelShowing = false;
		}
		else
		{
			heroesPanelArrowUp.enabled = false;
			heroesPanelArrowDown.enabled = true;
			iTween.MoveTo(heroesPanel.gameObject, new Vector3(this.originalHeroesPanelPosition.x, this.originalHeroesPanelPosition.y, this.originalHeroesPanelPosition.z), 1.0f);
			heroesPanelShowing = true;
		}
	}
	
	private int buttonIndex;
	private bool heroesPanelShowing;
	
	/// <summary>
	/// Runs on each release. It re-points the camera and does nothing while the hero is on the
	/// Morto layer. It picks the nearest live enemy within 0.25 units of the ground hit, or else
	/// moves the hero to that point.
	/// </summary>
	void CheckOpponentTap()
	{
		if(this.myHero == null)
		{
			return;
		}
		
		if(cam != null)
		{
			cam.target = this.myHero.GetComponent<NetAttributesController>().cameraTarget;
		}
		
		if(this.EnableInputs && this.myHero.GetComponent<NetAttributesController>().gameObject.layer  != LayerMask.NameToLayer("Morto") )
		{
			distance = 100000.0f;	
			nextTarget = null;
			
			ray = Camera.main.ScreenPointToRay (TouchPosition());
			if(Physics.Raycast(ray, out hit, 1000f, movementMask))
		    {
				objectsAroundMe = Physics.OverlapSphere(hit.point,0.25f);

				foreach (Collider col in objectsAroundMe)
				{

				    unitLayer = 0;
					structureLayer = 0;
					
					if(this.hero.layer == this.blueSideLayer)
					{
						unitLayer = this.redSideLayer;
						structureLayer = this.redStructuresLayer;
					}
					else if(this.hero.layer == this.redSideLayer)
					{
						unitLayer = this.blueSideLayer;
						structureLayer = this.blueStructuresLayer;
					}
					
					if (col.gameObject != null)
					{
						colLayer = col.gameObject.layer;
						
						bool isAlive = !(col.gameObject.layer == LayerMask.NameToLayer("Morto"));
						
						//Checa se pode ser alvo
						if(colLayer == unitLayer || colLayer == structureLayer)
						{
						    if(isAlive)
							{
								tmpDist = Vector3.Distance(hit.point, col.transform.position);
								if(tmpDist < distance)
								{
									distance = tmpDist;
									nextTarget = col.gameObject;
									myOpponent = nextTarget;
									
									this.Wrapper.SetNetOpponent(myOpponent);
								}
							}
						}
				    }
			    }
				
				// Writes the chosen opponent, possibly null, into the FSM.
				playMakerFSM.Fsm.GetFsmGameObject(OPPONENT).Value = myOpponent;
				
				this.targetOpponent = myOpponent;
			}
			
			//Move Opponent
			if(myOpponent == null)
			{
				// No opponent means a move order. The ground arrows are shown and their animations
				// replayed at the target.
				foreach(Renderer seta in this.setas.GetComponentsInChildren<Renderer>())
				{
					seta.enabled = true;
				}
				
				foreach(Animation seta in this.setas.GetComponentsInChildren<Animation>())
				{
					seta.Play();
				}
				
				heroInfo.target.transform.position = hit.point;
				playMakerFSM.Fsm.GetFsmGameObject(TARGET).Value = this.heroInfo.target;
				this.heroInfo.returningToAltar = false;
				
				//Coloca sempre a fsm no estado Chase
				if(playMakerFSM.Fsm.ActiveState != null && playMakerFSM.ActiveStateName != MOVE_TO_TARGET && playMakerFSM.Fsm.ActiveState.Name != SKILL)
				{
					Wrapper.SetChaseOnServer(heroInfo.target.transform.position);
					
					heroInfo.DisableOpponentFeedback();
				}
			}
		}
		
	}

	/// <summary>
	/// Shows the pulsing near-death overlay at or below 30% HP while still alive. For hpMax 500
	/// that is HP from above 0 up to 150. At 0 HP it enables the death overlay with alpha 0
	/// instead. Allies use renderer slots j + 1.
	/// </summary>
	public void NearDeath(){
		//gui effect near death
		if(this.heroInfo == null)
			return;
		
		this.isFeedbackActive = false;
		
		if(heroInfo.hpCurrent <= heroInfo.hpMax * 0.3f && heroInfo.hpCurrent > 0 && !this.feedbackDeath.enabled)
		{
			if(!this.feedbackNearDeathScreen.enabled && !this.feedbackDeath.enabled)
			{
				this.feedbackNearDeathScreen.enabled = true;
				this.feedbackNearDeathScreen.material.color = this.feedbackNearDeathColor;
				this.feedBackNearDeathScreenColor = this.feedbackNearDeathColor;
			}
			
			this.isFeedbackActive = true;
		}
		else
		{
			this.feedbackNearDeathScreen.enabled = false;
			if(heroInfo.hpCurrent <= 0)
			{
				if(!this.feedbackDeath.enabled)
				{
					this.feedbackDeath.enabled = true;
					this.feedbackDeathColor.a = 0f;
				}
			}
			else
			{
				this.feedbackDeath.enabled = false;
			}
		}
		
		
		// The upper bound i is taken once. The check inside guards against myAllies shrinking
		// during the loop.
		for(int i = this.myAllies.Count, j = 0; j < i; j++)
		{
			if(j >= this.myAllies.Count)
				continue;
			
			if(this.myAllies[j].hpCurrent <= this.myAllies[j].hpMax * 0.3f && this.myAllies[j].hpCurrent > 0)
			{
				if(!this.feedbackNearDeath[j+1].enabled)
				{
					this.feedbackNearDeath[j+1].enabled = true;
					this.feedbackNearDeath[j+1].material.color = this.feedbackNearDeathColor;
					this.currentFeedbackColor[j+1] = this.feedbackNearDeathColor;
				}
				
				this.isFeedbackActive = true;
			}
			else
			{
				this.feedbackNearDeath[j+1].enabled = false;
			}
		}
	}
	
	public Color feedbackNearDeathColor;
	public Color feedbackLevelUpColor;
	public Color feedbackDeathColor;
	private bool isFeedbackActive;
	/// <summary>
	/// Index 0 is the local player's slot renderer, and indices 1 and 2 are the two ally slots.
	/// </summary>
	private Renderer[] feedbackNearDeath = new Renderer[3];
	private Color[] currentFeedbackColor = new Color[3];
	
	/// <summary>
	/// Near-death alpha is 0.3 + PingPong(time, 0.7), which swings between 0.3 and 1.0. At time 1.0
	/// that is 0.3 + 0.4 = 0.7. The death overlay eases its alpha toward 0.5 on each call.
	/// </summary>
	private void AnimateFeedbacks(){
		if(this.isFeedbackActive)
		{
			for(int i = 0; i < this.feedbackNearDeath.Length; i++)
			{
				if(this.feedbackNearDeath[i] != null && this.feedbackNearDeath[i].enabled)
				{
					this.currentFeedbackColor[i].a = 0.3f + Mathf.PingPong(Time.time, 0.7f);
					this.feedbackNearDeath[i].material.color = this.currentFeedbackColor[i];
				}
			}
			
			if(this.feedbackNearDeathScreen != null && this.feedbackNearDeathScreen.enabled)
			{
				this.feedBackNearDeathScreenColor.a = 0.3f + Mathf.PingPong(Time.time, 0.7f);
				this.feedbackNearDeathScreen.material.color = this.feedBackNearDeathScreenColor;
			}
		}
		
		if(this.feedbackDeath.enabled)
		{
			// Lerping by smoothDeltaTime moves alpha a small share of the remaining gap on each
			// step, so it nears 0.5 without overshooting.
			this.feedbackDeathColor.a = Mathf.Lerp(this.feedbackDeathColor.a, 0.5f, Time.smoothDeltaTime);
			this.feedbackDeath.material.color = this.feedbackDeathColor;
		}
	}
	
	int guiLayer;
	public static NetInputController GetInstance()
	{
		return instance;
	}
		
	public GameObject setas;
	Transform audioListener;	
	/// <summary>
	/// Set by other components. It makes Update return at once and FixedUpdate return after zoom
	/// and near-death checks.
	/// </summary>
	public bool inStun = false;
    private PingManager pingManager;
    
    /// <summary>
    /// Set by SelectPing and cleared by ShowPing. While set, a release places a ping instead of
    /// issuing a command.
    /// </summary>
    private bool pingSelected;
}
