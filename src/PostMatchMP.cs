/*
 * Collects match counters for six player slots, works out gold rewards on the server and fills the
 * post-match scoreboard on clients. During play AddKill raises kill counters. When the server
 * calls MatchEnded(int), it reads level, XP and deaths from NetAIStats, sends a summary string to
 * GameServer, and two seconds later runs ClientPostMatch. ClientPostMatch works out rewards and
 * sends every slot's numbers by RPC to the other peers. There ShowPostMatch parses them, refreshes
 * labels and icons, credits the local player's gold and starts the end effect. Slots 0-2 form team
 * 0 and slots 3-5 team 1.
 */
using UnityEngine;

public class PostMatchMP : MonoBehaviour {
	
	/// <summary>
	/// Set by the first instance to wake; a later duplicate destroys its own GameObject.
	/// </summary>
	public static PostMatchMP instance;
	
	/// <summary>
	/// Found in Start; AddKill and the post-match code dereference it, so they need Start to have
	/// run first.
	/// </summary>
	private NetAIStats aiStats ;
	private Options options ;

	/// <summary>
	/// These per-slot arrays are indexed by match slot, and the loops here index slots 0-5, so each
	/// needs six entries.
	/// </summary>
	public SimpleSprite[] heroIcons ;
	public Renderer[] heroIconBorders ;
	
	public SpriteText labelMinionKills ;
	public SpriteText labelHeroKills ;
	public SpriteText labelDeaths ;
	public SpriteText labelStructuresDestroyed ;
	
	public SpriteText labelLevel ;
	public SpriteText labelXPEarned ;
	
	public SpriteText[] valuesPlayerNames ;
	public SpriteText[] valuesMinionKills ;
	public SpriteText[] valuesHeroKills ;
	public SpriteText[] valuesDeaths ;
	public SpriteText[] valuesStructuresDestroyed ;
	
	public SpriteText[] valuesLevel ;
	public SpriteText[] valuesXPEarned ;
	
	public SpriteText rewardTitle ;
	
	public SpriteText rewardMatch ;
	public SpriteText rewardVictoryBonus ;
	public SpriteText rewardHeroKills ;
	public SpriteText rewardStructuresKills ;
	public SpriteText rewardFewerDeaths ;
	public SpriteText rewardTotal ;
	
	public SpriteText rewardValueMatch ;
	public SpriteText rewardValueVictoryBonus ;
	public SpriteText rewardValueHeroKills ;
	public SpriteText rewardValueStructuresKills ;
	public SpriteText rewardValueFewerDeaths ;
	public SpriteText rewardValueTotal ;
	
	public SpriteText labelMatchDuration ;
	
	public SpriteText labelBtnNext ;
	
	public EndGameEffect endGameEffect ;
	
	private bool postMatchStarted = false ;
	
	/// <summary>
	/// Counters indexed by match slot. MatchEnded sets all six to -1 for an empty slot, and
	/// UpdateLabels shows any negative value as a blank.
	/// </summary>
	private int[] iMinionKills 				= new int[6] ;
	private int[] iHeroKills				= new int[6] ;
	private int[] iDeaths					= new int[6] ;
	private int[] iStructuresDestroyed		= new int[6] ;
	private int[] iLevel					= new int[6] ;
	private int[] iXPEarned					= new int[6] ;
	
	/// <summary>
	/// Rewards per slot, computed by the server in ClientPostMatch and handed over with the counters.
	/// </summary>
	private int[] iRewardMatch			    = new int[6] ;
	/// <summary>
	/// An empty slot keeps zero in every reward array, since ClientPostMatch skips it.
	/// </summary>
	private int[] iRewardVictoryBonus		= new int[6] ;
	private int[] iRewardHeroKills			= new int[6] ;
	private int[] iRewardStructuresKills	= new int[6] ;
	private int[] iRewardFewerDeaths  		= new int[6] ;
	private int[] iRewardTotal				= new int[6] ;
	
