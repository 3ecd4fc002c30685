/*
 * Drives the game's main menu and match set-up wizard through named text commands sent to
 * Program.Run, starting each test from a written save. Every test goes through StartMenu, directly
 * or via ToHeroes. StartMenu writes a tab-separated prefs file into a new folder, restarts the run
 * on it, empties the shared hero list, runs an optional edition hook, then lets six waits pass.
 * Tests then tap elements by name, read the text returned by the taps or by "screen", and check
 * stored values through Profile and PlayerPrefs. Run joins the output of several commands so that
 * one assertion can search the whole sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main menu and the match set-up wizard (jobs J3-J8), from the start on a save past the tutorial.</summary>
    [Collection("engine")]
    public class MenuTests
    {
        /// <summary>A save past the tutorial and the menu tutorials: 3 prematches, campaign stages 1-3 cleared,
        /// 350 trophies, 2000 gold, 300 crystals; extra lines ("i\tKEY\t1" or "s\tKEY\tTEXT") added.</summary>
        static void StartMenu(params string[] extra)
        {
            // A null edition makes the other overload skip the hook.
            StartMenu(null, extra);
        }

        /// <summary>As StartMenu; edition runs once the game has started (build flags such as Constants.VERSION).</summary>
        static void StartMenu(Action edition, params string[] extra)
        {
            // A fresh GUID-named folder per call keeps each start, including a second start within
            // one test, off any earlier prefs file.
            string dir = Path.Combine(Path.GetTempPath(), "menu-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // An "i" line stores an integer and an "s" line stores text. The middle field is the
            // key that extra lines are matched on.
            var lines = new List<string>
            {
                "i\tTUTORIAL_COMPLETED\t1", "i\tNEW01_DISPLAYED\t1", "i\t_prematchCount\t3", "i\t_trophies\t350",
                "i\t_gold\t2000", "i\t_crystals\t300", "i\tTUTORIAL_MENU_CHEST\t3", "i\tTUTORIAL_MENU_MAPS\t1",
                "i\tTUTORIAL_MENU_FREECHEST\t1", "i\tTUTORIAL_MENU_HEROES\t1", "i\tTUTORIAL_MENU_ITEM\t1",
                "i\tTUTORIAL_MENU_RANGED\t1", "i\tTUTORIAL_MENU_SKINS\t1",
            };
            // Builds MAP_PREFIX1MAP_MAIN_OBJECTIVE through MAP_PREFIX3MAP_MAIN_OBJECTIVE, so
            // campaign stages 1 to 3 count as cleared.
            for (int i = 1; i <= 3; i++)
                lines.Add("i\tMAP_PREFIX" + i + "MAP_MAIN_OBJECTIVE\t1");
            foreach (string e in extra)
            {
                // An extra line replaces any earlier line with the same key. For example,
                // "i\t_gold\t1000" removes "i\t_gold\t2000" before it is appended. Among duplicate
                // extras the last one wins. An extra line with no tab throws here, because Split
                // returns a single field.
                lines.RemoveAll(l => l.Split('\t')[1] == e.Split('\t')[1]);
                lines.Add(e);
            }
            // The prefs file must be written before the restart is pointed at its folder.
            File.WriteAllLines(Path.Combine(dir, "playerprefs.txt"), lines);
            PlayerRun.Restart(dir);
            // GameStatics.Restore hands back the list object it saved (List<T>'s IEnumerable<T>
            // constructor matches its copy test), so the last run's heroes would stay in it.
            if (HeroSelectionTemplate.allHeroes != null)
                HeroSelectionTemplate.allHeroes.Clear();
            // The hook runs after the restart and before the waits, so the menu's first frames see
            // what it changed.
            if (edition != null)
                edition();
            Program.Run("wait 6");
        }

        /// <summary>Arena mode up to the hero panel: the daily-rewards popup closed, the first arena picked.</summary>
        static void ToHeroes(params string[] extra)
        {
            ToHeroes(null, extra);
        }

        static void ToHeroes(Action edition, params string[] extra)
        {
            StartMenu(edition, extra);
            // This is the route that reaches the hero panel. Closing the daily-rewards popup comes
            // before the arena tap, and "SelectArena#1" picks the first arena.
            Run("tap ArenaButton", "wait 1", "tap DailyRewardsClose", "wait 1", "tap SelectArena#1");
        }

        /// <summary>
        /// Each command's output ends with a newline, so lines from separate commands never run
        /// together.
        /// </summary>
        static string Run(params string[] commands)
        {
            string o = string.Empty;
            foreach (string c in commands)
                o += Program.Run(c) + "\n";
            return o;
        }

        static string Screen()
        {
            return Program.Run("screen");
        }

        static int Saved(string key)
        {
            // Keys that were never written come back as 0, which the checks on refused purchases
            // rely on.
            return Profile.instance.RestoreInt(key);
        }

        [Fact]
        public void J3_MainMenuOpensCampaignAndArena()
        {
            StartMenu();
            string menu = Screen();
            // The added newline lets a screen that ends with this button still match. Ending the
            // pattern at the newline also keeps a line such as "button ArenaButton (disabled)"
            // from passing.
            Assert.Contains("button CampaignButton\n", menu + "\n");
            Assert.Contains("button ArenaButton\n", menu + "\n");

            // The campaign opens on the last stage seen (1), then moves on to the newest reached (4).
            string campaign = Run("tap CampaignButton", "wait 1", "tap DailyRewardsClose");
            Assert.Contains("- button CampaignButton", campaign);
            Assert.Contains("label NextLabel: Stage 1", campaign);
            Assert.Contains("label StageName: Green Valley I\n", campaign);
            Assert.Contains("label NextLabel: Stage 4", Run("wait 2"));

            string back = Run("tap BackButton");
            Assert.Contains("+ button ArenaButton", back);
            Run("tap ArenaButton", "wait 1");
            Assert.Contains("label ArenaTitleLabel: Arenas", Screen());
        }

        [Fact]
        public void J4_LockedArenaStaysLockedAndAnUnlockedOneIsSelectable()
        {
            StartMenu();
            Run("tap ArenaButton", "wait 1", "tap DailyRewardsClose", "wait 1");
            // 350 trophies: Training (0) and Forest (300) open, Desert (600) shows the 250 missing.
            Assert.Contains("label ArenaSelectLabel: +250", Screen());
            string locked = Run("tap SelectArena#3");
            Assert.DoesNotContain("check auto map", locked);
            Assert.Contains("label ArenaTitleLabel: Arenas", Screen());

            string open = Run("tap SelectArena#2");
            // Forest (300) is open at 350 trophies, so picking it loads its map and shows the
            // first hero, the Orc.
            Assert.Contains("check auto map Forest Arena 1", open);
            Assert.Contains("label HeroBanner: Orc", Screen());
        }

        [Fact]
        public void J5_BuyHeroWithGoldRefusedWhenShortThenLevelUpWithCards()
        {
            // With 1000 gold against a 1250 price, the price label turns red. The inventory string
            // "0:5;" gives five of card 0, the Orc's card as the level-up below shows.
            ToHeroes("i\t_gold\t1000", "s\t_cardInventory\t0:5;");
            Run("tap HeroChoice#2");
            Assert.Contains("label UnlockNowPrice: [FF0000]1250", Screen());
            string refused = Run("tap UnlockNow");
            Assert.Contains("Not enough gold", refused);
            Assert.Equal(1000, Saved("_gold"));
            Assert.Equal(0, Saved("Paladin" + SaveKey.HERO_UNLOCKED));

            // This writes the gold directly. The taps that follow close the refusal message and
            // select the Paladin again before the second purchase, leaving 2000 - 1250 = 750.
            PlayerPrefs.SetInt("_gold", 2000);
            Run("tap MessageOk", "tap HeroChoice#1", "tap HeroChoice#2");
            string bought = Run("tap UnlockNow");
            Assert.Contains("charged gold 1250 purchase_Paladin", bought);
            Assert.Equal(1, Saved("Paladin" + SaveKey.HERO_UNLOCKED));
            Assert.Equal(750, Saved("_gold"));

            Run("tap UnlockedHeroOk", "tap HeroChoice#1");
            // Five owned cards against two needed. Levelling up charges 5 gold and uses 2 cards,
            // so 5 - 2 = 3 remain and the level goes to 2.
            Assert.Contains("label HeroCards: 5/2", Screen());
            string level = Run("tap HeroLevelUp", "wait 2");
            Assert.Contains("charged gold 5 upgrade_Orc", level);
            Assert.Equal(2, Saved("Orc" + SaveKey.HERO_CURRENT_LEVEL));
            Assert.Equal(3, Profile.instance.GetCard(0).quantity);
            Assert.Contains("label HeroLevel: Lv 2", Screen());
        }

        [Fact]
        public void J6_SkinSelectBuyAndRent()
        {
            // Constants.VERSION is static and is read by the other tests in this engine
            // collection. The finally block puts it back even when an assertion fails.
            var version = Constants.VERSION;
            try
            {
                // Renting is offered only in the OFFLINE edition (NGCharacterSkinSelectionUI.Start).
                ToHeroes(() => Constants.VERSION = Constants.VERSIONS.OFFLINE, "s\t_cardInventory\t513:200;");
                Run("tap SkinsButton", "tap Skin2");
                string bought = Run("tap BuySkin");
                // The skin buttons are one above the skin ids: Skin2 stores OrcSkin1 and SKIN_ID
                // 1, Skin1 sets SKIN_ID 0, and Skin3 stands for OrcSkin2.
                Assert.Contains("charged crystals 150 unlock_OrcSkin1", bought);
                Assert.Equal(1, Saved("OrcSkin1"));
                Assert.Equal(1, Saved("Orc" + SaveKey.SKIN_ID));

                Run("tap UnlockedHeroOk", "tap Skin1", "tap SelectSkin");
                Assert.Equal(0, Saved("Orc" + SaveKey.SKIN_ID));

                // Skin 3: 300 crystals, rented for 0.3 of it.
                Run("tap Skin3");
                // 300 × 0.3 = 90.
                Assert.Contains("label SkinRentPrice: [FFFFFF]90", Screen());
                string rented = Run("tap RentSkin");
                // Crystals go 300 - 150 (bought) - 90 (rented) = 60.
                Assert.Contains("label Crystals: 60", rented);
                Assert.Equal(1, Saved("OrcSkin2" + SaveKey.RENTED_SKIN));
                Assert.Equal(2, Saved("Orc" + SaveKey.SKIN_ID));
                // A rented skin is worn and flagged as RENTED_SKIN but is not stored as owned.
                Assert.Equal(0, Saved("OrcSkin2"));
            }
            finally
            {
                Constants.VERSION = version;
            }
        }

        [Fact]
        public void J7_J8_EquipTwoItemsBuyOneAndLaunch()
        {
            // Item stock is keyed as ITEMV2_QUANTITY_PREFIX plus the item's name.
            ToHeroes("i\tITEMV2_QUANTITY_PREFIXHealthPotion\t2", "i\tITEMV2_QUANTITY_PREFIXWarHorn\t1");
            // The two owned items fill the first slots on entering the item panel.
            string items = Run("tap NextButton", "wait 1");
            Assert.Contains("label ItemSlot1Count: 2", items);
            Assert.Contains("label ItemSlot2Count: 1", items);

            // Slot 2 is emptied and item 6 is equipped into it, so the slot count stays 1. Buying
            // item 3 for 120 gold then adds one Earthquake Scroll.
            Run("tap Unequip2", "tap ItemChoice#6", "tap EquipItem");
            Assert.Contains("label ItemSlot2Count: 1", Screen());
            string bought = Run("tap ItemChoice#3", "tap BuyItem");
            Assert.Contains("charged gold 120 EarthquakeScroll", bought);
            Assert.Equal(1, Saved(SaveKey.ITEMV2_QUANTITY_PREFIX + "EarthquakeScroll"));

            string launch = Run("tap NextButton", "wait 1");
            Assert.Contains("[Scene] LoadScene LoadingScene", launch);
            Assert.Contains("[Scene] LoadScene initialScene", launch);
            // The launch saves hero 0 and slot items 1, 6 and 3: the Health Potion, the item
            // swapped in, and the scroll just bought. It also saves the first arena, which is the
            // Training Arena.
            Assert.Equal(0, Saved(SaveKey.PLAYER_HERO_1));
            Assert.Equal(1, Saved(SaveKey.PLAYER_TAKEN_ITEM_PREFIX + 0));
            Assert.Equal(6, Saved(SaveKey.PLAYER_TAKEN_ITEM_PREFIX + 1));
            Assert.Equal(3, Saved(SaveKey.PLAYER_TAKEN_ITEM_PREFIX + 2));
            Assert.Equal("Training Arena", Profile.instance.RestoreString(SaveKey.MAP_SELECTED));
            Assert.Equal("Map1", MapInfoLoader.unityMap);
            Assert.Equal(0, PlayerPrefs.GetInt("lastHeroSelected0"));
        }

        [Fact]
        public void ASavedItemSlotOutOfStockIsEmptiedAndTheOtherSlotsKept()
        {
            // Regeneration Potion (id 2) has none left; Health Potion (id 1) has two.
            StartMenu("i\tPLAYER_TAKEN_ITEM_PREFIX0\t2", "i\tPLAYER_TAKEN_ITEM_PREFIX1\t1", "i\tITEMV2_QUANTITY_PREFIXHealthPotion\t2");
            // The saved Regeneration Potion slot has no stock, so it is set to 0, while the Health
            // Potion slot keeps id 1.
            Assert.Equal(0, Saved(SaveKey.PLAYER_TAKEN_ITEM_PREFIX + 0));
            Assert.Equal(1, Saved(SaveKey.PLAYER_TAKEN_ITEM_PREFIX + 1));
        }

        [Fact]
        public void ArenaModeLockedUntilThreeStagesClearedUnlessForced()
        {
            // The extra line overrides the cleared stage 3, leaving only two stages done.
            StartMenu("i\tMAP_PREFIX3MAP_MAIN_OBJECTIVE\t0");
            Assert.Contains("button ArenaButton (disabled)", Screen());
            Assert.Contains("label ArenaLockLabel: Complete stage 3", Screen());
            Assert.DoesNotContain("ArenaTitleLabel", Run("tap ArenaButton", "wait 1"));

            // The second start reloads everything from a new folder. The forced-unlock key alone
            // re-enables the arena button.
            StartMenu("i\tMAP_PREFIX3MAP_MAIN_OBJECTIVE\t0", "i\tGAMEFLOW_FORCED_UNLOCKED_ARENAS\t1");
            Assert.DoesNotContain("ArenaButton (disabled)", Screen());
        }

        [Fact]
        public void StagePastTheFreeLevelsAsksForTheUnpaidUnlock()
        {
            // With stages 4 and 5 also cleared, the campaign moves on to stage 6.
            StartMenu("i\tMAP_PREFIX4MAP_MAIN_OBJECTIVE\t1", "i\tMAP_PREFIX5MAP_MAIN_OBJECTIVE\t1");
            string o = Run("tap CampaignButton", "wait 1", "tap DailyRewardsClose", "wait 2", "screen");
            Assert.Contains("Stage 6", o);
            o = Run("tap NextButton", "wait 1");
            Assert.Contains("+ label PopupUnlockFullSubtitle: Unlock all stages", o);
            o = Run("tap UnlockFullBuy", "wait 2");
            // The purchase request goes out, but no match scene loads and Constants.UNLOCKED stays
            // false.
            Assert.Contains("PurchaseProduct lh_unlock_levels", o);
            Assert.DoesNotContain("LoadScene initialScene", o);
            Assert.False(Constants.UNLOCKED);
        }

        [Fact]
        public void ArenaUnlockedEarlierStaysOpenWithinTheTrophyMargin()
        {
            // Forest needs 300; once unlocked it stays open down to 300 - ARENA_UNLOCK_DIFF (50).
            StartMenu("i\t_trophies\t260", "i\tarena001Unlocked\t1", "i\tarena002Unlocked\t1");
            Run("tap ArenaButton", "wait 1");
            // At 260 trophies the Forest flag holds, since 260 ≥ 300 - 50. The Desert flag is
            // cleared, and Desert still shows 600 - 260 = 340 missing.
            Assert.Equal(1, PlayerPrefs.GetInt("arena001Unlocked"));
            Assert.Equal(0, PlayerPrefs.GetInt("arena002Unlocked"));
            Assert.Contains("label ArenaSelectLabel: +340", Screen());

            StartMenu("i\t_trophies\t240", "i\tarena001Unlocked\t1");
            // At 240 trophies, below 250, the Forest flag is cleared during startup alone.
            Assert.Equal(0, PlayerPrefs.GetInt("arena001Unlocked"));
        }

        [Fact]
        public void LevelUpNeedsTheCardsOfTheLevel()
        {
            ToHeroes("s\t_cardInventory\t0:1;");
            Assert.Contains("label CardsNeeded: 1 CARDS TO UPGRADE", Screen());
            string refused = Run("tap HeroLevelUp");
            Assert.DoesNotContain("charged", refused);
            Assert.Contains("Not enough gold", refused);
            // The refused level-up charges nothing and leaves the Orc's stored level at 0.
            Assert.Equal(0, Saved("Orc" + SaveKey.HERO_CURRENT_LEVEL));
        }

        [Fact]
        public void TrialOfferEndsAfterTwentyFourHours()
        {
            // Offer start times are stored as DateTime.ToBinary text. Paladin's is 25 hours old,
            // past the 24-hour limit, so its flag drops to 0; Soultaker's is 1 hour old, so it
            // stays 1.
            string old = DateTime.Now.AddHours(-25).ToBinary().ToString();
            string fresh = DateTime.Now.AddHours(-1).ToBinary().ToString();
            StartMenu("i\tPaladin_trialOffer\t1", "s\t_trialOfferTimePaladin\t" + old,
                "i\tSoultaker_trialOffer\t1", "s\t_trialOfferTimeSoultaker\t" + fresh);
            Assert.Equal(0, Saved("Paladin_trialOffer"));
            Assert.Equal(1, Saved("Soultaker_trialOffer"));
        }
    }
}
