/*
 * Drives the client side of the lobby as a state machine held in m_lobbyState. StartClient
 * connects through the LobbyClientRPC component created in Awake and sends LOGIN. Every Update
 * drains the calls received since the previous frame and dispatches them by name. The handlers
 * keep the room roster in internalPlayers, keyed by photon id, and forward changes to the
 * MultiplayerSetupMatch UI. The public methods send the player's requests: queue, team, hero,
 * skin, ready and leave. A GAME call copies the local player's team, hero and name into static
 * fields and loads the match scene with the roster.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LobbyClient : MonoBehaviour
{
    /// <summary>
    /// These statics outlive the load of the match scene: ConnectToGameServer fills playerTeam,
    /// heroIndex and playerName from the room, and SelectSkin fills SkinIndex.
    /// </summary>
    public static int SkinIndex = 0;
    public static TeamMember playerTeam;
    public static HeroType heroIndex;
    public bool started = false;
	#region Static networking variables
	public static int gameServerPort = 0;
	public static string gameServerHostName = string.Empty;
	public static string playerName = string.Empty;
	[HideInInspector]
	public static bool isMatchActive = true;
	#endregion
	private const int MAX_SELECTABLE_HEROES = 8;
    private static int maxPlayersPerTeam = 3;

	private const string GAME_CENTER_PREFIX = "gc_";
	private const string OPENFEINT_PREFIX = "of_";
	private const int AccountSystemPrefixLength = 3;

	/// <summary>
	/// States are compared by numeric value in OnApplicationPause and UpdateLobbyStatus, so a new
	/// state must be numbered with those ranges in mind.
	/// </summary>
	private enum LobbyClientState : byte {
		Connecting = 0,
		ConnectionFailed = 1,
		Validating = 2,
		LoginScreen = 3,
		WaitingForLoginOK = 4,
		MainMenu = 5,
		FormGroup = 6,
		QueuedToMatch = 7,
		CancelingQueue = 8,
		MatchAccessSequence = 9,
		CharacterSelection = 10,
		Ready = 11,
		ConnectingToGameServer = 12,
		Leaderboard = 13,		
		Profile = 14,		
		Database = 15,
	}
	private DatabaseGUI databaseScript;
	private LobbyClientState m_lobbyState = LobbyClientState.Connecting;
	private string lobbyServerHost = "127.0.0.1";
	public int lobbyServerPort = 7183;
	private string connectionStatus = string.Empty;
	private string accountID;
	private string invites;
	private string matchRoomName;
	private string errorFromServer = string.Empty;
	private string displayHudMessage = string.Empty;
	private int eloRating = 0;
	private int freeMatchesRemaining = 0;
	private int matchPrice = 0;
	private DateTime expireDate;
	private byte myPhotonId;
	private const string MATCH_SCENE = "MultiplayerMatch";
	private int spaceBeforeLowerButtons = 60;
	public MultiplayerSetupMatch multiplayerSetupMatch;
	
	private LobbyClientRPC m_rpc;

	/// <summary>
	/// Room roster keyed by photon id. MATCH, JOINED and PLAYER add to it, LEFT removes entries,
	/// and MATCH and ResetToMainMenuState clear it.
	/// </summary>
	public Dictionary<byte, InternalPlayer> internalPlayers = new Dictionary<byte, InternalPlayer>();
	public enum TeamMember : byte {
		None = 0,
		Blue = 1,
		Red = 2        
	}
	public class InternalPlayer {
		//means no team for them yet
		public TeamMember team;
		public bool ready;
		public byte photonId;
		public HeroType selectedHero = HeroType.None;
		public InternalPlayer(byte photonId) {
			this.photonId = photonId;
		}
	}
	public string GetAccountID() {
		return accountID;
	}
	/// <summary>
	/// The local player's entry, under the photon id the lobby gave it in the room.
	/// </summary>
	InternalPlayer mePlayer {
		get {
			// Null until a MATCH message has added this client's own id, and null again after the
			// roster is cleared. team, selectedHero and GetPhotonId dereference it, so they need
			// an active room.
			InternalPlayer result = null;
			internalPlayers.TryGetValue(myPhotonId, out result);
            return result;
		}
	}
	public byte GetPhotonId {
		get {
			return mePlayer.photonId;
		}
	}
	public TeamMember team {
		get {
			return mePlayer.team;
		}
	}
	public HeroType selectedHero {
		get {
			return mePlayer.selectedHero;
		}
	}
    private bool connected = false;

    private bool connectSilently = false;
	private bool forceDisconnect = false;

	#region Unity built-in methods
	void Awake() {
		// Created in Awake, so m_rpc is set before any Start runs or StartClient is called.
		m_rpc = gameObject.AddComponent<LobbyClientRPC>().Init(this);
	}
	void Start() {
		// A true started flag skips the lookup of the object named MultiplayerSetupMatch, which
		// most message handlers use.
		if(started) {
			return;
		}
		multiplayerSetupMatch = GameObject.Find("MultiplayerSetupMatch").GetComponent<MultiplayerSetupMatch>();
	}
    public void OnApplicationPause(bool paused) {
        // QueuedToMatch is 7, so any state from 7 to 15 drops the lobby connection on pause. That
        // covers the queue, room, ready, game-server handover and the leaderboard, profile and
        // database screens.
        if (paused && ((byte)m_lobbyState) >= ((byte)LobbyClientState.QueuedToMatch)) {
            //disconnect if we are connected with the server
            ForceDisconnect();
        }
    }
	
	void Update() {
		UpdateLobbyStatus();
	}

	/// <summary>
	/// Applies the lobby server's calls that arrived since the last frame.
	/// </summary>
	void UpdateLobbyStatus() {
		// A drop is found by comparing the local flag with the transport's state; clearing the
		// flag means it is handled once. The warning shows only for unforced drops in states 6 to
		// 11, between the main menu and the game-server handover.
		if (connected && !m_rpc.Connected) {
			connected = false;
			connectionStatus = "disconnected";
			if (!forceDisconnect && m_lobbyState > LobbyClientState.MainMenu && m_lobbyState < LobbyClientState.ConnectingToGameServer)
				multiplayerSetupMatch.ShowMessage(Strings.MULTIPLAYER_MSG_CANT_CONNECT);
		}
		// Each call is a string array whose first element names the message; unrecognized names
		// fall through the switch. Fields are read with int, byte and long Parse, which throw on
		// malformed text.
		foreach (string[] call in m_rpc.Received()) {
			switch (call[0]) {
			case "LOGIN_OK":
				freeMatchesRemaining = int.Parse(call[1]);
				matchPrice = int.Parse(call[2]);
				// call[3] is a tick count, taken as UTC.
				expireDate = new DateTime(long.Parse(call[3]), DateTimeKind.Utc);
				// BringMenu leaves the state at LoginScreen; the next line then sets MainMenu.
				BringMenu();
				m_lobbyState = LobbyClientState.MainMenu;
				break;
			case "MATCH":
				// A new room: the roster is rebuilt from this client alone, whose id arrives in
				// call[2], so that mePlayer resolves. call[1] is the room name.
				internalPlayers.Clear();
				myPhotonId = byte.Parse(call[2]);
				internalPlayers[myPhotonId] = new InternalPlayer(myPhotonId);
				EnteringMatchAccessSequence(call[1]);
				break;
			case "JOINED":
				byte joined = byte.Parse(call[1]);
				if (!internalPlayers.ContainsKey(joined))
					internalPlayers[joined] = new InternalPlayer(joined);
				// The UI receives the newcomer with team NONE and -1 for the other three
				// arguments. The duplicate check above guards only the roster.
				multiplayerSetupMatch.AddToTeam(joined, PlayerData.TEAM_COLOR.NONE, -1, -1, -1);
				break;
			case "LEFT":
				RemoveOtherClient(byte.Parse(call[1]));
				break;
			case "TEAM":
				byte member = byte.Parse(call[1]);
				if (internalPlayers.ContainsKey(member)) {
					internalPlayers[member].team = (TeamMember)byte.Parse(call[2]);
					// Switching team clears the hero pick. The same byte is cast to TeamMember
					// here and to PlayerData.TEAM_COLOR below. The UI is updated even for an id
					// that is not in the roster.
					internalPlayers[member].selectedHero = HeroType.None;
				}
				multiplayerSetupMatch.AddToTeam(member, (PlayerData.TEAM_COLOR)byte.Parse(call[2]), -1, -1, -1);
				break;
			case "HERO":
				byte picker = byte.Parse(call[1]);
				HeroType hero = (HeroType)int.Parse(call[2]);
				if (internalPlayers.ContainsKey(picker))
					internalPlayers[picker].selectedHero = hero;
				// Maps the hero's enum value to its position in heroStatList by AutoID. A hero
				// with AutoID 7 at list position 2 becomes HeroSelected(picker, 2); when no entry
				// matches, the UI is left unchanged.
				int heroListIndex = multiplayerSetupMatch.heroStatList.FindIndex(h => h.AutoID == (int)hero);
				if (heroListIndex >= 0)
					multiplayerSetupMatch.HeroSelected(picker, (byte)heroListIndex);
				break;
			case "HERO_TAKEN":
				multiplayerSetupMatch.HeroNotAvailable();
				break;
			case "PLAYER":
				byte id = byte.Parse(call[1]);
				if (!internalPlayers.ContainsKey(id))
					internalPlayers[id] = new InternalPlayer(id);
				// Reads the id from position 1, team from 3 and hero from 4. A missing entry is
				// created, and the player is marked ready.
				internalPlayers[id].team = (TeamMember)byte.Parse(call[3]);
				internalPlayers[id].selectedHero = (HeroType)int.Parse(call[4]);
				internalPlayers[id].ready = true;
				break;
			case "GAME":
				gameServerHostName = call[1];
				gameServerPort = int.Parse(call[2]);
				ConnectToGameServer();
				break;
			case "ERROR":
				errorFromServer = call[1];
				break;
			}
		}
	}

	/// <summary>
	/// The lobby handed over the game server: the match scene is loaded with the room's players.
	/// </summary>
	void ConnectToGameServer() {
		m_lobbyState = LobbyClientState.ConnectingToGameServer;
		// team and selectedHero read mePlayer, so a MATCH must have been handled before GAME
		// arrives.
		playerTeam = team;
		heroIndex = selectedHero;
		playerName = accountID;
		isMatchActive = true;
		List<PlayerData> players = new List<PlayerData>();
		foreach (InternalPlayer p in internalPlayers.Values)
			players.Add(new PlayerData(p.photonId == myPhotonId ? accountID : string.Empty, p.photonId, (PlayerData.TEAM_COLOR)p.team, -1));
		LoadingManager.instance.SetLoadingMultiplayerLevel(MATCH_SCENE, true, players.ToArray());
	}
	#endregion
    
    #region PUBLIC methods used to access the controller from the UI	
	public void StartClient(string accountID, bool connectSilently) {
		this.connectSilently = connectSilently;
		isMatchActive = false;
		this.accountID = accountID;
		// Cleared so that a later unforced drop is reported again.
		forceDisconnect = false;
		m_lobbyState = LobbyClientState.Connecting;
		// When connecting fails, nothing is sent and the state stays at ConnectionFailed.
		connected = m_rpc.Connect(lobbyServerHost, lobbyServerPort);
		if (!connected) {
			connectionStatus = "connection failed";
			m_lobbyState = LobbyClientState.ConnectionFailed;
			return;
		}
		connectionStatus = "connected";
		m_rpc.Send("LOGIN", accountID);
		m_lobbyState = LobbyClientState.WaitingForLoginOK;
	}
	
	public void QueuePlayNow() {
		m_rpc.Send("QUEUE");
		m_lobbyState = LobbyClientState.QueuedToMatch;
	}
	public void PlayNow() {
		m_rpc.Send("QUEUE");
		m_lobbyState = LobbyClientState.QueuedToMatch;
	}
	public void TryToFindMatchServer() {
	}
	public void InviteGroup(string sendInvites) {
		sendInvites = accountID + "," + sendInvites;
	}
	public void SetReady() {
		m_rpc.Send("READY");
		m_lobbyState = LobbyClientState.Ready;
	}
	public void QuitServer() {
		m_rpc.Send("LEAVE");
		ResetToMainMenuState();
	}
	
	private void ResetToMainMenuState() {
		m_lobbyState = LobbyClientState.MainMenu;
		internalPlayers.Clear();
		errorFromServer = string.Empty;
		displayHudMessage = string.Empty;
		matchRoomName = string.Empty;
		// Restores the sleep timeout saved under lastScreenTimeout; with no saved value, the
		// current timeout is kept.
		Screen.sleepTimeout = PlayerPrefs.GetInt("lastScreenTimeout", Screen.sleepTimeout);
	}
	
	private void RemoveOtherClient(byte photonId) {
		// The UI entry is removed even when the id is not in the roster.
		multiplayerSetupMatch.RemoveFromTeam(photonId);
		if (internalPlayers.ContainsKey(photonId)) {
			internalPlayers.Remove(photonId);
		}
	}
	
	public void JoinBlueTeam() {
		m_rpc.Send("TEAM", (byte)TeamMember.Blue);
	}
	public void JoinRedTeam() {
		m_rpc.Send("TEAM", (byte)TeamMember.Red);
	}
	public void SwichToBlueTeam() {
		m_rpc.Send("TEAM", (byte)TeamMember.Blue);
	}
	public void SwitchToRedTeam() {
		m_rpc.Send("TEAM", (byte)TeamMember.Red);
	}
    //called right before selecting the character
    public void SetCharacterSelection() {
        m_lobbyState = LobbyClientState.CharacterSelection;
    }
	public void SelectHero(HeroType hero) {
		m_rpc.Send("HERO", (int)hero);
	}
	public void SelectSkin(int index) {
		SkinIndex = index;
		m_rpc.Send("SKIN", index);
	}
	public void ForceDisconnect() {
		forceDisconnect = true;
		// connected is cleared before disconnecting, so UpdateLobbyStatus does not handle this as
		// a drop; forceDisconnect also suppresses the warning.
		connected = false;
		m_rpc.Disconnect();
		m_lobbyState = LobbyClientState.Connecting;
	}
    public void UpdateExpireDate(TimeSpan days) {
		// Only the whole-day part is sent: a span of 1.5 days sends 1.
		m_rpc.Send("EXPIRE", days.Days);
    }
	
	void BringMenu() {
		// ServerTime comes from this device's clock at login.
		MultiplayerSetupMatch.ServerTime = DateTime.UtcNow;
		multiplayerSetupMatch.ChangeAccountID(accountID);
            // The state passes through Validating and LoginScreen here; UpdateLobbyStatus sets
            // MainMenu right after.
            m_lobbyState = LobbyClientState.Validating;
            eloRating = 0;
            // The lobby reports the free matches (10 for a new account) and the access expiry.
            Profile.instance.Save(SaveKey.MULTIPLAYER_FREE_MATCHS_REMAINING, freeMatchesRemaining);
            Profile.instance.Save(SaveKey.MULTIPLAYER_CRYSTAL_MATCH_PRICE, matchPrice);
            multiplayerSetupMatch.LoadExpireData(expireDate);
            // The setup screen opens only for a non-silent login when the setup screen has not
            // timed out. The free matches, price and expiry are stored either way.
            if (!connectSilently && !multiplayerSetupMatch.didTimeout) {
                multiplayerSetupMatch.BringMultiplayerSetupMatch(matchPrice, freeMatchesRemaining);
            }
            m_lobbyState = LobbyClientState.LoginScreen;
	}
	
	void EnteringMatchAccessSequence(string roomName) {
		multiplayerSetupMatch.BringSelectScreen();
		matchRoomName = roomName;
		m_lobbyState = LobbyClientState.MatchAccessSequence;
		// Clears any error left over from an earlier room.
		errorFromServer = string.Empty;
	}
	#endregion
}
