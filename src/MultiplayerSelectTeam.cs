/*
 * Tracks which of up to six room players are waiting and which hold one of three slots on the blue
 * or red team, and shows them in label lists. Slot use lives in three bool arrays (six waiting
 * places, three per team) and two counters, while the player records live in
 * MultiplayerSetupMatch.playersDataDict, keyed by waiting place. AddToTeam and RemoveFromTeam
 * update both the arrays and the dictionary, then UpdatePlayers redraws every label from the
 * dictionary. The pick and random methods do not move anyone themselves but ask
 * MultiplayerSetupMatch to pick or switch a team. Start must run first, as it fills the parent
 * lists and resets the room.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerSelectTeam : MonoBehaviour {

    /// <summary>
    /// Set in the Inspector. The count must not exceed the six entries of filledPlayers, which
    /// ResetRoom indexes with the same counter.
    /// </summary>
    public List<SpriteText> waitingPlayers;
    List<Transform> waitingPlayerParent;

    /// <summary>
    /// Start indexes redPlayers with the count of bluePlayers, so both lists must have the same
    /// length, and at most three to fit the team arrays.
    /// </summary>
    public List<SpriteText> bluePlayers;
    List<Transform> bluePlayersParent;
    public List<SpriteText> redPlayers;
    List<Transform> redPlayerParent;

    MultiplayerSetupMatch multiplayerSetupMatch;

    public SpriteText tapHeroBlueTeam;
    public SpriteText tapHereRedTeam;
    /// <summary>
    /// Set only when the local player joins a team; after that the pick buttons switch teams
    /// instead of joining one.
    /// </summary>
    bool teamPicked;
    int bluePlayersCount;
    int redPlayersCount;
    /// <summary>
    /// Allows at most one random pick request until RepickTeam or ResetRoom clears it.
    /// </summary>
    bool randomPicked;

    /// <summary>
    /// Indexed by the playersDataDict key, which is also the index into waitingPlayers.
    /// </summary>
    bool[] filledPlayers = new bool[6];

    /// <summary>
    /// Indexed by MyIndexTeam; the counters below track how many entries are true.
    /// </summary>
    bool[] filledBlueTeam = new bool[3];
    bool[] filledRedTeam = new bool[3];

    public int GetBluePlayersCount(){
	return bluePlayersCount;
    }
    public int GetRedPlayersCount(){
	return redPlayersCount;
    }

	private void Start(){
	    // The parent lists are built here, before any other method can index them.
	    waitingPlayerParent = new List<Transform>();
	    bluePlayersParent = new List<Transform>();
	    redPlayerParent = new List<Transform>();
        multiplayerSetupMatch = GameObject.Find("MultiplayerSetupMatch").GetComponent<MultiplayerSetupMatch>();
		for(int i=0; i< waitingPlayers.Count; ++i)
			waitingPlayerParent.Add(waitingPlayers[i].transform.parent);

		for(int i=0; i<bluePlayers.Count; ++i){
			bluePlayersParent.Add(bluePlayers[i].transform.parent);
			redPlayerParent.Add(redPlayers[i].transform.parent);
		}
		ResetRoom();
	}


	/// <summary>
	/// Clears both flags and counters, restores the prompts and moves every label parent to z
	/// -2000. playersDataDict is not cleared.
	/// </summary>
	public void ResetRoom(){
		randomPicked = false;
		teamPicked = false;
		bluePlayersCount = 0;
        redPlayersCount = 0;

        tapHeroBlueTeam.Text = Strings.MULTIPLAYER_TAP_CHOOSE + Strings.MULTIPLAYER_BLUE_TEAM;
        tapHereRedTeam.Text = Strings.MULTIPLAYER_TAP_CHOOSE + Strings.MULTIPLAYER_RED_TEAM;

		for(int i=0; i< waitingPlayers.Count; ++i){
			waitingPlayerParent[i].localPosition = new Vector3(waitingPlayerParent[i].localPosition.x, waitingPlayerParent[i].localPosition.y, -2000);
			filledPlayers[i] = false;
		}

		for(int i=0; i<bluePlayers.Count; ++i){
			bluePlayersParent[i].localPosition = new Vector3(bluePlayersParent[i].localPosition.x, bluePlayersParent[i].localPosition.y, -2000);
			redPlayerParent[i].localPosition = new Vector3(redPlayerParent[i].localPosition.x, redPlayerParent[i].localPosition.y, -2000);
			filledBlueTeam[i] = false;
            filledRedTeam[i] = false;
		}
	}

    /// <summary>
    /// With NONE, stores a new record in the first free waiting place with team index -1. With a
    /// color, first frees the player's current team slot, then takes the first free slot of the new
    /// team and replaces the player's record under its existing key.
    /// </summary>
    public void AddToTeam(byte photonId, PlayerData.TEAM_COLOR teamColor)
    {
        int indexTeam = -1;

        // A team that already holds three players takes no one more, and nothing is changed.
        if((teamColor == PlayerData.TEAM_COLOR.BLUE && bluePlayersCount >= 3) || (teamColor == PlayerData.TEAM_COLOR.RED && redPlayersCount >= 3))
            return;

        // Only a call for the local player changes myTeamColor and teamPicked.
        if(photonId == multiplayerSetupMatch.GetPhotonId)
        {
            if(teamColor != PlayerData.TEAM_COLOR.NONE)
            {
                multiplayerSetupMatch.myTeamColor = teamColor;
                teamPicked = true;
            }
        }
        //adicionando em lista generica
        if(teamColor == PlayerData.TEAM_COLOR.NONE)
        {
            // For example, with filledPlayers {true, true, false, …} the record goes under key 2.
            // If all six places are taken, no one is added, but UpdatePlayers still runs.
            for(byte i = 0; i < filledPlayers.Length; ++i){
                if(!filledPlayers[i])
                {
                    multiplayerSetupMatch.playersDataDict[i] = new PlayerData("test account id", photonId, teamColor, indexTeam);
                    filledPlayers[i] = true;
                    break;
                }
            }
        }
        //retirando da lista
        else{
            // Freeing the old slot before claiming a new one keeps the counters exact. Because the
            // full-team check above runs first, a player already on a full team cannot be added to
            // it again.
            foreach(KeyValuePair<byte, PlayerData> pair in multiplayerSetupMatch.playersDataDict)
            {
                if(pair.Value.GetPhotonId() == photonId && pair.Value.TeamColor != PlayerData.TEAM_COLOR.NONE)
                    RemoveFromInterface(pair);
            }

            //adicionando em lista expecifica.
            if(teamColor == PlayerData.TEAM_COLOR.BLUE)
            {
                // For example, filledBlueTeam {true, false, true} gives index 1, the count rises
                // from 2 to 3 and the prompt is cleared.
                for(int i = 0; i< filledBlueTeam.Length; ++i)
			    {
                    if(!filledBlueTeam[i])
                    {
                        bluePlayersCount++;
                        indexTeam = i;
                        filledBlueTeam[i] = true;
                        break;
                    }
                }
                if(bluePlayersCount >= 3)
                    tapHeroBlueTeam.Text = string.Empty;
            }
            else if(teamColor == PlayerData.TEAM_COLOR.RED)
            {
                for(int i = 0; i< filledRedTeam.Length; ++i)
			    {
                    if(!filledRedTeam[i])
                    {
                        redPlayersCount++;
                        indexTeam = i;
                        filledRedTeam[i] = true;
                        break;
                    }
                }
                if(redPlayersCount >= 3)
                    tapHereRedTeam.Text = string.Empty;
            }
            // The new record keeps the player's waiting-place key but carries the new team color
            // and index; if the loop finds no record with this photon id, nothing is stored.
            foreach(KeyValuePair<byte, PlayerData> pair in multiplayerSetupMatch.playersDataDict)
            {
                if(pair.Value.GetPhotonId() == photonId)
                {
                    multiplayerSetupMatch.playersDataDict[pair.Key] = new PlayerData("test account id", photonId, teamColor, indexTeam );
                    break;
                }
            }
        }

        // Redraws from the dictionary so labels match the new state.
        UpdatePlayers();
    }

    //abstraindo os valores do player
    public void RemoveFromInterface(KeyValuePair<byte,PlayerData> player)
    {
        if(player.Value.TeamColor == PlayerData.TEAM_COLOR.BLUE)
        {
            bluePlayersCount--;
            filledBlueTeam[player.Value.MyIndexTeam] = false;
            bluePlayersParent[player.Value.MyIndexTeam].localPosition = new Vector3(bluePlayersParent[player.Value.MyIndexTeam].localPosition.x, bluePlayersParent[player.Value.MyIndexTeam].localPosition.y, -2000);
        }
        else if(player.Value.TeamColor == PlayerData.TEAM_COLOR.RED)
        {
            redPlayersCount--;
            filledRedTeam[player.Value.MyIndexTeam] = false;
            redPlayerParent[player.Value.MyIndexTeam].localPosition = new Vector3(redPlayerParent[player.Value.MyIndexTeam].localPosition.x, redPlayerParent[player.Value.MyIndexTeam].localPosition.y, -2000);
        }
    }

    //retirando da lista generica
    public void RemoveFromTeam(byte photonId)
    {
        foreach(KeyValuePair<byte, PlayerData> pair in multiplayerSetupMatch.playersDataDict)
        {
            if(pair.Value.GetPhotonId() == photonId)
            {
                RemoveFromInterface(pair);
                filledPlayers[pair.Key] = false;
                pair.Value.SetAccountID(Strings.MULTIPLAYER_PLAYERNAME_WAITING);
                pair.Value.TeamColor = PlayerData.TEAM_COLOR.NONE;
                pair.Value.MyIndexTeam = -1;
            }
        }
        UpdatePlayers();
    }

    /// <summary>
    /// Only brings entries forward to z -1; a teamed player's waiting entry goes back to -2000.
    /// Team labels are pushed back only by RemoveFromInterface or ResetRoom.
    /// </summary>
    public void UpdatePlayers()
    {
        //addes player on waiting mutiplayerSetupMatch.Players
        foreach(KeyValuePair<byte, PlayerData> pair in multiplayerSetupMatch.playersDataDict)
        {
            if(pair.Value.TeamColor == PlayerData.TEAM_COLOR.NONE)
            {
			    waitingPlayers[pair.Key].Text = pair.Value.GetUserName();
			    waitingPlayerParent[pair.Key].localPosition = new Vector3(waitingPlayerParent[pair.Key].localPosition.x, waitingPlayerParent[pair.Key].localPosition.y, -1);
            }
            else if(pair.Value.TeamColor == PlayerData.TEAM_COLOR.BLUE)
            {
                bluePlayers[pair.Value.MyIndexTeam].Text = pair.Value.GetUserName();
			    bluePlayersParent[pair.Value.MyIndexTeam].localPosition = new Vector3(bluePlayersParent[pair.Value.MyIndexTeam].localPosition.x, bluePlayersParent[pair.Value.MyIndexTeam].localPosition.y, -1);
			    waitingPlayerParent[pair.Key].localPosition = new Vector3(waitingPlayerParent[pair.Key].localPosition.x, waitingPlayerParent[pair.Key].localPosition.y, -2000);
            }
            else if(pair.Value.TeamColor == PlayerData.TEAM_COLOR.RED)
            {
                redPlayers[pair.Value.MyIndexTeam].Text = pair.Value.GetUserName();
			    redPlayerParent[pair.Value.MyIndexTeam].localPosition = new Vector3(redPlayerParent[pair.Value.MyIndexTeam].localPosition.x, redPlayerParent[pair.Value.MyIndexTeam].localPosition.y, -1);
			    waitingPlayerParent[pair.Key].localPosition = new Vector3(waitingPlayerParent[pair.Key].localPosition.x, waitingPlayerParent[pair.Key].localPosition.y, -2000);
            }
        }
    }

    #region TEAM_PICK
    /// <summary>
    /// Once the local player has a team this becomes a switch; otherwise a full blue team ignores
    /// the tap.
    /// </summary>
    public void PickUpBlueTeam()
    {
        if(teamPicked)
        {
            ChangeTeam(PlayerData.TEAM_COLOR.BLUE);
            return;
        }
        if(bluePlayersCount >= 3)
            return;
        multiplayerSetupMatch.PickUpTeam(PlayerData.TEAM_COLOR.BLUE);
    }

    public void PickUpRedTeam()
    {
        if(teamPicked)
        {
            ChangeTeam(PlayerData.TEAM_COLOR.RED);
            return;
        }
        if(redPlayersCount >= 3)
            return;
        multiplayerSetupMatch.PickUpTeam(PlayerData.TEAM_COLOR.RED);
    }

	private void ChangeTeam(PlayerData.TEAM_COLOR newTeamColor)
	{
        // Choosing the team the local player is already on does nothing.
        if(multiplayerSetupMatch.myTeamColor == newTeamColor)
            return;
        
		if(newTeamColor == PlayerData.TEAM_COLOR.BLUE)
        {
            multiplayerSetupMatch.SwichToBlueTeam();
        }
        else
        {
            multiplayerSetupMatch.SwitchToRedTeam();
        }
	}

    /// <summary>
    /// Picks a team for the local player at most once: the other side when one team is full, else
    /// the team with fewer players, else a coin flip. For example, red 2 and blue 1 gives blue.
    /// Random.Range(0, 2) returns 0 or 1, since the integer overload excludes the upper bound.
    /// </summary>
    public void CheckRandomTeam()
    {
        if(teamPicked)
            return;
        if(randomPicked)
            return;
        randomPicked = true;
        if(redPlayersCount >= 3)
            multiplayerSetupMatch.PickUpTeam(PlayerData.TEAM_COLOR.BLUE);
        else if(bluePlayersCount >= 3)
            multiplayerSetupMatch.PickUpTeam(PlayerData.TEAM_COLOR.RED);
        else if (redPlayersCount > bluePlayersCount)
            multiplayerSetupMatch.PickUpTeam(PlayerData.TEAM_COLOR.BLUE);
        else if(redPlayersCount < bluePlayersCount)
            multiplayerSetupMatch.PickUpTeam(PlayerData.TEAM_COLOR.RED);
        else if(Random.Range(0,2) == 0)
            multiplayerSetupMatch.PickUpTeam(PlayerData.TEAM_COLOR.BLUE);
        else
            multiplayerSetupMatch.PickUpTeam(PlayerData.TEAM_COLOR.RED);
    }

    /// <summary>
    /// Does nothing until a random pick has been made; then runs the choice again with the current
    /// counts.
    /// </summary>
    public void RepickTeam()
    {
        if(randomPicked)
        {
            randomPicked = false;
            CheckRandomTeam();
        }
    }
    #endregion

}
