using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Lobby state for the local player's team, hero, skin and match. The statics carry these values
/// across scene loads.
/// </summary>
public class LobbyClient : MonoBehaviour
{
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
	/// <summary>
	/// Length of the gc_ and of_ prefixes.
	/// </summary>
	private const int AccountSystemPrefixLength = 3;

	/// <summary>
	/// The declared order matters: OnApplicationPause treats every value from QueuedToMatch upward
	/// as in or near a match.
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
	private int spaceBeforeLowerButtons = 60;
	public MultiplayerSetupMatch multiplayerSetupMatch;
	
	private LobbyClientRPC m_rpc;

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
	/// Always null here, so GetPhotonId, team and selectedHero throw NullReferenceException when
	/// read.
	/// </summary>
	InternalPlayer mePlayer {
		get {
			InternalPlayer result = null;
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
	}
	void Start() {
		// A client already marked started skips looking up the setup object again.
		if(started) {
			return;
		}
		multiplayerSetupMatch = GameObject.Find("MultiplayerSetupMatch").GetComponent<MultiplayerSetupMatch>();
	}
    public void OnApplicationPause(bool paused) {
        // Pausing from QueuedToMatch onward forces a disconnect; pausing earlier keeps the
        // connection.
        if (paused && ((byte)m_lobbyState) >= ((byte)LobbyClientState.QueuedToMatch)) {
            //disconnect if we are connected with the server
            ForceDisconnect();
        }
    }
	
	void UpdateLobbyStatus() {        
		Debug.Log("TODO: update lobby");
	}
	#endregion
    
    #region PUBLIC methods used to access the controller from the UI	
	public void StartClient(string accountID, bool connectSilently) {
		this.connectSilently = connectSilently;
		isMatchActive = false;
	}
	
	public void QueuePlayNow() {
	}
	public void PlayNow() {
		m_lobbyState = LobbyClientState.QueuedToMatch;
	}
	public void TryToFindMatchServer() {
	}
	public void InviteGroup(string sendInvites) {
		sendInvites = accountID + "," + sendInvites;
	}
	public void SetReady() {
		m_lobbyState = LobbyClientState.Ready;
	}
	public void QuitServer() {
		ResetToMainMenuState();
	}
	
	private void ResetToMainMenuState() {
		m_lobbyState = LobbyClientState.MainMenu;
		internalPlayers.Clear();
		errorFromServer = string.Empty;
		displayHudMessage = string.Empty;
		matchRoomName = string.Empty;
		// Restores the screen sleep timeout saved under lastScreenTimeout, or keeps the current
		// value if none was saved.
		Screen.sleepTimeout = PlayerPrefs.GetInt("lastScreenTimeout", Screen.sleepTimeout);
	}
	
	private void RemoveOtherClient(byte photonId) {
		// The player is removed from the setup screen's team even when it is not in
		// internalPlayers.
		multiplayerSetupMatch.RemoveFromTeam(photonId);
		if (internalPlayers.ContainsKey(photonId)) {
			internalPlayers.Remove(photonId);
		}
	}
	
	public void JoinBlueTeam() {
	}
	public void JoinRedTeam() {
	}
	public void SwichToBlueTeam() {
	}
	public void SwitchToRedTeam() {
	}
    //called right before selecting the character
    public void SetCharacterSelection() {
        m_lobbyState = LobbyClientState.CharacterSelection;
    }
	public void SelectHero(HeroType hero) {
	}
	public void SelectSkin(int index) {
		SkinIndex = index;
	}
	public void ForceDisconnect() {
	}
    public void UpdateExpireDate(TimeSpan days) {
    }
	
	void BringMenu() {
		// Server time is taken from the local UTC clock.
		MultiplayerSetupMatch.ServerTime = DateTime.UtcNow;
        accountID = "test";
		multiplayerSetupMatch.ChangeAccountID(accountID);
            m_lobbyState = LobbyClientState.Validating;
            eloRating = 0;
            freeMatchesRemaining = 10;
            multiplayerSetupMatch.LoadExpireData(DateTime.UtcNow);
            // Silent connects and timed-out setups skip showing the match setup screen; the state
            // still moves on to LoginScreen.
            if (!connectSilently && !multiplayerSetupMatch.didTimeout) {
                multiplayerSetupMatch.BringMultiplayerSetupMatch(10, freeMatchesRemaining);
            }
            m_lobbyState = LobbyClientState.LoginScreen;
	}
	
	void EnteringMatchAccessSequence(string roomName) {
		multiplayerSetupMatch.BringSelectScreen();
		matchRoomName = roomName;
		m_lobbyState = LobbyClientState.MatchAccessSequence;
		errorFromServer = string.Empty;
	}
	#endregion
}
