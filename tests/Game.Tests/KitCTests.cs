using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>The kits of Dark Elf, Electric Demon, Giant, Barbarian and R77 (see KitTests.cs).</summary>
    [Collection("engine")]
    public class KitCTests : KitTestBase
    {
        readonly ITestOutputHelper output;

        public KitCTests(ITestOutputHelper output) : base(output)
        {
            this.output = output;
        }

        void Run(float seconds)
        {
            for (float t = 0f; t < seconds; t += Time.fixedDeltaTime)
                EngineHost.Tick();
        }

        void Log(string what)
        {
            output.WriteLine(what + ": t=" + Time.time + " enemy hp " + enemy.hpCurrent + " state " + enemy.behavior.ActiveStateName + " at " + enemy.transform.position
                + "; hero hp " + player.hpCurrent + " at " + player.transform.position + " state " + player.behavior.ActiveStateName
                + " skills " + string.Join(",", player.skillController.skillState));
        }

        [Fact]
        public void DarkElfKit()
        {
            Launch(9);
            // Poison Bolt: the bolt flies to the enemy, hits for 40 and poisons it for 8 a second, three times
            int hp = enemy.hpCurrent;
            Cast(1, 0.8f);
            Log("bolt");
            Exceptions();
            Assert.Equal(hp + AfterArmor(enemy, -40f) + AfterArmor(enemy, -8f), enemy.hpCurrent);
            Run(3f);
            Log("poison");
            Assert.Equal(hp + AfterArmor(enemy, -40f) + 3 * AfterArmor(enemy, -8f), enemy.hpCurrent);

            // Void Step: the hero is invincible, then lands on the enemy's spot faster for a while
            Vector3 target = enemy.transform.position;
            Cast(2, 0.5f);
            Assert.True(player.isInvincible);
            Run(1f);
            Log("step");
            Assert.True(Vector3.Distance(player.transform.position, new Vector3(target.x, 0f, target.z)) < 0.2f);
            Assert.False(player.isInvincible);
            Assert.Equal(player.movement * 40f / 100f, player.movementBuff, 2);

            // Hail of Arrows: the arrows, then the pentagram, hit the enemy standing in the area for 30 each
            player.transform.position = new Vector3(-1f, 0f, 0f);
            hp = enemy.hpCurrent;
            Cast(3, 2.3f);
            Log("hail");
            Assert.Equal(hp + 2 * AfterArmor(enemy, -30f), enemy.hpCurrent);

            // Void Portal: the enemy is hit for 50, stunned and sunk out of reach until the last of its hits
            Run(3f);
            hp = enemy.hpCurrent;
            Cast(4, 1f);
            Log("portal");
            Assert.Equal(hp + AfterArmor(enemy, -50f), enemy.hpCurrent);
            Assert.Equal("Stun", enemy.behavior.ActiveStateName);
            Assert.True(enemy.isInvincible && enemy.isInvisible);
            Run(2.5f);
            Log("portal end");
            Assert.False(enemy.isInvincible || enemy.isInvisible);
            Exceptions();
        }

        [Fact]
        public void ElectricDemonKit()
        {
            Launch(10);
            // Call Lightning: the bolt falls on the area 2.5 s after the cast and hits for 70
            int hp = enemy.hpCurrent;
            Cast(1, 2f);
            Assert.Equal(hp, enemy.hpCurrent);
            Run(1f);
            Log("lightning");
            Exceptions();
            Assert.Equal(hp + AfterArmor(enemy, -70f), enemy.hpCurrent);

            // Static Field: the dome around the hero hits for 20 each second for its 3 s
            hp = enemy.hpCurrent;
            Cast(2, 3.5f);
            Log("field");
            Assert.Equal(hp + 3 * AfterArmor(enemy, -20f), enemy.hpCurrent);
            Run(1.5f);

            // Dust Devil: stuns the enemy, lifts it before the hero and hits it twice for 25
            hp = enemy.hpCurrent;
            Cast(3, 2f);
            Log("devil");
            Assert.Equal("Stun", enemy.behavior.ActiveStateName);
            Assert.Equal(hp + 2 * AfterArmor(enemy, -25f), enemy.hpCurrent);
            Assert.True(Vector3.Distance(enemy.transform.position, player.transform.Find("skillTarget").position) < 0.2f);

            // Reap the Whirlwind: the storm makes the hero ranged; from 1.5 s it hits the enemy for 15
            // each second (at 2, 3 and 4 s) until it ends 1 s after its 4 s
            Run(1.5f);
            enemy.transform.position = player.transform.position + new Vector3(2f, 0f, 0f);
            hp = enemy.hpCurrent;
            Cast(4, 2.5f);
            Log("reap");
            Assert.True(player.demonRain && player.isRanged);
            Assert.Equal(hp + AfterArmor(enemy, -15f), enemy.hpCurrent);
            Run(2f);
            Log("reap");
            Assert.Equal(hp + 3 * AfterArmor(enemy, -15f), enemy.hpCurrent);
            Run(1.5f);
            Assert.False(player.demonRain || player.isRanged);
            Exceptions();
        }

        [Fact]
        public void GiantKit()
        {
            Launch(11);
            // Ground Spikes: the spikes in front hit for 70
            int hp = enemy.hpCurrent;
            Cast(1, 1.5f);
            Log("spikes");
            Exceptions();
            Assert.Equal(hp + AfterArmor(enemy, -70f), enemy.hpCurrent);
            Assert.Equal(SkillController.state.InCooldown, player.skillController.skillState[0]);

            // Floating Rocks: the rocks around the hero hit for 50
            hp = enemy.hpCurrent;
            Cast(2, 1f);
            Log("rocks");
            Assert.Equal(hp + AfterArmor(enemy, -50f), enemy.hpCurrent);

            // Eruption: the ground under the enemy bursts for 90
            Run(1.5f);
            hp = enemy.hpCurrent;
            Cast(3, 1f);
            Log("eruption");
            Assert.Equal(hp + AfterArmor(enemy, -90f), enemy.hpCurrent);

            // Enrage Land: stuns the enemy, drags it before the hero and hits it twice for 45
            Run(1f);
            hp = enemy.hpCurrent;
            Cast(4, 2.2f);
            Log("enrage");
            Assert.Equal("Stun", enemy.behavior.ActiveStateName);
            Assert.Equal(hp + 2 * AfterArmor(enemy, -45f), enemy.hpCurrent);
            Assert.True(Vector3.Distance(enemy.transform.position, player.transform.Find("skillTarget").position) < 0.3f);
            Exceptions();
        }

        [Fact]
        public void BarbarianKit()
        {
            Launch(12);
            // Slam: the blow on the ground hits those around the hero for 80
            int hp = enemy.hpCurrent;
            Cast(1, 1f);
            Log("slam");
            Exceptions();
            Assert.Equal(hp + AfterArmor(enemy, -80f), enemy.hpCurrent);

            // Dash: the hero rushes onto the enemy, hitting it for 60 on the way
            Run(3f);
            hp = enemy.hpCurrent;
            Vector3 target = enemy.transform.position;
            Cast(2, 1.2f);
            Log("dash");
            Assert.Equal(hp + AfterArmor(enemy, -60f), enemy.hpCurrent);
            Assert.True(Vector3.Distance(player.transform.position, target) < 0.3f);

            // Vampirism: each attack heals the hero by half the damage dealt
            Cast(3, 1f);
            player.SetCurrentHealth(-300, true);
            hp = player.hpCurrent;
            player.behavior.Fsm.GetFsmGameObject("Opponent").Value = enemy.gameObject;
            player.Attack(0, false);
            int hit = (int)(player.damage + player.damageBuff);
            Log("vampirism");
            Assert.Equal(hp + Mathf.RoundToInt(hit * 0.5f), player.hpCurrent);

            // Berserk: a damage buff of 40% of the hero's damage while it lasts
            Cast(4, 1f);
            Log("berserk");
            Assert.Equal((int)(player.damage * 40f / 100f), player.damageBuff);
            Exceptions();
        }

        [Fact]
        public void R77Kit()
        {
            Launch(13);
            // Pulse Canon: the wave slows as it goes and hits for (its speed + 5) x 4
            int hp = enemy.hpCurrent;
            SkillEffect pulse = player.skillController.skillScripts[0].GetComponentInChildren<SkillEffect>();
            Cast(1, 1.2f);
            Log("pulse " + pulse.effectHealthValue[0]);
            Exceptions();
            Assert.True(pulse.effectHealthValue[0] <= -(3f + 5f) * 4f && pulse.effectHealthValue[0] >= -(10f + 5f) * 4f);
            Assert.Equal(hp + AfterArmor(enemy, pulse.effectHealthValue[0]), enemy.hpCurrent);

            // Attack Drones: the blinding light around the hero slows the enemy by 40%
            Run(1f);
            Cast(2, 1.5f);
            Log("drones");
            Assert.Equal(enemy.movement * -40f / 100f, enemy.movementBuff, 2);

            // Empower: the allies around the hero, the hero among them, gain 25% damage
            Cast(3, 1f);
            Log("empower");
            Assert.Equal((int)(player.damage * 25f / 100f), player.damageBuff);

            // Overdrive: the hero's armor grows by half
            Cast(4, 1f);
            Log("overdrive");
            Assert.Equal((int)(player.armor * 50f / 100f), player.armorBuff);
            Exceptions();
        }

        [Fact]
        public void TeleportScrollItem()
        {
            // the Teleport Scroll (ItemsV2 id 5) equipped in the first item slot, three in stock
            PlayerRun.Start();
            Profile.instance.Save(SaveKey.TUTORIAL_COMPLETED, 1, true);
            Program.Run("wait 6");
            PlayerPrefs.SetInt(SaveKey.CONTROL_SCHEME, 1);
            Profile.instance.Save(SaveKey.PLAYER_TAKEN_ITEM_PREFIX + 0, 5, true);
            Profile.instance.Save(SaveKey.PLAYER_TAKEN_ITEM_PREFIX + 1, -1, true);
            Profile.instance.Save(SaveKey.PLAYER_TAKEN_ITEM_PREFIX + 2, -1, true);
            Profile.instance.Save(SaveKey.ITEMV2_QUANTITY_PREFIX + "TeleportScroll", 3, true);
            MapsAttributesController map = MapInformation.arenas[0];
            map.primaryObjective = MapInfoLoader.PrimaryObjective.SOURCE;
            map.LoadMap();
            LoadingManager.instance.SetLoadingLevelTutorial("initialScene", true);
            Program.Run("wait 3");
            Program.Run("touch 10 10");
            Program.Run("wait 0.5");
            player = InputController.instance.myHeroes[0];
            enemy = SceneInitializer.instance.aiStats.redHeroes[0];
            Vector3 spawn = player.behavior.Fsm.GetFsmGameObject("SpawnPoint").Value.transform.position;
            player.transform.position = new Vector3(-1f, 0f, 0f);

            // the hero is invincible while the scroll winds up (1 s), then slides back to its spawn point
            ItemManager.instance.UseItem(0, player.gameObject);
            Run(0.5f);
            Log("scroll");
            Assert.Equal("Skill", player.behavior.ActiveStateName);
            Assert.True(player.isInvincible);
            Run(1f);
            Log("scroll");
            Exceptions();
            Assert.True(Vector3.Distance(player.transform.position, new Vector3(spawn.x, 0f, spawn.z)) < 0.1f);
            Assert.False(player.isInvincible);
            // the item's cooldown: its 1 s + the wind-up + the slide + 0.1 s, counting down
            Assert.InRange(ItemManager.instance.cooldownLst[0], 0.1f, 1f + 1f + 0.25f + 0.1f - 1.4f);
        }
    }
}
