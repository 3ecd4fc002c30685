using UnityEngine;

/// <summary>
/// Holds the ping markers for each player.
/// </summary>
public class PingManager : MonoBehaviour 
{
    public PingObject[] pingObjects;

    public void ShowPing(Vector3 pos, int playerIndex)
    {
        short i = System.Convert.ToInt16(playerIndex);
    }
}
