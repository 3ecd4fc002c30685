/*
 * Keeps the hero-pick screen's three blue and three red player slots in step with the player
 * records held by the scene's MultiplayerSetupMatch. Start finds each slot's child transforms and
 * text and icon components by path, then clears every slot. AddToHeroSelection and
 * RemoveFromHeroSelection find one player in the shared playersDataDict and switch that player's
 * slot between its Filled and Empty panels by moving them along z. UpdateSelectedHero walks all
 * players and writes each chosen hero's name and icon. Every method addresses slots by
 * PlayerData.MyIndexTeam, so Start must have run and each teamed player's index must be 0 to 2.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerSelectHero : MonoBehaviour
{
    public Rect blackTexture;

    /// <summary>
    /// Three entries per side, one per team slot; index i maps to the child named PlayerN with N =
    /// i + 1.
    /// </summary>
    private Transform[] bluePlayers = new Transform[3];
    private Transform[] redPlayers = new Transform[3];

    /// <summary>
    /// Each slot has an Empty and a Filled child, and every method sets one of them to z 0 and the
    /// other to z -2000.
    /// </summary>
    private Transform[] bluePlayerEmpty = new Transform[3];
    private Transform[] redPlayerEmpty = new Transform[3];
    private Transform[] bluePlayerFilled = new Transform[3];
    private Transform[] redPlayerFilled = new Transform[3];

    /// <summary>
    /// These are found under Filled/Frame, so the name, hero text and icon all belong to the Filled
    /// panel of a slot.
    /// </summary>
    private SpriteText[] bluePlayerName = new SpriteText[3];
    private SpriteText[] bluePlayerHero = new SpriteText[3];
    private SimpleSprite[] bluePlayerHeroIcon = new SimpleSprite[3];

    private SpriteText[] redPlayerName = new SpriteText[3];
    private SpriteText[] redPlayerHero = new SpriteText[3];
    private SimpleSprite[] redPlayerHeroIcon = new SimpleSprite[3];

    private MultiplayerSetupMatch multiplayerSetupMatch;

    void Start()
    {
		// The bound comes from the blue array but also indexes the red arrays, which works because
		// every array here has length 3. For example, i = 0 looks up "BlueSide/Player1" and
		// "RedSide/Player1".
		for(int i=0; i<bluePlayers.Length; ++i){
			// The hierarchy must contain each of these paths: Transform.Find returns null for a
			// missing child, and the following Find calls on that null would throw.
			bluePlayers[i] = transform.Find("BlueSide/Player"+(i+1));
			redPlayers[i] = transform.Find("RedSide/Player"+(i+1));

            bluePlayerEmpty[i] = bluePlayers[i].Find("Empty");
            redPlayerEmpty[i] = redPlayers[i].Find("Empty");
            bluePlayerFilled[i] = bluePlayers[i].Find("Filled");
            redPlayerFilled[i] = redPlayers[i].Find("Filled");

            bluePlayerName[i] = bluePlayerFilled[i].Find("Frame/PlayerText").GetComponent<SpriteText>();
            redPlayerName[i] = redPlayerFilled[i].Find("Frame/PlayerText").GetComponent<SpriteText>();

            bluePlayerHero[i] = bluePlayerFilled[i].Find("Frame/HeroName").GetComponent<SpriteText>();
            redPlayerHero[i] = redPlayerFilled[i].Find("Frame/HeroName").GetComponent<SpriteText>();

            bluePlayerHeroIcon[i] = bluePlayerFilled[i].Find("Frame/HeroIcon").GetComponent<SimpleSprite>();
            redPlayerHeroIcon[i] = redPlayerFilled[i].Find("Frame/HeroIcon").GetComponent<SimpleSprite>();
	    }
		// The scene must have an active object with exactly this name, because its playersDataDict
		// is the only source of player data for every method below.
		multiplayerSetupMatch = GameObject.Find("MultiplayerSetupMatch").GetComponent<MultiplayerSetupMatch>();

        // Runs after all references are cached, so every slot starts on its Empty panel.
        ResetHeroes();
    }

    /// <summary>
    /// Puts every slot back to the Empty state and clears its texts and icon. It does not touch
    /// playersDataDict or any hero's availability.
    /// </summary>
    public void ResetHeroes()
    {
        for(int i=0; i<bluePlayerName.Length; ++i){
			// Only z is rewritten; x and y are copied from the current local position so the slot
			// keeps its place on screen.
			bluePlayerFilled[i].localPosition = new Vector3(bluePlayerFilled[i].localPosition.x, bluePlayerFilled[i].localPosition.y, -2000);
			redPlayerFilled[i].localPosition = new Vector3(redPlayerFilled[i].localPosition.x, redPlayerFilled[i].localPosition.y, -2000);

			bluePlayerEmpty[i].localPosition = new Vector3(bluePlayerEmpty[i].localPosition.x, bluePlayerEmpty[i].localPosition.y, 0);
			redPlayerEmpty[i].localPosition = new Vector3(redPlayerEmpty[i].localPosition.x, redPlayerEmpty[i].localPosition.y, 0);
			
			bluePlayerName[i].Text = string.Empty;
            bluePlayerHero[i].Text = string.Empty;
			redPlayerName[i].Text = string.Empty;
            redPlayerHero[i].Text = string.Empty;

            // A zero pixel size gives the icon no visible area until UpdateSelectedHero sets the
            // size again.
            bluePlayerHeroIcon[i].SetPixelDimensions(Vector2.zero);
            redPlayerHeroIcon[i].SetPixelDimensions(Vector2.zero);
        }
    }

    /// <summary>
    /// Returns one player's slot to the Empty state and releases that player's hero. The player is
    /// found by comparing the dictionary key itself with photonId.
    /// </summary>
    public void RemoveFromHeroSelection(byte photonId)
    {
        foreach(KeyValuePair<byte, PlayerData> pair in multiplayerSetupMatch.playersDataDict)
        {
            if(pair.Key == photonId)
            {
                // A player whose team is NONE matches neither branch, so nothing changes, but the
                // loop still stops at the break.
                if(pair.Value.TeamColor == PlayerData.TEAM_COLOR.BLUE)
                {
                    bluePlayerFilled[pair.Value.MyIndexTeam].localPosition = new Vector3(bluePlayerFilled[pair.Value.MyIndexTeam].localPosition.x, bluePlayerFilled[pair.Value.MyIndexTeam].localPosition.y, -2000);
			        bluePlayerEmpty[pair.Value.MyIndexTeam].localPosition = new Vector3(bluePlayerEmpty[pair.Value.MyIndexTeam].localPosition.x, bluePlayerEmpty[pair.Value.MyIndexTeam].localPosition.y, 0);
			        // Only the hero text and icon are cleared; the player name label keeps its
			        // last value.
			        bluePlayerHero[pair.Value.MyIndexTeam].Text = string.Empty;
                    bluePlayerHeroIcon[pair.Value.MyIndexTeam].SetPixelDimensions(Vector2.zero);

                    // Marks the hero available again on its icon template at the stored template
                    // index; players with no hero chosen skip this.
                    if (pair.Value.MyHeroStats != null)
                        pair.Value.MyHeroStats.myIconTemplate.SetHeroAvailable(pair.Value.MyHeroStats.myIconTemplateIndex);
                }
                else if(pair.Value.TeamColor == PlayerData.TEAM_COLOR.RED)
                {
                    redPlayerFilled[pair.Value.MyIndexTeam].localPosition = new Vector3(redPlayerFilled[pair.Value.MyIndexTeam].localPosition.x, redPlayerFilled[pair.Value.MyIndexTeam].localPosition.y, -2000);
			        redPlayerEmpty[pair.Value.MyIndexTeam].localPosition = new Vector3(redPlayerEmpty[pair.Value.MyIndexTeam].localPosition.x, redPlayerEmpty[pair.Value.MyIndexTeam].localPosition.y, 0);
			        redPlayerHero[pair.Value.MyIndexTeam].Text = string.Empty;
                    redPlayerHeroIcon[pair.Value.MyIndexTeam].SetPixelDimensions(Vector2.zero);

                    if (pair.Value.MyHeroStats != null)
                        pair.Value.MyHeroStats.myIconTemplate.SetHeroAvailable(pair.Value.MyHeroStats.myIconTemplateIndex);
                }
                // Dictionary keys are unique, so stopping at the first match loses nothing.
                break;
            }
        }
    }

    /// <summary>
    /// Shows one player's Filled panel and writes the player's name; the hero fields are filled
    /// later by UpdateSelectedHero.
    /// </summary>
    public void AddToHeroSelection(byte photonId)
    {
        foreach(KeyValuePair<byte, PlayerData> pair in multiplayerSetupMatch.playersDataDict)
        {
            if(pair.Key == photonId)
            {
                if(pair.Value.TeamColor == PlayerData.TEAM_COLOR.BLUE)
                {
                    bluePlayerFilled[pair.Value.MyIndexTeam].localPosition = new Vector3(bluePlayerFilled[pair.Value.MyIndexTeam].localPosition.x, bluePlayerFilled[pair.Value.MyIndexTeam].localPosition.y, 0);
			         bluePlayerEmpty[pair.Value.MyIndexTeam].localPosition = new Vector3(bluePlayerEmpty[pair.Value.MyIndexTeam].localPosition.x, bluePlayerEmpty[pair.Value.MyIndexTeam].localPosition.y, -2000);
			         // GetUserName returns the display part of the account id, as split in
			         // PlayerData.SetAccountID.
			         bluePlayerName[pair.Value.MyIndexTeam].Text = pair.Value.GetUserName();

                }
                else if(pair.Value.TeamColor == PlayerData.TEAM_COLOR.RED)
                {
                    redPlayerFilled[pair.Value.MyIndexTeam].localPosition = new Vector3(redPlayerFilled[pair.Value.MyIndexTeam].localPosition.x, redPlayerFilled[pair.Value.MyIndexTeam].localPosition.y, 0);
			         redPlayerEmpty[pair.Value.MyIndexTeam].localPosition = new Vector3(redPlayerEmpty[pair.Value.MyIndexTeam].localPosition.x, redPlayerEmpty[pair.Value.MyIndexTeam].localPosition.y, -2000);
			         redPlayerName[pair.Value.MyIndexTeam].Text = pair.Value.GetUserName();
                }
                break;
            }
        }
    }

    /// <summary>
    /// Rewrites the hero name and icon for every teamed player that has MyHeroStats. Players with
    /// no hero yet, or with team NONE, are skipped and keep whatever their slot shows.
    /// </summary>
    public void UpdateSelectedHero()
    {
        foreach(PlayerData playerData in multiplayerSetupMatch.playersDataDict.Values)
        {
            if(playerData.TeamColor == PlayerData.TEAM_COLOR.BLUE)
            {
                if(playerData.MyHeroStats != null)
                {
                    bluePlayerHero[playerData.MyIndexTeam].Text = playerData.MyHeroStats.displayName;
                    bluePlayerHeroIcon[playerData.MyIndexTeam].SetMaterial(playerData.MyHeroStats.heroIconsMaterial);
                    // The size comes from the width and height of Constants.UV_HERO_ICON and the
                    // start point from its x and y, so every hero's icon is taken from the same
                    // pixel region of its own heroIconsMaterial.
                    bluePlayerHeroIcon[playerData.MyIndexTeam].SetPixelDimensions(new Vector2(Constants.UV_HERO_ICON.width, Constants.UV_HERO_ICON.height));
                    bluePlayerHeroIcon[playerData.MyIndexTeam].SetLowerLeftPixel(new Vector2(Constants.UV_HERO_ICON.x, Constants.UV_HERO_ICON.y));
                }
            }
            else if(playerData.TeamColor == PlayerData.TEAM_COLOR.RED)
            {
                if(playerData.MyHeroStats != null)
                {
                    redPlayerHero[playerData.MyIndexTeam].Text = playerData.MyHeroStats.displayName;
                    redPlayerHeroIcon[playerData.MyIndexTeam].SetMaterial(playerData.MyHeroStats.heroIconsMaterial);
                    redPlayerHeroIcon[playerData.MyIndexTeam].SetPixelDimensions(new Vector2(Constants.UV_HERO_ICON.width, Constants.UV_HERO_ICON.height));
                    redPlayerHeroIcon[playerData.MyIndexTeam].SetLowerLeftPixel(new Vector2(Constants.UV_HERO_ICON.x, Constants.UV_HERO_ICON.y));
                }
            }
        }
    }
}
