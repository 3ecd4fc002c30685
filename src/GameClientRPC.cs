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

    /// <summary>The server spawned a player's hero (sent to every client, and to later ones).</summary>
    public void PlayerConnectedClient(GameObject hero, string account, int team, int skin)
    {
        game.SetUpHero(hero, account, team, skin);
    }
}
