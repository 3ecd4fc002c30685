using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    /// <summary>The ItemsV2 items used in an arena match through ItemManager, checking the effect each Item* script applies.</summary>
    [Collection("engine")]
    public class ItemTests : KitTestBase
    {
        readonly ITestOutputHelper output;

        public ItemTests(ITestOutputHelper output) : base(output)
        {
            this.output = output;
        }

        static readonly string[] names = { "", "HealthPotion", "RegenerationPotion", "EarthquakeScroll", "EntanglingRoots", "TeleportScroll", "WarHorn",
            "BattleBanner", "ElixirOfMight", "SanctuaryTotem", "WarriorAmulet", "RingOfRenewal", "TravelersBoots", "ConcussionBomb" };

        /// <summary>An arena match with the given items (ItemsV2 ids, in load order) in the item slots, three of each in stock.</summary>
        void Match(params int[] items)
        {
            Launch(0, () =>
            {
                for (int i = 0; i < 3; i++)
                    Profile.instance.Save(SaveKey.PLAYER_TAKEN_ITEM_PREFIX + i, i < items.Length ? items[i] : -1, true);
                foreach (int id in items)
                    Profile.instance.Save(SaveKey.ITEMV2_QUANTITY_PREFIX + names[id], 3, true);
            });
        }

        void Run(float seconds)
        {
            for (float t = 0f; t < seconds; t += Time.fixedDeltaTime)
                EngineHost.Tick();
        }

        void Use(int slot, float seconds)
        {
            ItemManager.instance.UseItem(slot, player.gameObject);
            Run(seconds);
            output.WriteLine("item " + slot + ": t=" + Time.time + " hero hp " + player.hpCurrent + " dmg+" + player.damageBuff + " armor+" + player.armorBuff
                + " state " + player.behavior.ActiveStateName + "; enemy hp " + enemy.hpCurrent + " state " + enemy.behavior.ActiveStateName
                + "; stock " + ItemManager.instance.itemQuantity[slot]);
        }

        [Fact]
        public void HealingItems()
        {
            Match(1, 2, 8);
            player.SetCurrentHealth(-600, true);
            // Health Potion: heals the hero 150 once, 0.2 s after use; one of the three is spent
            int hp = player.hpCurrent;
            Use(0, 0.5f);
            Exceptions();
            Assert.Equal(hp + 150, player.hpCurrent);
            Assert.Equal(2, ItemManager.instance.itemQuantity[0]);
            // Regeneration Potion: 25 at 0.2, 1.2, 2.2 and 3.2 s, then it resets
            hp = player.hpCurrent;
            Use(1, 3.6f);
            Assert.Equal(hp + 4 * 25, player.hpCurrent);
            // Elixir of Might: heals 100 and buffs the damage by 25% until its end
            hp = player.hpCurrent;
            Use(2, 0.5f);
            Assert.Equal(hp + 100, player.hpCurrent);
            Assert.Equal((int)(player.damage * 25f / 100f), player.damageBuff);
            Exceptions();
        }

        [Fact]
        public void BuffItems()
        {
            Match(6, 9);
            // War Horn: the hero's damage grows by 20% for 5 s from 0.2 s after use
            Use(0, 0.5f);
            Exceptions();
            Assert.Equal((int)(player.damage * 20f / 100f), player.damageBuff);
            Run(5f);
            Assert.Equal(0, player.damageBuff);
            // Sanctuary Totem: heals the allies in its area 15 at 0.2, 1.2, 2.2 and 3.2 s
            player.SetCurrentHealth(-300, true);
            int hp = player.hpCurrent;
            Use(1, 3.5f);
            Assert.Equal(hp + 4 * 15, player.hpCurrent);
            Exceptions();
        }

        [Fact]
        public void AreaArmorItems()
        {
            // the Giant (armor 6) by the map's middle, where the items wait unused until they are spent
            Launch(11, () =>
            {
                Profile.instance.Save(SaveKey.PLAYER_TAKEN_ITEM_PREFIX + 0, 7, true);
                Profile.instance.Save(SaveKey.PLAYER_TAKEN_ITEM_PREFIX + 1, 9, true);
                Profile.instance.Save(SaveKey.PLAYER_TAKEN_ITEM_PREFIX + 2, -1, true);
                Profile.instance.Save(SaveKey.ITEMV2_QUANTITY_PREFIX + "BattleBanner", 3, true);
                Profile.instance.Save(SaveKey.ITEMV2_QUANTITY_PREFIX + "SanctuaryTotem", 3, true);
            });
            Run(0.5f);
            // Battle Banner: +30% armor for the allies in its area; Sanctuary Totem: +20%
            Use(0, 0.5f);
            Exceptions();
            Assert.Equal((int)(player.armor * 30f / 100f), player.armorBuff);
            Run(5f);
            Use(1, 0.5f);
            Assert.Equal((int)(player.armor * 20f / 100f), player.armorBuff);
            Assert.True(player.armorBuff > 0);
        }

        [Fact]
        public void DamageItems()
        {
            Match(3, 13);
            // Earthquake Scroll: every enemy unit is hit for 20 at 0.2, 1.2 and 2.2 s (armor ignored)
            int hp = enemy.hpCurrent;
            Use(0, 2.5f);
            Exceptions();
            Assert.Equal(hp - 3 * 20, enemy.hpCurrent);
            // Concussion Bomb: one blast of 60 on every enemy unit
            hp = enemy.hpCurrent;
            Use(1, 0.5f);
            Assert.Equal(hp - 60, enemy.hpCurrent);
            Exceptions();
        }

        [Fact]
        public void PassiveItems()
        {
            Match(10, 11, 12);
            // the passives act once enabled, as the in-match store does on taking one: Warrior Amulet +10% damage,
            // Ring of Renewal +50% armor, Traveler's Boots +15% movement
            foreach (Skill item in ItemManager.instance.lstItens)
                item.EnablePassive();
            Run(0.1f);
            Exceptions();
            Assert.Equal((int)(player.damage * 10f / 100f), player.damageBuff);
            Assert.Equal((int)(player.armor * 50f / 100f), player.armorBuff);
            Assert.True(player.armorBuff > 0);
            Assert.Equal(player.movement * 15f / 100f, player.movementBuff, 2);
        }
    }
}
