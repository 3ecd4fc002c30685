using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>The kits of Phoenix, Pill Bug, Red Storm and Ghost Emperor, each skill cast on the enemy hero in range.</summary>
    [Collection("engine")]
    public class KitBTests : KitTestBase
    {
        public KitBTests(ITestOutputHelper output) : base(output)
        {
        }

        /// <summary>Ticks until the condition holds (at most the given seconds); whether it held.</summary>
        static bool Until(Func<bool> done, float seconds)
        {
            for (float t = 0f; t < seconds; t += Time.fixedDeltaTime)
            {
                if (done())
                    return true;
                EngineHost.Tick();
            }
            return done();
        }

        static void Run(float seconds)
        {
            Until(() => false, seconds);
        }

        /// <summary>Casts once the hero is back in Idle (a frame after, when the last skill has let the Skill state go).</summary>
        void Use(int skill, float seconds)
        {
            Until(() => player.behavior.ActiveStateName == "Idle", 1f);
            EngineHost.Tick();
            Cast(skill, seconds);
        }

        static float Flat(Vector3 v)
        {
            return new Vector2(v.x, v.z).magnitude;
        }

        bool Cooling(int skill)
        {
            return player.skillController.skillState[skill - 1] == SkillController.state.InCooldown;
        }

        Skill SkillOf(int skill)
        {
            return player.skillController.skill[skill - 1].GetComponentInChildren<Skill>();
        }

        [Fact]
        public void PhoenixKit()
        {
            Launch(5);
            // Enflame: the bolt reaches the enemy and the fire left on it burns 10 a second, three times
            int hp = enemy.hpCurrent;
            Use(1, 1.5f);
            Run(3.5f);
            Exceptions();
            Assert.Equal(hp + 3 * AfterArmor(enemy, -10f), enemy.hpCurrent);
            Assert.True(Until(() => Cooling(1), 2f));

            // Firewall: the five walls rise on the enemy, which burns 12 a second, twice (its end, DismissFireplace,
            // is a clip event of the art the stand-ins don't carry: the skill is not seen to cool down)
            hp = enemy.hpCurrent;
            Use(2, 1.5f);
            Run(2.5f);
            Exceptions();
            Assert.Equal(hp + 2 * AfterArmor(enemy, -12f), enemy.hpCurrent);

            // Flame of Hope: the hero, an ally in the area, is healed 150
            player.SetCurrentHealth(-300, true);
            hp = player.hpCurrent;
            Use(3, 1f);
            Exceptions();
            Assert.Equal(hp + 150, player.hpCurrent);
            Assert.True(Until(() => Cooling(3), 3f));

            // Rebirth: invincible in the egg; the burst heals the hero 200 and burns the enemy for 70
            player.SetCurrentHealth(-300, true);
            hp = player.hpCurrent;
            int enemyHp = enemy.hpCurrent;
            Use(4, 3f);
            Assert.True(player.isInvincible);
            player.SetCurrentHealth(-100, true);
            Assert.Equal(hp, player.hpCurrent);
            Assert.True(Until(() => player.hpCurrent != hp, 3f));
            Assert.Equal(hp + 200, player.hpCurrent);
            Assert.Equal(enemyHp + AfterArmor(enemy, -70f), enemy.hpCurrent);
            Assert.False(player.isInvincible);
            Assert.True(Until(() => Cooling(4), 3f));
            Exceptions();
        }

        [Fact]
        public void PillBugKit()
        {
            Launch(6);
            // Chakram: thrown at SkillPass2, it flies over the targets its area gathered (numberOfTargets of
            // them) and comes back; the skill cools down. The opponent, also gathered by the area, is thrown
            // at first and only once, so the enemy is hit once for 45
            int hp = enemy.hpCurrent;
            Use(1, 1.2f);
            Exceptions();
            Assert.True(Until(() => Cooling(1), 2f));
            Assert.Equal(hp + AfterArmor(enemy, -45f), enemy.hpCurrent);

            // Firebomb: the hero rolls onto the enemy (30 on touch, 70 on the explosion) and jumps back
            hp = enemy.hpCurrent;
            Vector3 start = player.transform.position;
            Use(2, 0.3f);
            float closest = float.MaxValue;
            Assert.True(Until(() =>
            {
                closest = Math.Min(closest, Flat(player.transform.position - enemy.transform.position));
                return Cooling(2);
            }, 3f));
            Exceptions();
            Assert.True(closest < 0.5f);
            Assert.True(Flat(player.transform.position - start) < 0.05f);
            Assert.Equal(hp + AfterArmor(enemy, -30f) + AfterArmor(enemy, -70f), enemy.hpCurrent);
            // the ball comes back to its place on the hero, not at the explosion's offset
            Assert.Equal(Vector3.zero, player.transform.Find("Graphics/ultimate_ball").localPosition);

            // Flash Bomb: explodes on the enemy, hits for 40 and stuns it
            Until(() => enemy.behavior.ActiveStateName != "Stun", 3f);
            hp = enemy.hpCurrent;
            Use(3, 1.3f);
            Exceptions();
            Assert.Equal(hp + AfterArmor(enemy, -40f), enemy.hpCurrent);
            Assert.Equal("Stun", enemy.behavior.ActiveStateName);
            Assert.True(Until(() => Cooling(3), 1.5f));

            // Burrow: underground the hero is invisible and invincible; it comes out with 50% more armor for 2 s
            Use(4, 1.6f);
            Assert.True(player.isInvisible);
            Assert.True(player.isInvincible);
            Exceptions();
            Assert.Equal((int)(player.armor * 50f / 100f), player.armorBuff);
            Assert.True(Until(() => Cooling(4), 5f));
            Assert.False(player.isInvincible);
            Exceptions();
        }

        [Fact]
        public void RedStormKit()
        {
            Launch(7);
            // Shatter Blow: costs the hero 15% of its max health and hits the enemy for 90
            int hp = player.hpCurrent, enemyHp = enemy.hpCurrent;
            Use(1, 1.4f);
            Exceptions();
            Assert.Equal(hp + Convert.ToInt32(-(player.hpMax * 0.15f)), player.hpCurrent);
            Assert.Equal(enemyHp + AfterArmor(enemy, -90f), enemy.hpCurrent);
            Assert.True(Until(() => Cooling(1), 4f));

            // Charge: the hero runs to the enemy (stunned at the start); the charge hits it for 50 when it
            // meets it (SetTarget) and again on arrival (SkillPass2)
            Until(() => enemy.behavior.ActiveStateName != "Stun", 3f);
            enemyHp = enemy.hpCurrent;
            Use(2, 0.3f);
            Assert.Equal("Stun", enemy.behavior.ActiveStateName);
            Assert.True(Until(() => Vector3.Distance(player.transform.position, enemy.transform.position) < 0.5f, 1f));
            Assert.True(Until(() => Cooling(2), 2f));
            Exceptions();
            Assert.Equal(enemyHp + 2 * AfterArmor(enemy, -50f), enemy.hpCurrent);

            // Push Through: no harm comes to the hero while it pushes on
            player.transform.position = new Vector3(-1f, 0f, 0f);
            Use(3, 0.5f);
            hp = player.hpCurrent;
            player.SetCurrentHealth(-100, true);
            Assert.Equal(hp, player.hpCurrent);
            Assert.True(Until(() => Cooling(3), 3f));
            Assert.False(player.isInvincible);

            // Caladbolg: the wave hits the enemy for (its speed + 10) * 3
            Skill caladbolg = SkillOf(4);
            enemyHp = enemy.hpCurrent;
            Use(4, 0.6f);
            // the hit is computed from the wave's speed when it reaches the enemy (before this frame's slowing)
            float speed = 0f;
            Assert.True(Until(() =>
            {
                if (enemy.hpCurrent != enemyHp)
                    return true;
                speed = caladbolg.waveSpeed;
                return false;
            }, 2f));
            Exceptions();
            Assert.Equal(enemyHp + AfterArmor(enemy, -((speed + 10f) * 3f)), enemy.hpCurrent);
            Assert.True(Until(() => Cooling(4), 3f));
            Exceptions();
        }

        [Fact]
        public void GhostEmperorKit()
        {
            Launch(8);
            // Chi Blast: the dragon hits the enemy in front for 70, then burns it 10 three times
            int hp = enemy.hpCurrent;
            Use(1, 0.8f);
            Exceptions();
            Assert.Equal(hp + AfterArmor(enemy, -70f) + AfterArmor(enemy, -10f), enemy.hpCurrent);
            Run(1.2f);
            Assert.Equal(hp + AfterArmor(enemy, -70f) + 3 * AfterArmor(enemy, -10f), enemy.hpCurrent);
            Assert.True(Until(() => Cooling(1), 2f));

            // Inspire: the hero stands in its fire circle: a 25% damage buff while it lasts
            Use(2, 1.3f);
            Exceptions();
            Assert.Equal((int)(player.damage * 25f / 100f), player.damageBuff);
            Assert.True(Until(() => Cooling(2), 4f));
            // the circle leaves with the skill: the buff ends
            Assert.True(Until(() => player.damageBuff == 0, 0.2f));

            // Spirit Form: invincible while turning, then 40% faster
            Use(3, 0.5f);
            Assert.True(player.isInvincible);
            Run(0.6f);
            Exceptions();
            Assert.Equal(player.movement * 40f / 100f, player.movementBuff, 2);
            Assert.True(Until(() => Cooling(3), 4f));

            // Eternal Army: the army rises on the enemy, whose area burns it 15 a second, three times
            hp = enemy.hpCurrent;
            Use(4, 1f);
            Transform army = UnityEngine.Object.FindObjectOfType<GhostEmperorEternalArmy>().army;
            Until(() => army.position.y > -100f, 1f);
            Exceptions();
            Assert.True(Flat(army.position - enemy.transform.position) < 0.2f);
            Run(2.5f);
            Assert.Equal(hp + 3 * AfterArmor(enemy, -15f), enemy.hpCurrent);
            Assert.True(Until(() => Cooling(4), 3f));
            Exceptions();
        }
    }
}
