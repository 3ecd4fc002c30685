using System.Collections.Generic;
using System.Diagnostics;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The heroes' Net skills in the networked match, on the game server (NetMatchTests' child process):
    /// this process joins as the hero and casts one skill from the HUD (LevelUp, the skill's slot, then a
    /// tap on the enemy for a skill that needs an aim); bare clients of the same hero send the same calls
    /// for its other skills. Each caster has its own enemy (a bare client's Giant) walked into range, apart
    /// from the other pairs, so every effect is told apart.
    /// </summary>
    [Collection("engine")]
    public class NetKitTests
    {
        /// <summary>
        /// What skills 1..4 of each hero do on the server: "hit" (the enemy's health drops), "heal" (the
        /// caster's health rises while its enemy hits it), "ward" (the caster takes no harm while its enemy
        /// hits it) or the server's buff line; null where another test covers it (the Orc's Vicious Swing)
        /// or the Net skill cannot land (Poison Bolt, see the README).
        /// </summary>
        static readonly Dictionary<HeroType, string[]> effects = new Dictionary<HeroType, string[]>
        {
            { HeroType.Orc, new[] { null, "hit", "heal", "01Orc(Clone) Received Buff: DamageBuff : 30" } },
            { HeroType.Paladin, new[] { "hit", "12Giant(Clone) Received Buff: DamageBuff : -40", "heal", "hit" } },
            { HeroType.Soultaker, new[] { "hit", "hit", "hit", "hit" } },
            { HeroType.SandQueen, new[] { "hit", "12Giant(Clone) Received Buff: ArmorBuff : -50", "hit", "hit" } },
            { HeroType.MindEater, new[] { "hit", "12Giant(Clone) Received Buff: MovementBuff : -100", "05MindEater(Clone) Received Buff: DamageBuff : 25", "hit" } },
            { HeroType.Sunbird, new[] { "hit", "hit", "heal", "hit" } },
            { HeroType.PillBug, new[] { "hit", "hit", "hit", "07PillBug(Clone) Received Buff: ArmorBuff : 50" } },
            { HeroType.RedStorm, new[] { "hit", "hit", "ward", "hit" } },
            { HeroType.GhostEmperor, new[] { "hit", "09GhostEmperor(Clone) Received Buff: DamageBuff : 25", "09GhostEmperor(Clone) Received Buff: MovementBuff : 40", "hit" } },
            { HeroType.ShadeCountess, new[] { null, "10DarkElf(Clone) Received Buff: MovementBuff : 40", "hit", "hit" } },
            { HeroType.ElectricDemon, new[] { "hit", "hit", "hit", "hit" } },
        };

        [Theory]
        [InlineData(HeroType.Orc)]
        [InlineData(HeroType.Paladin)]
        [InlineData(HeroType.Soultaker)]
        [InlineData(HeroType.SandQueen)]
        [InlineData(HeroType.MindEater)]
        [InlineData(HeroType.Sunbird)]
        [InlineData(HeroType.PillBug)]
        [InlineData(HeroType.RedStorm)]
        [InlineData(HeroType.GhostEmperor)]
        [InlineData(HeroType.ShadeCountess)]
        [InlineData(HeroType.ElectricDemon)]
        public void HeroSkillsCastOnTheServerLandOnTheirTargets(HeroType hero)
        {
            var skills = new List<int>();
            for (int i = 0; i < 4; i++)
                if (effects[hero][i] != null)
                    skills.Add(i + 1);
            // a match takes three a side: with four skills to check, the ultimate goes to pair 1 once the first three have landed
            int pairs = Mathf.Min(3, skills.Count);
            using (var server = new NetMatchTests.Server())
            {
                NetMatchTests.JoinAsClient(server.port, hero, LobbyClient.TeamMember.Blue);
                NetMatchTests.Until(x => x.Contains("(view 10, team 1, mine)"));
                NoOwnAttacks();
                // pair k: caster "C{k}" (the player for k = 0) and its enemy "E{k}", met at z[k]
                var peers = new Dictionary<string, PhotonPeer>();
                for (int k = 0; k < pairs; k++)
                {
                    if (k > 0)
                        peers["C" + k] = NetMatchTests.Bare(server.port, "C" + k, (int)hero, 1);
                    peers["E" + k] = NetMatchTests.Bare(server.port, "E" + k, (int)HeroType.Giant, 2);
                }
                // the bare clients' joins reach the server in any order
                System.Func<bool> joined = () =>
                {
                    for (int k = 0; k < pairs; k++)
                        if (NetMatchTests.Hero("E" + k) == null || (k > 0 && NetMatchTests.Hero("C" + k) == null))
                            return false;
                    return true;
                };
                NetMatchTests.Until(x => joined());
                var casters = new NetAttributesController[pairs];
                var enemies = new NetAttributesController[pairs];
                float[] z = { -1.5f, -6f, 2.5f };
                for (int k = 0; k < pairs; k++)
                {
                    casters[k] = k == 0 ? NetMatchTests.Hero("Player") : NetMatchTests.Hero("C" + k);
                    enemies[k] = NetMatchTests.Hero("E" + k);
                    Assert.True(enemies[k] != null && casters[k] != null, server.Text());
                }
                for (int from = 0; from < skills.Count; from += pairs)
                {
                    List<int> round = skills.GetRange(from, Mathf.Min(pairs, skills.Count - from));
                    NetAttributesController[] c = from == 0 ? casters : new[] { casters[1] }, e = from == 0 ? enemies : new[] { enemies[1] };
                    // the first round's skills end (and its travels are walked back) before the next is cast
                    if (from > 0)
                        NetMatchTests.Until(x => false, 2500);
                    // an ultimate's enemy stands out of the area its caster starts in (a wave's)
                    float enemyX = from == 0 ? 0.6f : 2f;
                    for (int k = 0; k < round.Count; k++)
                    {
                        float at = z[from == 0 ? k : 1];
                        if (c[k] == casters[0])
                            NetInputController.instance.Wrapper.SetChaseOnServer(new Vector3(-0.6f, 0f, at));
                        else
                            Rpc(peers, c[k], "SetChaseOnServer", "-0.6", "0", F(at));
                        Rpc(peers, e[k], "SetChaseOnServer", F(enemyX), "0", F(at));
                    }
                    NetMatchTests.Until(x => System.Array.TrueForAll(c, h => Mathf.Abs(h.transform.position.x + 0.6f) < 0.3f)
                        && System.Array.TrueForAll(e, h => Mathf.Abs(h.transform.position.x - enemyX) < 0.3f));
                    // a healer's (or a warded hero's) enemy hits it first
                    bool ward = false;
                    for (int k = 0; k < round.Count; k++)
                    {
                        string effect = effects[hero][round[k] - 1];
                        ward |= effect == "ward";
                        if (effect == "heal" || effect == "ward")
                        {
                            // as its owner's range trigger sends it, in reach
                            Rpc(peers, e[k], "SetNetOpponent", View(c[k]).ToString());
                            Rpc(peers, e[k], "NetEvent", "OnPlayerAttackRange");
                            int k2 = k;
                            NetMatchTests.Until(x => c[k2].hpCurrent < c[k2].hpMax);
                        }
                    }
                    int[] enemyHp = new int[round.Count], casterHp = new int[round.Count], rise = new int[round.Count], fall = new int[round.Count];
                    for (int k = 0; k < round.Count; k++)
                    {
                        enemyHp[k] = e[k].hpCurrent;
                        casterHp[k] = c[k].hpCurrent;
                        NetSkill skill = c[k].GetComponent<NetSkillController>().skill[round[k] - 1].GetComponent<NetSkill>();
                        bool aimed = skill.positionType != NetSkill.typePosition.HeroLocal && skill.positionType != NetSkill.typePosition.HeroStay;
                        if (c[k] == casters[0])
                        {
                            Program.Run("tap LevelUp#" + round[k]);
                            Program.Run("tap Skill0" + round[k] + "Slot");
                            if (aimed)
                            {
                                TapAt(e[k].transform.position);
                            }
                        }
                        else
                        {
                            // an ultimate is learnt from level 5
                            if (round[k] == 4)
                                Rpc(peers, c[k], "SetLevel", "5");
                            Rpc(peers, c[k], "IncreaseSkillLevel", (round[k] - 1).ToString());
                            Rpc(peers, c[k], "UseSkill", (round[k] - 1).ToString());
                            if (aimed)
                            {
                                Vector3 at = e[k].transform.position;
                                Rpc(peers, c[k], "SetSkillAim", (round[k] - 1).ToString(), F(at.x), F(at.y), F(at.z));
                            }
                        }
                    }
                    var watch = Stopwatch.StartNew();
                    float start = Time.unscaledTime;
                    // a ward holds while the enemy hits on for 1.5 s (the hits on their way at the cast aside)
                    while ((!Landed(hero, round, e, enemyHp, rise, fall, server) || ward && watch.ElapsedMilliseconds < 1500) && watch.ElapsedMilliseconds < 8000)
                    {
                        NetMatchTests.Frame(0.02f, start, watch);
                        for (int k = 0; k < round.Count; k++)
                        {
                            if (watch.ElapsedMilliseconds > 300)
                                fall[k] += Mathf.Max(0, casterHp[k] - c[k].hpCurrent);
                            rise[k] = Mathf.Max(rise[k], c[k].hpCurrent - casterHp[k]);
                            casterHp[k] = c[k].hpCurrent;
                        }
                    }
                    for (int k = 0; k < round.Count; k++)
                        Assert.True(Landed(effects[hero][round[k] - 1], e[k], enemyHp[k], rise[k], fall[k], server),
                            HeroTable.heroes[(int)hero].skills[round[k] - 1] + ": " + effects[hero][round[k] - 1] + " (enemy " + enemyHp[k] + " -> " + e[k].hpCurrent + ", caster rose " + rise[k] + ", fell " + fall[k] + ")\n" + server.Text());
                }
                foreach (PhotonPeer p in peers.Values)
                    p.Disconnect();
            }
        }

        /// <summary>A skill aimed at an enemy out of its range: the server walks the hero into range (NetSkillPosition), then it lands.</summary>
        [Fact]
        public void SkillAimedOutOfRangeWalksTheHeroIntoRange()
        {
            using (var server = new NetMatchTests.Server())
            {
                var peers = Apart(server, HeroType.Soultaker, HeroType.Giant, 2.5f);
                NetAttributesController me = NetMatchTests.Hero("Player"), enemy = NetMatchTests.Hero("E0");
                int hp = enemy.hpCurrent;
                // Called Shot reaches 4: the enemy is 5 away
                Program.Run("tap LevelUp#1");
                Program.Run("tap Skill01Slot");
                TapAt(enemy.transform.position);
                string seen = NetMatchTests.Until(x => enemy.hpCurrent < hp, 10000);
                Assert.True(enemy.hpCurrent < hp, "me " + me.transform.position + " enemy " + enemy.transform.position + "\n" + seen + server.Text());
                Assert.True(me.transform.position.x > -2f, "walked to " + me.transform.position);
                peers["E0"].Disconnect();
            }
        }

        /// <summary>
        /// The clients see what the server's skills do to the heroes: an enemy's Flash Bomb stuns this client's hero here
        /// as on the server, and this client's Eagle Flight leaps its hero onto the enemy on the server, so the other
        /// client sees it land.
        /// </summary>
        [Fact]
        public void StunAndEagleFlightsLeapReachTheClients()
        {
            using (var server = new NetMatchTests.Server())
            {
                var peers = Apart(server, HeroType.Paladin, HeroType.PillBug, 1.5f);
                NetAttributesController me = NetMatchTests.Hero("Player"), enemy = NetMatchTests.Hero("E0");
                Rpc(peers, enemy, "IncreaseSkillLevel", "2");
                Rpc(peers, enemy, "UseSkill", "2");
                Rpc(peers, enemy, "SetSkillAim", "2", "-1.5", "0", "-1.5");
                string seen = NetMatchTests.Until(x => me.behavior.ActiveStateName == "Stun", 5000);
                Assert.True(me.behavior.ActiveStateName == "Stun", seen + server.Text());
                // the ultimate is learnt from level 5; the server's stun ends up to a second after this client's
                me.GetComponent<uLink.NetworkView>().RPC("SetLevel", uLink.RPCMode.Server, 5);
                NetMatchTests.Until(x => me.levelCurrent == 5 && me.behavior.ActiveStateName != "Stun", 5000);
                NetMatchTests.Until(x => false, 1000);
                peers["E0"].Service();
                Program.Run("tap LevelUp#4");
                Program.Run("tap Skill04Slot");
                TapAt(enemy.transform.position);
                float leapt = -2f;
                seen = NetMatchTests.Until(x =>
                {
                    foreach (string[] m in peers["E0"].Service())
                        if (m[0] == "STATE" && m[1] == "10")
                            leapt = Mathf.Max(leapt, float.Parse(m[2], System.Globalization.CultureInfo.InvariantCulture));
                    return leapt > 0.5f;
                }, 8000);
                Assert.True(leapt > 0.5f, "leapt to " + leapt + "\n" + seen + server.Text());
                peers["E0"].Disconnect();
            }
        }

        /// <summary>This client's hero (blue) and a bare client's enemy "E0" (red) stand x either side of the middle, on the server too.</summary>
        static Dictionary<string, PhotonPeer> Apart(NetMatchTests.Server server, HeroType hero, HeroType enemy, float x)
        {
            NetMatchTests.JoinAsClient(server.port, hero, LobbyClient.TeamMember.Blue);
            NetMatchTests.Until(o => o.Contains("(view 10, team 1, mine)"));
            NoOwnAttacks();
            var peers = new Dictionary<string, PhotonPeer> { { "E0", NetMatchTests.Bare(server.port, "E0", (int)enemy, 2) } };
            NetMatchTests.Until(o => NetMatchTests.Hero("E0") != null);
            NetAttributesController me = NetMatchTests.Hero("Player"), other = NetMatchTests.Hero("E0");
            NetInputController.instance.Wrapper.SetChaseOnServer(new Vector3(-x, 0f, -1.5f));
            Rpc(peers, other, "SetChaseOnServer", F(x), "0", "-1.5");
            NetMatchTests.Until(o => Mathf.Abs(me.transform.position.x + x) < 0.3f && Mathf.Abs(other.transform.position.x - x) < 0.3f);
            // the server's units arrive up to a second after this client's copies
            NetMatchTests.Until(o => false, 1500);
            return peers;
        }

        /// <summary>The player's hero's own attacks aside (its range trigger off): only the skills touch the enemies.</summary>
        internal static void NoOwnAttacks()
        {
            NetMatchTests.Hero("Player").GetComponentInChildren<NetTriggerPlayer>().enabled = false;
        }

        /// <summary>A tap on the screen where the point shows (a skill's aim).</summary>
        internal static void TapAt(Vector3 point)
        {
            Vector3 at = Camera.main.WorldToScreenPoint(point);
            Program.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "touch {0:0} {1:0}", at.x, at.y));
            Program.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "release {0:0} {1:0}", at.x, at.y));
        }

        static bool Landed(HeroType hero, List<int> skills, NetAttributesController[] enemies, int[] enemyHp, int[] rise, int[] fall, NetMatchTests.Server server)
        {
            for (int k = 0; k < skills.Count; k++)
                if (!Landed(effects[hero][skills[k] - 1], enemies[k], enemyHp[k], rise[k], fall[k], server))
                    return false;
            return true;
        }

        static bool Landed(string effect, NetAttributesController enemy, int enemyHp, int rise, int fall, NetMatchTests.Server server)
        {
            if (effect == "hit")
                return enemy.hpCurrent < enemyHp;
            if (effect == "heal")
                return rise > 0;
            if (effect == "ward")
                return fall == 0;
            return server.Text().Contains(effect);
        }

        static string F(float f)
        {
            return f.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        static int View(NetAttributesController a)
        {
            return a.GetComponent<uLink.NetworkView>().viewID;
        }

        /// <summary>A bare client's call on its own unit, as NetFSMWrapper and NetInputController send it.</summary>
        static void Rpc(Dictionary<string, PhotonPeer> peers, NetAttributesController unit, string call, params string[] args)
        {
            var all = new List<object> { call, View(unit) };
            all.AddRange(args);
            peers[unit.userName].Send("RPC", all.ToArray());
        }
    }
}
