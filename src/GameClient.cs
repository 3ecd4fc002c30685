using UnityEngine;

/// <summary>
/// The client side of a multiplayer match. isQuitingMatch tells that the player left on purpose,
/// so the lost connection is not reported as an error. This build has no game server to join.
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
}
