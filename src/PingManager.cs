using UnityEngine;

/// <summary>
/// Holds the ping markers for each player (by match index). A player's ping goes through the
/// server to every client, and the clients of the player's team show its marker.
/// </summary>
public class PingManager : MonoBehaviour 
{
    public PingObject[] pingObjects;

    public void ShowPing(Vector3 pos, int playerIndex)
    {
        short i = System.Convert.ToInt16(playerIndex);
        GetComponent<uLink.NetworkView>().RPC("PingToAllies", uLink.RPCMode.Server, pos, i);
    }

    void PingToAllies(Vector3 pos, short playerIndex)
    {
        if (uLink.Network.isServer)
            GetComponent<uLink.NetworkView>().RPC("PingToAllies", uLink.RPCMode.Others, pos, playerIndex);
        // Slots 0-2 are the blue team, 3-5 the red one.
        else if (playerIndex / 3 == NetInputController.instance.heroInfo.matchIndex / 3)
            pingObjects[playerIndex].ShowPing(pos);
    }
}