	/// <summary>
	/// Stays -1 until a winner is known, then holds the team number that is compared with slot / 3.
	/// </summary>
	private int victoryTeam = -1 ;
    
    /// <summary>
    /// True once the winning team is known: on the server from MatchEnded(int), on a client from
    /// ShowPostMatch.
    /// </summary>
    public bool MatchEnded()
    
    {
        return victoryTeam >= 0;
    }
    
	// Use this for initialization
	void Awake () {
		
		if( instance == null ) {
			
			instance = this ;
			
		} else {
			
			Destroy( gameObject ) ;
			
		}
		
	}
	
	// Use this for initialization
	void Start () {
		
		aiStats = FindObjectOfType(typeof(NetAIStats)) as NetAIStats ;
		options = FindObjectOfType(typeof(Options)) as Options ;
		
		// The static captions are set once from Strings; only the value labels change later, in
		// UpdateLabels.
		labelMinionKills.Text = Strings.POSTMATCH_MINION_KILLS ;
		labelHeroKills.Text = Strings.POSTMATCH_HERO_KILLS ;
		labelDeaths.Text = Strings.POSTMATCH_DEATHS ;
		labelStructuresDestroyed.Text = Strings.POSTMATCH_STRUCTURES_DESTROYED ;
		
		labelLevel.Text = Strings.MENU_LEVEL ;
		labelXPEarned.Text = Strings.POSTMATCH_XP_EARNED ;
		
		labelBtnNext.Text = Strings.MULTIPLAYER_POST_MATCH_NEXT ;
		
		rewardTitle.Text = Strings.POSTMATCH_REWARDS ;
		
		rewardMatch.Text = Strings.POSTMATCH_PLAYED_MATCH ;
		rewardVictoryBonus.Text = Strings.POSTMATCH_VICTORYBONUS ;
		rewardHeroKills.Text = Strings.POSTMATCH_MOST_HERO_KILLS ;
		rewardStructuresKills.Text = Strings.POSTMATCH_MOST_STRUCTURES_DESTROYED ;
		rewardFewerDeaths.Text = Strings.POSTMATCH_FEWER_DEATHS ;
		rewardTotal.Text = Strings.POSTMATCH_TOTAL ;
		
	}
	
	/// <summary>
	/// Counts one kill for the killer's slot, choosing the counter from the victim code: -1 counts
	/// a minion, -2 or -3 a structure, and a player index a hero. Other negative codes add nothing.
	/// </summary>
	public void AddKill( int victimIndex, int killerIndex )
	{
		// Killer codes outside the slot range, including negative ones, are dropped before any
		// array is touched.
		if( killerIndex < 0 || killerIndex >= aiStats.matchPlayers.Length )
		{
			return;
		}
		
		if( victimIndex == -1 )
		{
			iMinionKills[killerIndex]++ ;
		}
		else if( victimIndex == -2 || victimIndex == -3 )
		{
			
			iStructuresDestroyed[killerIndex] += 1 ;
			
		}
		else if( victimIndex >= 0 && victimIndex <= aiStats.matchPlayers.Length )
		{
			iHeroKills[killerIndex]++ ;
		}
	}
	
