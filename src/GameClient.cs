using UnityEngine;

/// <summary>
/// The client side of a multiplayer match: joins the game server the lobby handed over with the
/// account, hero, team and skin picked there, and sets up the heroes the server spawns. isQuitingMatch
/// tells that the player left on purpose, so the lost connection is not reported as an error.
/// </summary>
public class GameClient : MonoBehaviour
{
    public static bool isQuitingMatch;

    GameClientRPC m_rpc;

    void Awake()
    {
        isQuitingMatch = false;
        m_rpc = gameObject.AddComponent<GameClientRPC>().Init(this);
    }

    void Start()
    {
        int hero = LobbyClient.heroIndex == HeroType.None ? 0 : (int)LobbyClient.heroIndex;
        if (!uLink.Network.Connect(LobbyClient.gameServerHostName, LobbyClient.gameServerPort, LobbyClient.playerName, hero, (int)LobbyClient.playerTeam, LobbyClient.SkinIndex))
            Debug.LogError("GameClient: no game server on " + LobbyClient.gameServerHostName + ":" + LobbyClient.gameServerPort);
    }

    /// <summary>A player's hero: the own one takes the input and starts the match here, another is shown as a proxy.</summary>
    public void SetUpHero(GameObject go, string account, int team, int skin)
    {
        GameServer.SetUpHero(go, account, team, skin);
        NetAttributesController a = go.GetComponent<NetAttributesController>();
        if (a.isPlayer)
        {
            NetInputController.instance.SetObject(go, a.Wrapper);
            FindObjectOfType<NetAIStats>().OnStartMatch();
        }
        else
            NetInputController.instance.SetProxy(a);
        Debug.Log("GameClient: shows " + go.name + " of " + a.userName + " (view " + go.GetComponent<uLink.NetworkView>().viewID + ", team " + team + (a.isPlayer ? ", mine" : "") + "), skin " + skin);
    }
}
