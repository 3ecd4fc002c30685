/*
 * Runs one hero skill or item from activation to reset. UseSkill or UseItem starts anticipation,
 * records the slot index, marks the controller state for player heroes and shows feedback objects
 * chosen by positionType. SetSkillTargetByPosition or SetSkillPosType then hands the target and
 * hero to the child NetSkillPosition and NetSkillTargets and finishes anticipation. FailSKill and
 * ResetScriptz return everything to idle. Each frame Update resets stalled AI anticipation, pushes
 * the state machine out of "Skill" when asked, and on clients drags the area feedback to the
 * touched point. The effect calls are forwarded to every NetSkillEffect under the "Effects" child.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetSkill : MonoBehaviour {

	//type of skill position
	public enum typePosition { Rotation, Opponent, HeroLocal, HeroStay, Local, WaveOpponent, WaveRotation, WaveLocal };
	public enum typeSkill { Start, Stay };

	public GameObject target;
	public GameObject hero;
	public GameObject opponent;

	public  Rect picture;
	public  Rect grayPicture;

	public string sName;
	public string sDescription;

	/// <summary>
	/// Maximum length of the touch raycast used in Update to place the area feedback.
	/// </summary>
	private float rayDistance = 1000f;
	
	public float waveSpeed = 10f;
	public float waveMinDistance = 1f;

	public float waveDuration = 2f;

	public AudioClip[] sounds;

	/// <summary>
	/// didStartAnticipation is set by UseSkill or UseItem. didFinishAnticipation is set once a
	/// target or position is fixed. Both go back to false in ResetScriptz.
	/// </summary>
	private bool didStartAnticipation;
	private bool didFinishAnticipation;

	private NetSkillEffect[] effects;

	public NetAttributesController heroAttributes;

	/// <summary>
	/// Slot in the controller's skillState or itemState arrays. It stays -1 until UseSkill or
	/// UseItem runs, and FailSKill uses that value to return early.
	/// </summary>
	public int indexSkill = -1;

	private NetSkillTargets skillTargets;
	private NetSkillPosition skillPosition;

	public List<GameObject> redTeam;
	public List<GameObject> blueTeam;

	public ItemTemplateInGame_MP myInGameTemplate;

	public bool isFrequent;
	public bool isAssassinate;
	public bool isMovement;
	public bool isHealing;
	public bool isDefensive;
	public bool isItem;
	public bool isPassive;

	public int[] itemOrbs = new int[1];

	//Feedback effect Transforms
	public Transform feedbackArea;
	public Transform feedbackRange;
	public Transform feedbackLine;
	
	private Transform myTransform;
	
	private GameObject feedbackEffect;
	private GameObject feedbackEffectLine;
	private GameObject feedbackRangeEffect;
	/// <summary>
	/// Local offset of the area feedback, computed once in Awake. SetRotationFeedback and
	/// HideFeedback reapply it.
	/// </summary>
	private Vector3 effectPosition;
	//Controls if the complementar effects should be instantiated or not
	private bool showFeedback;

	public bool isPlayer;

	private Ray ray;
	private RaycastHit hit;

	private Camera mainCamera;

	public typePosition positionType;
	public typeSkill skillType;
	private typePosition tmpPosType;

	public bool limitedWaveRange;
	private float waveTimer;

	public float skillRange;
	public bool customRange;

	/// <summary>
	/// Names used for the state machine's events and variables, the "Effects" child lookup and
	/// SendMessage targets on the feedback objects.
	/// </summary>
	private const string INDEX_SKILL = "indexSkill";
	private const string TARGET = "target";
	private const string ON_TAP_SKILL = "OnTapSkill";
	private const string EFFECTS = "Effects";
	private const string ON_FAIL_SKILL = "OnFailSkill";
	private const string UPDATE_FEEDBACK = "UpdateFeedback";
	private const string START_FEEDBACK = "StartFeedback";

	public void SetDidFinishAnticipation( bool _didFinishAnticipation ) { didFinishAnticipation = _didFinishAnticipation; }
	public bool GetDidFinishAnticipation() { return didFinishAnticipation; }
	public bool GetDidStartAnticipation() { return didStartAnticipation; }

	/*
	 * Disable skill position
	 * Send message to StateController to flow the idle behavior
	 * Turn back the skill state to ready
	 * */
	public void FailSKill() {
		// With no slot recorded, the state arrays below would be indexed with -1, so the method
		// returns first.
		if( indexSkill < 0 ) return;

		if( isPlayer ) {

			Debug.Log("SKILL " + gameObject.name + "  FALHOU");

			// When the hero is chasing to cast, it gets OnSkillCancel. In any other state it gets
			// OnFailSkill.
			if( heroAttributes.behavior.ActiveStateName == "ChaseSkill" ) {
				heroAttributes.behavior.Fsm.Event("OnSkillCancel");
			}
			else {
				heroAttributes.behavior.Fsm.Event(ON_FAIL_SKILL);
			}

			if( !isItem ) {
				// Only a skill that isn't cooling down goes back to Ready. For items, Empty and
				// InCooldown are both kept as they are.
				if( heroAttributes.skillController.skillState[indexSkill] != NetSkillController.state.InCooldown ) 
					heroAttributes.skillController.skillState[indexSkill] = NetSkillController.state.Ready;
			}
			else {
				if( heroAttributes.skillController.itemState[indexSkill] != NetSkillController.state.Empty &&
				   heroAttributes.skillController.itemState[indexSkill] != NetSkillController.state.InCooldown )
				heroAttributes.skillController.itemState[indexSkill] = NetSkillController.state.Ready;
			}
			
			HideFeedback();
			ResetScriptz();
		}
	}

	private void StopSound() {
	}
	
	/// <summary>
	/// Clears both anticipation flags, resets the child position and target scripts, drops the
	/// target and empties the team lists. It needs Awake to have found both children.
	/// </summary>
	public void ResetScriptz() {

		didStartAnticipation = false;
		didFinishAnticipation = false;
		skillPosition.ResetScript();
		skillTargets.ResetScript();

		target = null;

		redTeam.Clear();
		blueTeam.Clear();

		HideFeedback();
	}

	// Use this for initialization
	void Awake () {
		// Both children must exist, because later calls use skillPosition and skillTargets without
		// a null check.
		skillTargets = GetComponentInChildren<NetSkillTargets>();
		skillPosition = GetComponentInChildren<NetSkillPosition>();

		effectPosition = skillPosition.transform.localPosition;

		if(positionType==typePosition.Rotation) {
			// A Rotation area is moved back by half its depth. For example, localPosition.z 5 with
			// localScale.z 6 gives an effect z of 2.
			effectPosition.z -= skillPosition.transform.localScale.z/2;
		}

		// Overwrites any inspector value with 1.1 times the distance a wave covers in one smoothed
		// frame. With waveSpeed 10 and smoothDeltaTime 0.02, that is 0.22.
		waveMinDistance = 1.1f*waveSpeed*Time.smoothDeltaTime;
	
		skillTargets.SetSkillType(skillType);
	
		Transform fx = transform.Find(EFFECTS);

		if(fx != null) {
			// effects stays null when there is no "Effects" child, and every Apply, Radius and
			// Buff loop below iterates it.
			effects = fx.GetComponentsInChildren<NetSkillEffect>();
		}

		//Calculate the skill range based on the position type
		if( !customRange ) {
			if( positionType != typePosition.Local && positionType != typePosition.Opponent &&
			   positionType != typePosition.WaveOpponent && positionType != typePosition.WaveLocal ) {
				// For area-shaped types, the range reaches the far edge of the area. For example,
				// scale z 6 at position z 2 gives 3 + 2 = 5. The point-targeted types use a fixed
				// range of 4.
				skillRange = skillPosition.transform.localScale.z/2 + skillPosition.transform.localPosition.z;
			}
			else
				skillRange = 4;
		}

		if( isItem ) {

			//Prepare the audioSource component
			audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.dopplerLevel = 1;
			audioSource.minDistance = 3;
			audioSource.maxDistance = 22;
			audioSource.playOnAwake = false;

			// Items need at least one entry in sounds. A null first entry leaves the clip unset.
			if( sounds[0] != null )
				audioSource.clip = sounds[0];
		}
	}

	public void SetHero( GameObject newHero ) {
		hero = newHero;
		// Caches the hero's attributes and player flag, then passes the hero's layer to the area
		// feedback through UpdateFeedback.
		heroAttributes = hero.GetComponent<NetAttributesController>();
		isPlayer = hero.GetComponent<NetAttributesController>().isPlayer;

		if( feedbackArea != null )
			feedbackArea.SendMessage(UPDATE_FEEDBACK, hero.layer, SendMessageOptions.DontRequireReceiver);
	}

	// Use this for initialization
	void Start () {
		// Forces the "not in use" value whatever the inspector holds, so the index-based checks in
		// FailSKill and Update skip until activation.
		indexSkill = -1;
	}

	/// <summary>
	/// On the first StartMe the feedback prefabs are instantiated. Later calls reuse those copies
	/// and only reconfigure them.
	/// </summary>
	private bool bStarted = false;

	void StartMe () {

		didStartAnticipation = false;
		didFinishAnticipation = false;

		//Get the attributesValues script inside the hero
		if( hero != null) {
			heroAttributes = hero.GetComponent<NetAttributesController>();
			isPlayer = hero.GetComponent<NetAttributesController>().isPlayer;
		}

		mainCamera = Camera.main;
		
		myTransform = transform;
		
		if( feedbackRange != null ) {

			if( !bStarted )
				feedbackRange = Instantiate(feedbackRange) as Transform;

			// The first child of the range object is the visual that SetRangeFeedback and
			// HideFeedback toggle.
			feedbackRangeEffect = feedbackRange.GetChild(0).gameObject;
			
			feedbackRangeEffect.SetActive(false);
			
			// The scale is the diameter. A range of 5 gives a uniform scale of 10.
			feedbackRange.localScale = new Vector3(skillRange*2, skillRange*2, skillRange*2);
		}
	
		if( feedbackArea != null ) {

			if( !bStarted )
				feedbackArea = Instantiate(feedbackArea) as Transform;

			feedbackArea.parent = myTransform;

			// Opponent areas keep their own scale. Every other type copies the child position's
			// scale.
			if( positionType != NetSkill.typePosition.Opponent )
				feedbackArea.localScale = skillPosition.transform.localScale;
			
			feedbackArea.localPosition = effectPosition;
		
			// HideFeedback and the Set*Feedback methods use these cached effect objects, so
			// StartMe must run before them whenever feedback transforms are assigned.
			feedbackEffect = feedbackArea.GetComponent<NetSkillFeedback>().GetEffect();

			feedbackEffect.SetActive(false);

			feedbackArea.SendMessage( START_FEEDBACK, this, SendMessageOptions.DontRequireReceiver);
		}
	
		if( feedbackLine != null ) {

			if( !bStarted )
				feedbackLine = Instantiate(feedbackLine) as Transform;

			feedbackLine.parent = myTransform;
			feedbackLine.localPosition = Vector3.zero;
			
			feedbackEffectLine = feedbackLine.GetComponent<NetSkillFeedback>().GetEffect();
			feedbackEffectLine.SetActive(false);

			feedbackLine.SendMessage(START_FEEDBACK, this, SendMessageOptions.DontRequireReceiver);
		}
	
		if( bStarted ) return;

		bStarted = true;

		if( didStartAnticipation || didFinishAnticipation ) {
			skillPosition.ResetScript();
			skillTargets.ResetScript();

			target = null;

			redTeam.Clear();
			blueTeam.Clear();

			didStartAnticipation = false;
			didFinishAnticipation = false;

			HideFeedback();
		}
	}

	public void SetFinishedSkill() {
		// Sends OnFinishedSkill to end the skill animation, then resets. Nothing happens without a
		// behavior.
		if( heroAttributes.behavior != null) {
			//Send the signal to stopped skill animation
			heroAttributes.behavior.Fsm.Event("OnFinishedSkill");

			//Reset the scripts
			ResetScriptz();
		}
	}

	/// <summary>
	/// Seconds an AI hero has spent in Anticipation on this skill without targeting. Used only in
	/// Update.
	/// </summary>
	private float timeToFail;

	// Update is called once per frame
	void Update () {

		//When the skill is armed and not a player controls the time and subsinds
		//until the skill isnt activate or to restart the skill count
		if( didStartAnticipation && !isItem && hero != null) {

			// Applies only to non-player heroes. Time accumulates while the controller reports
			// Anticipation. After more than one second the skill resets, unless the hero is in
			// "Dead" or "ZeroHP". Whenever the condition drops, the timer restarts at 0.
			if( hero.GetComponent<NetSkillController>() != null && 
			   hero.GetComponent<NetSkillController>().skillState[indexSkill] == NetSkillController.state.Anticipation &&
			   !hero.GetComponent<NetAttributesController>().isPlayer) {

				timeToFail += Time.deltaTime;

				if( timeToFail > 1 && hero.GetComponent<NetAttributesController>().behavior.ActiveStateName != "Dead" && hero.GetComponent<NetAttributesController>().behavior.ActiveStateName != "ZeroHP") {

					timeToFail = 0;
					ResetScriptz();
				}
			}
			else
				timeToFail = 0;

		}

		// While the flag is set, SetFinishedSkill fires every frame that the state machine is in
		// "Skill". The flag clears only once the hero has left that state.
		if( exitSkillState ) {
			if( heroAttributes.behavior != null && heroAttributes.behavior.ActiveStateName == "Skill") {
				SetFinishedSkill();
			}
			else {
				exitSkillState = false;
			}
		}

		if( bStarted ) {
			if( indexSkill > -1 && !isItem ) {
				if( hero.GetComponent<NetSkillController>() != null ) {
					// If the controller shows Anticipation for this slot but this skill never
					// started anticipation, the state is rolled back through FailSKill.
					if( !didStartAnticipation && hero.GetComponent<NetSkillController>().skillState[indexSkill] == NetSkillController.state.Anticipation ) {
						FailSKill();
					}
				}
			}
		}

		// Runs on clients only, while a Local, Opponent, line or wave feedback is shown.
		if(!uLink.Network.isServer && showFeedback) {

			if(NetInputController.instance.TouchStart()) {
				touchStart = true;
				
				// A new touch switches on the line visual. Its other placement happens in
				// SetLineFeedback.
				if(feedbackLine)
					feedbackEffectLine.SetActive(true);
				
			
			}
			if(touchStart) {
				
				if(feedbackArea != null) {
					ray = mainCamera.ScreenPointToRay(NetInputController.instance.TouchPosition());
					// While the touch lasts, the area moves to the point hit on skillMask and
					// takes the hero's facing. Misses leave it where it was.
					if( Physics.Raycast(ray, out hit, rayDistance, NetInputController.instance.skillMask) ) {
						feedbackArea.rotation = hero.transform.rotation;
						feedbackArea.position = hit.point;
					}
				}
				
				// Releasing the touch stops the area following. showFeedback stays on, so a new
				// touch picks it up again.
				if(NetInputController.instance.TouchEnd()) {
					touchStart = false;
					
				}
			}
		}
		
	}

	/// <summary>
	/// Parents every feedback object back under this skill, puts it back at its rest pose and hides
	/// it. It uses myTransform and the cached effects from StartMe.
	/// </summary>
	public void HideFeedback() {
		showFeedback = false;
		
		if(feedbackArea != null) {
			feedbackArea.parent = myTransform;
			feedbackArea.localPosition = effectPosition;
			feedbackArea.eulerAngles = Vector3.zero;
			feedbackEffect.SetActive(false);
			
			feedbackArea.SendMessage("DeactivateFeedback", SendMessageOptions.DontRequireReceiver);
		}
		if(feedbackRange != null) {
			feedbackRange.parent = myTransform;
			feedbackRange.localPosition = Vector3.zero;
			feedbackRange.localEulerAngles = Vector3.zero;
			feedbackRangeEffect.SetActive(false);
		}
		if(feedbackLine != null) {
			feedbackLine.parent = myTransform;
			feedbackLine.localPosition = Vector3.zero;
			feedbackLine.eulerAngles = Vector3.zero;
			feedbackEffectLine.SetActive(false);
			
			feedbackLine.SendMessage("DeactivateFeedback", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void SetRotationFeedback() {
		if(feedbackArea != null) {
			// Parenting to the hero makes the area turn with the hero's facing.
			feedbackArea.parent = hero.transform;
			feedbackArea.localPosition = effectPosition;
			feedbackArea.localEulerAngles = Vector3.zero;
			feedbackEffect.SetActive(true);
			feedbackArea.SendMessage("ActivateFeedback", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void SetLocalFeedback() {
		if(feedbackArea != null) {
			// The area stays unparented and Update places it by touch. touchStart is cleared, so
			// it waits for a fresh touch.
			showFeedback = true;
			touchStart = false;
			feedbackEffect.SetActive(true);
			feedbackArea.SendMessage("ActivateFeedback", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void SetLineFeedback() {
		
		if(feedbackLine != null) {
			// The line follows the hero from its origin. Its visual stays off until Update sees a
			// touch.
			feedbackLine.parent = hero.transform;
			feedbackLine.localPosition = Vector3.zero;
			
			showFeedback = true;

			feedbackLine.SendMessage("ActivateFeedback", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void SetRangeFeedback() {
		if(feedbackRange != null) {
			// The range ring is centred on the hero and moves with it.
			feedbackRange.parent = hero.transform;
			feedbackRange.localPosition = Vector3.zero;
			feedbackRange.localEulerAngles = Vector3.zero;
			feedbackRangeEffect.SetActive(true);
		}
	}

	//Start the usage of skill
	public void UseSkill( int skillIndex ) {
		// Repeated calls during anticipation are ignored, which keeps the first slot index.
		if( !didStartAnticipation ) {
			didStartAnticipation = true;
			indexSkill = skillIndex;

			if( hero.GetComponent<NetAttributesController>().isPlayer ) {

				//Only needs to be sent to server if its the players as him send the same
				//index for all mobile device or web player
				hero.GetComponent<NetSkillController>().skillState[skillIndex] = NetSkillController.state.Anticipation;
			}

			if( isPlayer ) {
				// Hero-centred types show nothing. Local, Opponent and the wave types show an
				// area, a range and a line. Rotation shows an area attached to the hero. A limited
				// WaveRotation shows the range ring instead of the rotating area.
				switch (positionType) {
				case NetSkill.typePosition.HeroLocal:
					break;
				case NetSkill.typePosition.HeroStay:
					break;
				case NetSkill.typePosition.Local:
					SetLocalFeedback();
					SetRangeFeedback();
					break;
				case NetSkill.typePosition.Opponent:
					SetLocalFeedback();
					SetRangeFeedback();
					break;
				case NetSkill.typePosition.Rotation:
					SetRotationFeedback();
					break;
				case NetSkill.typePosition.WaveRotation:
					if(!limitedWaveRange) {
						SetRotationFeedback();
					}
					else {
						SetRangeFeedback();
					}
					SetLineFeedback();
					break;
				case NetSkill.typePosition.WaveOpponent:
					SetLocalFeedback();
					SetRangeFeedback();
					SetLineFeedback();
					break;
				case NetSkill.typePosition.WaveLocal:
					SetLocalFeedback();
					SetRangeFeedback();
					SetLineFeedback();
					break;
				default:
					break;
				}
			}

			//If is not a player, hero local position is the only one that he will do in the proper time
			if( !hero.GetComponent<NetAttributesController>().isPlayer ) {
				// An AI hero using a hero-centred type needs no target, so anticipation ends
				// immediately.
				if( positionType == NetSkill.typePosition.HeroLocal || 
				   positionType == NetSkill.typePosition.HeroStay ) {
					didFinishAnticipation = true;
				}
			}
		}
	}

	/// <summary>
	/// The parameter shadows the tmpPosType field. The position type and targets are set before
	/// SetHeroPosition and SetCanUseSkill(true).
	/// </summary>
	public void SetSkillPosType( typePosition tmpPosType ) {
		
		skillPosition.SetPositionType(tmpPosType);
		skillPosition.SetTargets(target, hero);	
		skillTargets.SetTargets(target, hero);
		
		skillPosition.SetHeroPosition();
		
		skillPosition.isParent = false;

		// Player heroes finish anticipation elsewhere. AI heroes finish here.
		if( ! hero.GetComponent<NetAttributesController>().isPlayer) {
			didFinishAnticipation = true;
		}

		skillPosition.SetCanUseSkill(true);
	}

	public void SetSkillTarget(int id) {
	}

	//Set skill target to attack a different position than monster
	public void SetSkillTargetByPosition( Vector3 pos ) {

		//Get a new GameObject to respect the overall NetSkill structure
		GameObject posTarget = new GameObject();
		// Wraps a world point in a new GameObject, because the child scripts take GameObject
		// targets.
		posTarget.transform.position = pos;

		SetSkillTargetHelper(posTarget);
	}

	private void SetSkillTargetHelper( GameObject go ) {
		target = go;
		tmpPosType = positionType;

		//Change to tapNHold state
		if( hero.GetComponent<NetAttributesController>().behavior != null) {
			
			// Moves the state machine to the tap state, then writes this skill's slot into its
			// "indexSkill" variable.
			hero.GetComponent<NetAttributesController>().behavior.Fsm.Event(ON_TAP_SKILL);
			hero.GetComponent<NetAttributesController>().behavior.Fsm.GetFsmInt(INDEX_SKILL).Value = indexSkill;
		}

		skillPosition.SetPositionType(tmpPosType);
		skillPosition.SetTargets(target, hero);	
		skillTargets.SetTargets(target, hero);
		skillPosition.SetHeroPosition(); //Get the current hero position
		
		skillPosition.isParent = false;
		
		// Targeting by position ends anticipation for player and AI heroes alike.
		didFinishAnticipation = true;
		
		skillPosition.SetCanUseSkill(true);
	}
	
	public void UseItem( int itemIndex ) {
		print("Use Item "+sName+" 0");
		if( !didStartAnticipation ) {

			didStartAnticipation = true;
			indexSkill = itemIndex;

			print("Use Item "+sName+" 1");

			// Relies on heroAttributes set earlier by SetHero or StartMe, unlike UseSkill, which
			// looks the component up on the hero.
			if( heroAttributes.isPlayer ) {
				
				//Only needs to be sent to server if its the players as him send the same
				//index for all mobile device or web player
				heroAttributes.skillController.itemState[itemIndex] = NetSkillController.state.Anticipation;
			}
			
			if( isPlayer ) {
				switch (positionType) {
				case NetSkill.typePosition.HeroLocal:
					break;
				case NetSkill.typePosition.HeroStay:
					break;
				case NetSkill.typePosition.Local:
					SetLocalFeedback();
					SetRangeFeedback();
					break;
				case NetSkill.typePosition.Opponent:
					SetLocalFeedback();
					SetRangeFeedback();
					break;
				case NetSkill.typePosition.Rotation:
					SetRotationFeedback();
					break;
				case NetSkill.typePosition.WaveRotation:
					if(!limitedWaveRange) {
						SetRotationFeedback();
					}
					else {
						SetRangeFeedback();
					}
					SetLineFeedback();
					break;
				case NetSkill.typePosition.WaveOpponent:
					SetLocalFeedback();
					SetRangeFeedback();
					SetLineFeedback();
					break;
				case NetSkill.typePosition.WaveLocal:
					SetLocalFeedback();
					SetRangeFeedback();
					SetLineFeedback();
					break;
				default:
					break;
				}
			}
			
			//If is not a player, hero local position is the only one that he will do in the proper time
			print("Use Item "+sName+" 2");
			if( !heroAttributes.isPlayer ) {
				if( positionType == NetSkill.typePosition.HeroLocal || 
				   positionType == NetSkill.typePosition.HeroStay ) {
					didFinishAnticipation = true;
				}
			}
		}
	}

	public void ApplyEffectCurrent() {
		// The first four effect calls run only on the server. The health-over-time, radius and
		// buff-removal calls run on any peer.
		if( !uLink.Network.isServer ) return;

		foreach(NetSkillEffect item in effects) {
			item.ApplyEffectCurrent();
		}
	}
	
	public void ApplyEffectBuff() {
		if( !uLink.Network.isServer ) return;

		foreach(NetSkillEffect item in effects) {
			item.ApplyEffectBuff();
		}
	}

	public void ApplyEffectBuffAgent(GameObject go) {
		if( !uLink.Network.isServer ) return;

		foreach(NetSkillEffect item in effects) {
			item.ApplyEffectBuffAgent(go);
		}
	}

	public void ApplyEffectCurrentAgent(GameObject go) {
		if( !uLink.Network.isServer ) return;

		foreach(NetSkillEffect item in effects) {
			item.ApplyEffectCurrentAgent(go);
		}
	}

	public void ApplyHealthOverTime() {
		foreach(NetSkillEffect item in effects) {
			item.ApplyHealthOverTime();
		}
	}

	public void ApplyHealthOverTimeAgent(GameObject go) {
		foreach(NetSkillEffect item in effects) {
			item.ApplyHealthOverTimeAgent(go);
		}
	}

	//Remove the skill effect
	public void OutOfRadius(GameObject go) {
		foreach(NetSkillEffect item in effects) {
			item.OutOfEffectRange(go);
		}
	}

	//Send the skill effect
	public void InsideRadius(GameObject go) {
		foreach(NetSkillEffect item in effects) {
			item.InEffectRange(go);
		}
	}

	public void RemoveBuff(GameObject go) {
		foreach(NetSkillEffect item in effects) {
			item.RemoveBuff(go);
		}
	}

	public void SetSkillTargetOpponent(int id) {
	}

	public void ActivateSkill(int index) {
		Debug.LogError("NetSkill: ActivateSkill;");
	}

	public void DisablePassive() {
		if( isPassive ) {
			// Buffs are removed from the hero before DeactivatePassive is sent. Both SendMessage
			// calls use Unity's default options, which require a receiver.
			RemoveBuff(hero);
			//Do a generic message to each skill unsuported by this function
			gameObject.SendMessage("DeactivatePassive");
		}
	}

	public void EnablePassive() {
		if( isPassive ) {
			//Do a generic message to each skill unsuported by this function
			gameObject.SendMessage("ActivatePassive");
		}
	}

	//Update the indexLevel
	public void UpgradeItem() {
		if( uLink.Network.isServer ) {
			// indexLevel is zero-based and capped at itemMaxLevel - 1. With itemMaxLevel 3, levels
			// 0, 1 and 2 are reachable.
			if(indexLevel < itemMaxLevel-1) {

				//Upgrade the item level
				if(isPassive) {
					indexLevel++;
				}
				else {
					indexLevel++;
				}

				//Syncronize over the network
				heroAttributes.skillController.itemLevels[System.Array.IndexOf(heroAttributes.skillController.items, gameObject)] = indexLevel+1;
			}
		}
	}

	//Update the skill/item range if its a custom range
	public void ChangeRange() {
		if( feedbackRange != null ) {
			// Uses the same diameter formula as StartMe. Call it after changing skillRange.
			feedbackRange.localScale = new Vector3(skillRange*2, skillRange*2, skillRange*2);
		}
	}

	/*
	 * Update the skill/item area of effect if its a custom one
	 * */
	public void ChangeArea() {
		if(feedbackArea != null) {
			// Copies the child position's scale. Call it after that scale changes.
			feedbackArea.localScale = skillPosition.transform.localScale;
		}
	}


	/*
	 * ITEM
	 * */
	
	public Rect itemCardImage;

	/// <summary>
	/// Purchase costs and stack count for the item version of this component.
	/// </summary>
	public int itemGold;
	public int itemPremiumGold;
	public int itemCrystal;
	public int itemQuantity;
	
	public ItemTemplate itemCard;
	
	public int ItemAutoID;
	
	public int itemMaxLevel;

	//Item description based on its level
	public string itemHint;
	
	/// <summary>
	/// Set from outside to make Update end the skill once the state machine reaches "Skill".
	/// </summary>
	public bool exitSkillState = false;

	/// <summary>
	/// Zero-based item level, raised only by UpgradeItem on the server.
	/// </summary>
	public int indexLevel = 0;

	//To be used with item
	private AudioSource audioSource;

	/// <summary>
	/// True between TouchStart and TouchEnd while feedback is shown. It controls whether Update
	/// moves the area.
	/// </summary>
	private bool touchStart;
}
