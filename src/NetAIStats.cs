/*
 * Tracks one networked match: it places up to six heroes in fixed slots, counts deaths per side,
 * skill casts and wins, and answers objective queries from those counters. Start must run first,
 * because it resolves the layer ids that every side check compares against. OnStartMatch starts
 * the per-second SubTimer clock and sets matchStarted, which lets the self-rescheduling
 * XpOrbOverTime loop start paying XP and orbs based on matchTimer. The SetDead methods share
 * SetBonus to reward nearby enemy heroes and then move the victim to the Morto layer, so a
 * repeated report of the same death is ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;

public class NetAIStats : MonoBehaviour 
{ 
	#region TOWERS
	[HideInInspector]
	public List<NetAttributesController> redTowers;
	[HideInInspector]
	public List<NetAttributesController> blueTowers;
	#endregion
	#region NEXUS
	[HideInInspector]
	public NetAttributesController redNexus;
	[HideInInspector]
	public NetAttributesController blueNexus;
	#endregion
	#region MINIONS
	[HideInInspector]
	public List<NetAttributesController> redMinionsInLaneA;
	[HideInInspector]
	public List<NetAttributesController> redMinionsInLaneB;	
	[HideInInspector]
	public List<NetAttributesController> blueMinionsInLaneA;
	[HideInInspector]
	public List<NetAttributesController> blueMinionsInLaneB;
	#endregion
	
	private int redSideLayer;
	private int blueSideLayer;
	private int mortoLayer;
	private int redStructuresLayer;
	private int blueStructuresLayer;
	
	//Variáveis de controle
	private int maxValue = 0;
	
	public float xpPerMinion;
	public float goldPerMinion;
	public float xpPerTower;
	public float goldPerTower;
	public float xpPerHero;
	public float goldPerHero;	
	public float goldDominance;
	public float goldInvincibility;
	public float goldKillingSpree;
	public float goldSpeedrun;
	private int totalSpecificHeroKilll;
	
	public int crystalBonus;
	
	/// <summary>
	/// Slots 0–2 hold blue heroes and slots 3–5 hold red heroes, filled in arrival order by SetHero
	/// through indexBlue and indexRed. SetBonus relies on this split to pick which three slots to
	/// reward.
	/// </summary>
	public NetAttributesController[] matchPlayers = new NetAttributesController[6];
	int indexRed = 3;
	int indexBlue = 0;
	
	public SpriteText timerLabel;
	
	int tmpBlueKillingSpree;
	int blueKillingSpree;
	
	int globalDeadRedMinion;
	int globalDeadRedHero;
	int globalDeadRedTower;
	
	int achievementDeadRedMinion;
	int achievementDeadRedHero;
	int achievementDeadRedTower;
	
	int matchDeadRedMinion;
	int matchDeadRedHero;
	
	int matchDeadBlueHero;
	int matchDeadRedTower;
	int matchDeadBlueTower;
	
	int globalMatchWins;
	int achievementMatchWins;
	
	int[] globalSkillCast = new int[4];
	int[] achievementSkillCast = new int[4];
	int[] matchSkillCast = new int[4];
	
	bool winThisMatch;
	
	public float orbPerMinion = 1f;
	public float orbPerTower = 2f;
	public float orbPerHero = 3f;
	public float xpPerSecond = 3f;
	public float orbPerSecond = 3f;
	
	/// <summary>
	/// Frame time accumulated by Update until the match ends. It is separate from matchTimer, which
	/// SubTimer counts in whole seconds and which drives XP and orb payouts.
	/// </summary>
	float timeMatch;
	public float maxDistanceToEarnXP = 10f;
	public float timeToBonus;
	
	int timeCount = 1;
	
	private int random;
	
	public int matchTimer;
	
	/// <summary>
	/// Heroes whose layer is neither side are ignored. After the new hero is placed, every other
	/// occupied slot gets SetMatchIndex called again with the index it already holds.
	/// </summary>
	public void SetHero(NetAttributesController hero)
	{
		if(hero.myLayer == blueSideLayer)
		{
			matchPlayers[indexBlue] = hero;
			matchPlayers[indexBlue].SetMatchIndex(indexBlue);
			
			for(int i=0;i<matchPlayers.Length;i++) 
			{
				if(i==(indexBlue))
					continue;
				
				if(matchPlayers[i]!=null)
					matchPlayers[i].SetMatchIndex(matchPlayers[i].matchIndex);
	        }
			indexBlue++;
		}
		else if(hero.myLayer == redSideLayer)
		{
			matchPlayers[indexRed] = hero;
			matchPlayers[indexRed].SetMatchIndex(indexRed);
			
			for(int i=0;i<matchPlayers.Length;i++) 
			{
				if(i==(indexRed))
					continue;
				
				if(matchPlayers[i]!=null)
					matchPlayers[i].SetMatchIndex(matchPlayers[i].matchIndex);
	        }
			indexRed++;
		}
	}
	
	private bool bOutOfAttackWarn;
	
	private float redSourceLevelUpTime;
	private float redTowerLevelUpTime;
	private float redMinionLevelUpTime;
	private float redHeroesLevelUpTime;
	
	
	/// <summary>
	/// Runs only until the match is over. A red-side level-up timer is skipped when its
	/// MapInfoLoader interval is 0. Otherwise it accumulates frame time and, on reaching the
	/// interval, levels the red nexus, every red tower or every red minion in both lanes once, then
	/// restarts from 0. Time beyond the interval is dropped: with an interval of 30 and a frame
	/// ending at 30.02, the extra 0.02 s is lost.
	/// </summary>
	private void Update()
	{
		if (!NetSceneInitializer.instance.matchOver)
		{	
			
			timeMatch += Time.deltaTime;
	        
			//Subida de level a cada ciclo de tempo para os elementos inimigos
			if (MapInfoLoader.enemyLevelUpTimeSource != 0)
	        {
		        redSourceLevelUpTime += Time.deltaTime;
		        if (redSourceLevelUpTime >= MapInfoLoader.enemyLevelUpTimeSource)
		        {
			        redNexus.IncreaseLevel();
			        redSourceLevelUpTime = 0;
		        }
	        }
			if (MapInfoLoader.enemyLevelUpTimeTower != 0)
	        {
		        redTowerLevelUpTime += Time.deltaTime;
		        if (redTowerLevelUpTime >= MapInfoLoader.enemyLevelUpTimeTower)
		        {
			        foreach (NetAttributesController tw in redTowers)
				        tw.IncreaseLevel();
			
			        redTowerLevelUpTime = 0;
		        }
	        }
	        if (MapInfoLoader.enemyLevelUpTimeMinion != 0)
	        {
		        redMinionLevelUpTime += Time.deltaTime;
		        if (redMinionLevelUpTime >= MapInfoLoader.enemyLevelUpTimeMinion)
		        {
			        foreach (NetAttributesController min in redMinionsInLaneA)
				        min.IncreaseLevel();
			        foreach (NetAttributesController min in redMinionsInLaneB)
				        min.IncreaseLevel();			
			
			        redMinionLevelUpTime = 0;
		        }
	        }
	        if (MapInfoLoader.enemyLevelUpTimeHeroes != 0)
	        {
		        redHeroesLevelUpTime += Time.deltaTime;
		        if (redHeroesLevelUpTime >= MapInfoLoader.enemyLevelUpTimeHeroes)
		        {
			        redHeroesLevelUpTime = 0;
		        }
	        }
		}
	}
	
	public float GetMatchTime()
	{
		return timeMatch;
	}
	
	public float GetTimeToBonus()
	{
		return timeToBonus;
	}
	
	void SubTimer(){
		
		matchTimer += timeCount;
		
		TimeSpan time = TimeSpan.FromSeconds(matchTimer);
		
		string timeText = string.Format("{1:D2}:{2:D2}",
	                                    time.Hours, 
	                                    time.Minutes, 
	                                    time.Seconds, 
	                                    time.Milliseconds);
		
		timerLabel.Text = "@" + timeText;
	}
	public void RemoveTimerText()
	{
		timerLabel.Text = string.Empty;
	}
	
	public void StartXpOrbOvertime()
	{
		// Schedules only the first tick; XpOrbOverTime then re-schedules itself.
		Invoke("XpOrbOverTime", 1f);
	}
	
	
	bool matchStarted;
	
	/// <summary>
	/// Runs once a second and keeps re-scheduling itself until the match is over. Before
	/// OnStartMatch sets matchStarted it pays nothing but keeps polling.
	/// </summary>
	public void XpOrbOverTime()
	{
		if(NetSceneInitializer.instance.matchOver){
			return;
		}
		if(matchStarted){
		
			for (int i = 0; i < matchPlayers.Length; i++)
			{
				if (matchPlayers[i] != null)
				{
					TimeSpan time = TimeSpan.FromSeconds(matchTimer);
					// XP per tick is twice the whole minutes on matchTimer, so nothing is paid in
					// the first minute. At 150 s, TotalMinutes is 2.5, giving 4 XP, and the orb
					// step below adds (int)2.5 = 2. Both public rate fields are overwritten here
					// on every pass.
					xpPerSecond = (int)time.TotalMinutes * 2;
					matchPlayers[i].xpCurrent += xpPerSecond;
					if (matchPlayers[i].xpCurrent >= matchPlayers[i].xpNextLevel)
					{
	                	// SetCurrentXP adds its argument, as SetBonus also uses it. Passing the
	                	// negative threshold therefore carries the surplus into the next level,
	                	// and at most one level is gained per tick.
	                	matchPlayers[i].SetCurrentXP(-matchPlayers[i].xpNextLevel);
		                matchPlayers[i].IncreaseLevel();
	                }
					orbPerSecond = (float)time.TotalMinutes;
					matchPlayers[i].currOrbs += (int)orbPerSecond;
				}
			}
		}
		Invoke("XpOrbOverTime", 1f);
	}
	
	/// <summary>
	/// The matchStarted guard makes repeated calls harmless, so the 60 s deduction and the
	/// repeating timer are scheduled only once.
	/// </summary>
	public void OnStartMatch()
	{
		if(matchStarted){
			return;
		}
		if(LoadingManager.instance != null)
		{
			LoadingManager.instance.DismissLoading();
		}

		AudioManager.instance.PlayMusic(false);
		
		Invoke("DecreaseFreeMatchOrCrystals",60f);

		NetInputController.instance.EnableInputs = true;
		// Resetting here, before InvokeRepeating with zero delay, makes the first displayed time
		// @00:01.
		matchTimer=0;
		InvokeRepeating("SubTimer",0,1);
		matchStarted = true;
	}
#region DecreaseFreeMatchOrCrystals
	void DecreaseFreeMatchOrCrystals(){
		NetInputController.instance.heroInfo.DecreaseFreeMatchOrCrystal();
	}	
#endregion

	/// <summary>
	/// Resolves the layer ids used by every side check; until it runs these fields are 0. The
	/// Analytics object is optional and is looked up by name.
	/// </summary>
	private void Start()
	{	
		if(GameObject.Find("Analytics") != null)
		{
			analytics = GameObject.Find("Analytics").GetComponent<Analytics>(); 
		}

		timerLabel = GetComponentInChildren<SpriteText>();
		mortoLayer = LayerMask.NameToLayer("Morto");
		
		redSideLayer = LayerMask.NameToLayer("RedSide");
		blueSideLayer = LayerMask.NameToLayer("BlueSide");
		
		redStructuresLayer = LayerMask.NameToLayer("RedStructures");
		blueStructuresLayer = LayerMask.NameToLayer("BlueStructures");
	}
	
	
	Analytics analytics;
	
	
	/// <summary>
	/// Only the blue-side layer counts as a win. The analytics value is timeMatch divided by 120
	/// and floored, so 300 s reports 2.
	/// </summary>
	public void SetMatchWin(int layer)
	{
		if(layer == blueSideLayer){
			if(analytics != null){
				analytics.ClearData();
				analytics.AddData(MapInfoLoader.id.ToString(), Mathf.FloorToInt((timeMatch / 120)).ToString());
				analytics.SendData(SaveKey.FLURRY_TIME);
			}
	        globalMatchWins++;
	        achievementMatchWins++;
	        winThisMatch = true;
		}
	}
	
	/// <summary>
	/// skill is 1-based, so valid values are 1 to 4; any other value throws
	/// IndexOutOfRangeException. The same rule holds for the three skill-cast getters.
	/// </summary>
	public void SetSkillCast(int skill)
	{
		globalSkillCast[skill-1]++;
        achievementSkillCast[skill-1]++;
        matchSkillCast[skill-1]++;
	}
	
	/// <summary>
	/// The fallen unit's enemies within maxDistanceToEarnXP of it share its XP and orbs; XP scales
	/// with the receiver-to-victim level ratio as in single player.
	/// </summary>
	public void SetBonus(GameObject go, float xpBonus, float goldBonus, float orbBonus)
	{
		// A red victim, unit or structure, rewards the blue slots 0–2; any other layer rewards the
		// red slots 3–5.
		int first = (go.layer == redSideLayer || go.layer == redStructuresLayer) ? 0 : 3;
		for (int i = first; i < first + 3; i++)
		{
			NetAttributesController hero = matchPlayers[i];
			if (hero == null || Vector3.Distance(hero.transform.position, go.transform.position) > maxDistanceToEarnXP)
				continue;
			// The level ratio is rounded to two decimals, and XP is divided by its square root. A
			// level 4 hero killing a level 2 minion with xpBonus 10 has ratio 2 and gains about
			// 7.07 XP; a lower-level hero gains more than xpBonus. Quick matches grant no XP, only
			// orbs, truncated to int.
			float ratio = Mathf.Round(hero.levelCurrent / (float)go.GetComponent<NetAttributesController>().levelCurrent * 100f) / 100f;
			hero.SetCurrentXP(MapInfoLoader.isQuickMatch ? 0f : xpBonus / Mathf.Sqrt(ratio));
			if (hero.xpCurrent >= hero.xpNextLevel)
			{
				hero.SetCurrentXP(-hero.xpNextLevel);
				hero.IncreaseLevel();
			}
			hero.currOrbs += (int)orbBonus;
		}
	}
	/// <summary>
	/// Both sides pay a bonus, but only red deaths feed the counters.
	/// </summary>
	public void SetDeadMinion(GameObject go)
	{
		if(go.layer == redSideLayer)
		{
			globalDeadRedMinion++;
	        achievementDeadRedMinion++;
	        matchDeadRedMinion++;
	        SetBonus(go, xpPerMinion, goldPerMinion, orbPerMinion);
		}
		else if(go.layer == blueSideLayer)
		{
			SetBonus(go, xpPerMinion, goldPerMinion, orbPerMinion);
		}
		// Once the victim is on Morto, a second report of the same death matches neither side
		// branch, so counters and bonuses are not applied twice.
		if(go.layer != mortoLayer)
		{
			go.layer = mortoLayer;
		}
	}
	
	NetAttributesController tempAttr;
	
	public void SetDeadHero(GameObject go)
	{
		tempAttr = go.GetComponent<NetAttributesController>();
		if(go.layer == redSideLayer)
		{
			globalDeadRedHero++;
	        achievementDeadRedHero++;
	        matchDeadRedHero++;
	        // tmpBlueKillingSpree counts red heroes killed since the last blue hero death. A blue
	        // death below stores it in blueKillingSpree if it beats the best run, then restarts
	        // it.
	        tmpBlueKillingSpree++;
	        SetBonus(go, xpPerHero, goldPerHero, orbPerHero);
			
			// Kills of the hero named as the map objective are tallied for GetSpecificHero.
			if(tempAttr.sName == MapInfoLoader.enemyHeroNameObjective){
				totalSpecificHeroKilll++;
			}
		}
		else if(go.layer == blueSideLayer)
		{
			matchDeadBlueHero++;
			SetBonus(go, xpPerHero, goldPerHero, orbPerHero);
			
			if(tmpBlueKillingSpree > blueKillingSpree){				
				blueKillingSpree = tmpBlueKillingSpree;
			}			
			
			tmpBlueKillingSpree = 0;
		}
		
		if(go.layer != mortoLayer)
		{
			go.layer = mortoLayer;
		}
	}
	
	/// <summary>
	/// Towers are told apart by the structures layers, not the side layers.
	/// </summary>
	public void SetDeadTower(GameObject go)
	{
		if(go.layer == redStructuresLayer)
		{
			globalDeadRedTower++;
	        achievementDeadRedTower++;
	        matchDeadRedTower++;
	        SetBonus(go, xpPerTower, goldPerTower, orbPerTower);
		}
		else if(go.layer == blueStructuresLayer)
		{
			matchDeadBlueTower++;
			SetBonus(go, xpPerTower, goldPerTower, orbPerTower);
		}
		
		if(go.layer != mortoLayer)
		{
			go.layer = mortoLayer;
		}
	}
	
	/// <summary>
	/// Folds a running streak that beats the best into blueKillingSpree and clears it, so the
	/// result includes a streak still in progress: a best of 2 and a current streak of 3 returns 3.
	/// A current streak not above the best is left untouched.
	/// </summary>
	public int GetKillingSpreeBonus()
	{
		if(tmpBlueKillingSpree > blueKillingSpree)
		{
		
			blueKillingSpree = tmpBlueKillingSpree;
			tmpBlueKillingSpree = 0;
		}
		
		return blueKillingSpree;
	}
	
	public int GetGlobalDeadRedMinion()
	{
		return globalDeadRedMinion;
	}
	public int GetAchievementDeadRedMinion()
	{
		return achievementDeadRedMinion;
	}
	public int GetMatchDeadRedMinion()
	{
		return matchDeadRedMinion;
	}
	
	public int GetGlobalDeadRedHero()
	{
		return globalDeadRedHero;
	}
	public int GetAchievementDeadRedHero()
	{
		return achievementDeadRedHero;
	}
	public int GetMatchDeadBlueHero()
	{
		return matchDeadBlueHero;
	}
	public int GetMatchDeadRedHero()
	{
		return matchDeadRedHero;
	}
	
	public int GetGlobalDeadRedTower()
	{
		return globalDeadRedTower;
	}
	public int GetAchievementDeadRedTower()
	{
		return achievementDeadRedTower;
	}
	public int GetMatchDeadRedTower()
	{
		return matchDeadRedTower;
	}
	public int GetMatchDeadBlueTower()
	{
		return matchDeadBlueTower;
	}
	
	public int GetGlobalRedSkillCast(int skill)
	{
		return globalSkillCast[skill-1];
	}
	public int GetAchievementRedSkillCast(int skill)
	{
		return achievementSkillCast[skill-1];
	}
	public int GetMatchRedSkillCast(int skill)
	{
		return matchSkillCast[skill-1];
	}
	
	public int GetGlobalMatchWins()
	{
		return globalMatchWins;
	}
	public int GetAchievementMatchWins()
	{
		return achievementMatchWins;
	}
	
	public bool GetMatchWin()
	{
		return winThisMatch;
	}
	
	public bool GetIntactNexus()
	{
		return false;
	}
	
	/// <summary>
	/// True when at least one blue tower is at full health. An empty list gives false here, while
	/// GetAllTowersIntact gives true for it.
	/// </summary>
	public bool GetIntactTower()
	{
		foreach (NetAttributesController tw in blueTowers)
		{
			if(tw.hpCurrent == tw.hpMax)
			{
				return true;
			}	
		}
		return false;
	}
	
	public bool GetAllTowersIntact()
	{
		foreach (NetAttributesController tw in blueTowers)
		{
			if(tw.hpCurrent < tw.hpMax)
			{
				return false;
			}	
		}
		return true;
	}
	
	public bool GetSpecificHero()
	{
		if(totalSpecificHeroKilll >= MapInfoLoader.killsHeroQuantityObjective)
		{
			return true;
		}
		else
			return false;
	}
	
	/// <summary>
	/// Divides red hero deaths by blue hero deaths, treating 0 blue deaths as 1, using integer
	/// division: 7 and 2 give 3, while 1 and 2 give 0.
	/// </summary>
	public bool GetDominance()
	{
		int aux = 0;
		if(GetMatchDeadBlueHero() == 0)
		{
			aux = 1;
		}
		else
		{
			aux = GetMatchDeadBlueHero();
		}
		if(GetMatchDeadRedHero()/aux >= MapInfoLoader.dominanceObjective)
		{
			return true;
		}
		return false;
	}
	
	bool GetInvincibility(int index)
	{
		return false;
	}
	
	public float GetBonusInvincibility()
	{
		float multBonus = 0;
		
		return multBonus;
	}

	#region GetMaxMinonWaypoint
	/// <summary>
	/// lane 1 reads the lane A lists and lane 2 the lane B lists; side must equal the red or blue
	/// side layer id. Returns the furthest laneWayPoint among minions whose PlayMaker FSM reports
	/// isValid. It returns 0 when none qualify or when lane and side match no branch. maxValue is
	/// reset on each call.
	/// </summary>
	public int GetMaxMinonWaypoint(int lane, int side)
	{
		maxValue = 0;
		
		if(lane == 1 && side == redSideLayer)
		{
			foreach (NetAttributesController a in redMinionsInLaneA)
			{
				if (a.laneWayPoint > maxValue && a.GetComponent<PlayMakerFSM>().Fsm.GetFsmBool("isValid").Value)
	            {
	                maxValue = a.laneWayPoint;
	            }
	        }	
		}
		else if(lane == 2 && side == redSideLayer)
		{
			foreach (NetAttributesController a in redMinionsInLaneB)
			{
				if (a.laneWayPoint > maxValue && a.GetComponent<PlayMakerFSM>().Fsm.GetFsmBool("isValid").Value)
	            {
	                maxValue = a.laneWayPoint;
	            }
	        }	
		}
		else if(lane == 1 && side == blueSideLayer)
		{
			foreach (NetAttributesController a in blueMinionsInLaneA)
			{
				if (a.laneWayPoint > maxValue && a.GetComponent<PlayMakerFSM>().Fsm.GetFsmBool("isValid").Value)
	            {
	                maxValue = a.laneWayPoint;
	            }
	        }	
		}
		else if(lane == 2 && side == blueSideLayer)
		{
			foreach (NetAttributesController a in blueMinionsInLaneB)
			{
				if (a.laneWayPoint > maxValue && a.GetComponent<PlayMakerFSM>().Fsm.GetFsmBool("isValid").Value)
	            {
	                maxValue = a.laneWayPoint;
	            }
	        }	
		}
		
		return maxValue;
	}
	#endregion
	
	#region CancelAllPhotonInvoke	
	/// <summary>
	/// Stops the pending 60 s deduction scheduled by OnStartMatch if the object is destroyed before
	/// it fires.
	/// </summary>
	void OnDestroy()
	{
		CancelInvoke("DecreaseFreeMatchOrCrystals");
	}
	#endregion
}
