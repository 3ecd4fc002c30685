/*
 * Runs the multiplayer pre-match menu flow: connecting to the lobby, queueing for a match, then
 * picking a team, a hero and a skin before marking the player ready. ReadyButton advances a
 * private step machine from LOBBY through PICKUP_TEAM, SELECT_HERO and SELECT_SKIN to READY, and
 * both the player and the countdown call it. The lobby client found in Start sends choices out,
 * and server events come back through public methods such as AddToTeam, HeroSelected and
 * HeroNotAvailable. Several one-second loops run through Invoke and end themselves by checking a
 * flag. Start must run before ResetMultiplayer, because it creates playersDataDict and finds the
 * lobby client.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class MultiplayerSetupMatch : MonoBehaviour {

	/// <summary>
	/// Both are static and start at year 1, which is DateTime.MinValue, so any real server time
	/// compares later; UpdateSubscriptionTime reads both.
	/// </summary>
	public static DateTime DateTimeExpire = new DateTime (1, 1, 1);
	public static DateTime ServerTime = new DateTime (1, 1, 1);

	/// <summary>
	/// Panel names passed to BringInImmediate; BackToMenu also compares SELECT_PANEL with the
	/// current panel's name, so these must match the scene object names.
	/// </summary>
	string MENU_PANEL = "MainMenu";
	string LOBBY_PANEL = "01LobbyScreen";
	string SELECT_PANEL = "02SelectScreen";
	string SELECT_TEAM_PANEL = "01SelectTeamPanel";
	string SETUP_HERO_PANEL = "02SetupHeroPanel";
	string SELECT_HERO_PANEL = "01SelectHeroPanel";
	string SELECT_SKIN_PANEL = "02SelectSkinPanel";

	/// <summary>
	/// Holds six slots, keys 0 to 5, filled by ResetMultiplayer; a photon id of 0 marks a free slot
	/// for UpdatePlayerData.
	/// </summary>
	public Dictionary<byte, PlayerData> playersDataDict;

	public MultiplayerSelectTeam multiplayerSelectTeam;
	public MultiplayerSelectHero multiplayerSelectHero;

	public SpriteText backText;
	public SpriteText playNowText;
	public SpriteText inviteText;
	public SpriteText blueTeamText;
	public SpriteText redTeamText;
	public SpriteText listNameText;
	public SpriteText holdForInfoText;
	public SpriteText connectedClients;
	public SpriteText connectedServers;

	public EZGUIPanelManager menuPanelManager;
	public EZGUIPanelManager multiplayerPanelManager;
	public EZGUIPanelManager pickUpPanelManager;
	public EZGUIPanelManager setupHeroPanelManager;

	bool flowTest;

	public GameObject backgroundFilled;
	public GameObject backgroundHole;

	public UIScrollList heroIconScrollList;
	public GameObject heroIconTemplate;
	/// <summary>
	/// Parallel lists: the same index holds the multiplayer and single-player stats of one hero,
	/// and a server hero index addresses heroStatList directly.
	/// </summary>
	public List<HeroStats> heroStatList = new List<HeroStats>();
	public List<HeroStats> singlePlayerheroStatList = new List<HeroStats>(); 
	HeroStats selectedHero;

	public UIScrollList skinScrollList;
	public Transform skinBtnAvailable;
	public Transform skinBtnBuy;
	public Transform skinBtnSelected;
	public SpriteText skinBtnCenterText;
	public SpriteText skinBtnText;
	public SpriteText skinBtnPrice;
	public Transform skinBtnGold;
	public Transform skinBtnCrystal;

	public GameObject	readyButton;
	/// <summary>
	/// Set when the player pressed ready without choosing; it makes HeroNotAvailable pick again and
	/// HeroSelected go straight to the skin screen.
	/// </summary>
	public bool			heroRandom;
	/// <summary>
	/// Stays false while BringSkinScreen makes its initial skin selection; after that, each
	/// SkinBtnSelect also presses ready.
	/// </summary>
	bool				autoReady;

	MULTIPLAYER_STEPS	multiplayerStep;
	LobbyClient			lobbyClient;

	double 				searchingTime;
	bool				searchingMatch;
	public SpriteText	searchingMatchText;
	public PopUpFrame	cancelWaitingPopUp;

	public PlayerData.TEAM_COLOR myTeamColor;

	public SpriteText gold;
	public SpriteText crystals;
	public SpriteText lobbyCrystals;

	bool heroSelected;

	public UIScrollList promotionScrollList;
	public SpriteText timeRemaning;

	[HideInInspector]
	public bool timeoutRunning = false;
	[HideInInspector]
	public bool didTimeout = false;
	/// <summary>
	/// Counted in one-second ticks by UpdateLobbyConnectionTimeout until it reaches the limit.
	/// </summary>
	float lobbyConnectionTimer;
	float lobbyConnectionTimeoutLimit = 25f;

	bool timeoutPaused;
	bool timeoutCounterStarted;

	/// <summary>
	/// Countdown in whole seconds. The team phase ends once timeoutTimer drops below
	/// timeoutTimerLimit minus timeoutTeamTimerLimit; with 60 and 20, that happens below 40.
	/// </summary>
	float timeoutTimer;
	float timeoutTimerLimit;
	float timeoutTeamTimerLimit;


	int crystalsPrice;

	[HideInInspector]
	public bool foundInvitedMatchServer;
	bool tryingToFindInvitedMatchServer;

	float tryToFindinvitedServerTimer;
	float tryToFindinvitedServerTimerLimit = 5;

	int matchesAvailable = 0;

	public MultiplayerLobbyState lobbyState;
	public bool autoSelectTeam;

	string myAccountID;
	SkinTemplate skinInFocus;
	SkinTemplate selectedSkin;


	public string GetAccountID(){

		return lobbyClient.GetAccountID();
	}

	public byte GetPhotonId {

		get{
			return lobbyClient.GetPhotonId;
		}

	}

	public int GetMatchesAvailable(){

		return matchesAvailable;

	}

	/// <summary>
	/// Removing both background colliders takes those objects out of physics and raycast hits.
	/// </summary>
	public void Start(){

		playersDataDict = new Dictionary<byte, PlayerData>();

		lobbyClient = GameObject.Find("Lobby Client").GetComponent<LobbyClient>();

		backText.Text = Strings.MENU_BACK;
		playNowText.Text = Strings.MENU_PLAY_NOW;
		blueTeamText.Text = Strings.MULTIPLAYER_BLUE_TEAM;
		redTeamText.Text = Strings.MULTIPLAYER_RED_TEAM;

		holdForInfoText.Text = Strings.MULTIPLAYER_HOLD_FOR_INFO;

		Destroy (backgroundFilled.GetComponent<Collider>());
		Destroy (backgroundHole.GetComponent<Collider>());

	}

	/// <summary>
	/// Runs every frame. Equal team counts, zero against zero included, lift the pause; while
	/// paused, the label keeps the paused text.
	/// </summary>
	void Update(){

		if(multiplayerSelectTeam.GetBluePlayersCount()==multiplayerSelectTeam.GetRedPlayersCount())
			timeoutPaused=false;


		if(timeoutPaused)
			timeRemaning.Text = Strings.MULTIPLAYER_PAUSED;

	}

	/// <summary>
	/// Returns the match state to the lobby step with an empty team and no hero, search or
	/// countdown.
	/// </summary>
	public void ResetMultiplayer () {

		ResetCountdownTimeout();

		heroSelected = false;
		heroRandom = false;
		searchingMatch = false;

		UpdateGold();



		inviteText.Text = Strings.MULTIPLAYER_INVITE;

		// -2000 is the depth the skin-button methods give to currency icons that are not in use.
		skinBtnGold.localPosition = new Vector3(skinBtnGold.localPosition.x, skinBtnGold.localPosition.y,-2000);
		skinBtnCrystal.localPosition = new Vector3(skinBtnCrystal.localPosition.x, skinBtnCrystal.localPosition.y,-2000f);

		// Placeholder slots with photon id 0 and team NONE, which UpdatePlayerData later claims in
		// order.
		playersDataDict[(byte)0] = new PlayerData(Strings.MULTIPLAYER_PLAYERNAME_WAITING, 0, PlayerData.TEAM_COLOR.NONE , -1);
		playersDataDict[(byte)1] = new PlayerData(Strings.MULTIPLAYER_PLAYERNAME_WAITING, 0, PlayerData.TEAM_COLOR.NONE , -1);
		playersDataDict[(byte)2] = new PlayerData(Strings.MULTIPLAYER_PLAYERNAME_WAITING, 0, PlayerData.TEAM_COLOR.NONE , -1);
		playersDataDict[(byte)3] = new PlayerData(Strings.MULTIPLAYER_PLAYERNAME_WAITING, 0, PlayerData.TEAM_COLOR.NONE , -1);
		playersDataDict[(byte)4] = new PlayerData(Strings.MULTIPLAYER_PLAYERNAME_WAITING, 0, PlayerData.TEAM_COLOR.NONE , -1);
		playersDataDict[(byte)5] = new PlayerData(Strings.MULTIPLAYER_PLAYERNAME_WAITING, 0, PlayerData.TEAM_COLOR.NONE , -1);

		myTeamColor = PlayerData.TEAM_COLOR.NONE;

		multiplayerStep = MULTIPLAYER_STEPS.LOBBY;

		readyButton.SetActive (false);
		inviteText.Text = string.Empty;
		autoSelectTeam = false;

	}

	/// <summary>
	/// Each call moves the flow forward by at most one step, so the countdown can call it
	/// repeatedly.
	/// </summary>
	public void ReadyButton () {

		switch(multiplayerStep){
			
		case MULTIPLAYER_STEPS.LOBBY:
			break;

		// Team picking ends here. Heroes already held by teammates are marked taken, the server is
		// told selection has begun, and the hero panel replaces the team panel.
		case MULTIPLAYER_STEPS.PICKUP_TEAM:
			multiplayerSelectTeam.CheckRandomTeam();
			CheckHerosAvailable();
			lobbyClient.SetCharacterSelection();

			SetBackground(false);
			pickUpPanelManager.BringInImmediate(SETUP_HERO_PANEL);
			setupHeroPanelManager.BringInImmediate(SELECT_HERO_PANEL);

			multiplayerStep = MULTIPLAYER_STEPS.SELECT_HERO;
			listNameText.Text = Strings.MULTIPLAYER_HEROES_LIST;
			inviteText.Text = Strings.MENU_NEXT_AUTO;
			break;

		case MULTIPLAYER_STEPS.SELECT_HERO:

			// Ready was pressed with no hero chosen, so a hero is drawn at random.
			if(!heroSelected && !heroRandom){

				heroRandom = true;

				selectedHero = null;

				// Indexes are drawn until one hero is not already picked up; SelectHero then sets
				// selectedHero, which ends the loop.
				do{
					int r = UnityEngine.Random.Range(0, heroStatList.Count);
					HeroStats heroStats = heroStatList[r];
					if(!heroStats.myIconTemplate.CheckHeroPickup(heroStats.myIconTemplateIndex)){
						SelectHero(heroStats);
					}
				}while(selectedHero == null);

			}

			// SelectHero sets heroSelected locally, so a random pick also opens the skin screen at
			// once.
			if(heroSelected) {
				BringSkinScreen();
			}

			inviteText.Text = Strings.MULTIPLAYER_READY;

			break;

		// Last step. The button is hidden and ready is sent; later calls fall into the default
		// case and do nothing.
		case MULTIPLAYER_STEPS.SELECT_SKIN:

				readyButton.SetActive (false);


				inviteText.Text = Strings.MULTIPLAYER_PLAYERNAME_WAITING;
				lobbyClient.SetReady();

				multiplayerStep = MULTIPLAYER_STEPS.READY;

			break;

		default:
			break;

		}
	}

	/// <summary>
	/// Clears every hero icon and the team and hero views, resets state, then leaves the server and
	/// disconnects.
	/// </summary>
	public void BackToMenu() {

		ResetLobbyConnectionTimer();
		readyButton.SetActive(true);

		foreach (HeroStats heroStats in heroStatList) {
			heroStats.myIconTemplate.SetAllHeroAvailable();
		}

		multiplayerSelectTeam.ResetRoom();
		multiplayerSelectHero.ResetHeroes();

		ResetMultiplayer();

		lobbyClient.QuitServer();
		lobbyClient.ForceDisconnect();

		// On the select screen, each panel manager is put back on its first panel, so the next
		// match starts from team picking with an empty skin list.
		if(multiplayerPanelManager.CurrentPanel.name == SELECT_PANEL){

			backText.Text = Strings.MENU_BACK;

			pickUpPanelManager.BringInImmediate(SETUP_HERO_PANEL);
			setupHeroPanelManager.BringInImmediate(SELECT_HERO_PANEL);
			multiplayerPanelManager.BringInImmediate(LOBBY_PANEL);

			if(skinScrollList.Count>0)
				skinScrollList.ClearList(true);
		}

		cancelWaitingPopUp.OnDismiss();
		menuPanelManager.BringInImmediate(MENU_PANEL);

		// Sets the local z to 400 when leaving the multiplayer menu.
		Vector3 newPos = transform.localPosition;
		newPos.z = 400;
		transform.localPosition = newPos;

	}


	public void SetupMultiplayer() {

		// When flowTest is set, queueing is skipped and the select screen opens after two seconds.
		if(flowTest){
			Invoke("BringSelectScreen", 2);
		}else{
			// Prevents queueing twice while a search is running.
			if(searchingMatch)
				return;


			lobbyClient.QueuePlayNow();

			cancelWaitingPopUp.CreatePopUpButtons(" ", Strings.MULTIPLAYER_SEARCH_MATCH + "00:00", 200, 0, 0);
			cancelWaitingPopUp.OnSelect();

			searchingMatch = true;
			searchingTime = 0;


			// Starts the one-second search clock that UpdateTimer keeps rescheduling.
			Invoke("UpdateTimer", 1);

		}



	}

	/// <summary>
	/// Clearing searchingMatch here ends the UpdateTimer loop on its next tick.
	/// </summary>
	public void BringSelectScreen () {

		PopUpManager.instance.DismissWaiting();
		readyButton.SetActive(true);
		searchingTime = 0;

		searchingMatch = false;
		cancelWaitingPopUp.OnDismiss();


		multiplayerPanelManager.BringInImmediate(SELECT_PANEL);
		pickUpPanelManager.BringInImmediate(SELECT_TEAM_PANEL);



		multiplayerStep = MULTIPLAYER_STEPS.PICKUP_TEAM;
		listNameText.Text = Strings.MULTIPLAYER_PLAYER_LIST;
		backText.Text = Strings.MENU_QUIT;
		inviteText.Text = Strings.MENU_NEXT_AUTO;

		SetBackground(true);

		lobbyState.BringBackInvite();

		// If the countdown has already asked for an automatic team choice, the team step is passed
		// at once.
		if(autoSelectTeam){
			autoSelectTeam = false;
			ReadyButton();
		}


	}

	void SetBackground(bool filled){

		if(filled){

			backgroundFilled.GetComponent<Renderer>().enabled = true;
			backgroundHole.GetComponent<Renderer>().enabled = false;

		}else{

			backgroundFilled.GetComponent<Renderer>().enabled = false;
			backgroundHole.GetComponent<Renderer>().enabled = true;

		}
	}

	public void AddHeroStatsToList(HeroStats heroStats, HeroStats singlePlayerStats){
		heroStatList.Add(heroStats);
		singlePlayerheroStatList.Add(singlePlayerStats);

		// A hero that is not playable and has no saved unlock flag equal to 1 gets a purchase card
		// in the lobby.
		if(!heroStats.playable && Profile.instance.RestoreInt(heroStats.sName + SaveKey.HERO_UNLOCKED) !=1 )
			lobbyState.AddHeroCard(heroStats, singlePlayerStats);
			

	}

	/// <summary>
	/// Packs heroes four to a frame, walking the list backwards. With 10 heroes, indexes 9 to 6
	/// fill the first frame, 5 to 2 the second, and 1 and 0 take slots 0 and 1 of a third frame,
	/// whose slots 2 and 3 are destroyed.
	/// </summary>
	public void CreateList () {

		int count = 0;
		MultiplayerHeroIconTemplate multiplayerHeroIconTemplate = null;

		for(int i = heroStatList.Count-1; i >= 0; i--){ // For "Reverso", do ultimo pro primeiro

			if(count == 0){	// Criar um frame novo
				multiplayerHeroIconTemplate = ((GameObject)Instantiate(heroIconTemplate)).GetComponent<MultiplayerHeroIconTemplate>();
			}

			multiplayerHeroIconTemplate.SetTemplate(heroStatList[i], singlePlayerheroStatList[i], count);

			count++;
			if(count >= 4){ // Colocar o frame na lista e resetar o contador
				multiplayerHeroIconTemplate.Invoke("SetIcons", 1);// Esconde os frames da lista que não tem heroi
				heroIconScrollList.AddItem(multiplayerHeroIconTemplate.gameObject);
				count = 0;
			}
		}

		if(count != 0){ // Terminou mas não preencheu o frame

			for(int i = count; i < 4; i++)
				multiplayerHeroIconTemplate.DestroyFrame(i);

			multiplayerHeroIconTemplate.Invoke("SetIcons", 1);// Esconde os frames da lista que não tem heroi
			heroIconScrollList.AddItem(multiplayerHeroIconTemplate.gameObject);
		}
	}

	/// <summary>
	/// The AutoID is cast to byte and then to HeroType. heroSelected is set before the server
	/// confirms, and HeroNotAvailable undoes it.
	/// </summary>
	public void SelectHero (HeroStats heroStats){

		selectedHero = heroStats;
		heroSelected = true;
		lobbyClient.SelectHero((HeroType)(Byte)heroStats.AutoID);
	}

	/// <summary>
	/// The server rejected the pick. In random mode another free hero is drawn at once; otherwise
	/// the player must choose again.
	/// </summary>
	public void HeroNotAvailable(){

		selectedHero = null;
		heroSelected = false;

		if(heroRandom){
			HeroStats heroStats;
			do{
				int r = UnityEngine.Random.Range(0, heroStatList.Count);
				heroStats = heroStatList[r];
				if(!heroStats.myIconTemplate.CheckHeroPickup(heroStats.myIconTemplateIndex)){
					SelectHero(heroStats);
				}
			}while(selectedHero == null);
		}



	}

	/// <summary>
	/// Server notice of any player's pick. For the local player it marks the selection, and in
	/// random mode it opens the skin screen.
	/// </summary>
	public void HeroSelected(byte photonId, byte heroIndex){

		if(photonId == GetPhotonId){
			heroSelected = true;

			if(heroRandom) // Autoready no hero random
				BringSkinScreen();

		}

		foreach(KeyValuePair<byte, PlayerData> keyPair in playersDataDict){ // Percorrer todos os playersData
			if(keyPair.Value.GetPhotonId() == photonId){ // serão sempre 6, com vasio nos não selecionados
				PlayerData playerData = keyPair.Value;

				// Only teammates' picks change icon availability: their old hero is released and
				// the new one marked taken. Picks by the other team leave icons alone.
				if(playerData.TeamColor == myTeamColor && playerData.MyHeroStats != null) // libera o heroi antigo
					playerData.MyHeroStats.myIconTemplate.SetHeroAvailable(playerData.MyHeroStats.myIconTemplateIndex);
				playerData.MyHeroStats = heroStatList[heroIndex];

				if(playerData.TeamColor == myTeamColor) // Inativa o novo heroi
					playerData.MyHeroStats.myIconTemplate.SetHeroUnavailable(playerData.MyHeroStats.myIconTemplateIndex);

				multiplayerSelectHero.UpdateSelectedHero();

				break;
			}
		}
	}

	/// <summary>
	/// Marks heroes already chosen by teammates as unavailable when hero selection begins.
	/// </summary>
	void CheckHerosAvailable () {

		foreach(PlayerData playerData in playersDataDict.Values){
			if(playerData.TeamColor == myTeamColor && playerData.MyHeroStats != null)
				playerData.MyHeroStats.myIconTemplate.SetHeroUnavailable(playerData.MyHeroStats.myIconTemplateIndex);
		}

	}

	public void UpdateSelectedHero () {

		multiplayerSelectHero.UpdateSelectedHero();
	}

	/// <summary>
	/// Button state follows a fixed priority: the selected skin first, then free, then unlocked or
	/// the beta flag, and otherwise buyable.
	/// </summary>
	void UpdateSnappedSkinCard (IUIListObject snappedItem)
	{

		skinInFocus = ((IUIObject)snappedItem).gameObject.GetComponent<SkinTemplate>();

		if(skinInFocus.isSelected){
			SetSkinBtnSelected();
		}else if(skinInFocus.isFree){
			SetSkinBtnAvailable();
		}else if(skinInFocus.unlocked || Constants.MULTIPLAYER_BETA){
			SetSkinBtnAvailable();
		}else{
			SetSkinBtnBuyable();
		}

	}

	/// <summary>
	/// The visible button layer sits at z 0 and the others at -2000. Only the currency icon that
	/// matches the skin's currency is placed at -1.
	/// </summary>
	void SetSkinBtnBuyable () {

		skinBtnBuy.localPosition = new Vector3(skinBtnBuy.localPosition.x, skinBtnBuy.localPosition.y, 0);
		skinBtnSelected.localPosition = new Vector3(skinBtnSelected.localPosition.x, skinBtnSelected.localPosition.y, -2000);
		skinBtnAvailable.localPosition = new Vector3(skinBtnAvailable.localPosition.x, skinBtnAvailable.localPosition.y, -2000);

		skinBtnPrice.Text = skinInFocus.price.ToString();
		skinBtnCenterText.Text = string.Empty;
		skinBtnText.Text = Strings.MENU_BUY;
		if(skinInFocus.isGold){

			skinBtnCrystal.localPosition = new Vector3(skinBtnCrystal.localPosition.x, skinBtnCrystal.localPosition.y,-2000);
			skinBtnGold.localPosition = new Vector3(skinBtnGold.localPosition.x, skinBtnGold.localPosition.y,-1);

		}else{

			skinBtnCrystal.localPosition = new Vector3(skinBtnCrystal.localPosition.x, skinBtnCrystal.localPosition.y,-1);
			skinBtnGold.localPosition = new Vector3(skinBtnGold.localPosition.x, skinBtnGold.localPosition.y,-2000);
		}

	}

	void SetSkinBtnSelected () {

		skinBtnBuy.localPosition = new Vector3(skinBtnBuy.localPosition.x, skinBtnBuy.localPosition.y, -2000);
		skinBtnSelected.localPosition = new Vector3(skinBtnSelected.localPosition.x, skinBtnSelected.localPosition.y, 0);
		skinBtnAvailable.localPosition = new Vector3(skinBtnAvailable.localPosition.x, skinBtnAvailable.localPosition.y, -2000);

		skinBtnPrice.Text = string.Empty;
		skinBtnCenterText.Text = Strings.MENU_SELECTED;
		skinBtnText.Text = string.Empty;

		skinBtnGold.localPosition = new Vector3(skinBtnGold.localPosition.x, skinBtnGold.localPosition.y,-2000);
		skinBtnCrystal.localPosition = new Vector3(skinBtnCrystal.localPosition.x, skinBtnCrystal.localPosition.y,-2000f);

	}

	void SetSkinBtnAvailable () {

		skinBtnBuy.localPosition = new Vector3(skinBtnBuy.localPosition.x, skinBtnBuy.localPosition.y, -2000);
		skinBtnSelected.localPosition = new Vector3(skinBtnSelected.localPosition.x, skinBtnSelected.localPosition.y, -2000);
		skinBtnAvailable.localPosition = new Vector3(skinBtnAvailable.localPosition.x, skinBtnAvailable.localPosition.y, 0);

		skinBtnPrice.Text = string.Empty;
		skinBtnCenterText.Text = Strings.MULTIPLAYER_SELECT_SKIN;
		skinBtnText.Text = string.Empty;

		skinBtnGold.localPosition = new Vector3(skinBtnGold.localPosition.x, skinBtnGold.localPosition.y,-2000);
		skinBtnCrystal.localPosition = new Vector3(skinBtnCrystal.localPosition.x, skinBtnCrystal.localPosition.y,-2000f);

	}

	/// <summary>
	/// Buys the hero of the focused skin, using gold when its crystal price is 0 or less. On
	/// success it saves the same unlock flag that AddHeroStatsToList and SkinBtnBuy check.
	/// </summary>
	void BuyHero () {

		bool isGold = skinInFocus.myHeroStats.crystals <= 0;

		if (Profile.instance.ChargeCurrency (isGold, isGold ? skinInFocus.myHeroStats.gold : skinInFocus.myHeroStats.crystals,true)) {

			Profile.instance.Save (skinInFocus.myHeroStats.sName + SaveKey.HERO_UNLOCKED, 1);
			skinInFocus.myHeroStats.card.buttonState.SetBoughtHero(true);

			UpdateGold();

		} else if(isGold){
			
			PopUpManager.instance.ShowMessage (Strings.GOLD_NOTENOUGH);
			
		} else {
			
			PopUpManager.instance.ShowMessage (Strings.CRYSTALS_NOTENOUGH);
			
		}
	}

	void SkinBtnBuy () {
		// A locked hero must be bought before any of its skins. The confirmation pop-up calls
		// BuyHero by name, priced in crystals when positive and in gold otherwise.
		if (!skinInFocus.myHeroStats.playable && Profile.instance.RestoreInt (skinInFocus.myHeroStats.sName + SaveKey.HERO_UNLOCKED) !=1) {
			if(skinInFocus.myHeroStats.crystals > 0)
				PopUpManager.instance.ShowConfirmationPurchasePopUp(skinInFocus.myHeroStats.crystals, false, new ConfirmationAction(gameObject, "BuyHero", string.Empty, Strings.MULTIPLAYER_SKIN_HERO_NOT_AVAIBLE));
			else
				PopUpManager.instance.ShowConfirmationPurchasePopUp(skinInFocus.myHeroStats.gold, true, new ConfirmationAction(gameObject, "BuyHero", string.Empty, Strings.MULTIPLAYER_SKIN_HERO_NOT_AVAIBLE));

		}else if (Profile.instance.ChargeCurrency (skinInFocus.isGold, skinInFocus.price, true)) {
			skinInFocus.unlocked = true;
			SkinBtnSelect();

			UpdateGold();

		} else if(skinInFocus.isGold){
			
			PopUpManager.instance.ShowMessage (Strings.GOLD_NOTENOUGH);
			
		} else {
			
			PopUpManager.instance.ShowMessage (Strings.CRYSTALS_NOTENOUGH);
			
		}
	}

	/// <summary>
	/// The autoReady check comes first, so only selections after the initial automatic one press
	/// ready.
	/// </summary>
	void SkinBtnSelect () {

		if(autoReady)
			ReadyButton();


		// Only one skin keeps isSelected: the previous one is cleared before the focused skin is
		// marked.
		if (selectedSkin != null)
			selectedSkin.isSelected = false;

		skinInFocus.isSelected = true;
		selectedSkin = skinInFocus;

		LoadingManager.instance.multiplayerCharacterChosen = selectedHero.sName;
		// The skin index addresses selectedHero.skinAttList, the same list BringSkinScreen builds
		// the scroll list from.
		LoadingManager.instance.multiplayerSkinChosen = selectedHero.skinAttList[selectedSkin.intIndex].skinID;

		lobbyClient.SelectSkin(selectedSkin.intIndex);

		SetSkinBtnSelected();


		autoReady = true;

	}

	/// <summary>
	/// The next tick is scheduled before the display updates, and the loop ends once searchingMatch
	/// is false.
	/// </summary>
	private void UpdateTimer () {

		if(!searchingMatch){
			return;
		}
		Invoke("UpdateTimer", 1);

		searchingTime ++;

		TimeSpan t = TimeSpan.FromSeconds( searchingTime );
		
		// Only arguments 1 and 2, minutes and seconds, are formatted; 75 seconds shows as 01:15.
		string answer = string.Format("{1:D2}:{2:D2}", 
		                              t.Hours, 
		                              t.Minutes, 
		                              t.Seconds, 
		                              t.Milliseconds);

		searchingMatchText.Text = Strings.MULTIPLAYER_SEARCH_MATCH + answer;

	}





	/// <summary>
	/// Countdown loop, started by AddToTeam and stopped by clearing timeoutCounterStarted. Time
	/// does not pass while it is paused.
	/// </summary>
	void UpdateMatchMakingTime(){

		if(!timeoutCounterStarted){
			return;
		}

		Invoke("UpdateMatchMakingTime", 1);


		if(!timeoutPaused){
			timeoutTimer--;
			CheckToPauseTimeout();

			// When team time runs out on the team step, the team is chosen automatically by
			// pressing ready once.
			if(multiplayerStep==MULTIPLAYER_STEPS.PICKUP_TEAM && timeoutTimer < (timeoutTimerLimit - timeoutTeamTimerLimit) && !autoSelectTeam){

				autoSelectTeam=true;
				ReadyButton();

			}

			// At zero the loop stops and ready is pressed twice, one second apart. From
			// SELECT_HERO, the first press picks a hero and opens skins, and the second marks
			// ready.
			if(timeoutTimer <= 0){

				timeoutCounterStarted = false;
				timeoutTimer = 0;
				timeRemaning.Text = Strings.MULTIPLAYER_GAME_STARTING;

				ReadyButton();

				Invoke("ReadyButton", 1);

			}else{

				timeRemaning.Text = Strings.MULTIPLAYER_TIME_REMAINING + "\n" + timeoutTimer;

			}
		}

	}

	/// <summary>
	/// Clearing timeoutRunning ends any running UpdateLobbyConnectionTimeout loop on its next tick.
	/// </summary>
	void ResetLobbyConnectionTimer () {

		didTimeout = false;
		timeoutRunning = false;
		lobbyConnectionTimer = 0;

	}

	void ResetCountdownTimeout () {

		timeoutTimer = 9001;
		timeoutPaused = false;
		timeoutCounterStarted = false;

	}

	/// <summary>
	/// Counts seconds while connecting. At 25 it disconnects and shows a message. didTimeout is set
	/// after the reset, because the reset clears it.
	/// </summary>
	void UpdateLobbyConnectionTimeout(){

		if(!timeoutRunning){
			return;
		}

		lobbyConnectionTimer ++;

		if (lobbyConnectionTimer >= lobbyConnectionTimeoutLimit) {

			lobbyClient.ForceDisconnect();

			ShowMessage(Strings.MULTIPLAYER_MSG_CANT_CONNECT);;

			ResetLobbyConnectionTimer();

			didTimeout = true;
		} else {
			Invoke("UpdateLobbyConnectionTimeout", 1);

		}
	}




	/// <summary>
	/// Clearing searchingMatch stops the search clock; the player then leaves the server queue.
	/// </summary>
	void CancelWaiting () {

		searchingMatch = false;
		cancelWaitingPopUp.OnDismissClickSound ();

		lobbyClient.QuitServer ();
		
	}

	/// <summary>
	/// The timeout loop ticks once at once, so the counter is already 1 before the connection
	/// attempt starts.
	/// </summary>
	public void StartClient (string accountID) {

		ResetMultiplayer();

		myAccountID = accountID;
		ResetLobbyConnectionTimer();
		timeoutRunning = true;
		UpdateLobbyConnectionTimeout ();
		PopUpManager.instance.WaitingPopUp (Strings.MULTIPLAYER_MSG_CONNECTING);

		lobbyClient.StartClient(accountID, false);


	}

	/// <summary>
	/// Connects without a timeout or waiting pop-up, passing true instead of false.
	/// </summary>
	public void SilentConnect (string accountID) {

		lobbyClient.StartClient(accountID, true);

	}



	/// <summary>
	/// Stores the match price and free-match count, then shows the screen through the parameterless
	/// overload.
	/// </summary>
	public void BringMultiplayerSetupMatch (int multiplayerPrice, int freeMatches) {

		crystalsPrice = multiplayerPrice;

		matchesAvailable = freeMatches;


		BringMultiplayerSetupMatch ();
	}


	/// <summary>
	/// Entering the lobby stops the connection timeout, closes the waiting pop-up and scrolls
	/// promotions back to the first item.
	/// </summary>
	public void BringMultiplayerSetupMatch () {

		lobbyState.UpdateMatchPrice();

		ResetLobbyConnectionTimer();
		PopUpManager.instance.DismissWaiting ();
		GameObject.Find ("Menu").GetComponent<EZGUIPanelManager> ().BringInImmediate ("MultiplayerSetupMatch");
		promotionScrollList.ScrollListTo (0);

		lobbyState.UpdateLobby();
	}


	/// <summary>
	/// Gives the player the first slot with photon id 0, in dictionary enumeration order. If no
	/// slot is free, nothing changes. The loop breaks right after the write, so the enumerator is
	/// not advanced after the dictionary changes.
	/// </summary>
	public void UpdatePlayerData(byte photonId){ // Adicionar novo "slot" de player :D

		foreach(KeyValuePair<byte,PlayerData> keyPair in playersDataDict){

			if(keyPair.Value.GetPhotonId()==0){ // Achou um player sem slot
				playersDataDict[keyPair.Key] = new PlayerData("test", photonId, PlayerData.TEAM_COLOR.NONE , -1);

				break;
			}
		}
	}





	public void AddToTeam(byte photonId, PlayerData.TEAM_COLOR teamColor, float currentTimeout, float finalTimeout, float teamTimeout){

		multiplayerSelectHero.RemoveFromHeroSelection(photonId);

		// Negative values carry no countdown. Others are rounded to the nearest second, so 12.6
		// becomes 13. The loop starts only once.
		if(currentTimeout >= 0 && finalTimeout >= 0){

			timeoutTimer = (int)(currentTimeout + 0.5);
			timeoutTimerLimit = (int)(finalTimeout + 0.5);
			timeoutTeamTimerLimit = (int)(teamTimeout + 0.5);
			if(!timeoutCounterStarted){
				timeoutCounterStarted = true;

				UpdateMatchMakingTime();

			}
		}

		multiplayerSelectTeam.AddToTeam(photonId, teamColor);
		multiplayerSelectHero.AddToHeroSelection(photonId);
	
		CheckToPauseTimeout();

	}


	public void RemoveFromTeam(byte photonId){

		multiplayerSelectHero.RemoveFromHeroSelection(photonId);
		multiplayerSelectTeam.RemoveFromTeam(photonId);

		CheckToPauseTimeout();
	}

	/// <summary>
	/// Checked only after team time ends. The countdown runs when both teams are non-empty and
	/// equal, such as 2 against 2, and pauses for 2 against 1 or 0 against 0.
	/// </summary>
	void CheckToPauseTimeout () {
		if(timeoutTimer < (timeoutTimerLimit - timeoutTeamTimerLimit) ){
			if(multiplayerSelectTeam.GetBluePlayersCount() > 0 && multiplayerSelectTeam.GetBluePlayersCount()==multiplayerSelectTeam.GetRedPlayersCount()){
				timeoutPaused = false;
			}else{
				timeoutPaused = true;
				timeRemaning.Text = Strings.MULTIPLAYER_PAUSED;
			}

		}
	}



	/// <summary>
	/// Any color other than BLUE or RED sends nothing.
	/// </summary>
	public void PickUpTeam(PlayerData.TEAM_COLOR teamColor){

		if(teamColor == PlayerData.TEAM_COLOR.BLUE){
			lobbyClient.JoinBlueTeam();
		}else if(teamColor == PlayerData.TEAM_COLOR.RED){
			lobbyClient.JoinRedTeam();
		}
	}



	public void ShowMessage(string msg){
		PopUpManager.instance.ShowMessage(msg);
	}




	public void UpdateGold(){

		gold.Text = Profile.instance.RestoreInt ("_gold").ToString ();
		// The crystals label may be missing; the lobby crystals label is always written.
		if (crystals != null) {
			crystals.Text = Profile.instance.RestoreInt ("_crystals").ToString ();
		}
		lobbyCrystals.Text =  Profile.instance.RestoreInt ("_crystals").ToString ();

	}

	public void StartedInvitedServer (string invitedIDs) {

		PopUpManager.instance.WaitingPopUp (Strings.MULTIPLAYER_WAITING_FOR_OTHER_PLAYERS);

		// Sends a comma-separated id list that starts with the local user's id.
		lobbyClient.InviteGroup (GameCenter.instance.userID + "," + invitedIDs);

	}

	/// <summary>
	/// Switches to the skin panel and fills the skin list on the first visit.
	/// </summary>
	public void BringSkinScreen () {

		setupHeroPanelManager.BringInImmediate(SELECT_SKIN_PANEL);

		multiplayerStep = MULTIPLAYER_STEPS.SELECT_SKIN;
		listNameText.Text = Strings.MULTIPLAYER_SKIN_LIST;


		// The list is filled only while empty, so a second call for the same hero adds nothing;
		// BackToMenu clears it.
		if (skinScrollList.Count <= 0 && selectedHero.skinList != null) {

			foreach (SkinTemplate skin in selectedHero.skinAttList) {
				IUIListObject newItem1 = skinScrollList.CreateItem (skin.gameObject);
				((IUIObject)newItem1).gameObject.GetComponent<SkinTemplate> ().SetSkin ();
			}

			skinScrollList.ScrollToItem (0);
			UpdateSnappedSkinCard (skinScrollList.SnappedItem);

			// The snap handler is added after the first card state is set by hand, so later snaps
			// keep the buy and select buttons in step.
			UIScrollList.ItemSnappedDelegate itemSnapDelegate = UpdateSnappedSkinCard;
			skinScrollList.AddItemSnappedDelegate (itemSnapDelegate);


			// autoReady is cleared so the automatic first selection does not also mark ready.
			autoReady = false;

			SkinBtnSelect(); // Seleciona a skin da lista, que é a mesma que selecionar a sua

		}
	}

	public void PlayNowInvited () {

		PopUpManager.instance.WaitingPopUp (Strings.MULTIPLAYER_WAITING_FOR_OTHER_PLAYERS);

		tryingToFindInvitedMatchServer = true;
		foundInvitedMatchServer = false;

		TrytoFindInvitedMatchServer();


	}

	/// <summary>
	/// Polls each second until foundInvitedMatchServer, a public flag set elsewhere, turns true.
	/// The lobby then opens and play starts. The next scheduled tick returns early because the flag
	/// is cleared.
	/// </summary>
	void TrytoFindInvitedMatchServer () {

		print ("TrytoFindInvitedMatchServer");

		if(!tryingToFindInvitedMatchServer){
			return;
		}

		lobbyClient.TryToFindMatchServer();

		Invoke("TrytoFindInvitedMatchServer", 1);

		if(foundInvitedMatchServer){

			print("foundInvitedMatchServer!!!");
			tryingToFindInvitedMatchServer = false;
			foundInvitedMatchServer = false;


			BringMultiplayerSetupMatch();
			lobbyClient.PlayNow();
		}

	}

	/// <summary>
	/// Marks the hero at this heroStatList index as free on its icon frame.
	/// </summary>
	public void SetFreeHero(int index) {
		heroStatList[index].myIconTemplate.SetFreeHero(heroStatList[index].myIconTemplateIndex);
	}


	/// <summary>
	/// The confirmation calls OpenLinkUpdateGame by name on this object.
	/// </summary>
	public void AsfkForUpdateGame() {

		ResetLobbyConnectionTimer();

		PopUpManager.instance.ShowConfirmation(new ConfirmationAction(gameObject, "OpenLinkUpdateGame", string.Empty, "Update the game"));

	}

	void OpenLinkUpdateGame() {
		Application.OpenURL("www.google.com");
	}







	public void LoadExpireData(DateTime expireData){

		DateTimeExpire = expireData;

	}

	/// <summary>
	/// Days are added from server time if the subscription has lapsed, or from the current expiry
	/// otherwise. An expiry 3 days ahead plus 30 gives 33; a lapsed one gives 30 from server time.
	/// </summary>
	public void UpdateSubscriptionTime(int daysAdded){

		TimeSpan time = new TimeSpan(daysAdded, 0, 0, 0);

		if(DateTimeExpire <= ServerTime )
			DateTimeExpire = ServerTime.Add(time);
		else
			DateTimeExpire = DateTimeExpire.Add(time);

		lobbyState.UpdateLobby();

		Debug.Log(time.Days);

		lobbyClient.UpdateExpireDate(time);

	}

	public void UpdateClientsServers(int clients_lobby, int clients_match, int servers, int activeServers){

	}


	public void SwichToBlueTeam() {

		lobbyClient.SwichToBlueTeam();

	}

	public void SwitchToRedTeam() {

		lobbyClient.SwitchToRedTeam();

	}



	public void RepickTeam () {

		multiplayerSelectTeam.RepickTeam();

	}


	/// <summary>
	/// Keeps the account id in memory and also saves it to the profile.
	/// </summary>
	public void ChangeAccountID (string accountID) {
		myAccountID = accountID;
		Profile.instance.Save (SaveKey.MULTIPLAYER_CURRENT_ACCOUNT_ID, accountID);
	}



	enum MULTIPLAYER_STEPS {LOBBY, PICKUP_TEAM, SELECT_HERO, SELECT_SKIN, READY}
}
