using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>The kits of Paladin, Soultaker, Sand Queen and Mind Eater's last three skills (see KitTests.cs).</summary>
    [Collection("engine")]
    public class KitATests : KitTestBase
    {
        public KitATests(ITestOutputHelper output) : base(output)
        {
        }

        void Run(float seconds)
        {
            for (float t = 0f; t < seconds; t += Time.fixedDeltaTime)
                EngineHost.Tick();
        }

        [Fact]
        public void PaladinKit()
        {
            Launch(1);
            // Sweep: the sword in front hits for 70 less armor at the end of the swing
            int hp = enemy.hpCurrent;
            Cast(1, 1.5f);
            Exceptions();
            Assert.Equal(hp + AfterArmor(enemy, -70f), enemy.hpCurrent);
            Assert.Equal(SkillController.state.InCooldown, player.skillController.skillState[0]);

            // Blinding Light: the light on the enemy lowers its damage by 40% while it stands in it
            Cast(2, 1f);
            Assert.Equal((int)(enemy.damage * -40f / 100f), enemy.damageBuff);
            Run(1.6f);

            // Lay on Hands: heals the allies around the hero, the hero among them, by 120
            player.SetCurrentHealth(-300, true);
            hp = player.hpCurrent;
            Cast(3, 2f);
            Assert.Equal(hp + 120, player.hpCurrent);

            // Eagle Flight: the hero flies onto the enemy, hits for 90 on impact and stuns it
            hp = enemy.hpCurrent;
            Vector3 target = enemy.transform.position;
            Cast(4, 1.5f);
            Assert.True(Vector3.Distance(player.transform.position, target) < 0.2f);
            Assert.Equal(hp + AfterArmor(enemy, -90f), enemy.hpCurrent);
            Assert.Equal("Stun", enemy.behavior.ActiveStateName);
            Run(0.6f);
            Assert.False(player.isInvincible);
            Exceptions();
        }

        [Fact]
        public void SoultakerKit()
        {
            Launch(2);
            // Called Shot: the shot flies to the enemy, hits for 60, stuns it and halves its movement
            int hp = enemy.hpCurrent;
            Cast(1, 0.5f);
            for (int i = 0; i < 100 && enemy.hpCurrent == hp; i++)
                EngineHost.Tick();
            Exceptions();
            Assert.Equal(hp + AfterArmor(enemy, -60f), enemy.hpCurrent);
            Assert.Equal("Stun", enemy.behavior.ActiveStateName);
            Assert.Equal(enemy.movement * -50f / 100f, enemy.movementBuff, 3);
            Run(1.5f);

            // Rending Dash: the hero dashes unseen onto the enemy and cuts it for 70 on the way
            hp = enemy.hpCurrent;
            Vector3 target = enemy.transform.position;
            Cast(2, 1.5f);
            Exceptions();
            Assert.Equal(hp + AfterArmor(enemy, -70f), enemy.hpCurrent);
            Vector3 landed = player.transform.position;
            Assert.True(Vector2.Distance(new Vector2(landed.x, landed.z), new Vector2(target.x, target.z)) < 0.3f);
            Assert.False(player.isInvisible);

            // Hornet Nest: the hornets sting the enemy for 12 a second, three times, and slow it
            hp = enemy.hpCurrent;
            Cast(3, 1.2f);
            Assert.Equal(enemy.movement * -30f / 100f, enemy.movementBuff, 3);
            Run(3.5f);
            Assert.Equal(hp + 3 * AfterArmor(enemy, -12f), enemy.hpCurrent);

            // Sacrificial Dagger: the dagger drains 15 a second three times from the enemy to the
            // hero and raises the hero's damage by 20% meanwhile
            player.SetCurrentHealth(-300, true);
            int heroHp = player.hpCurrent;
            hp = enemy.hpCurrent;
            Cast(4, 0.6f);
            for (int i = 0; i < 100 && enemy.hpCurrent == hp; i++)
                EngineHost.Tick();
            Assert.Equal((int)(player.damage * 20f / 100f), player.damageBuff);
            Run(4f);
            Exceptions();
            Assert.Equal(hp + 3 * AfterArmor(enemy, -15f), enemy.hpCurrent);
            Assert.Equal(heroHp + 45, player.hpCurrent);
        }

        [Fact]
        public void SandQueenKit()
        {
            Launch(3);
            // Claim Life: drains 60 from the enemy, and heals the hero 30 per collider of another layer the
            // area met plus once more (the tutorial's camera tour target, a "Hero" trigger left at the
            // map's middle, counts as met too: at least the enemy and the extra one)
            player.SetCurrentHealth(-450, true);
            int heroHp = player.hpCurrent;
            int hp = enemy.hpCurrent;
            Cast(1, 2.5f);
            Exceptions();
            Assert.Equal(hp + AfterArmor(enemy, -60f), enemy.hpCurrent);
            int gain = player.hpCurrent - heroHp;
            Assert.True(gain >= 2 * 30 && gain % 30 == 0, "claim life healed " + gain);

            // Curse: halves the enemy's armor, then hurts it 10 a second, three times
            hp = enemy.hpCurrent;
            Cast(2, 1.2f);
            Assert.Equal((int)(enemy.armor * -50f / 100f), enemy.armorBuff);
            int tick = AfterArmor(enemy, -10f);
            Run(2.5f);
            Exceptions();
            Assert.Equal(hp + 3 * tick, enemy.hpCurrent);
            Run(1f);

            // Storm: on landing (0.6 s), and each full second the hero stands in it until it ends
            // (3 s), the storm heals the hero 15 and hits the enemies in it for 20: three times
            player.SetCurrentHealth(-100, true);
            heroHp = player.hpCurrent;
            hp = enemy.hpCurrent;
            Cast(3, 3.5f);
            Exceptions();
            Assert.Equal(heroHp + 3 * 15, player.hpCurrent);
            Assert.Equal(hp + 3 * AfterArmor(enemy, -20f), enemy.hpCurrent);

            // Summoning: pulls the enemy to the spot in front of the hero, stuns it and hits it for
            // 40 as it is taken and again as the trail ends
            hp = enemy.hpCurrent;
            Cast(4, 2.2f);
            Exceptions();
            Assert.Equal("Stun", enemy.behavior.ActiveStateName);
            Assert.Equal(1f, Vector3.Distance(player.transform.position, enemy.transform.position), 1);
            Assert.Equal(hp + 2 * AfterArmor(enemy, -40f), enemy.hpCurrent);
        }

        [Fact]
        public void MindEaterOtherSkills()
        {
            Launch(4);
            // Devour Mind: the enemies in the area are held (movement down by 100%) while it lasts
            Cast(2, 1f);
            Exceptions();
            Assert.Equal(-enemy.movement, enemy.movementBuff, 3);
            Run(2f);

            // Hive Mind: the allies around the hero, the hero among them, get 25% more damage
            Cast(3, 1f);
            Exceptions();
            Assert.Equal((int)(player.damage * 25f / 100f), player.damageBuff);

            // Black Hole: the enemy in front is pulled toward the hero (the force the script adds to its
            // body points at the hero; the body stand-in does not move it), then hit for 70
            int hp = enemy.hpCurrent;
            Cast(4, 3.5f);
            Exceptions();
            Assert.Equal(hp + AfterArmor(enemy, -70f), enemy.hpCurrent);
            Rigidbody body = enemy.GetComponent<Rigidbody>();
            Assert.False(body.isKinematic);
            Assert.True(Vector3.Dot(body.velocity.normalized, (player.transform.position - enemy.transform.position).normalized) > 0.99f);
        }
    }
}