	/// <summary>
	/// Runs only on the server; clients learn the winner from ShowPostMatch.
	/// </summary>
	public void MatchEnded( int victoriousTeam )
	{
		
		if( !uLink.Network.isServer ) return ;
		
		// Stored first, so the bool MatchEnded() reports true on the server from here on.
		victoryTeam = victoriousTeam ;
		
		string[] playerAccountID = new string[ 6 ] ;
		
		for( int i=0; i<6; i++ )
		{
			// For an occupied slot, level, XP and deaths come from the player stats, while minion,
			// hero and structure counts stay as AddKill left them.
			if( aiStats.matchPlayers[ i ] != null )
			{
				
				iLevel[ i ] = aiStats.matchPlayers[ i ].levelCurrent ;
				// XP earned is current XP plus total amount, truncated to int; for example, 40.5 +
				// 1200 gives 1240.
				iXPEarned[ i ] = (int)( aiStats.matchPlayers[i].xpCurrent +  aiStats.matchPlayers[i].xpTotalAmount ) ;
				iDeaths[ i ] = aiStats.matchPlayers[ i ].totalDead ;
				
				// Split keeps only the text before the first separator, or the whole ID when it
				// has none.
				playerAccountID[ i ] = aiStats.matchPlayers[ i ].accountID.Split( new string[]{ "_|#|#|#|#|_" }, System.StringSplitOptions.None )[ 0 ] ;
				
			}
			else
			{
				
				// For an empty slot, its icon, border and name are hidden and every counter is set
				// to -1, so the labels show blanks.
				heroIcons[ i ].enabled = false ;
				heroIconBorders[ i ].enabled = false ;
				valuesPlayerNames[ i ].Text = string.Empty ;
				
				iMinionKills[ i ] = -1 ;
				iHeroKills[ i ] = -1 ;
				iDeaths[ i ] = -1 ;
				iStructuresDestroyed[ i ] = -1 ;
				iLevel[ i ] = -1 ;
				iXPEarned[ i ] = -1 ;
				
				playerAccountID[ i ] = "_|||_null_|||_" ;
				
			}
		}
		
		
		//Enviar
		aiStats = FindObjectOfType(typeof(NetAIStats)) as NetAIStats ;
		
		// Summary for GameServer: UTC time, winning team and timer text, then one block per slot.
		// Each block holds account ID, team digit (0 for slots 0-2, 1 for 3-5), minion kills, hero
		// kills, structures, deaths and level. Fields are split by newline and blocks by _###_.
		string T = System.DateTime.UtcNow.ToString( ) + "\n" + victoryTeam + "\n" + aiStats.timerLabel.Text + "_###_" +
			
			playerAccountID[0] + "\n0\n" + iMinionKills[0] + "\n" + iHeroKills[0] + "\n" + iStructuresDestroyed[0] + "\n" + iDeaths[0] + "\n" + iLevel[0]  + "_###_" +
				playerAccountID[1] + "\n0\n" + iMinionKills[1] + "\n" + iHeroKills[1] + "\n" + iStructuresDestroyed[1] + "\n" + iDeaths[1] + "\n" + iLevel[1]  + "_###_" +
				playerAccountID[2] + "\n0\n" + iMinionKills[2] + "\n" + iHeroKills[2] + "\n" + iStructuresDestroyed[2] + "\n" + iDeaths[2] + "\n" + iLevel[2]  + "_###_" +
				playerAccountID[3] + "\n1\n" + iMinionKills[3] + "\n" + iHeroKills[3] + "\n" + iStructuresDestroyed[3] + "\n" + iDeaths[3] + "\n" + iLevel[3]  + "_###_" +
				playerAccountID[4] + "\n1\n" + iMinionKills[4] + "\n" + iHeroKills[4] + "\n" + iStructuresDestroyed[4] + "\n" + iDeaths[4] + "\n" + iLevel[4]  + "_###_" +
				playerAccountID[5] + "\n1\n" + iMinionKills[5] + "\n" + iHeroKills[5] + "\n" + iStructuresDestroyed[5] + "\n" + iDeaths[5] + "\n" + iLevel[5]  ;
		
		// Deferred two seconds. Kills that AddKill counts in the meantime reach the rewards and
		// the client RPC, but not the string T built above.
		Invoke("ClientPostMatch",2.0f) ;
		
		GameServer g = FindObjectOfType(typeof(GameServer)) as GameServer ;
		
		g.SetPostMatchResults( T ) ;
		
	}
	
