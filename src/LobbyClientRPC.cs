using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// The lobby connection of LobbyClient: sends its calls to the lobby server and keeps the server's
/// calls until LobbyClient reads them each frame.
/// </summary>
public class LobbyClientRPC : MonoBehaviour
{
    LobbyClient lobby;
    PhotonPeer peer = new PhotonPeer();

    /// <summary>
    /// Returns this so the call can be chained right after AddComponent.
    /// </summary>
    public LobbyClientRPC Init(LobbyClient reference)
    {
        lobby = reference;
        return this;
    }

    public bool Connected
    {
        get { return peer.Connected; }
    }

    public bool Connect(string host, int port)
    {
        return peer.Connect(host, port);
    }

    public void Send(string call, params object[] args)
    {
        peer.Send(call, args);
    }

    public List<string[]> Received()
    {
        return peer.Service();
    }

    public void Disconnect()
    {
        peer.Disconnect();
    }

    void OnDestroy()
    {
        peer.Disconnect();
    }
}
