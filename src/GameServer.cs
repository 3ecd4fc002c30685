using UnityEngine;

/// <summary>
/// The game server of a multiplayer match. At the end of the match it keeps the results summary
/// PostMatchMP builds, to hand to the lobby. The lobby stand-in takes no results, so the summary
/// is only kept and logged.
/// </summary>
public class GameServer : MonoBehaviour
{
    public string postMatchResults;

    public void SetPostMatchResults(string results)
    {
        postMatchResults = results;
        Debug.Log("GameServer: post match results " + results);
    }
}