	/// <summary>
	/// Hands the winner and every slot's counters to the clients, each slot as "minion kills, hero
	/// kills, deaths, structures, level, XP" and its six rewards (computed here, once the last
	/// kills are counted), the slots joined by ";".
	/// </summary>
	void ClientPostMatch() {
		
		// Rewards in gold: the match's kills at the stats' gold per kill, the victory bonus for the
		// winning team, and a hero's, a tower's and the invincibility gold for the most hero kills,
		// the most structures destroyed and the fewest deaths.
		int fewestDeaths = int.MaxValue, mostHeroKills = 1, mostStructures = 1 ;
		// The first pass finds the fewest deaths among occupied slots, skipping -1, and the
		// highest hero and structure counts. Those maxima start at 1, so a slot with zero of
		// either never earns that bonus.
		for( int i=0; i<6; i++ )
		{
			if( iDeaths[ i ] >= 0 ) fewestDeaths = Mathf.Min( fewestDeaths, iDeaths[ i ] ) ;
			mostHeroKills = Mathf.Max( mostHeroKills, iHeroKills[ i ] ) ;
			mostStructures = Mathf.Max( mostStructures, iStructuresDestroyed[ i ] ) ;
		}
		for( int i=0; i<6; i++ )
		{
			if( aiStats.matchPlayers[ i ] == null ) continue ;
			// Example: 10 minion, 2 hero and 1 structure kills, at 20, 300 and 150 gold each, give
			// 200 + 600 + 150 = 950.
			iRewardMatch[ i ] = (int)( aiStats.goldPerMinion * iMinionKills[ i ] + aiStats.goldPerHero * iHeroKills[ i ] + aiStats.goldPerTower * iStructuresDestroyed[ i ] ) ;
			// Integer division maps slot to team: slots 3, 4 and 5 give 1, so they get
			// MapInfoLoader.victoryBonus only when team 1 won.
			iRewardVictoryBonus[ i ] = i / 3 == victoryTeam ? MapInfoLoader.victoryBonus : 0 ;
			// Every tied slot earns the bonus: with hero kills 3, 5 and 5, the two slots at 5 each
			// get goldPerHero.
			iRewardHeroKills[ i ] = iHeroKills[ i ] == mostHeroKills ? (int)aiStats.goldPerHero : 0 ;
			iRewardStructuresKills[ i ] = iStructuresDestroyed[ i ] == mostStructures ? (int)aiStats.goldPerTower : 0 ;
			iRewardFewerDeaths[ i ] = iDeaths[ i ] == fewestDeaths ? (int)aiStats.goldInvincibility : 0 ;
			iRewardTotal[ i ] = iRewardMatch[ i ] + iRewardVictoryBonus[ i ] + iRewardHeroKills[ i ] + iRewardStructuresKills[ i ] + iRewardFewerDeaths[ i ] ;
		}
		
		// Each slot becomes twelve comma-separated numbers ending in ';', in the order
		// ShowPostMatch parses them, so both sides must change together.
		string stats = string.Empty ;
		for( int i=0; i<6; i++ )
			stats += iMinionKills[ i ] + "," + iHeroKills[ i ] + "," + iDeaths[ i ] + "," + iStructuresDestroyed[ i ] + "," + iLevel[ i ] + "," + iXPEarned[ i ] + "," +
				iRewardMatch[ i ] + "," + iRewardVictoryBonus[ i ] + "," + iRewardHeroKills[ i ] + "," + iRewardStructuresKills[ i ] + "," + iRewardFewerDeaths[ i ] + "," + iRewardTotal[ i ] + ";" ;
		
		// RPCMode.Others sends to every peer except this one, so the server itself does not run
		// ShowPostMatch.
		GetComponent<uLink.NetworkView>().RPC( "ShowPostMatch", uLink.RPCMode.Others, victoryTeam, stats ) ;
		
	}
	
