/*
 * Runs one hero skill or item from first tap to reset. Awake finds the SkillTargets and
 * SkillPosition children and the SkillEffect components under the "Effects" child, and works out
 * the range. StartMe clones the area, range and line feedback prefabs once and hides them.
 * UseSkill or UseItem then starts anticipation: it marks the slot, shows feedback by positionType
 * for the player, hands target and hero to SkillPosition and SkillTargets, and fires "OnTapSkill"
 * on the hero's FSM. Update ends stuck anticipation, and FailSKill, SetFinishedSkill and
 * ResetScriptz clear state and hide feedback. The Apply and buff methods pass straight through to
 * every SkillEffect.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill : MonoBehaviour {
	public GameObject target;
	public GameObject hero;
	public GameObject opponent;
	
	public Rect picture;
	public Rect grayPicture;
	public Vector2 ezPictureVector;
	public Vector2 ezgrayPictureVector;
	/// <summary>
	/// Both icon rects take their position from the vector fields and their size from picture, so
	/// the gray icon always matches the normal icon's size.
	/// </summary>
	public Rect ezPicture{ get{ return new Rect( ezPictureVector, picture.size );} }
	public Rect ezGrayPicture{ get{ return new Rect( ezgrayPictureVector, picture.size );} }
	
	public string sName;
	public string sDescription; 
	
	public AudioClip[] sounds;
	
	/// <summary>
	/// While this flag is set, UseSkill and UseItem do nothing. Only ResetScriptz clears it for the
	/// next use, and StartMe does too.
	/// </summary>
	private bool didStartAnticipation = false;
	private bool didFinishAnticipation = false;
	private SkillEffect[] effects;
	
	public AttributesController heroAttributes;
	private SkillTargets skillTargets;
	private SkillPosition skillPosition; 
 	
	public List<GameObject> redTeam;
	public List<GameObject> blueTeam;
	
	public bool isActive = true;
	public bool isFrequent;
	public bool isAssassinate;
	public bool isMovement; 
	public bool isHealing;
	public bool isDefensive;
	
	public bool isItem;
	public bool isPassive;
	
	public bool isQuickCastable;
	
	public Transform feedbackArea;
	public Transform feedbackRange;
	public Transform feedbackLine;
	
	private float rayDistance = 1000;
	private Transform myTransform;
	private GameObject feedbackEffect;
	private GameObject feedbackEffectLine; 
	private GameObject feedbackRangeEffect;
	
	private Vector3 effectPosition;
	/// <summary>
	/// Set by SetLocalFeedback and SetLineFeedback and cleared by HideFeedback. Update reads
	/// joystick or touch input only while it is true.
	/// </summary>
	private bool showFeedback;
	
	public bool isPlayer;
	
	private Ray ray;
	private RaycastHit hit;
	private Camera mainCamera;
	
	public typePosition positionType;
	public typeSkill skillType = typeSkill.Start;

	public float waveSpeed = 10;
	public float waveMinDistance = 1;
	public bool limitedWaveRange;
	public float waveDuration = 2;
	private float waveTimer;
	
	/// <summary>
	/// Unless customRange is set, Awake overwrites this field. It is a radius, and the range
	/// feedback is scaled to twice its value.
	/// </summary>
	public float skillRange;
	public bool customRange;

	public enum typePosition{
		Rotation,
		Opponent,
		HeroLocal,
		HeroStay,
		Local,
		WaveOpponent,
		WaveRotation,
		WaveLocal
	}

	public enum typeSkill{
		Start,
		Stay
	}
	
	/// <summary>
	/// Names of FSM events and variables, a child object, and SendMessage methods, in that order of
	/// use.
	/// </summary>
	private const string INDEX_SKILL = "indexSkill"; 
	private const string TARGET = "target";
	private const string ON_TAP_SKILL = "OnTapSkill"; 
	private const string EFFECTS = "Effects"; 
	private const string ON_FAIL_SKILL = "OnFailSkill"; 
	private const string UPDATE_FEEDBACK = "UpdateFeedback"; 
	private const string START_FEEDBACK = "StartFeedback";
	
	public bool itemDisable = false;
	public Rect itemCardImage;
	public int itemCardMaterial;
	
	public int[] itemGold = {10};
	public int[] itemCrystal = {10};
	public int[] itemPremiumGold = {10};
	
	public int itemQuantity;
	
	/// <summary>
	/// -1 means no slot is bound. FailSKill returns at once and the stuck-slot check in Update is
	/// skipped.
	/// </summary>
	public int indexSkill = -1;
	public ItemTemplate itemCard;
	public NGItemSelectionIcon itemIcon; 
	public byte ItemAutoID;
	
	public int activationLevel = 1;
	
	public string itemHint;
	
	public bool inGameStore;
	
	public int itemMaxLevel;
	
	public bool itemDepreciated = false;
	
	public bool exitSkillState = false;
	
	public bool dontResetOnNextExit;
	
	/// <summary>
	/// Zero-based level. UseItem compares indexLevel + 1 with activationLevel, and UpgradeItem caps
	/// it at itemMaxLevel - 1.
	/// </summary>
	public int indexLevel = 0;

	private bool touchStart;
	
	void Awake () {
		// GetComponentInChildren returns null when no such child exists, and the next line then
		// throws, so a SkillTargets child is required. The same holds for SkillPosition.
		skillTargets = GetComponentInChildren<SkillTargets>();
		if( skillTargets.GetComponent<AudioSource>() != null ) skillTargets.GetComponent<AudioSource>().maxDistance = 15;
		skillPosition = GetComponentInChildren<SkillPosition>();
		skillPosition.SetPositionType(positionType);
		effectPosition = skillPosition.transform.localPosition;
		if (positionType == typePosition.Rotation) {	//shoot from beh, not center of target
			// Pulls the origin back by half the area's length. For example, a local z of 3 and a
			// scale z of 4 give an origin z of 1.
			effectPosition.z -= skillPosition.transform.localScale.z / 2;
		}
		
		// Replaces the inspector value with a bit more than one frame's travel. For example, a
		// speed of 10 at 0.02 s gives 1.1 × 10 × 0.02 = 0.22.
		waveMinDistance = 1.1f * waveSpeed * Time.smoothDeltaTime;

		skillTargets.SetSkillType(skillType);
		
		// Find returns null if there is no "Effects" child, so that child is required.
		effects = transform.Find(EFFECTS).GetComponentsInChildren<SkillEffect>();
		
		if (this.customRange == false) {
			if (positionType != typePosition.Local && positionType != typePosition.Opponent && positionType != typePosition.WaveOpponent && positionType != typePosition.WaveLocal) {
				// The far edge of the area box. For example, a scale z of 6 at local z 2 gives 6/2
				// + 2 = 5. The four point-targeted types use a fixed 4 instead.
				skillRange = skillPosition.transform.localScale.z / 2 + skillPosition.transform.localPosition.z;
			} else {
				skillRange = 4;
			}
		}
		
		// Only items get their own AudioSource. sounds must hold at least one element, or indexing
		// sounds[0] throws.
		if (isItem) {
			audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.dopplerLevel = 1;
			audioSource.minDistance = 3;
			audioSource.maxDistance = 22;
			if (sounds[0] != null) {
				audioSource.clip = sounds[0];
			}
		}
	}
	
	void Start(){
		// Start always clears indexSkill, so an inspector value does not survive.
		indexSkill = -1;
	}
	
	/// <summary>
	/// Makes StartMe clone each feedback prefab only on its first call. Later calls reuse the
	/// clones but still hide them and reset their placement.
	/// </summary>
	private bool bStarted = false;
	void StartMe () {
		didStartAnticipation = false;
		didFinishAnticipation = false;
		
		if (hero != null) {
			heroAttributes = hero.GetComponent<AttributesController>();
			isPlayer = heroAttributes.isPlayer;
		}
		
		mainCamera = Camera.main;
		
		myTransform = transform;
		
		if (feedbackRange != null) {
			if (!bStarted) {
				// The field now points at the scene clone instead of the prefab. That is why later
				// calls must not instantiate again.
				feedbackRange = (Transform)Instantiate(feedbackRange);
			}
			
			feedbackRangeEffect = feedbackRange.GetChild(0).gameObject;
			feedbackRangeEffect.SetActive(false);
			// Diameter equals twice the radius. For example, skillRange 4 gives a scale of 8 on
			// all axes.
			feedbackRange.localScale = new Vector3(skillRange*2, skillRange*2, skillRange*2);
		}
		
		if (feedbackArea != null) {
			if (!bStarted) {
				feedbackArea = (Transform)Instantiate(feedbackArea);
			}
			
			feedbackArea.parent = myTransform;
			if (positionType != typePosition.Opponent) {
				//not custom scale in the feedback to Teleportation
				feedbackArea.localScale = skillPosition.transform.localScale;
			}
			feedbackArea.localPosition = effectPosition;
			
			feedbackEffect = feedbackArea.GetComponent<SkillFeedback>().GetEffect();
			feedbackEffect.SetActive(false);
			
			feedbackArea.SendMessage(START_FEEDBACK, SendMessageOptions.DontRequireReceiver);
		}
		
		if (feedbackLine != null) {
			if (!bStarted) {
				feedbackLine = (Transform)Instantiate(feedbackLine);
			}
			
			feedbackLine.parent = myTransform;
			feedbackLine.localPosition = Vector3.zero;
			
			feedbackEffectLine = feedbackLine.GetComponent<SkillFeedback>().GetEffect();
			feedbackEffectLine.SetActive(false);
			
			feedbackLine.SendMessage(START_FEEDBACK, SendMessageOptions.DontRequireReceiver);
		}

		// Calls after the first one stop here, once the three feedbacks have been placed and
		// hidden.
		if (bStarted) {
			return;
		}

		bStarted = true;
		
		if (didStartAnticipation || didFinishAnticipation) {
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

	private float timeToFail = 0;
	
	/// <summary>
	/// Update makes three checks each frame: anticipation by an AI hero that hangs too long, a
	/// pending exit from the "Skill" state, and a slot stuck in Anticipation. After that it enables
	/// the line feedback from input.
	/// </summary>
	void Update(){
		if(didStartAnticipation && !isItem && hero!=null)
		{
			// Only non-player heroes time out. After more than 1 s in Anticipation the skill is
			// reset, unless the hero's FSM is in "Dead" or "ZeroHP". ResetScriptz does not change
			// skillState.
			if(heroAttributes.skillController.skillState[indexSkill] == SkillController.state.Anticipation && !heroAttributes.isPlayer)
			{
				timeToFail += Time.deltaTime;
				if(timeToFail > 1 && heroAttributes.behavior.ActiveStateName != "Dead" && heroAttributes.behavior.ActiveStateName != "ZeroHP")
				{
					timeToFail = 0;
					ResetScriptz();
				}
			}
			else timeToFail = 0;
		}
		// SetFinishedSkill does not clear exitSkillState, so it runs every frame while the FSM
		// stays in "Skill". The flag drops once the FSM has left that state.
		if(exitSkillState)
		{
			if(heroAttributes.behavior.ActiveStateName == "Skill")
				SetFinishedSkill();
			else 
				exitSkillState = false;
		}			

		// The slot is in Anticipation, but this skill has not started it, for example after
		// ResetScriptz cleared the flag. FailSKill then puts the slot back. This needs
		// heroAttributes, which StartMe or SetHero sets.
		if(bStarted && indexSkill > -1 && !isItem && !didStartAnticipation && heroAttributes.skillController.skillState[indexSkill] == SkillController.state.Anticipation)
		{
			FailSKill();
		}

		if (showFeedback) {
				if (InputController.instance.joystickInput) {
					// With a joystick, the line appears once the stick moves beyond 0.01. With
					// touch, it appears on touch start, and touchStart is held until the touch
					// ends.
					if (InputController.instance.SkillJoystickPosition().magnitude > 0.01f && feedbackLine && !feedbackEffectLine.activeSelf) {
						feedbackEffectLine.SetActive(true);
					}
				} else {
					if (InputController.instance.TouchStart()) {
						touchStart = true;

						if (feedbackLine && !feedbackEffectLine.activeSelf) {
							feedbackEffectLine.SetActive(true);
						}
					}

					if (touchStart && InputController.instance.TouchEnd()) {
						touchStart = false;
					}
				}
		}
	}
	
	public void SetDidFinishAnticipation(bool _didFinishAnticipation)
	{
		didFinishAnticipation = _didFinishAnticipation;
	}

	/// <summary>
	/// Player path: fires "OnFailSkill" and sets the slot back to Ready. An item or a slot in
	/// cooldown goes to ItemManager.FailedItem instead. AI path: fires "InvalidOpponent" and
	/// restores Ready unless the slot is in cooldown. Both paths end in ResetScriptz.
	/// </summary>
	public void FailSKill(){
		if(indexSkill < 0) return;
		if(isPlayer)
		{
			heroAttributes.behavior.Fsm.Event(ON_FAIL_SKILL);
			if(!isItem && hero.GetComponent<SkillController>().skillState[indexSkill] != SkillController.state.InCooldown)
				hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Ready;
			else ItemManager.instance.FailedItem(indexSkill);
			HideFeedback();
			ResetScriptz();
		}
		else
		{
			heroAttributes.behavior.Fsm.Event("InvalidOpponent");
			if(hero.GetComponent<SkillController>().skillState[indexSkill] != SkillController.state.InCooldown)
				hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Ready;
			ResetScriptz();
		}
	}

	private void StopSound(){
	}
	
	/// <summary>
	/// Clears the anticipation flags, the child scripts, the target and team lists, and the
	/// feedback. The slot state in SkillController is left to the caller.
	/// </summary>
	public void ResetScriptz(){
		didStartAnticipation = false;
		didFinishAnticipation = false;
		
		skillPosition.ResetScript();
		skillTargets.ResetScript();
		
		target = null;
		redTeam.Clear();
		blueTeam.Clear();
		
		HideFeedback();
	}
	
	/// <summary>
	/// Caches the hero's attributes and player flag, and passes the hero's layer to the area
	/// feedback.
	/// </summary>
	public void SetHero(GameObject newHero) {
		hero = newHero;
		heroAttributes = hero.GetComponent<AttributesController>();
		isPlayer = heroAttributes.isPlayer;
		
		if (feedbackArea != null) {
			feedbackArea.SendMessage(UPDATE_FEEDBACK, hero.layer, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Call after changing skillRange. It uses the same twice-the-radius scale as StartMe.
	/// </summary>
	public void ChangeRange() {
		if (feedbackRange != null) {
			feedbackRange.localScale = new Vector3(skillRange*2, skillRange*2, skillRange*2);
		}
	}
	
	public void ChangeArea() {
		if (feedbackArea != null) {
			feedbackArea.localScale = skillPosition.transform.localScale;
		}
	}
	
	/// <summary>
	/// With joystick input and a valid opponent, the hero's target object moves to that opponent
	/// and the FSM jumps straight to "Attack". Otherwise it fires "OnFinishedSkill".
	/// dontResetOnNextExit skips exactly one reset and then clears itself.
	/// </summary>
	public void SetFinishedSkill(){
		if(heroAttributes.behavior!=null)
		{
			GameObject opponentGO = InputController.instance.myOpponent;
			if (InputController.instance.joystickInput && opponentGO!=null && opponentGO.GetComponent<AttributesController>().behavior.FsmVariables.GetFsmBool("isValid").Value) {
				heroAttributes.target.transform.position = opponentGO.transform.position;
				heroAttributes.behavior.Fsm.SetState("Attack");
				heroAttributes.SetOpponentFeedback(opponentGO.transform);
			} else {
				heroAttributes.behavior.Fsm.Event("OnFinishedSkill");
			}
		
			if(!dontResetOnNextExit)
				ResetScriptz();
			else dontResetOnNextExit = false;
		}
	}
	
	/// <summary>
	/// Moves each feedback back under this skill's transform in a fixed pose, so the next
	/// Set...Feedback call starts from a known place. It needs StartMe to have cached the effect
	/// objects.
	/// </summary>
	public void HideFeedback(){
		showFeedback = false;
		
		if (feedbackArea != null) {
			feedbackArea.parent = myTransform;
			feedbackArea.localPosition = effectPosition;
			feedbackArea.eulerAngles = Vector3.zero;
			
			feedbackEffect.SetActive(false);

			feedbackArea.SendMessage("DeactivateFeedback", SendMessageOptions.DontRequireReceiver);
		}
		
		if (feedbackRange != null) {
			feedbackRange.parent = myTransform;
			feedbackRange.localPosition = Vector3.zero;
			feedbackRange.localEulerAngles = Vector3.zero;
			
			feedbackRangeEffect.SetActive(false);
		}

		if (feedbackLine != null) {
			feedbackLine.parent = myTransform;
			feedbackLine.localPosition = Vector3.zero;
			feedbackLine.eulerAngles = Vector3.zero;
			
			feedbackEffectLine.SetActive(false);
			feedbackLine.SendMessage("DeactivateFeedback", SendMessageOptions.DontRequireReceiver);
		}
	}
	 
	/// <summary>
	/// Parenting to the hero keeps the area turning with him, with effectPosition now measured in
	/// the hero's space.
	/// </summary>
	public void SetRotationFeedback() {
		if (feedbackArea != null) {
			//attach to hero, rotate with him
			feedbackArea.parent = hero.transform;
			feedbackArea.localPosition = effectPosition;
			feedbackArea.localEulerAngles = Vector3.zero;
			
			feedbackEffect.SetActive(true);
			feedbackArea.SendMessage("ActivateFeedback", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// The area keeps its current parent. Clearing touchStart makes Update wait for a new touch.
	/// </summary>
	public void SetLocalFeedback() {
		if (feedbackArea != null) {
			showFeedback = true;
			touchStart = false;

			feedbackEffect.SetActive(true);	 
			feedbackArea.SendMessage("ActivateFeedback", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// The line effect itself is not enabled here; Update turns it on at the first stick movement
	/// or touch.
	/// </summary>
	public void SetLineFeedback() {
		if (feedbackLine != null) {
			//attach to hero, rotate with him 
			feedbackLine.parent = hero.transform;
			feedbackLine.localPosition = Vector3.zero; 
			
			showFeedback = true;
			feedbackLine.SendMessage("ActivateFeedback", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void SetRangeFeedback() {
		if (feedbackRange != null) {
			//attach to hero, rotate with him 
			feedbackRange.parent = hero.transform;
			feedbackRange.localPosition = Vector3.zero;
			feedbackRange.localEulerAngles = Vector3.zero;
			
			feedbackRangeEffect.SetActive(true);
		}
	}
	
	/// <summary>
	/// isAimable and isInstantCast are exact opposites. Only HeroLocal and HeroStay count as
	/// instant.
	/// </summary>
	public bool isAimable{ get{ return positionType != typePosition.HeroLocal && positionType != typePosition.HeroStay;}}
	
	public bool isInstantCast { get { return positionType == typePosition.HeroLocal || positionType == typePosition.HeroStay;}}
	
	/// <summary>
	/// args.Value is the slot index, stored in indexSkill and passed to the FSM's "indexSkill"
	/// variable after "OnTapSkill" fires.
	/// </summary>
	public void UseSkill(KeyValuePair<GameObject, int> args){
		if (!didStartAnticipation) {
			didStartAnticipation = true;
			indexSkill = args.Value;
			// Only player heroes mark their slot as Anticipation here.
			if(heroAttributes.isPlayer)
				heroAttributes.skillController.skillState[args.Value] = SkillController.state.Anticipation;

			if (isPlayer) {
				switch (positionType) {
				case typePosition.HeroLocal:
					break;
				case typePosition.HeroStay:
					break;
				case typePosition.Local:
					SetLocalFeedback();
					SetRangeFeedback();
					break;
				case typePosition.Opponent:
					SetLocalFeedback();
					SetRangeFeedback();
					break;
				case typePosition.Rotation:
					SetRotationFeedback();
					break;
				case typePosition.WaveRotation:
					if (!limitedWaveRange) {
						SetRotationFeedback();
					} else {
						SetRangeFeedback();
					}

					SetLineFeedback();
					break;
				case typePosition.WaveOpponent:
					SetLocalFeedback();
					SetRangeFeedback();
					SetLineFeedback();
					break;
				case typePosition.WaveLocal:
					SetLocalFeedback();
					SetRangeFeedback();
					SetLineFeedback();
					break;
				default:
					break;
				}
			}

			if (!heroAttributes.isPlayer) {
				if (positionType == typePosition.HeroLocal || positionType == typePosition.HeroStay) {
					didFinishAnticipation = true;
				}
			}
			
			target = InputController.instance.myOpponent;
			if(!heroAttributes.isPlayer)
			{
				// An AI hero aims at its Brain target flattened to y = 0, and the FSM's "target"
				// object is moved to the same point.
				skillPosition.tmpLocation = new Vector3(hero.GetComponent<Brain>().targetPos.x, 0, hero.GetComponent<Brain>().targetPos.z);
				heroAttributes.behavior.Fsm.GetFsmGameObject(TARGET).Value.transform.position = skillPosition.tmpLocation;			
			}
			heroAttributes.behavior.Fsm.Event(ON_TAP_SKILL);
			heroAttributes.behavior.Fsm.GetFsmInt(INDEX_SKILL).Value = args.Value;
			
			skillPosition.SetTargets(target, hero);
			skillTargets.SetTargets(target, hero);
			skillPosition.SetHeroPosition();
			
			skillPosition.isParent = false;
			if (!heroAttributes.isPlayer) {
				didFinishAnticipation = true;
			}
			skillPosition.SetCanUseSkill(true);
		}
	}

	private AudioSource audioSource;
	
	/// <summary>
	/// Returns when the item's level is too low. For example, activationLevel 2 with indexLevel 0
	/// gives 1 &lt; 2. heroAttributes and isPlayer are not refreshed from userHero; they come from
	/// StartMe or SetHero.
	/// </summary>
	public void UseItem(int team, int itemIndex, GameObject userHero){
		if (indexLevel + 1 < activationLevel) {
			return;
		}
		
		if (!didStartAnticipation) {
			indexSkill = itemIndex;
			didStartAnticipation = true;
			
			hero = userHero;
			skillTargets.SetTargets(target, hero);

			if (feedbackArea != null) {
				feedbackArea.SendMessage(START_FEEDBACK, SendMessageOptions.DontRequireReceiver);
			}

			// Unlike UseSkill, the wave types show no feedback here.
			if (isPlayer) {				
				switch (positionType) {
				case typePosition.HeroLocal:
					break;
				case typePosition.HeroStay:
					break;
				case typePosition.Local:
					SetLocalFeedback();
					SetRangeFeedback();
					break;
				case typePosition.Opponent:
					SetLocalFeedback();
					SetRangeFeedback();
					break;
				case typePosition.Rotation:
					SetRotationFeedback();
					break;
				default:
					break;
				}
			}
			
			if (positionType == typePosition.HeroLocal || positionType == typePosition.HeroStay) {
				didFinishAnticipation = true;
			}
			
			target = InputController.instance.myOpponent;
			if(!heroAttributes.isPlayer)
			{
				skillPosition.tmpLocation = new Vector3(hero.GetComponent<Brain>().targetPos.x, 0, hero.GetComponent<Brain>().targetPos.z);
				heroAttributes.behavior.Fsm.GetFsmGameObject(TARGET).Value.transform.position = skillPosition.tmpLocation;
			}

			// Hands hero and team to any component on this GameObject that has these methods.
			SendMessage("SetUserHero", hero, SendMessageOptions.DontRequireReceiver);
			SendMessage("SetUserTeam", team, SendMessageOptions.DontRequireReceiver);
			heroAttributes.behavior.Fsm.Event(ON_TAP_SKILL);

			skillPosition.SetTargets(target, hero);
			skillTargets.SetTargets(target, hero);
			
			skillPosition.isParent = false;
			
			// Items always finish anticipation at once, then enable the skill before placing it at
			// the hero.
			didFinishAnticipation = true;
			skillPosition.SetCanUseSkill(true);
			skillPosition.SetHeroPosition();
		}
	}
	
	/// <summary>
	/// Forwards to each SkillEffect in the order Awake found them. The methods below follow the
	/// same pattern.
	/// </summary>
	public void ApplyEffectCurrent(){
		for (int i = 0, f = effects.Length; i < f; i += 1) {
			effects[i].ApplyEffectCurrent();
		}
	}
	
	public void ApplyHealthOverTime(){
		for (int i = 0, f = effects.Length; i < f; i += 1) {
			effects[i].ApplyHealthOverTime();
		}
	}

	public void ApplyHealthOverTimeAgent(GameObject go){
		for (int i = 0, f = effects.Length; i < f; i += 1) {
			effects[i].ApplyHealthOverTimeAgent(go);
		}
	}
	
	public void ApplyEffectBuff(){
		for (int i = 0, f = effects.Length; i < f; i += 1) {
			effects[i].ApplyEffectBuff();
		}
	}
	
	public void ApplyEffectBuffAgent(GameObject go){
		for (int i = 0, f = effects.Length; i < f; i += 1) {
			// A second argument of -1 is always passed for the buff.
			effects[i].ApplyEffectBuffAgent(go, -1);
		}
	}
	
	public void OutOfRadius(GameObject go){
		for (int i = 0, f = effects.Length; i < f; i += 1) {
			effects[i].OutOfEffectRange(go);
		}
	}

	public void InsideRadius(GameObject go){
		for (int i = 0, f = effects.Length; i < f; i += 1) {
			effects[i].InEffectRange(go);
		}
	}
	
	public void ApplyEffectCurrentAgent(GameObject go){
		for (int i = 0, f = effects.Length; i < f; i += 1) {
			effects[i].ApplyEffectCurrentAgent(go);
		}
	}
	
	public void RemoveBuff(GameObject go){ 
		for (int i = 0, f = effects.Length; i < f; i += 1) {
			effects[i].RemoveBuff(go);
		}
	}
	
	/// <summary>
	/// Sends DeactivatePassive for indices 0, 1 and 2 to every component on this GameObject.
	/// Non-passive skills do nothing.
	/// </summary>
	public void DisablePassive () {
		if (isPassive) {
			for (int i = 0; i < 3; i++) {
				gameObject.SendMessage("DeactivatePassive", i, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void EnablePassive () {
		if (isPassive) {
			for (int i = 0; i < 3; i++) {
				gameObject.SendMessage("ActivatePassive", i, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Deactivates, raises the level, then reactivates, so listeners rebuild at the new level. For
	/// example, itemMaxLevel 3 stops indexLevel at 2.
	/// </summary>
	public void UpgradeItem () {
		if (isPassive && indexLevel < (itemMaxLevel-1)) {
			DisablePassive();
			indexLevel++;
			EnablePassive();
		}
	}

	/// <summary>
	/// Joins the auto ID, item flag and name with spaces, for example "5 True Name".
	/// </summary>
	public override string ToString()
	{
		return ItemAutoID + " " + isItem + " " + sName;
	}
}
