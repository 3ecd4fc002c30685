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
        /// What skills 1..3 of each hero do on the server: "hit" (the enemy's health drops), "heal" (the
        /// caster's health rises while its enemy hits it) or the server's buff line; null where the Net
        /// skill does not land (see the report) or another test covers it (the Orc's Vicious Swing).
        /// </summary>
        static readonly Dictionary<HeroType, string[]> effects = new Dictionary<HeroType, string[]>
        {
            { HeroType.Orc, new[] { null, "hit", "heal" } },
            { HeroType.Paladin, new[] { "hit", "12Giant(Clone) Received Buff: DamageBuff : -40", "heal" } },
            { HeroType.Soultaker, new[] { "hit", "hit", "hit" } },
            { HeroType.SandQueen, new[] { "hit", "12Giant(Clone) Received Buff: ArmorBuff : -50", "hit" } },
            { HeroType.MindEater, new[] { "hit", "12Giant(Clone) Received Buff: MovementBuff : -100", "05MindEater(Clone) Received Buff: DamageBuff : 25" } },
            { HeroType.Sunbird, new[] { "hit", "hit", "heal" } },
            { HeroType.PillBug, new[] { "hit", null, "hit" } },
            { HeroType.RedStorm, new[] { "hit", null, null } },
            { HeroType.GhostEmperor, new[] { "hit", "09GhostEmperor(Clone) Received Buff: DamageBuff : 25", "09GhostEmperor(Clone) Received Buff: MovementBuff : 40" } },
            { HeroType.ShadeCountess, new[] { null, "10DarkElf(Clone) Received Buff: MovementBuff : 40", "hit" } },
            { HeroType.ElectricDemon, new[] { "hit", "hit", "hit" } },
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
            for (int i = 0; i < 3; i++)
                if (effects[hero][i] != null)
                    skills.Add(i + 1);
            using (var server = new NetMatchTests.Server())
            {
                NetMatchTests.JoinAsClient(server.port, hero, LobbyClient.TeamMember.Blue);
                NetMatchTests.Until(x => x.Contains("(view 10, team 1, mine)"));
                // pair k: caster "C{k}" (the player for k = 0) and its enemy "E{k}", met at z[k]
                var peers = new Dictionary<string, PhotonPeer>();
                for (int k = 0; k < skills.Count; k++)
                {
                    if (k > 0)
                        peers["C" + k] = NetMatchTests.Bare(server.port, "C" + k, (int)hero, 1);
                    peers["E" + k] = NetMatchTests.Bare(server.port, "E" + k, (int)HeroType.Giant, 2);
                }
                // the bare clients' joins reach the server in any order
                System.Func<bool> joined = () =>
                {
                    for (int k = 0; k < skills.Count; k++)
                        if (NetMatchTests.Hero("E" + k) == null || (k > 0 && NetMatchTests.Hero("C" + k) == null))
                            return false;
                    return true;
                };
                NetMatchTests.Until(x => joined());
                var casters = new NetAttributesController[skills.Count];
                var enemies = new NetAttributesController[skills.Count];
                float[] z = { -1.5f, -6f, 2.5f };
                for (int k = 0; k < skills.Count; k++)
                {
                    casters[k] = k == 0 ? NetMatchTests.Hero("Player") : NetMatchTests.Hero("C" + k);
                    enemies[k] = NetMatchTests.Hero("E" + k);
                    Assert.True(enemies[k] != null && casters[k] != null, server.Text());
                    if (k == 0)
                        NetInputController.instance.Wrapper.SetChaseOnServer(new Vector3(-0.6f, 0f, z[k]));
                    else
                        Rpc(peers, casters[k], "SetChaseOnServer", "-0.6", "0", z[k].ToString(System.Globalization.CultureInfo.InvariantCulture));
                    Rpc(peers, enemies[k], "SetChaseOnServer", "0.6", "0", z[k].ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                NetMatchTests.Until(x => System.Array.TrueForAll(casters, c => Mathf.Abs(c.transform.position.x + 0.6f) < 0.3f)
                    && System.Array.TrueForAll(enemies, e => Mathf.Abs(e.transform.position.x - 0.6f) < 0.3f));
                // a healer's enemy hits it first
                for (int k = 0; k < skills.Count; k++)
                    if (effects[hero][skills[k] - 1] == "heal")
                    {
                        Rpc(peers, enemies[k], "SetNetOpponent", View(casters[k]).ToString());
                        int k2 = k;
                        NetMatchTests.Until(x => casters[k2].hpCurrent < casters[k2].hpMax);
                    }
                int[] enemyHp = new int[skills.Count], casterHp = new int[skills.Count], rise = new int[skills.Count];
                for (int k = 0; k < skills.Count; k++)
                {
                    enemyHp[k] = enemies[k].hpCurrent;
                    casterHp[k] = casters[k].hpCurrent;
                    NetSkill skill = casters[k].GetComponent<NetSkillController>().skill[skills[k] - 1].GetComponent<NetSkill>();
                    bool aimed = skill.positionType != NetSkill.typePosition.HeroLocal && skill.positionType != NetSkill.typePosition.HeroStay;
                    if (k == 0)
                    {
                        Program.Run("tap LevelUp#" + skills[k]);
                        Program.Run("tap Skill0" + skills[k] + "Slot");
                        if (aimed)
                        {
                            Vector3 at = Camera.main.WorldToScreenPoint(enemies[k].transform.position);
                            Program.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "touch {0:0} {1:0}", at.x, at.y));
                            Program.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "release {0:0} {1:0}", at.x, at.y));
                        }
                    }
                    else
                    {
                        Rpc(peers, casters[k], "IncreaseSkillLevel", (skills[k] - 1).ToString());
                        Rpc(peers, casters[k], "UseSkill", (skills[k] - 1).ToString());
                        if (aimed)
                        {
                            Vector3 at = enemies[k].transform.position;
                            Rpc(peers, casters[k], "SetSkillAim", (skills[k] - 1).ToString(), F(at.x), F(at.y), F(at.z));
                        }
                    }
                }
                var watch = Stopwatch.StartNew();
                float start = Time.unscaledTime;
                while (!Landed(hero, skills, enemies, enemyHp, rise, server) && watch.ElapsedMilliseconds < 8000)
                {
                    NetMatchTests.Frame(0.02f, start, watch);
                    for (int k = 0; k < skills.Count; k++)
                    {
                        rise[k] = Mathf.Max(rise[k], casters[k].hpCurrent - casterHp[k]);
                        casterHp[k] = casters[k].hpCurrent;
                    }
                }
                for (int k = 0; k < skills.Count; k++)
                    Assert.True(Landed(effects[hero][skills[k] - 1], enemies[k], enemyHp[k], rise[k], server),
                        HeroTable.heroes[(int)hero].skills[skills[k] - 1] + ": " + effects[hero][skills[k] - 1] + " (enemy " + enemyHp[k] + " -> " + enemies[k].hpCurrent + ", caster rose " + rise[k] + ")\n" + server.Text());
                foreach (PhotonPeer p in peers.Values)
                    p.Disconnect();
            }
        }

        static bool Landed(HeroType hero, List<int> skills, NetAttributesController[] enemies, int[] enemyHp, int[] rise, NetMatchTests.Server server)
        {
            for (int k = 0; k < skills.Count; k++)
                if (!Landed(effects[hero][skills[k] - 1], enemies[k], enemyHp[k], rise[k], server))
                    return false;
            return true;
        }

        static bool Landed(string effect, NetAttributesController enemy, int enemyHp, int rise, NetMatchTests.Server server)
        {
            if (effect == "hit")
                return enemy.hpCurrent < enemyHp;
            if (effect == "heal")
                return rise > 0;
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
