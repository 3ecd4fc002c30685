using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The networked match: the game server is the player program started with --server PORT as a
    /// child process; this process is one client (the player), a second client is a bare connection
    /// speaking the game server's calls.
    /// </summary>
    [Collection("engine")]
    public class NetMatchTests
    {
        /// <summary>
        /// The game server as a child process (its frames run in real time) on a port the system
        /// picks, which its "listening" line tells; the tests connect only once that line is out.
        /// </summary>
        internal sealed class Server : IDisposable
        {
            public readonly int port;
            readonly Process process;
            public readonly System.Text.StringBuilder output = new System.Text.StringBuilder();

            public Server()
            {
                string dll = typeof(Program).Assembly.Location;
                var psi = new ProcessStartInfo("dotnet", "\"" + dll + "\" --server 0")
                {
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    WorkingDirectory = Path.GetDirectoryName(dll)
                };
                psi.Environment["PLAYER_PREFS_DIR"] = Path.Combine(Path.GetTempPath(), "netmatch-server-" + Guid.NewGuid().ToString("N"));
                process = Process.Start(psi);
                try
                {
                    process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                    process.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();
                    var listening = Regex.Match(Text(), @"listening on 127\.0\.0\.1:(\d+)");
                    var watch = Stopwatch.StartNew();
                    while (!listening.Success && !process.HasExited && watch.ElapsedMilliseconds < 60000)
                    {
                        System.Threading.Thread.Sleep(20);
                        listening = Regex.Match(Text(), @"listening on 127\.0\.0\.1:(\d+)");
                    }
                    Assert.True(listening.Success, "the game server did not start listening: " + Text());
                    port = int.Parse(listening.Groups[1].Value);
                }
                catch
                {
                    Stop();
                    throw;
                }
            }

            /// <summary>Types quit into the server, as its user would.</summary>
            public void Quit()
            {
                process.StandardInput.WriteLine("quit");
            }

            public string Text()
            {
                lock (output) return output.ToString();
            }

            /// <summary>The server's output once it holds the line: the server prints its log after its frame, so a line may come after the client saw the result.</summary>
            public string Text(string line, int ms = 20000)
            {
                var watch = Stopwatch.StartNew();
                while (!Text().Contains(line) && watch.ElapsedMilliseconds < ms)
                    System.Threading.Thread.Sleep(10);
                return Text();
            }

            void Stop()
            {
                try
                {
                    if (!process.HasExited)
                        process.Kill(true);
                    process.WaitForExit(10000);
                }
                catch (InvalidOperationException)
                {
                }
                process.Dispose();
            }

            public void Dispose()
            {
                uLink.Network.Disconnect();
                uLink.Network.isClient = false;
                Stop();
            }
        }

        /// <summary>This process as the client the lobby handed the game server to.</summary>
        internal static void JoinAsClient(int port, HeroType hero, LobbyClient.TeamMember team, int skin = 0)
        {
            PlayerRun.Start();
            LobbyClient.gameServerHostName = "127.0.0.1";
            LobbyClient.gameServerPort = port;
            LobbyClient.playerName = "Player";
            LobbyClient.heroIndex = hero;
            LobbyClient.playerTeam = team;
            LobbyClient.SkinIndex = skin;
            SceneManager.LoadScene("MultiplayerMatch");
        }

        /// <summary>
        /// Runs frames until done, or ms of real time pass. The server runs in real time: the
        /// client's game clock is kept at most a second ahead of it, as a device's would be.
        /// </summary>
        internal static string Until(Func<string, bool> done, int ms = 30000)
        {
            var o = new System.Text.StringBuilder();
            var watch = Stopwatch.StartNew();
            float start = Time.unscaledTime;
            while (!done(o.ToString()) && watch.ElapsedMilliseconds < ms)
                o.AppendLine(Frame(0.02f, start, watch));
            return o.ToString();
        }

        /// <summary>Runs `wait seconds`, then sleeps while the game clock (since start) is over a second ahead of the watch.</summary>
        internal static string Frame(float seconds, float start, Stopwatch watch)
        {
            string o = Program.Run("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
            long ahead = (long)((Time.unscaledTime - start - 1f) * 1000f) - watch.ElapsedMilliseconds;
            System.Threading.Thread.Sleep((int)Math.Max(2, ahead));
            return o;
        }

        internal static PhotonPeer Bare(int port, string name, int hero, int team)
        {
            var peer = new PhotonPeer();
            Assert.True(peer.Connect("127.0.0.1", port));
            peer.Send("CONNECT", name, hero, team, 0);
            return peer;
        }

        /// <summary>This client's Orc (blue) and Bob's hero (red, a bare connection; the Red Storm unless told) join the match.</summary>
        static PhotonPeer OrcAndBob(Server server, HeroType his = HeroType.RedStorm)
        {
            JoinAsClient(server.port, HeroType.Orc, LobbyClient.TeamMember.Blue);
            Until(x => x.Contains("shows 01Orc"));
            PhotonPeer bob = Bare(server.port, "Bob", (int)his, 2);
            string shows = "shows " + HeroTable.heroes[(int)his].prefab;
            string o = Until(x => x.Contains(shows));
            Assert.True(o.Contains(shows), o + server.Text());
            return bob;
        }

        internal static NetAttributesController Hero(string userName)
        {
            foreach (NetAttributesController a in UnityEngine.Object.FindObjectsOfType<NetAttributesController>())
                if (a.userName == userName)
                    return a;
            return null;
        }

        [Fact]
        public void ServerSpawnsBothHeroesAndItsDamageShowsOnBothClients()
        {
            using (var server = new Server())
            {
                JoinAsClient(server.port, HeroType.Orc, LobbyClient.TeamMember.Blue);
                string o = Until(x => x.Contains("shows 01Orc"));
                Assert.True(o.Contains("shows 01Orc(Clone) of Player (view 10, team 1, mine)"), o + server.Text());
                PhotonPeer bob = Bare(server.port, "Bob", 7, 2);
                o = Until(x => x.Contains("shows 08RedStorm"));
                Assert.Contains("shows 08RedStorm(Clone) of Bob (view 11, team 2)", o);
                NetAttributesController mine = Hero("Player"), his = Hero("Bob");
                Assert.True(mine.isPlayer);
                Assert.False(his.isPlayer);
                int full = his.hpCurrent;

                // The player taps Bob's hero where `screen` shows it: the server chases and hits; both clients get the health.
                Program.Run("wait 0.5");
                Match at = Regex.Match(Program.Run("screen"), @"unit 08RedStorm\(Clone\) at (\d+) (\d+)");
                Assert.True(at.Success, Program.Run("screen"));
                Program.Run("touch " + at.Groups[1].Value + " " + at.Groups[2].Value);
                Program.Run("release " + at.Groups[1].Value + " " + at.Groups[2].Value);
                Assert.True(his.hpCurrent == full, "a client computes no damage");
                // The tapped hero gets the blue hero's red target ring.
                Assert.NotNull(his.transform.Find("SelectionRed"));
                var watch = Stopwatch.StartNew();
                float start = Time.unscaledTime;
                var bobHp = new List<int>();
                while (his.hpCurrent >= full && watch.ElapsedMilliseconds < 30000)
                {
                    Frame(0.05f, start, watch);
                    foreach (string[] m in bob.Service())
                        if (m[0] == "STATE" && m[1] == "11")
                            bobHp.Add(int.Parse(m[5]));
                }
                Assert.True(his.hpCurrent < full, server.Text());
                watch.Restart();
                while (!bobHp.Exists(h => h < full) && watch.ElapsedMilliseconds < 20000)
                {
                    foreach (string[] m in bob.Service())
                        if (m[0] == "STATE" && m[1] == "11")
                            bobHp.Add(int.Parse(m[5]));
                    System.Threading.Thread.Sleep(5);
                }
                Assert.Contains(bobHp, h => h < full);
                bob.Disconnect();
            }
        }

        [Fact]
        public void NetworkedSkillHitIsComputedOnTheServerAndShownOnBothClients()
        {
            using (var server = new Server())
            {
                PhotonPeer bob = OrcAndBob(server);
                NetAttributesController mine = Hero("Player"), his = Hero("Bob");
                int full = his.hpCurrent;
                OutOfTheAltar(bob, his);

                // The Orc walks up to Bob's hero (its own attacks aside), then levels and casts Vicious Swing.
                NetKitTests.NoOwnAttacks();
                NetInputController.instance.Wrapper.SetChaseOnServer(his.transform.position + new Vector3(-1f, 0f, 0f));
                Until(x => Vector3.Distance(mine.transform.position, his.transform.position) < 1.4f);
                Assert.True(Vector3.Distance(mine.transform.position, his.transform.position) < 1.4f, mine.transform.position + " " + his.transform.position + "\n" + server.Text());
                Assert.Equal(full, his.hpCurrent);
                Program.Run("tap LevelUp");
                Program.Run("tap Skill01Slot");
                var watch = Stopwatch.StartNew();
                float start = Time.unscaledTime;
                var bobHp = new List<int>();
                while ((his.hpCurrent >= full || !bobHp.Exists(h => h < full)) && watch.ElapsedMilliseconds < 30000)
                {
                    Frame(0.05f, start, watch);
                    foreach (string[] m in bob.Service())
                        if (m[0] == "STATE" && m[1] == "11")
                            bobHp.Add(int.Parse(m[5]));
                }
                // The swing's hit at level 1 (80, armor ignored) on the server; both clients get that health.
                Assert.True(his.hpCurrent == full - 80, his.hpCurrent + " of " + full + "\n" + server.Text());
                Assert.Equal(full - 80, bobHp.Find(h => h < full));
                // Each side made the heroes' skills as they woke (StartSkillController), with no error.
                Assert.DoesNotContain("StartSkillController", server.Text());

                // The swing cools down (8 s) on the server and fills on the owner's HUD: a recast within it does nothing, one after it hits again.
                EZGUIProgressBar bar = GameObject.Find("Skill01Slot/Cooldown").GetComponent<EZGUIProgressBar>();
                Until(x => bar.Value > 0f && bar.Value < 1f, 5000);
                var cooling = Stopwatch.StartNew();
                float shown = bar.Value;
                Program.Run("tap Skill01Slot");
                Until(x => false, 2000);
                Assert.True(his.hpCurrent == full - 80 && bar.Value > shown && bar.Value < 1f, his.hpCurrent + " " + shown + " " + bar.Value + "\n" + server.Text());
                Until(x => cooling.ElapsedMilliseconds > 9500, 12000);
                Assert.Equal(1f, bar.Value);
                Program.Run("tap Skill01Slot");
                Until(x => his.hpCurrent < full - 80, 10000);
                Assert.True(his.hpCurrent == full - 160, his.hpCurrent + "\n" + server.Text());
                bob.Disconnect();
            }
        }

        [Fact]
        public void TheSkinPickedInTheLobbyIsTheHerosOnTheServerAndOnEveryClient()
        {
            using (var server = new Server())
            {
                JoinAsClient(server.port, HeroType.Orc, LobbyClient.TeamMember.Blue, 1);
                string o = Until(x => x.Contains("shows 01Orc"));
                Assert.Contains("shows 01Orc(Clone) of Player (view 10, team 1, mine), skin 1", o);
                Assert.Contains("spawned 01Orc(Clone) of Player (view 10, team 1), skin 1", server.Text("spawned 01Orc"));
                NetAttributesController mine = Hero("Player");
                Assert.Equal(1, mine.skinIndex);
                Assert.StartsWith("01Orc_Skin1", mine.transform.Find("Graphics/_high/body").GetComponent<Renderer>().material.name);
                // a later client is handed the hero with its skin
                PhotonPeer bob = Bare(server.port, "Bob", 7, 2);
                string[] join = NetTests.Got(bob, m => m[0] == "RPC" && m[1] == "PlayerConnectedClient" && m[3] == "10", 10000);
                Assert.Equal(new[] { "Player", "1", "1" }, join[4..]);
                bob.Disconnect();
            }
        }

        [Fact]
        public void RedTowerShootsTheBlueHeroInItsRangeOnTheServerAndTheClientShowsTheHealth()
        {
            using (var server = new Server())
            {
                JoinAsClient(server.port, HeroType.Orc, LobbyClient.TeamMember.Blue);
                string o = Until(x => x.Contains("shows 01Orc"));
                Assert.True(o.Contains("shows 01Orc"), o + server.Text());
                NetAttributesController mine = Hero("Player");
                int full = mine.hpCurrent;

                // The Orc walks into the red tower's range (5 around it); nothing else is near it.
                Vector3 tower = GameObject.Find("RedTower1").transform.position;
                NetInputController.instance.Wrapper.SetChaseOnServer(tower + new Vector3(0f, 0f, -4f));
                Until(x => mine.hpCurrent < full);
                // The tower's shot (30, less the Orc's armor 4) on the server; the client shows that health.
                Assert.True(mine.hpCurrent == full - 26, mine.hpCurrent + " of " + full + "\n" + server.Text());
                Assert.Contains("text HeroHUDHP: " + (full - 26) + "/" + full, Program.Run("screen"));
            }
        }

        [Fact]
        public void MinionsWalkBothLanesOnEveryClientAndAHerosMinionKillGivesItXP()
        {
            using (var server = new Server())
            {
                JoinAsClient(server.port, HeroType.Orc, LobbyClient.TeamMember.Blue);
                Until(x => x.Contains("shows 01Orc"));
                PhotonPeer bob = Bare(server.port, "Bob", 7, 2);
                // With both teams in, the server starts the match: its minions come in waves on both lanes (A north, B south).
                Func<float, NetAttributesController> redIn = z => Array.Find(UnityEngine.Object.FindObjectsOfType<NetAttributesController>(),
                    m => m.name == "NetMinionRed(Clone)" && m.transform.position.y < 50f && Mathf.Abs(m.transform.position.z - z) < 1.5f && m.transform.position.x < 7f);
                Until(x => redIn(5f) != null && redIn(-5f) != null, 60000);
                Assert.True(redIn(5f) != null && redIn(-5f) != null, server.Text());
                int instantiated = 0;
                foreach (string[] m in bob.Service())
                    instantiated += m[0] == "INSTANTIATE" && m[2] == "NetMinions/NetMinionRed" ? 1 : 0;
                Assert.Equal(12, instantiated);

                // The Orc joins the fight in lane B; a red minion falls near it: the server's XP shows on its client.
                NetAttributesController mine = Hero("Player");
                Assert.Equal(0f, mine.xpCurrent);
                NetInputController.instance.Wrapper.SetNetOpponent(redIn(-5f).gameObject);
                Until(x => mine.xpCurrent > 0f, 30000);
                Assert.True(mine.xpCurrent >= 20f, mine.xpCurrent + "\n" + server.Text());
                Assert.Contains("text HeroHUDXP: " + (int)mine.xpCurrent + "/", Program.Run("screen"));
                bob.Disconnect();
            }
        }

        /// <summary>The player's Orc (blue) and Bob's Red Storm (red) join; the Orc brings the red nexus (view 2) down on the server.</summary>
        static string NexusFalls(Server server, out PhotonPeer bob)
        {
            bob = OrcAndBob(server);
            string screen = Program.Run("screen");
            Assert.True(screen.Contains("text HeroHUDName: ORC"), screen + server.Text());
            Assert.DoesNotContain("labelBtnNext", screen);
            NetInputController.instance.Wrapper.SetNetOpponent(GameObject.Find("NetNexusRed"));
            string o = Until(x => x.Contains("match over"), 90000);
            Assert.True(o.Contains("PostMatchMP: match over, team 0 wins"), o + server.Text());
            return o;
        }

        [Fact]
        public void PostMatchMPShowsTheServersNumbersAndBothPlayersNames()
        {
            using (var server = new Server())
            {
                PhotonPeer bob;
                NexusFalls(server, out bob);
                Program.Run("tap BtnEndGameNext");
                string screen = Program.Run("screen");
                foreach (string shown in new[] { "valuesPlayerNames0: Player", "valuesPlayerNames3: Bob", "valuesStructuresDestroyed0: 1", "valuesStructuresDestroyed3: 0",
                    "valuesHeroKills0: 0", "valuesDeaths3: 0", "valuesLevel0: 1", "valuesLevel3: 1", "labelMatchDuration: Match duration: 00:" })
                    Assert.True(screen.Contains("text " + shown), shown + "\n" + screen);
                Assert.DoesNotContain("valuesPlayerNames1", screen);
                bob.Disconnect();
            }
        }

        [Fact]
        public void PauseShowsTheCharacterStatsLevelsASkillThroughTheServerAndLeavesWithTheConfirmation()
        {
            using (var server = new Server())
            {
                PhotonPeer bob = OrcAndBob(server);
                // The pause shows the hero's stats; its level-up asks the server, which then casts the skill (a level-0 skill is never cast).
                Assert.Contains("+ text heroName: Orc", Program.Run("tap PauseButton"));
                Program.Run("tap SelectSkill1");
                Program.Run("tap SkillLevelUpButton");
                Assert.Contains("+ text skillLevelText: Level 1", Until(x => x.Contains("skillLevelText: Level 1"), 5000));
                Assert.Contains("+ button Skill01Slot", Program.Run("tap CharacterResumeButton"));
                Program.Run("tap Skill01Slot");
                Until(x => Hero("Player").skillController.skillState[0] == NetSkillController.state.InCooldown, 10000);
                Assert.Equal(NetSkillController.state.InCooldown, Hero("Player").skillController.skillState[0]);
                // Leaving asks first, then disconnects (the server takes the hero out) and loads the menu, untold.
                Program.Run("tap PauseButton");
                Assert.Contains("Leave the match and go back to the menu?", Program.Run("tap MainMenuButton"));
                Program.Run("tap ConfirmationYes");
                Assert.False(uLink.Network.isClient);
                string o = Until(x => x.Contains("loaded MainMenu_03"), 20000);
                Assert.Contains("loaded MainMenu_03", o);
                Assert.DoesNotContain("Can't connect", o);
                Assert.Contains("GameServer: 01Orc(Clone) leaves the match", server.Text("leaves the match"));
                bob.Disconnect();
            }
        }

        [Fact]
        public void EscapePausesAndResumesTheNetworkedMatch()
        {
            using (var server = new Server())
            {
                JoinAsClient(server.port, HeroType.Orc, LobbyClient.TeamMember.Blue);
                Until(x => x.Contains("shows 01Orc"));
                // The back key is the pause's (the store binds it), then the character stats' close.
                Assert.Contains("+ text heroName: Orc", Program.Run("key Escape"));
                string o = Program.Run("key Escape");
                Assert.Contains("- text heroName: Orc", o);
                Assert.Contains("+ button PauseButton", o);
                Assert.Contains("+ text heroName: Orc", Program.Run("key Escape"));
            }
        }

        [Fact]
        public void APingGoesThroughTheServerToThePlayersTeam()
        {
            using (var server = new Server())
            {
                PhotonPeer bob = OrcAndBob(server);
                // The ping button arms a ping; the next tap on the ground places it.
                Program.Run("tap PingButton");
                Program.Run("touch 800 300");
                Program.Run("release 800 300");
                Assert.Contains("+ shown Ping0Mark", Until(x => x.Contains("shown Ping0Mark"), 10000));
                // Every client gets it from the server; a client shows it only when player 0 (blue) is on its team.
                Assert.NotNull(NetTests.Got(bob, m => m[0] == "RPC" && m[1] == "PingToAllies" && m[2] == "7" && m[6] == "0", 10000));
                bob.Disconnect();
            }
        }

        [Fact]
        public void DroppedPlayersHeroLeavesAndALostOrMissingServerIsToldAndLeadsBackToTheMenu()
        {
            using (var server = new Server())
            {
                PhotonPeer bob = OrcAndBob(server);
                // Bob's connection drops: the server takes his hero out of the match, and this client sees it go.
                bob.Disconnect();
                Until(x => Hero("Bob").transform.position.x < -1000f);
                Assert.True(Hero("Bob").transform.position.x < -1000f, server.Text());
                Assert.Contains("GameServer: 08RedStorm(Clone) leaves the match", server.Text("leaves the match"));
                // (the loading overlay's fade out, as the match started, is over)
                Program.Run("wait 1");
                server.Quit();
                string o = Until(x => x.Contains("Can't connect"));
                Assert.Contains("Can't connect to the server.", o);
                Assert.False(uLink.Network.isClient);
                // The message's OK takes the player back to the menu.
                Program.Run("tap MessagePopUp/SelectButton");
                Assert.Contains("loaded MainMenu_03", Until(x => x.Contains("loaded MainMenu_03"), 20000));
                // A client handed a server that is not there is told so too.
                JoinAsClient(server.port, HeroType.Orc, LobbyClient.TeamMember.Blue);
                Assert.Contains("Can't connect to the server.", Until(x => x.Contains("Can't connect"), 10000));
            }
        }

        [Fact]
        public void FallenNexusEndsTheMatchAndBothClientsGetPostMatchMP()
        {
            using (var server = new Server())
            {
                PhotonPeer bob;
                string o = NexusFalls(server, out bob);
                // The blue team won: Victory, then Next brings the stats with this player's rewards (kills, victory bonus, most structures, fewest deaths), credited.
                Assert.Contains("+ shown VictoryText", o);
                Assert.DoesNotContain("labelBtnNext", o);
                o = Program.Run("tap BtnEndGameNext");
                Assert.Contains("+ text labelBtnNext: Next", o);
                Assert.Contains("+ text rewardValueTotal: 251", o);
                Assert.Equal(251, PlayerPrefs.GetInt("_gold"));
                Assert.Contains("GameServer: post match results", server.Text("GameServer: post match results"));
                Assert.NotNull(NetTests.Got(bob, m => m[0] == "RPC" && m[1] == "ShowPostMatch" && m[3] == "0"));
                bob.Disconnect();

                // The server's fresh match ends this connection: a player whose match is over is not told.
                Assert.DoesNotContain("Can't connect", Until(x => !uLink.Network.isClient, 20000));
                Assert.False(uLink.Network.isClient);
                // Next goes to the menu; the win is counted.
                Program.Run("tap BtnNext");
                Assert.Contains("loaded MainMenu_03", Until(x => x.Contains("loaded MainMenu_03"), 20000));
                Assert.Equal(1, PlayerPrefs.GetInt(SaveKey.WINS));
            }
        }

        /// <summary>Bob (view 11) walks his hero from its spawn, where his altar heals it, to the middle of the map.</summary>
        static void OutOfTheAltar(PhotonPeer bob, NetAttributesController his)
        {
            bob.Send("RPC", "SetChaseOnServer", 11, 0f, 0f, 0f);
            Until(x => his.transform.position.magnitude < 0.3f, 10000);
        }

        /// <summary>The player's Orc (red) kills Bob's Dark Elf (blue) in the middle of the map, on the server; returns the client's output.</summary>
        static string KillBob(Server server, out PhotonPeer bob)
        {
            JoinAsClient(server.port, HeroType.Orc, LobbyClient.TeamMember.Red);
            Until(x => x.Contains("shows 01Orc"));
            bob = Bare(server.port, "Bob", 9, 1);
            Until(x => x.Contains("shows 10DarkElf"));
            NetAttributesController his = Hero("Bob");
            OutOfTheAltar(bob, his);
            NetInputController.instance.Wrapper.SetNetOpponent(his.gameObject);
            string o = Until(x => his.isDead && his.hpCurrent == 0, 60000);
            Assert.True(his.isDead && his.hpCurrent == 0, o + server.Text());
            return o;
        }

        [Fact]
        public void KilledHeroGivesItsKillerXPOrbsAndALevelWithItsMessagesOnTheClient()
        {
            using (var server = new Server())
            {
                PhotonPeer bob;
                string o = KillBob(server, out bob);
                NetAttributesController mine = Hero("Player");
                // The kill's 100 XP make a level: the server's level, threshold and orbs (+3) show on the client, with the
                // kill's message (told after the level, so it stays); the level reaches the other client too.
                o += Until(x => mine.levelCurrent == 2 && mine.currOrbs == 303f, 5000);
                Assert.True(o.Contains("text FeedbackMessages: ENEMY HERO KILLED: DARK ELF"), o);
                Assert.NotNull(NetTests.Got(bob, m => m[0] == "RPC" && m[1] == "SetLevel" && m[2] == "10" && m[3] == "2", 5000));
                string screen = Program.Run("screen");
                foreach (string shown in new[] { "HeroLevel: Lv 2", "HeroHUDXP: " + (int)mine.xpCurrent + "/" + (int)mine.xpNextLevel, "text Text: 303" })
                    Assert.True(screen.Contains(shown), shown + "\n" + screen);
                Assert.Equal(2, mine.skillPoints);
                // A skill levelled on the server shows on the client, with the points left.
                o = Program.Run("tap LevelUp");
                o += Until(x => mine.skillController.skillLevels[0] == 1, 5000);
                Assert.Equal(1, mine.skillPoints);
                Assert.Contains("text FeedbackMessages: 1 SKILL POINTS", o);
                bob.Disconnect();
            }
        }

        [Fact]
        public void KilledHeroComesBackAtItsSpawnAfterItsDeadTime()
        {
            using (var server = new Server())
            {
                PhotonPeer bob;
                KillBob(server, out bob);
                NetAttributesController his = Hero("Bob"), mine = Hero("Player");
                Vector3 killedAt = mine.transform.position;
                float died = Time.time;
                Until(x => !his.isDead, 30000);
                Assert.False(his.isDead, server.Text());
                Assert.InRange(Time.time - died, 9f, 12f);
                Until(x => Vector3.Distance(his.transform.position, GameObject.Find("BlueSpawn1").transform.position) < 0.5f, 2000);
                Assert.True(Vector3.Distance(his.transform.position, GameObject.Find("BlueSpawn1").transform.position) < 0.5f, his.transform.position + "");
                Assert.Equal(his.hpMax, his.hpCurrent);
                // The Orc's trigger dropped him as he died: it does not go after him at his spawn.
                Until(x => false, 2000);
                Assert.True(Vector3.Distance(mine.transform.position, killedAt) < 0.3f, killedAt + " " + mine.transform.position);
                Assert.Null(mine.behavior.FsmVariables.GetFsmGameObject("Opponent").Value);
                bob.Disconnect();
            }
        }

        [Fact]
        public void IdleHeroTakesAnEnemyInItsReachAndFollowsItOutOfItBeforeHittingAgain()
        {
            using (var server = new Server())
            {
                // Bob's Dark Elf walks faster than the Orc.
                PhotonPeer bob = OrcAndBob(server, HeroType.ShadeCountess);
                NetAttributesController mine = Hero("Player"), his = Hero("Bob");
                OutOfTheAltar(bob, his);
                int full = his.hpCurrent;

                // The Orc walks to 1.5 from him, in its reach (1.8), and there takes him: the server hits him.
                NetInputController.instance.Wrapper.SetChaseOnServer(new Vector3(-1.5f, 0f, 0f));
                Until(x => his.hpCurrent < full, 15000);
                Assert.True(his.hpCurrent < full, mine.transform.position + " " + his.transform.position + "\n" + server.Text());

                // He walks 4 away: no hit lands out of the Orc's reach (1.8, with his body and a hit on its way as he leaves
                // it, under 3); the Orc follows and hits again.
                bob.Send("RPC", "SetChaseOnServer", 11, 0f, 0f, 4f);
                int hp = his.hpCurrent, hits = 0;
                Until(x =>
                {
                    float apart = Vector3.Distance(mine.transform.position, his.transform.position);
                    if (his.hpCurrent < hp)
                    {
                        Assert.True(apart < 3f, apart + " apart\n" + server.Text());
                        hits += his.transform.position.z > 3.5f ? 1 : 0;
                    }
                    hp = his.hpCurrent;
                    return hits > 0;
                }, 15000);
                Assert.True(hits > 0 && Vector3.Distance(mine.transform.position, his.transform.position) < 2.3f, mine.transform.position + " " + his.transform.position + "\n" + server.Text());

                // A tap on the ground walks the Orc away though he stands in its reach: its trigger does not take him back.
                NetKitTests.TapAt(new Vector3(-4f, 0f, 0f));
                Until(x => false, 3000);
                Assert.True(Vector3.Distance(mine.transform.position, his.transform.position) > 3f, mine.transform.position + " " + his.transform.position);
                bob.Disconnect();
            }
        }

        [Fact]
        public void AltarAtItsSpawnHealsTheHeroOnTheServer()
        {
            using (var server = new Server())
            {
                JoinAsClient(server.port, HeroType.Orc, LobbyClient.TeamMember.Blue);
                Until(x => x.Contains("shows 01Orc"));
                NetAttributesController mine = Hero("Player");
                int full = mine.hpCurrent;
                NetInputController.instance.Wrapper.SetChaseOnServer(GameObject.Find("RedTower1").transform.position + new Vector3(0f, 0f, -4f));
                Until(x => mine.hpCurrent < full);
                // Back at its spawn, the blue altar gives it 10% of its health a second.
                NetInputController.instance.Wrapper.SetChaseOnServer(mine.spawnPoint.position);
                Until(x => mine.hpCurrent == full, 20000);
                Assert.True(mine.hpCurrent == full, mine.hpCurrent + " of " + full + "\n" + server.Text());
            }
        }

        [Fact]
        public void ItemBoughtAtTheAltarWithOrbsIsUsedOnTheServer()
        {
            using (var server = new Server())
            {
                JoinAsClient(server.port, HeroType.Orc, LobbyClient.TeamMember.Blue);
                Until(x => x.Contains("shows 01Orc"));
                NetAttributesController mine = Hero("Player");
                // At its spawn, its altar, the store sells the battle banner for 110 of its 300 orbs; the server charges them and fills the slot.
                string o = Program.Run("tap BtnStore");
                o += Program.Run("tap BuyButton");
                o += Until(x => mine.skillController.items[0] != null && mine.currOrbs == 190f, 5000);
                Assert.True(mine.skillController.itemState[0] == NetSkillController.state.Ready && !mine.waitForShopResponse, o + server.Text());
                Assert.Contains("text stName: Battle Banner", Program.Run("screen"));
                o += Program.Run("key Escape");
                o += Program.Run("tap Item01Slot");
                // The server casts it (the banner's armor for the allies around), the owner's HUD spends it.
                o += Until(x => mine.skillController.items[0] == null && server.Text().Contains("01Orc(Clone) Received Buff: ArmorBuff"), 10000);
                Assert.True(mine.skillController.items[0] == null && server.Text().Contains("01Orc(Clone) Received Buff: ArmorBuff"), o + server.Text());
                // The back key closed the store; now it pauses.
                Assert.Contains("+ text heroName: Orc", Program.Run("key Escape"));
            }
        }

        [Fact]
        public void StoreRefusesTooFewOrbsAndAwayFromTheAltar()
        {
            using (var server = new Server())
            {
                JoinAsClient(server.port, HeroType.Orc, LobbyClient.TeamMember.Blue);
                Until(x => x.Contains("shows 01Orc"));
                NetAttributesController mine = Hero("Player");
                // Two banners (110 orbs each) of its 300 orbs, then a third with 80 left.
                Program.Run("tap BtnStore");
                Program.Run("tap BuyButton");
                Until(x => mine.currOrbs == 190f, 5000);
                Program.Run("tap BuyButton");
                Until(x => mine.currOrbs == 80f, 5000);
                Assert.Equal(2, mine.skillController.itemQuantity[0]);
                Assert.Contains("Not enough orbs.", Program.Run("tap BuyButton"));
                // Away from its spawn the store sells nothing.
                NetInputController.instance.Wrapper.SetChaseOnServer(mine.spawnPoint.position + new Vector3(4f, 0f, 0f));
                Until(x => Vector3.Distance(mine.transform.position, mine.spawnPoint.position) > 3.5f, 10000);
                Assert.Contains("Buy items at your altar.", Program.Run("tap BuyButton"));
                Assert.Equal(80f, mine.currOrbs);
            }
        }
    }
}
