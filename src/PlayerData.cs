/*
 * Holds one room player's account id, derived display name, photon id, team, team slot and chosen
 * hero.
 */
using UnityEngine;

public class PlayerData
{
    private string AccountID;
    private string UserName;
    private byte photonId;

    /// <summary>
    /// NONE marks a player still waiting for a team.
    /// </summary>
    public enum TEAM_COLOR : byte {NONE, BLUE, RED};
    public TEAM_COLOR TeamColor;
    
    /// <summary>
    /// Slot from 0 to 2 within the team's arrays; -1 while the team is NONE.
    /// </summary>
    public int MyIndexTeam;
    public HeroStats MyHeroStats;

    public string matchRoomName;

    public PlayerData(string accountID, byte photonId, TEAM_COLOR teamColor, int myIndexTeam)
    {
        SetAccountID(accountID);
        TeamColor = teamColor;
        MyIndexTeam = myIndexTeam;
        this.photonId = photonId;
    }

    /// <summary>
    /// The display name is the piece after the first separator and before any next one:
    /// "id_||||||_Ana" gives "Ana". Without a separator the name is the whole account id.
    /// </summary>
    public void SetAccountID(string accountID)
    {
        AccountID = accountID;
        UserName = accountID;
        if(UserName.Contains("_||||||_"))
        {
            UserName = UserName.Split(new string[]{"_||||||_"}, System.StringSplitOptions.None)[1];
        }
    }

    public string GetAccountID()
    {
        return AccountID;
    }

    public string GetUserName()
    {
        return UserName;
    }

    public byte GetPhotonId()
    {
        return photonId;
    }

}