	/// <summary>
	/// Parses the string built in ClientPostMatch. The trailing ';' leaves a seventh empty piece,
	/// which the six-slot loop never reads.
	/// </summary>
	void ShowPostMatch( int victoriousTeam, string stats ) {
		
		victoryTeam = victoriousTeam ;
		string[] slots = stats.Split( ';' ) ;
		for( int i=0; i<6; i++ )
		{
			// Fields are read by position: 0-5 are counters and 6-11 rewards. int.Parse throws on
			// a non-numeric field.
			string[] v = slots[ i ].Split( ',' ) ;
			iMinionKills[ i ] = int.Parse( v[ 0 ] ) ;
			iHeroKills[ i ] = int.Parse( v[ 1 ] ) ;
			iDeaths[ i ] = int.Parse( v[ 2 ] ) ;
			iStructuresDestroyed[ i ] = int.Parse( v[ 3 ] ) ;
			iLevel[ i ] = int.Parse( v[ 4 ] ) ;
			iXPEarned[ i ] = int.Parse( v[ 5 ] ) ;
			iRewardMatch[ i ] = int.Parse( v[ 6 ] ) ;
			iRewardVictoryBonus[ i ] = int.Parse( v[ 7 ] ) ;
			iRewardHeroKills[ i ] = int.Parse( v[ 8 ] ) ;
			iRewardStructuresKills[ i ] = int.Parse( v[ 9 ] ) ;
			iRewardFewerDeaths[ i ] = int.Parse( v[ 10 ] ) ;
			iRewardTotal[ i ] = int.Parse( v[ 11 ] ) ;
		}
		
		Debug.Log( "PostMatchMP: match over, team " + victoryTeam + " wins" ) ;
		UpdateLabels() ;
		// Slots 0-2 are team 0: this player's team won or lost (NetAIStats counts a win for the blue
		// side, the player's side as in single player); its rewards are credited.
		int inx = NetInputController.instance.heroInfo.matchIndex ;
		// Example: local slot 4 gives 4 / 3 = 1, so victory holds only when team 1 won.
		bool victory = victoryTeam == inx / 3 ;
		if( victory ) aiStats.SetMatchWin( LayerMask.NameToLayer( "BlueSide" ) ) ;
		// The gold added is the slot's total, the sum of all five reward parts.
		Profile.instance.AddGold( iRewardTotal[ inx ] ) ;
		// The coroutine runs on endGameEffect's own component, with the win flag and this frame's
		// delta time.
		endGameEffect.StartCoroutine( endGameEffect.SetAlpha( victory, Time.deltaTime ) ) ;
		
	}
	
	
	/// <summary>
	/// Dismisses the end effect and puts this object at the world origin.
	/// </summary>
	public void ShowStats()
	{
		endGameEffect.Dismiss();
		transform.position = Vector3.zero;
	}
	
	void LeaveGame()
	{			
		GameClient.isQuitingMatch = true ;
		uLink.Network.Disconnect() ;
		NetSceneInitializer.instance.QuitMatch() ;
	}
	
	/// <summary>
	/// Writes the per-slot counters, blanking negative ones, then the icons and names, then the
	/// local player's rewards and the match duration.
	/// </summary>
	void UpdateLabels()
	{
		for ( int i = 0; i < 6; ++ i )
		{
			
			if( iMinionKills[ i ] >= 0 ) valuesMinionKills[ i ].Text = iMinionKills[ i ].ToString() ; else valuesMinionKills[ i ].Text = string.Empty ;
			if( iHeroKills[ i ] >= 0 ) valuesHeroKills[ i ].Text = iHeroKills[ i ].ToString() ; else valuesHeroKills[ i ].Text = string.Empty ;
			if( iDeaths[ i ] >= 0 ) valuesDeaths[ i ].Text = iDeaths[ i ].ToString() ; else valuesDeaths[ i ].Text = string.Empty ;
			if( iStructuresDestroyed[ i ] >= 0 ) valuesStructuresDestroyed[ i ].Text = iStructuresDestroyed[ i ].ToString() ; else valuesStructuresDestroyed[ i ].Text = string.Empty ;
			
			if( iLevel[ i ] >= 0 ) valuesLevel[ i ].Text = iLevel[ i ].ToString() ; else valuesLevel[ i ].Text = string.Empty ;
			// A negative XP marks an empty slot, so that slot's border, icon and name are hidden
			// as well.
			if( iXPEarned[ i ] >= 0 ) valuesXPEarned[ i ].Text = iXPEarned[ i ].ToString() ; else {
				
				valuesXPEarned[ i ].Text = string.Empty ;
				heroIconBorders[ i ].enabled = false ;
				heroIcons[ i ].enabled = false ;
				valuesPlayerNames[ i ].Text = string.Empty ;
				
			}
			
		}
		
		// Runs after the blanking above. It first turns off every icon renderer, then turns on
		// only the slots with a proxy or the local hero.
		UpdateIcons();
		
		// The reward labels show only the local player's slot.
		int inx = NetInputController.instance.heroInfo.matchIndex ;
		
		rewardValueMatch.Text = iRewardMatch[ inx ].ToString() ;
		rewardValueVictoryBonus.Text = iRewardVictoryBonus[ inx ].ToString() ;
		rewardValueHeroKills.Text = iRewardHeroKills[ inx ].ToString() ;
		rewardValueStructuresKills.Text = iRewardStructuresKills[ inx ].ToString() ;
		rewardValueFewerDeaths.Text = iRewardFewerDeaths[ inx ].ToString() ;
		rewardValueTotal.Text = iRewardTotal[ inx ].ToString() ;
		
		// The '@' characters are stripped from the timer text, which is read here before
		// RemoveTimerText is called.
		labelMatchDuration.Text = Strings.POSTMATCH_MATCH_DURATION + ": " +  aiStats.timerLabel.Text.Replace("@",string.Empty) ;
		aiStats.RemoveTimerText();
		
	}
	
