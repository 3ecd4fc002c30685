/*
 * Checks the player profile's currency, chest slots, cards and keyed integer storage, each test
 * starting from an empty save folder of its own. The constructor points PLAYER_PREFS_DIR at a new
 * temporary folder and resets the engine host, so Profile.instance holds nothing yet. Restart
 * flushes PlayerPrefs and resets again, so a test can see what a second launch reads back. The
 * "engine" collection keeps these tests from running in parallel with the other classes that share
 * the engine.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class ProfileTests
    {
        public ProfileTests()
        {
            string dir = Path.Combine(Path.GetTempPath(), "profile-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PLAYER_PREFS_DIR", dir);
            EngineHost.Reset();
        }

        private static void Restart()
        {
            // Flushes PlayerPrefs so the reset reads back only what was written, as a relaunch of
            // the game would.
            PlayerPrefs.Save();
            EngineHost.Reset();
        }

        [Fact]
        public void ChargeIsRefusedWhenShortAndTakesNothing()
        {
            Profile.instance.AddGold(100);
            Profile.instance.AddCrystals(5);

            // The first argument picks gold (true) or crystals (false). With 100 gold and 5
            // crystals, a charge of 101 gold or 6 crystals is refused and both balances stay as
            // they were.
            Assert.False(Profile.instance.ChargeCurrency(true, 101, true, "purchase_test"));
            Assert.False(Profile.instance.ChargeCurrency(false, 6));
            Assert.Equal(100, Profile.instance.RestoreInt("_gold"));
            Assert.Equal(5, Profile.instance.RestoreInt("_crystals"));

            // 100 - 60 leaves 40 gold, so a check for 41 fails. Exactly 5 crystals is enough for a
            // check of 5.
            Assert.True(Profile.instance.ChargeCurrency(true, 60, true, "purchase_test"));
            Assert.Equal(40, Profile.instance.RestoreInt("_gold"));
            Assert.False(Profile.instance.CheckCurrency(true, 41));
            Assert.True(Profile.instance.CheckCurrency(false, 5));
        }

        [Fact]
        public void FreeNextChargeCoversOneChargeOnly()
        {
            // With no crystals, one charge of 50 still succeeds and the balance stays at 0. The
            // second charge is refused because the free charge is spent.
            Profile.instance.FreeNextCharge();

            Assert.True(Profile.instance.ChargeCurrency(false, 50));
            Assert.Equal(0, Profile.instance.RestoreInt("_crystals"));
            Assert.False(Profile.instance.ChargeCurrency(false, 50));
        }

        [Fact]
        public void AddChestFillsThreeSlotsThenReturnsMinusOne()
        {
            // AddChest returns the slot it filled (0, 1, 2), and -1 once all three are taken. The
            // arguments are the chest's id, tag and name, as read back below.
            Assert.Equal(0, Profile.instance.AddChest(1, 4, "Arena 1"));
            Assert.Equal(1, Profile.instance.AddChest(3, 4, string.Empty));
            Assert.Equal(2, Profile.instance.AddChest(2, 8, "Stage 2"));

            Assert.Equal(-1, Profile.instance.GetFreeChestSlot());
            Assert.Equal(-1, Profile.instance.AddChest(1, 4, "Arena 1"));
            Assert.Equal(3, Profile.instance.GetChest(1).id);

            // Consuming slot 1 frees just that slot. After the restart it is still free, and slot
            // 2 keeps its id, tag and name.
            Profile.instance.ConsumeChest(1);
            Assert.Null(Profile.instance.GetChest(1));
            Assert.Equal(1, Profile.instance.GetFreeChestSlot());

            Restart();

            Assert.Equal(1, Profile.instance.GetFreeChestSlot());
            Profile.ChestInventory.ChestStats chest = Profile.instance.GetChest(2);
            Assert.Equal(2, chest.id);
            Assert.Equal(8, chest.tag);
            Assert.Equal("Stage 2", chest.name);
        }

        [Fact]
        public void SavedCardsSurviveReload()
        {
            ushort updated = 0;
            // The handler keeps the id of the last card whose amount changed.
            Profile.instance.onCardAmountUpdate += id => updated = id;

            // 12 + 1 gives 13 of card 6.
            Profile.instance.AddCard(6, 12);
            Profile.instance.AddCard(6);
            Profile.instance.AddCard(513, 2);
            // Only the cards added so far are written. Card 7, added afterwards, still raises the
            // event but is gone after the restart.
            Profile.instance.SaveCardData();
            Profile.instance.AddCard(7, 5);

            Assert.Equal(7, updated);
            Assert.Equal(13, Profile.instance.GetCard(6).quantity);

            Restart();

            Assert.Equal(13, Profile.instance.GetCard(6).quantity);
            Assert.Equal(2, Profile.instance.GetCard(513).quantity);
            Assert.Null(Profile.instance.GetCard(7));
        }

        [Fact]
        public void SaveWithoutOverwriteAddsToTheStoredValue()
        {
            // With overwrite false each save adds to the stored value (1 + 1 = 2). The default
            // call replaces it, here with 0.
            Profile.instance.Save("counter", 1, false);
            Profile.instance.Save("counter", 1, false);
            Assert.Equal(2, Profile.instance.RestoreInt("counter"));

            Profile.instance.Save("counter", 0);
            Assert.Equal(0, Profile.instance.RestoreInt("counter"));
        }
    }
}
