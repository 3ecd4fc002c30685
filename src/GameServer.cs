using UnityEngine;

/// <summary>
/// The game server of a multiplayer match. It spawns the hero of each player that connects at its
/// team's point, sets it up on every side, and starts the match once both teams are in, even. At the
/// end of the match it keeps the results summary PostMatchMP builds, to hand to the lobby (the lobby
/// stand-in takes no results, so the summary is only kept and logged), and then starts a fresh match
/// scene for the next players the lobby hands over.
/// </summary>
public class GameServer : MonoBehaviour
{
    public string postMatchResults;
    /// <summary>The heroes' prefabs (Resources paths) by hero id: as others see a hero, and as its owner does.</summary>
    public string[] heroProxies;
    public string[] heroCreators;
    public float newMatchDelay = 5f;

    int blueHeroes;
    int redHeroes;

    /// <summary>A player connected with the account, hero, team and skin picked in the lobby.</summary>
    void uLink_OnPlayerConnected(uLink.NetworkPlayer player)
    {
        int hero = int.Parse(player.loginData[1]);
        int team = int.Parse(player.loginData[2]) == (int)LobbyClient.TeamMember.Red ? 2 : 1;
        int skin = int.Parse(player.loginData[3]);
        Transform point = GameObject.Find((team == 2 ? "RedSpawn" : "BlueSpawn") + "1").transform;
        GameObject go = uLink.Network.Instantiate(player, heroProxies[hero], heroCreators[hero], heroProxies[hero], point.position, Quaternion.identity, 0);
        NetAttributesController a = go.GetComponent<NetAttributesController>();
        a.spawnPoint = point;
        SetUpHero(go, player.loginData[0], team, skin);
        NetSceneInitializer.instance.totalHeroesLevel += a.levelCurrent;
        GetComponent<uLink.NetworkView>().RPC("PlayerConnectedClient", uLink.RPCMode.OthersBuffered, go, player.loginData[0], team, skin);
        Debug.Log("GameServer: spawned " + go.name + " of " + a.userName + " (view " + go.GetComponent<uLink.NetworkView>().viewID + ", team " + team + "), skin " + skin);
        if (team == 2)
            redHeroes++;
        else
            blueHeroes++;
        if (blueHeroes == redHeroes)
        {
            NetAIStats aiStats = FindObjectOfType<NetAIStats>();
            aiStats.OnStartMatch();
            // the free match or crystals are charged on the player's client, not here
            aiStats.CancelInvoke("DecreaseFreeMatchOrCrystals");
            FindObjectOfType<NetSpawnMinion>().OnStartMatch();
        }
    }

    /// <summary>A joining hero, on the server and on each client: its account, side, skin and skills, and its slot among the match's players.</summary>
    public static void SetUpHero(GameObject go, string account, int team, int skin)
    {
        NetAttributesController a = go.GetComponent<NetAttributesController>();
        a.SetAccountID(account);
        a.SetLayers(team == 2 ? "RedSide" : "BlueSide");
        a.skinIndex = skin;
        // Each hero finds the HUD's item slots by name as it starts, and hides them: another player's
        // hero leaves them shown again, as they belong to the player's own hero.
        ShowItemSlots();
        go.BroadcastMessage("AwakeCharacter", SendMessageOptions.DontRequireReceiver);
        // AwakeCharacter has made the hero's skills (StartSkillController): each goes to its slot.
        NetSkillController skills = go.GetComponent<NetSkillController>();
        for (int i = 0; i < skills.skill.Length; i++)
            skills.SetSkillSlot(i, skills.skill[i]);
        if (!a.isPlayer)
            ShowItemSlots();
        FindObjectOfType<NetAIStats>().SetHero(a);
    }

    static void ShowItemSlots()
    {
        foreach (Transform slot in GameObject.Find("ItemsSlots").transform)
            slot.gameObject.SetActive(true);
    }

    /// <summary>A player's connection is gone: its hero leaves the match.</summary>
    void uLink_OnPlayerDisconnected(uLink.NetworkPlayer player)
    {
        foreach (uLink.NetworkView v in FindObjectsOfType<uLink.NetworkView>())
            if (v.owner != null && v.owner.id == player.id)
            {
                Debug.Log("GameServer: " + v.name + " leaves the match");
                v.SendMessage("Disconnection");
            }
    }

    public void SetPostMatchResults(string results)
    {
        postMatchResults = results;
        Debug.Log("GameServer: post match results " + results);
        Invoke("NewMatch", newMatchDelay);
    }

    /// <summary>The match is over and its results are out: the next players handed over start on a fresh match.</summary>
    void NewMatch()
    {
        uLink.Network.InitializeServer(uLink.Network.listenPort);
        UnityEngine.SceneManagement.SceneManager.LoadScene("MultiplayerMatch");
    }
}