	void UpdateIcons()
	{
		// Every icon renderer starts off, so a slot without a proxy or the local hero stays
		// hidden.
		for ( int i = 0; i < heroIcons.Length; ++ i )
		{
			heroIcons[i].GetComponent<Renderer>().enabled = false ;
		}
		
		// Each proxy shows its hero's icon material with the shared icon UV rectangle from
		// Constants and writes its user name into its slot.
		for( int i=0; i<NetInputController.instance.myProxies.Count; i++ ) {
			
			heroIcons[ NetInputController.instance.myProxies[ i ].matchIndex ].GetComponent<Renderer>().enabled = true ; ;
			heroIcons[ NetInputController.instance.myProxies[ i ].matchIndex ].SetMaterial( NetInputController.instance.myProxies[i].heroStats.heroIconsMaterial ) ;
			heroIcons[ NetInputController.instance.myProxies[ i ].matchIndex ].SetPixelDimensions( new Vector2( Constants.UV_HERO_ICON.width, Constants.UV_HERO_ICON.height ) );
			heroIcons[ NetInputController.instance.myProxies[ i ].matchIndex ].SetLowerLeftPixel( new Vector2( Constants.UV_HERO_ICON.x, Constants.UV_HERO_ICON.y ) );
			
            valuesPlayerNames[NetInputController.instance.myProxies[i].matchIndex].Text = NetInputController.instance.myProxies[i].userName;
        }
		
		// The local hero is set last, so its icon and name win if a proxy shares its slot.
		heroIcons[ NetInputController.instance.heroInfo.matchIndex ].GetComponent<Renderer>().enabled = true ;;
		heroIcons[ NetInputController.instance.heroInfo.matchIndex ].SetMaterial( NetInputController.instance.heroInfo.heroStats.heroIconsMaterial ) ;
		heroIcons[ NetInputController.instance.heroInfo.matchIndex ].SetPixelDimensions( new Vector2( Constants.UV_HERO_ICON.width, Constants.UV_HERO_ICON.height ) );
		heroIcons[ NetInputController.instance.heroInfo.matchIndex ].SetLowerLeftPixel( new Vector2( Constants.UV_HERO_ICON.x, Constants.UV_HERO_ICON.y ) );
        
        valuesPlayerNames[ NetInputController.instance.heroInfo.matchIndex ].Text = NetInputController.instance.heroInfo.userName;
		
	}
	
	
	void OnDestroy() {
	
		// Only the registered instance clears the static, so destroying a duplicate leaves it in
		// place.
		if( instance == this ) {
			instance = null ;
		}
		
	}
	
}
