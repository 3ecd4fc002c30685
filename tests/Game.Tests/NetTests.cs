using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The multiplayer job (J20) against the lobby stand-in on a free loopback port: the player is
    /// one client, a second one is a bare connection speaking the lobby's calls.
    /// </summary>
    [Collection("engine")]
    public class NetTests
    {
        const string ALICE = "_|#|#|#|#|_11_||||||_Alice";

        /// <summary>
        /// The game server port the lobby hands over: bound and never listening, so the match
        /// scene's connection is refused rather than reaching another process.
        /// </summary>
        static Socket noGameServer;

        /// <summary>What the commands printed since the last Until, which starts from it: a reply can land within a tap's own frame.</summary>
        static readonly StringBuilder printed = new StringBuilder();

        /// <summary>A lobby stand-in on a port the system picks, and a player past the tutorial in the main menu.</summary>
        static LobbyServer StartInMenu()
        {
            string dir;
            return StartInMenu(out dir);
        }

        static LobbyServer StartInMenu(out string dir)
        {
            noGameServer = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            noGameServer.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            var lobby = new LobbyServer(0, ((IPEndPoint)noGameServer.LocalEndPoint).Port);
            lobby.Start();
            Environment.SetEnvironmentVariable("LOBBY_PORT", lobby.port.ToString());
            dir = PlayerRun.Start();
            Profile.instance.Save(SaveKey.TUTORIAL_COMPLETED, 1);
            Profile.instance.Save(SaveKey.MULTIPLAYER_CURRENT_ACCOUNT_ID, ALICE);
            PlayerPrefs.Save();
            PlayerRun.Restart(dir);
            printed.Clear();
            Run("wait 6");
            return lobby;
        }

        static void Stop(LobbyServer lobby)
        {
            lobby.Stop();
            noGameServer.Close();
            Environment.SetEnvironmentVariable("LOBBY_PORT", null);
        }

        static string Run(string command)
        {
            string o = Program.Run(command);
            printed.AppendLine(o);
            return o;
        }

        /// <summary>The nickname popup's Connect, or the same call when the menu offers no button yet.</summary>
        static string Login()
        {
            printed.Clear();
            if (ScreenView.FindActive("MultiplayerButton") != null)
            {
                Run("tap MultiplayerButton");
                Run("tap LoginConnectButton");
            }
            else
                GameObject.Find("MultiplayerSetupMatch").GetComponent<MultiplayerSetupMatch>().StartClient(ALICE);
            return Until("MPMatchPrice");
        }

        static PhotonPeer Other(LobbyServer lobby, string account, int team)
        {
            var peer = new PhotonPeer();
            Assert.True(peer.Connect("127.0.0.1", lobby.port));
            peer.Send("LOGIN", account);
            peer.Send("QUEUE");
            if (team != 0)
                peer.Send("TEAM", team);
            return peer;
        }

        /// <summary>
        /// Runs frames until the lobby's answer shows, or ms of real time pass. The network runs in
        /// real time: the game clock is kept at most a second ahead of it, so no game timer (the
        /// 25 s lobby connection timeout) runs out on a busy machine before a reply can arrive.
        /// </summary>
        static string Until(Func<string, bool> done, int ms = 20000)
        {
            var o = new StringBuilder(printed.ToString());
            printed.Clear();
            var watch = Stopwatch.StartNew();
            float start = Time.unscaledTime;
            while (!done(o.ToString()) && watch.ElapsedMilliseconds < ms)
            {
                o.AppendLine(Program.Run("wait 0.02"));
                long ahead = (long)((Time.unscaledTime - start - 1f) * 1000f) - watch.ElapsedMilliseconds;
                Thread.Sleep((int)Math.Max(2, ahead));
            }
            return o.ToString();
        }

        static string Until(string text)
        {
            return Until(o => o.Contains(text) || Screen().Contains(text));
        }

        static bool Until(Func<bool> done, int ms = 20000)
        {
            Until(o => done(), ms);
            return done();
        }

        /// <summary>The calls a bare client received, until one matches: that call, or null when none came within ms.</summary>
        internal static string[] Got(PhotonPeer peer, Func<string[], bool> match, int ms = 20000)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms)
            {
                foreach (string[] m in peer.Service())
                    if (match(m))
                        return m;
                Thread.Sleep(5);
            }
            return null;
        }

        static string Screen()
        {
            return Program.Run("screen");
        }

        [Fact]
        public void TwoPlayersPickTeamsHeroesAndSkinAndGetTheGameServer()
        {
            LobbyServer lobby = StartInMenu();
            try
            {
                string o = Login();
                Assert.Contains("+ text MPMatchPrice: 10", o);
                Assert.Equal(10, Profile.instance.RestoreInt(SaveKey.MULTIPLAYER_FREE_MATCHS_REMAINING));
                Assert.Equal(ALICE, Profile.instance.RestoreString(SaveKey.MULTIPLAYER_CURRENT_ACCOUNT_ID));

                Run("tap MPPlayNowButton");
                Assert.Contains("+ text TapBlueTeam", Until("TapBlueTeam"));
                PhotonPeer bob = Other(lobby, "_|#|#|#|#|_22_||||||_Bob", 2);
                Assert.Contains("RedName1:", Until("RedName1:"));

                Run("tap BlueTeamButton");
                Assert.Contains("BlueName1:", Until("BlueName1:"));
                o = Run("tap MPReadyButton");
                Assert.Contains("+ button MPHeroSoultaker", o);
                Run("tap MPHeroSoultaker");
                Assert.Contains("HeroName: Soultaker", Until("HeroName: Soultaker"));
                o = Run("tap MPReadyButton");
                Assert.Contains("+ text SkinCenterText: Selected", o);
                Assert.Equal("Soultaker", LoadingManager.instance.multiplayerCharacterChosen);
                Run("tap MPReadyButton");
                bob.Send("HERO", 0);
                bob.Send("READY");
                // the multiplayer loading screen fades in from the black its load fades to
                float black = 1f;
                o = Until(x =>
                {
                    if (x.Contains("LoadScene LoadingSceneMultiplayer"))
                        black = Math.Min(black, SceneTransitionEffect.instance.fadeMaterial.color.a);
                    return x.Contains("LoadScene MultiplayerMatch");
                });
                Assert.True(black < 0.5f);

                Assert.Contains("LoadScene LoadingSceneMultiplayer", o);
                Assert.Contains("LoadScene MultiplayerMatch", o);
                Assert.Equal("127.0.0.1", LobbyClient.gameServerHostName);
                Assert.Equal(lobby.gameServerPort, LobbyClient.gameServerPort);
                Assert.Equal(LobbyClient.TeamMember.Blue, LobbyClient.playerTeam);
                Assert.Equal((HeroType)2, LobbyClient.heroIndex);
                // Neither player has access: each spent one of the ten free matches.
                Assert.Equal(9, lobby.GetAccount(ALICE).freeMatches);
                Assert.Equal(9, lobby.GetAccount("_|#|#|#|#|_22_||||||_Bob").freeMatches);
                bob.Disconnect();
            }
            finally
            {
                Stop(lobby);
            }
        }

        [Fact]
        public void NextWithoutATeamJoinsTheSmallerTeamAndUnevenTeamsDoNotStart()
        {
            LobbyServer lobby = StartInMenu();
            try
            {
                Login();
                Run("tap MPPlayNowButton");
                Until("TapBlueTeam");
                PhotonPeer bob = Other(lobby, "bob", 2);
                PhotonPeer carol = Other(lobby, "carol", 2);
                Until("RedName2:");

                // Two on red, none on blue: the pick made for the player goes to blue.
                Run("tap MPReadyButton");
                var lobbyClient = GameObject.Find("Lobby Client").GetComponent<LobbyClient>();
                Assert.True(Until(() => lobbyClient.team == LobbyClient.TeamMember.Blue));

                // No team takes a fourth player.
                PhotonPeer dave = Other(lobby, "dave", 2);
                Assert.NotNull(Got(dave, m => m[0] == "TEAM" && m[1] == "3" && m[2] == "2"));
                PhotonPeer erin = Other(lobby, "erin", 2);
                Assert.NotNull(Got(erin, m => m[0] == "ERROR"));

                // One blue against three red: all ready, yet no game server is handed over.
                Run("tap MPHeroOrc");
                Until("HeroName: Orc");
                Run("tap MPReadyButton");
                Run("tap MPReadyButton");
                foreach (PhotonPeer p in new[] { bob, carol, dave })
                {
                    p.Send("HERO", 3);
                    p.Send("READY");
                }
                string o = Until(x => x.Contains("LoadingSceneMultiplayer"), 500);
                Assert.DoesNotContain("LoadingSceneMultiplayer", o);
                Assert.Equal(10, lobby.GetAccount(ALICE).freeMatches);
            }
            finally
            {
                Stop(lobby);
            }
        }

        [Fact]
        public void AHeroATeammatePickedIsMarkedTakenAndCannotBePicked()
        {
            LobbyServer lobby = StartInMenu();
            try
            {
                Login();
                Run("tap MPPlayNowButton");
                Until("TapBlueTeam");
                PhotonPeer bob = Other(lobby, "bob", 1);
                Until("BlueName1:");
                Run("tap RedTeamButton");
                Until("RedName1:");
                Run("tap MPReadyButton");
                // Bob switches to Alice's side and takes the Orc.
                bob.Send("TEAM", 2);
                bob.Send("HERO", 0);
                var setup = GameObject.Find("MultiplayerSetupMatch").GetComponent<MultiplayerSetupMatch>();
                HeroStats orc = setup.heroStatList.Find(h => h.AutoID == 0);
                Assert.True(Until(() => orc.myIconTemplate.CheckHeroPickup(orc.myIconTemplateIndex)));

                var lobbyClient = GameObject.Find("Lobby Client").GetComponent<LobbyClient>();
                Run("tap MPHeroOrc");
                Assert.False(Until(() => lobbyClient.selectedHero != HeroType.None, 300));

                // Asked anyway, the lobby refuses a teammate's hero.
                lobbyClient.SelectHero((HeroType)0);
                Assert.False(Until(() => lobbyClient.selectedHero != HeroType.None, 300));

                Run("tap MPHeroPaladin");
                Assert.True(Until(() => lobbyClient.selectedHero == (HeroType)1));
            }
            finally
            {
                Stop(lobby);
            }
        }

        [Fact]
        public void FreeMatchesAreSpentOnlyWithoutAccessAndExpiredAccessCountsAsNone()
        {
            string dir;
            LobbyServer lobby = StartInMenu(out dir);
            try
            {
                // Access ran out yesterday: the free matches count, three are left.
                lobby.GetAccount(ALICE).expire = DateTime.UtcNow.AddDays(-1);
                lobby.GetAccount(ALICE).freeMatches = 3;
                string o = Login();
                Assert.Contains("+ text MPMatchPrice: 3", o);
                Assert.DoesNotContain("MPAccessRemaining", o);
                PlayOneMatch(lobby);
                Assert.Equal(2, lobby.GetAccount(ALICE).freeMatches);

                // With 30 days of access the next match is not counted, and the lobby shows the days left.
                lobby.GetAccount(ALICE).expire = DateTime.UtcNow.AddDays(30).AddHours(1);
                PlayerPrefs.Save();
                PlayerRun.Restart(dir);
                Run("wait 6");
                o = Login();
                Assert.Contains("+ text MPAccessRemaining: Time remaining 30d", o);

                // A month's pass bought while access runs adds to it, here and on the lobby.
                GameObject.Find("MultiplayerSetupMatch").GetComponent<MultiplayerSetupMatch>().UpdateSubscriptionTime(30);
                Assert.Contains("text MPAccessRemaining: Time remaining 60d", Screen());
                Assert.True(Until(() => lobby.GetAccount(ALICE).expire > DateTime.UtcNow.AddDays(60)));

                PlayOneMatch(lobby);
                Assert.Equal(2, lobby.GetAccount(ALICE).freeMatches);
            }
            finally
            {
                Stop(lobby);
            }
        }

        static void PlayOneMatch(LobbyServer lobby)
        {
            Run("tap MPPlayNowButton");
            Until("TapBlueTeam");
            PhotonPeer bob = Other(lobby, "bob" + Guid.NewGuid().ToString("N"), 2);
            Until("RedName1:");
            Run("tap BlueTeamButton");
            Until("BlueName1:");
            Run("tap MPReadyButton");
            Run("tap MPHeroOrc");
            Until("HeroName: Orc");
            Run("tap MPReadyButton");
            Run("tap MPReadyButton");
            bob.Send("HERO", 1);
            bob.Send("READY");
            Assert.Contains("LoadScene MultiplayerMatch", Until("LoadScene MultiplayerMatch"));
            bob.Disconnect();
        }
    }
}
