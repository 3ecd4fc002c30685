using UnityEngine;

/// <summary>
/// Receives the lobby server's calls for LobbyClient. This build has no lobby server, so no call
/// arrives.
/// </summary>
public class LobbyClientRPC : MonoBehaviour
{
}
