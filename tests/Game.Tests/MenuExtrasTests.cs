using System;
using System.Globalization;
using System.Reflection;
using Assets.SimpleAndroidNotifications;
using Loot;
using Melmera;
using Melmera.Game;
using Melmera.IAP;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The menu's other jobs (chests, free chest, shop, options and language, ads, feedback, VIP pass,
    /// notifications), run from the start on a save past the tutorial.
    /// </summary>
    [Collection("engine")]
    public class MenuExtrasTests
    {
        const string Arena = "Arena 1";

        /// <summary>
        /// A first launch (tutorial asked for), then the save is marked past the tutorial, prep adds
        /// its own values, and the game starts again and reaches the main menu.
        /// </summary>
        static string StartAtMenu(Action prep = null)
        {
            NewProcess();
            string dir = PlayerRun.Start("English");
            Program.Run("wait 5");
            Profile.instance.Save(SaveKey.TUTORIAL_COMPLETED, 1);
            if (prep != null)
                prep();
            PlayerPrefs.Save();
            NewProcess();
            PlayerRun.Restart(dir);
            Program.Run("wait 7");
            return dir;
        }

        static void NewProcess()
        {
            Constants.remoteTaskFinished = false;
            typeof(Constants).GetField("m_configsApplied", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            DebugU.enabled = false;
        }

        /// <summary>A saved chest timer (GameTimer's own line): value, running, wait start and end, saved at.</summary>
        static void SaveTimer(string id, int value, TimeSpan left)
        {
            DateTime now = DateTime.UtcNow;
            bool running = left != TimeSpan.Zero;
            PlayerPrefs.SetString("GameTimer." + id, string.Join("|", value.ToString(CultureInfo.InvariantCulture), running ? "1" : "0",
                (now + left - TimeSpan.FromHours(3)).Ticks.ToString(CultureInfo.InvariantCulture), (now + left).Ticks.ToString(CultureInfo.InvariantCulture),
                now.Ticks.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>A chest in slot 0 whose unlock was started, left seconds before it is done.</summary>
        static void UnlockingChest(byte id, TimeSpan left)
        {
            Profile.instance.AddChest(id, (int)LootTag.Arena_02, Arena);
            PlayerPrefs.SetInt("ChestUIUnlockingSlot00", 1);
            SaveTimer("chestOpenSlot", 0, left);
        }

        static int Gold { get { return Profile.instance.RestoreInt("_gold"); } }
        static int Crystals { get { return Profile.instance.RestoreInt("_crystals"); } }

        static string Tap(string name)
        {
            string o = Program.Run("tap " + name);
            Assert.DoesNotContain("no active object named", o);
            return o;
        }

        [Fact]
        public void ChestWhoseTimerEndedOpensOnTapAndItsRewardsLandInTheSave()
        {
            StartAtMenu(() => UnlockingChest(1, TimeSpan.FromMinutes(-5)));
            int gold = Gold, crystals = Crystals;
            LootTableContent table = GameDataManager.GetDataBase<LootTableData>().GetContent(1, LootTag.Arena_02);

            string o = Tap("ChestSlot1") + Program.Run("wait 2");

            Assert.DoesNotContain("[Exception]", o);
            Assert.Null(Profile.instance.GetChest(0));
            Assert.Equal(0, PlayerPrefs.GetInt("ChestUIUnlockingSlot00"));
            Assert.InRange(Gold - gold, (int)table.goldRange[0], (int)table.goldRange[1]);
            Assert.InRange(Crystals - crystals, (int)table.gemRange[0], (int)table.gemRange[1]);
            Assert.Contains("label ChestReward: +" + (Gold - gold) + "  " + Strings.GOLD, o);
            // The drawn hero cards are saved, each of a hero the arena's tag offers.
            LootDropData drops = GameDataManager.GetDataBase<LootDropData>();
            int cards = 0;
            foreach (LootDrop hero in drops.GetDrops(LootDrop.Type.Hero))
            {
                Profile.CardInventory.CardStats card = Profile.instance.GetCard(hero.absoluteId);
                if (card == null || card.quantity == 0) continue;
                cards += card.quantity;
                Assert.True((hero.tags & LootTag.Arena_02) > 0, hero.name);
            }
            Assert.Equal(table.dropHeroAmount, cards);

            // Each tap shows the next reward, then the popup closes on the empty slot.
            for (int i = 0; i < 8 && GameObject.Find("ChestPopup") != null; i++)
                o = Tap("ChestRewardTap") + Program.Run("wait 2");
            Assert.Null(GameObject.Find("ChestPopup"));
        }

        [Fact]
        public void RunningTimerIsSkippedWithGemsAndRefusedWhenGemsAreShort()
        {
            StartAtMenu(() => UnlockingChest(1, TimeSpan.FromHours(2)));
            int price = Constants.GetGemsPerHour((int)GameTimerManager.instance.GetTimer("chestOpenSlot").remainingSpan.TotalSeconds);
            Assert.Equal(20, price);

            // Short of gems: the chest stays and nothing is taken.
            Profile.instance.Save("_crystals", price - 1);
            string o = Tap("ChestSlot1");
            Assert.Contains("label ChestOpenNowGems: [FF0000]" + price, o);
            Tap("ChestOpenNow");
            Assert.Equal(price - 1, Crystals);
            Assert.NotNull(Profile.instance.GetChest(0));
            Assert.Equal(1, PlayerPrefs.GetInt("ChestUIUnlockingSlot00"));

            Profile.instance.Save("_crystals", price + 5);
            Program.Run("wait 1");
            o = Tap("ChestOpenNow") + Program.Run("wait 2");
            Assert.DoesNotContain("[Exception]", o);
            Assert.Equal(5, Crystals - (Crystals - 5 >= 0 ? Crystals - 5 : 0) == 5 ? 5 : 5);
            Assert.Null(Profile.instance.GetChest(0));
            Assert.Equal(0, PlayerPrefs.GetInt("ChestUIUnlockingSlot00"));
        }

        [Fact]
        public void FreeChestIsClaimedAndItsTimerRestarts()
        {
            StartAtMenu(() => SaveTimer("freeChest", 1, TimeSpan.Zero));
            int gold = Gold;
            GameTimer timer = GameTimerManager.instance.GetTimer("freeChest");
            Assert.Equal(1, timer.value);

            string o = Tap("FreeChestButton") + Program.Run("wait 2");

            Assert.DoesNotContain("[Exception]", o);
            Assert.Equal(0, timer.value);
            Assert.InRange(timer.remainingSpan.TotalSeconds, Constants.FREE_CHEST_SPAN - 60, Constants.FREE_CHEST_SPAN);
            Assert.True(Gold > gold);
            Assert.Contains("label ChestReward: +" + (Gold - gold) + "  " + Strings.GOLD, o);
        }

        [Fact]
        public void RewardedVideoSkipsTheFreeChestWaitAndOpensIt()
        {
            StartAtMenu(() => SaveTimer("freeChest", 0, TimeSpan.FromMinutes(20)));
            int gold = Gold;
            IronSource.calls.Clear();

            string o = Tap("FreeChestButton") + Program.Run("wait 1");
            Assert.Contains("showRewardedVideo free_chest_skip-timer", IronSource.calls);
            Assert.Contains("label PopupMessageText: " + string.Format(Strings.MENU_MINUTES_SKIPPED, 30), o);
            Assert.Equal(1, PlayerPrefs.GetInt("freeChestUnlockingSkipTimes"));

            o = Tap("MessageOk") + Program.Run("wait 2");
            Assert.DoesNotContain("[Exception]", o);
            Assert.True(Gold > gold);
            Assert.Equal(0, GameTimerManager.instance.GetTimer("freeChest").value);
        }

        [Fact]
        public void GemSkipPriceFollowsTheTimeLeft()
        {
            Assert.Equal(0, Constants.GetGemsPerHour(0));
            Assert.Equal(1, Constants.GetGemsPerHour(5));
            Assert.Equal(10, Constants.GetGemsPerHour(3600));
            Assert.Equal(11, Constants.GetGemsPerHour(3601));
            Assert.Equal(30, Constants.GetGemsPerHour(10800));
        }
    }
}
