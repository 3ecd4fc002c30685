using UnityEngine;

public class GameClientRPC : MonoBehaviour {
    GameClient game;

    /// <summary>
    /// Returns this so the call can be chained right after AddComponent.
    /// </summary>
    public GameClientRPC Init(GameClient reference)
    {
        this.game = reference;
        return this;
    }

    public void PlayerConnectedClient()
    {
    }
}
