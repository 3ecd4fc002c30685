using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>
    /// Each hero's four skills cast by tapping their joystick-scheme buttons (a quick tap aims at the nearest
    /// enemy) on an enemy hero standing in range, checking the effect the skill's own code applies.
    /// </summary>
    public abstract class KitTestBase
    {
        readonly ITestOutputHelper output;
        protected AttributesController player, enemy;

        protected KitTestBase(ITestOutputHelper output)
        {
            this.output = output;
        }

        /// <summary>An arena match with the hero in the joystick scheme, all four skills learned, and the enemy hero held still 2 units away.</summary>
        protected void Launch(int hero, System.Action setup = null)
        {
            PlayerRun.Start();
            Profile.instance.Save(SaveKey.TUTORIAL_COMPLETED, 1, true);
            Program.Run("wait 6");
            PlayerPrefs.SetInt(SaveKey.CONTROL_SCHEME, 1);
            Profile.instance.Save(SaveKey.PLAYER_HERO_1, hero, true);
            if (setup != null)
                setup();
            MapsAttributesController map = MapInformation.arenas[0];
            map.primaryObjective = MapInfoLoader.PrimaryObjective.SOURCE;
            map.matchTime = 360;
            map.LoadMap();
            LoadingManager.instance.SetLoadingLevelTutorial("initialScene", true);
            Program.Run("wait 3");
            Program.Run("touch 10 10");
            Program.Run("wait 0.5");
            player = InputController.instance.myHeroes[0];
            enemy = SceneInitializer.instance.aiStats.redHeroes[0];
            enemy.GetComponent<Brain>().enabled = false;
            enemy.behavior.Fsm.Event("AIIdle");
            // mid-map, away from the altars, towers and lanes
            player.transform.position = new Vector3(-1f, 0f, 0f);
            enemy.transform.position = new Vector3(1f, 0f, 0f);
            for (int i = 0; i < 4; i++)
                player.skillController.skillLevels[i] = 1;
        }

        /// <summary>Taps the skill's button and waits; the hero went through the Skill state.</summary>
        protected string Cast(int skill, float seconds)
        {
            string o = Program.Run("tap Skill0" + skill + "Btn");
            bool inSkill = false;
            for (float t = 0f; t < seconds; t += Time.fixedDeltaTime)
            {
                EngineHost.Tick();
                inSkill |= player.behavior.ActiveStateName == "Skill";
            }
            Assert.True(inSkill, "skill " + skill + " never reached the Skill state");
            return o;
        }

        /// <summary>A hit of the given size after the target's armor, as AttributesController.SetCurrentHealth lowers it.</summary>
        protected static int AfterArmor(AttributesController a, float hit)
        {
            int v = System.Convert.ToInt32(hit);
            return Mathf.Clamp(v + Mathf.FloorToInt(a.armor) + a.armorBuff, v, -1);
        }

        protected void Exceptions()
        {
            foreach (string line in EngineHost.log.Where(l => l.Contains("Exception")).Select(l => string.Join(" | ", l.Split('\n').Take(3))).Distinct())
                output.WriteLine(line);
        }
    }

    [Collection("engine")]
    public class KitTests : KitTestBase
    {
        public KitTests(ITestOutputHelper output) : base(output)
        {
        }

        [Fact]
        public void OrcKit()
        {
            Launch(0);
            // Vicious Swing: the swing in front hits for 80 less armor
            int hp = enemy.hpCurrent;
            Cast(1, 1.2f);
            Exceptions();
            Assert.Equal(hp + AfterArmor(enemy, -80f), enemy.hpCurrent);
            Assert.Equal(SkillController.state.InCooldown, player.skillController.skillState[0]);

            // Leap: the hero lands on the enemy, hits for 50 and stuns it
            hp = enemy.hpCurrent;
            Vector3 target = enemy.transform.position;
            Cast(2, 1.5f);
            Assert.True(Vector3.Distance(player.transform.position, target) < 0.2f);
            Assert.Equal(hp + AfterArmor(enemy, -50f), enemy.hpCurrent);
            Assert.Equal("Stun", enemy.behavior.ActiveStateName);

            // Regeneration: heals the caster 20 a second, five times
            player.SetCurrentHealth(-300, true);
            hp = player.hpCurrent;
            Cast(3, 5.5f);
            Assert.Equal(hp + 100, player.hpCurrent);

            // Possession: a damage buff of 30% of the hero's damage while it lasts
            Cast(4, 1f);
            Assert.Equal((int)(player.damage * 30f / 100f), player.damageBuff);
            Exceptions();
        }

        [Fact]
        public void MindEaterKit()
        {
            Launch(4);
            // Parasite: the shot flies to the enemy, hits for 60 and stuns it for 2 s; the effect ends
            // (cooldown set) effectDuration + 1 s of game time after the hit
            int hp = enemy.hpCurrent;
            Cast(1, 0.6f);
            float hit = -1f;
            for (int i = 0; i < 200 && player.skillController.skillState[0] != SkillController.state.InCooldown; i++)
            {
                EngineHost.Tick();
                if (hit < 0f && enemy.hpCurrent < hp)
                    hit = Time.time;
            }
            Exceptions();
            Assert.Equal(hp + AfterArmor(enemy, -60f), enemy.hpCurrent);
            Assert.Equal(2f + 1f, Time.time - hit, 1);
        }
    }
}
