/*
 * Drives one networked match scene: it registers a single static instance, loads the gameplay
 * scene additively, wakes the heroes, and records match results to the player profile. Start names
 * the map "server" or "client", and InitializeScene then sets the minion count and starts the
 * LoadingLevel coroutine, whose UpdateScene runs only after that scene has finished loading. Nexus
 * destruction and timer callbacks funnel into OnMatchOver, which latches matchOver and, on a win,
 * reads match statistics from NetAIStats before saving the secondary objectives. A feedback label
 * is shown at full alpha and faded out each frame by Update once hiding is requested.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class NetSceneInitializer : MonoBehaviour {

	public static NetSceneInitializer instance;
	/// <summary>
	/// True only on the object that claimed the static instance, so OnDestroy clears the instance
	/// only when that object goes away.
	/// </summary>
	bool bInstance;

	int KillingSpree;
	int deadRedMinions;
	int deadTowers;
	bool dominance;
	bool specificHero;
	bool intactNexus;
	bool intactTower;
	bool intactAllTowers;

	public float cash = 0;
	public GameObject hudCamera;

	private int blueLane;
	private int redLane;
	private int firstRedLane;

	private GameObject minionRed;
	private GameObject minionBlue;

	/// <summary>
	/// Overwritten in InitializeScene with 12 or 8, so a value set in the Inspector does not last
	/// past scene initialization.
	/// </summary>
	public int TotalMinionsPerTeam = 12; //batalhoes 01

	public Texture2D[] xMap; // xMap = Expected Map

	private GameObject CameraBuffer;
	private int blueSideLayer;

	public bool matchOver;

	private string[] heroNames  = new string[]{"01Orc", "02Paladin", "03Soultaker", "04SandQueen", "05MindEater", "06Phoenix", "07PillBug", "08RedStorm", "09GhostEmperor"};

	public float totalHeroesLevel = 0;

	public SpriteText feedbackMessagesLabel;
	float messageAlpha;
	bool hideMessage;
	Color messageColor;

	private Analytics analytics;

	string[] bossNames  = new string[]{"51ImprovedOrc", "52ImprovedPaladin", "53ImprovedSoultaker", "54ImprovedSandQueen", "55ImprovedMindEater",
		"56ImprovedPhoenix", "57ImprovedPillBug", "58ImprovedRedStorm"};
	NetAIStats aiStats;

	public bool isClient = false;
	string[] tmpEnemyTeam = new string[]{"", "", ""};
	public NetNexus blueNexus, redNexus;


	int tmpEnemyTeamIndex, random;
	bool enemyInvalid = false;

	private float lastTimeSaved;

	/// <summary>
	/// Any later copy destroys its whole GameObject; bInstance stays false on that copy, so its
	/// OnDestroy leaves the surviving instance in place.
	/// </summary>
	void Awake(){
		blueSideLayer = LayerMask.NameToLayer ("BlueSide");

		if (instance == null)
		{
			instance = this;
			bInstance = true;
		}
		else
		{
			Destroy(this.gameObject);
		}

	}

	// Use this for initialization
	void Start () {
		// The map name set here is also the scene LoadingLevel loads, so it must be assigned
		// before InitializeScene runs.
		if (!isClient) { //Server
			MapInfoLoader.stageName = "server";
			MapInfoLoader.unityMap = "server";
		} else { //Client
			MapInfoLoader.stageName = "client";
			MapInfoLoader.unityMap = "client";
		}

		if(feedbackMessagesLabel != null)
		feedbackMessagesLabel.SetColor(new Color(1,1,1,0));

		// USED TO HIDE CONFIGURATIONS FROM USER VIEW
		CameraBuffer = GameObject.Find ("CameraBuffer");

		if (NetInputController.GetInstance () != null)
			NetInputController.instance.EnableInputs = false;

		InitializeScene ();
	}

	public void InitializeScene()
	{
		// Throws if no object named "AIStats" exists, since GetComponent is called on the result
		// of Find without a check.
		aiStats = GameObject.Find ("AIStats").GetComponent<NetAIStats>();

		// "server" and "client", which Start always sets, fall into the 12-minion branch; any
		// other map gets 8.
		if( MapInfoLoader.unityMap == "Map1"
			|| MapInfoLoader.unityMap == "server"
			|| MapInfoLoader.unityMap == "client"){
			TotalMinionsPerTeam = 12; //batalhoes 01
		}
		else
			TotalMinionsPerTeam = 8; //batalhoes 01

		// Random.Range with int arguments excludes the maximum, so each lane value is 0 or 1.
		blueLane = Random.Range( 0, 2 );
		redLane = Random.Range( 0, 2 );
		// Averages a summed level over three heroes, e.g. 30 becomes 10, which then gives a
		// quick-match victoryBonus of 50; every call divides the current value again.
		totalHeroesLevel = (totalHeroesLevel/3);

		if (MapInfoLoader.isQuickMatch) {
			MapInfoLoader.victoryBonus = (int)(5 * totalHeroesLevel);
		}

		StartCoroutine(LoadingLevel());
	}

	private IEnumerator LoadingLevel(){
		AsyncOperation process = SceneManager.LoadSceneAsync( MapInfoLoader.unityMap, LoadSceneMode.Additive );

		// Polls once per frame until the additive load completes; waiting for end of frame then
		// lets the new scene's objects exist before UpdateScene searches for them.
		while (!process.isDone)
			yield return null;

		yield return new WaitForEndOfFrame();

		UpdateScene ();
	}

	void Update(){
		if (hideMessage) {
			// Lerp with factor 2 * smoothDeltaTime moves alpha a fraction of the remaining
			// distance toward 0 each frame, so the fade slows as it nears zero.
			messageAlpha = Mathf.Lerp(messageAlpha, 0, 2 * Time.smoothDeltaTime);

			feedbackMessagesLabel.SetColor (new Color (messageColor.r, messageColor.g, messageColor.b, messageAlpha));

			// Fading stops only when alpha is exactly 0, as HideMessage(true) sets it directly.
			if(messageAlpha == 0)
				hideMessage = false;
		}
	}

	public void OnTimeOver(){
		OnMatchOver (false);
	}

	public void OnSurvive(){
		OnMatchOver (true);
		Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_MAIN_OBJECTIVE, 1, true);
	}

	/// <summary>
	/// The tutorial path returns before the layer and matchOver checks, so the tutorial manager
	/// handles every nexus destruction in that mode.
	/// </summary>
	public void OnDestroyNexus(int layer){
		if (MapInfoLoader.primaryObjective == MapInfoLoader.PrimaryObjective.TUTORIAL) {
			TutorialManager.instance.OnDestroyNexus ();
			return;
		}

		// The matchOver guard keeps a second destroyed nexus from ending the match or saving
		// again.
		if (layer == LayerMask.NameToLayer ("RedStructures") && !matchOver) {
			switch (MapInfoLoader.primaryObjective) {
				case MapInfoLoader.PrimaryObjective.SOURCE:
				case MapInfoLoader.PrimaryObjective.TIMEDSOURCE:
				OnMatchOver (true);
				Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_MAIN_OBJECTIVE, 1, true);
					break;
				case MapInfoLoader.PrimaryObjective.TIME_ATTACK:
					// In TIME_ATTACK a red nexus counts as a win only while the timer is still
					// above zero.
					if(aiStats.matchTimer > 0){
						OnMatchOver (true);
						Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_MAIN_OBJECTIVE, 1, true);
					}
					break;
			}
		}else if (layer == LayerMask.NameToLayer ("BlueStructures") && !matchOver) {
			switch (MapInfoLoader.primaryObjective) {
				case MapInfoLoader.PrimaryObjective.SOURCE:
				case MapInfoLoader.PrimaryObjective.TIMEDSOURCE:
				case MapInfoLoader.PrimaryObjective.TIME_ATTACK:
				OnMatchOver (false);
				break;
				case MapInfoLoader.PrimaryObjective.SURVIVAL:
					// Uses >= here, so in SURVIVAL losing the blue nexus at a timer of exactly 0
					// still counts as a defeat.
					if(aiStats.matchTimer >= 0){
						OnMatchOver (false);
					}
					break;
			}
		}
	}

	/// <summary>
	/// Caches the statistics that SetSecundaryObjectivesBonus reads, so it must run first, as
	/// OnMatchOver(true) does.
	/// </summary>
	private void PopulateObjectives(){
		KillingSpree        = aiStats.GetKillingSpreeBonus();
		deadRedMinions      = aiStats.GetMatchDeadRedMinion();
		deadTowers          = aiStats.GetMatchDeadRedTower();
		dominance           = aiStats.GetDominance();
		specificHero        = aiStats.GetSpecificHero();
		intactNexus         = aiStats.GetIntactNexus();
		intactTower         = aiStats.GetIntactTower();
		intactAllTowers     = aiStats.GetAllTowersIntact();
	}

	private void SetGoldBonus(){
		var minionsCppGoldBonus = 0f;
		var towerGoldBonus = 0f;

		// Adds the per-unit gold once per kill, e.g. 3 dead red minions at goldPerMinion 10 give
		// 30.
		for (int i = 0; i < deadRedMinions; i++){
			minionsCppGoldBonus += aiStats.goldPerMinion;
		}

		for (int i = 0; i < deadTowers; i++){
			towerGoldBonus += aiStats.goldPerTower;
		}
	}

	/// <summary>
	/// Each objective type is checked against both slots, so whichever slot holds a met objective
	/// is saved under its own ONE or TWO key.
	/// </summary>
	private void SetSecundaryObjectivesBonus(){
		// The kill count only has to reach the target, e.g. a spree of 5 meets a target of 5.
		if (MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.KILLING_SPREE && KillingSpree >= MapInfoLoader.killsSpreeQuantityObjective) {
			Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_ONE, 1, true);
		}
		if (MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.KILLING_SPREE && KillingSpree >= MapInfoLoader.killsSpreeQuantityObjective) {
			Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_TWO, 1, true);
		}

		if (MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.DOMINANCE && dominance) {
			Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_ONE, 1, true);
		}
		if (MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.DOMINANCE && dominance) {
			Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_TWO, 1, true);
		}

		if (MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.INVENCIBILITY ) {
			if(aiStats.GetBonusInvincibility() > 0){
				Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_ONE, 1, true);
			}
		}
		if (MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.INVENCIBILITY ) {
			if (aiStats.GetBonusInvincibility() > 0){
				Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_TWO, 1, true);
			}
		}

		if (MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.KILL_HERO && specificHero) {
			Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_ONE, 1, true);
		}
		if (MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.KILL_HERO && specificHero) {
			Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_TWO, 1, true);
		}

		// Reads the dead blue tower count from aiStats directly, not from the fields cached by
		// PopulateObjectives.
		if (MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.KEEP_TOWERS && aiStats.GetMatchDeadBlueTower() == 0) {
			Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_ONE, 1, true);
		}
		if (MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.KEEP_TOWERS && aiStats.GetMatchDeadBlueTower() == 0) {
			Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_TWO, 1, true);
		}

		if (MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.SOURCE_NO_DAMAGE && intactNexus) {
			Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_ONE, 1, true);
		}
		if (MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.SOURCE_NO_DAMAGE && intactNexus) {
			Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_TWO, 1, true);
		}

		if (MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.ONE_TOWER_NO_DAMAGE && intactTower) {
			Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_ONE, 1, true);
		}
		if (MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.ONE_TOWER_NO_DAMAGE && intactTower) {
			Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_TWO, 1, true);
		}

		if (MapInfoLoader.secondaryObjectiveOne == MapInfoLoader.SecondaryObjective.ALL_TOWERS_NO_DAMAGE && intactAllTowers) {
			Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_ONE, 1, true);
		}
		if (MapInfoLoader.secondaryObjectiveTwo == MapInfoLoader.SecondaryObjective.ALL_TOWERS_NO_DAMAGE && intactAllTowers) {
			Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_SECONDARY_OBJECTIVE_TWO, 1, true);
		}
	}

	/// <summary>
	/// Ends the match without the victory steps, so no objectives are read or saved.
	/// </summary>
	public void OnMatchOver(){
		matchOver = true;
	}

	public void OnMatchOver(bool Victorious){
		matchOver = true;

		if (Victorious) {
			PopulateObjectives ();
			SetGoldBonus ();
			SetSecundaryObjectivesBonus ();
		}
	}

	private void UpdateScene(){
		NetHealthBar.deactiveBar = false;

		NetSpawnMinion msm = GameObject.Find("SpawnController").GetComponent<NetSpawnMinion>();
		// TotalMinionsPerTeam is an int, so the division already truncates: 12 gives 6 and 8 gives
		// 4.
		msm.maxMinions = Mathf.FloorToInt (TotalMinionsPerTeam /2);

		NetAttributesController[] heroList = FindObjectsOfType (typeof(NetAttributesController)) as NetAttributesController[];

		for (int i = 0; i < heroList.Length; i++) {
			// FindPathManager is sent to each hero and its children before AwakeCharacter;
			// DontRequireReceiver keeps objects without these methods from raising an error.
			heroList [i].BroadcastMessage ("FindPathManager", SendMessageOptions.DontRequireReceiver);
			heroList [i].BroadcastMessage ("AwakeCharacter", SendMessageOptions.DontRequireReceiver);
		}

		Destroy (CameraBuffer);
	}

	public void StartXPOrbPerSecond(){
		aiStats.StartXpOrbOvertime ();
	}

	/// <summary>
	/// Destroying this object triggers OnDestroy, which clears the static instance.
	/// </summary>
	public void CleanScene(){
		Destroy (NetInputController.instance.gameObject);
		Destroy (hudCamera);
		Destroy (gameObject);
	}

	public void QuitMatch(){
		lastTimeSaved = Profile.instance.RestoreFloat (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_BEST_TIME);

		if (aiStats.GetMatchWin ()) {
			Profile.instance.Save (SaveKey.WINS, 1, false);

			// A stored value of 0 or less is treated as no best time; otherwise the time is
			// replaced only when it is lower, e.g. a stored 300 against a match time of 250 saves
			// 250.
			if (lastTimeSaved <= 0 || lastTimeSaved > aiStats.GetMatchTime()) {
				Profile.instance.Save (SaveKey.MAP_PREFIX + MapInfoLoader.id + SaveKey.MAP_BEST_TIME, aiStats.GetMatchTime(), true);
			}

		} 
		else{
	    	Profile.instance.Save (SaveKey.DEFEATS, 1, false);
		}

		//AUDIO
		AudioManager.instance.StopMusic ();
		// Sets the global listener volume, muting all audio while the menu scene loads.
		AudioListener.volume = 0;
		LoadingManager.instance.SetLoadingLevel ("MainMenu_03", false, true, true);
	}

	void OnDestroy () {
		if (bInstance)
			instance = null;
	}

	//MESSAGES SECTION
	public void ShowMessage(string Message){
		hideMessage = false;
		messageColor = Color.white;
		feedbackMessagesLabel.SetColor(messageColor);

		messageAlpha = 1;
			
		// The text is upper-cased before display; a null message leaves the previous text but
		// still resets color and alpha.
		if(feedbackMessagesLabel != null && Message != null)
			feedbackMessagesLabel.Text = Message.ToUpper();
		// Fading starts three seconds later, when HideMessage sets the flag that Update reads.
		Invoke ("HideMessage", 3);
	}

	public void ShowMessage(string Message, Color MessageColor){
		hideMessage = false;
		messageColor = MessageColor;
		feedbackMessagesLabel.SetColor(messageColor);
		
		messageAlpha = 1;

		if(feedbackMessagesLabel != null && Message != null)
			feedbackMessagesLabel.Text = Message.ToUpper();

		Invoke ("HideMessage", 3);
	}

	public void HideMessage(){
		hideMessage = true;
	}

	/// <summary>
	/// Immediate hiding sets alpha to 0 and clears the text; on the next frame Update applies that
	/// alpha and, finding it at 0, clears the flag.
	/// </summary>
	public void HideMessage(bool HideImmediatly){
		if(!HideImmediatly)
			hideMessage = true;
		else{
			hideMessage = true;
			messageAlpha = 0;

			feedbackMessagesLabel.Text = "";
		}
	}

	public void SetNexus(NetNexus nexus, int layer){
		// Any layer other than BlueStructures is stored as the red nexus.
		if (layer == LayerMask.NameToLayer ("BlueStructures")) {
			blueNexus = nexus;
		} else {
			redNexus = nexus;
		}
	}
}
