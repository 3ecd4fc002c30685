/*
 * Checks GameTimer charges, countdowns and persistence against a clock the test sets by hand, and
 * checks that the loot tables load from the game data. Each test gets a fresh save folder.
 * StartManager builds a GameTimerManager and gives it a FedClock, so time moves only when a test
 * assigns clock.UtcNow. To check persistence, a test calls Restart and then creates a new manager
 * and a timer with the same id, which reads the saved state back. The option flags decide whether
 * time spent closed counts.
 */
using System;
using System.IO;
using Loot;
using Melmera.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class TimerTests
    {
        /// <summary>
        /// Time in these tests changes only when UtcNow is assigned.
        /// </summary>
        private class FedClock : IDateTimeFeeder
        {
            public DateTime UtcNow { get; set; }
        }

        /// <summary>
        /// Every clock value in the tests is an offset from this instant.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2024, 1, 1, 12, 0, 0, DateTimeKind.Utc);

        public TimerTests()
        {
            string dir = Path.Combine(Path.GetTempPath(), "melmera-timers-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PLAYER_PREFS_DIR", dir);
            EngineHost.Reset();
        }

        private static GameTimerManager StartManager(FedClock clock)
        {
            GameTimerManager manager = new GameObject("GameTimerManager").AddComponent<GameTimerManager>();
            // The feeder is set before any timer is created, so each timer reads the fed clock.
            manager.dateTimeFeeder = clock;
            return manager;
        }

        private static void Restart()
        {
            PlayerPrefs.Save();
            EngineHost.Reset();
        }

        [Fact]
        public void ChargesAccrueWhileClosedAndStopAtMax()
        {
            // One charge per hour, at most 2. At 59 minutes there is no charge yet and 1 minute is
            // left. At 1 hour the first charge arrives.
            const GameTimerOptions options = GameTimerOptions.Persistent | GameTimerOptions.AllowTimerExpired | GameTimerOptions.AutoRestart;
            FedClock clock = new FedClock { UtcNow = T0 };
            GameTimer timer = StartManager(clock).CreateTimer("freeChest", TimeSpan.FromHours(1), 2, options);

            Assert.Equal(0, timer.value);
            clock.UtcNow = T0.AddMinutes(59);
            Assert.Equal(0, timer.value);
            Assert.Equal(TimeSpan.FromMinutes(1), timer.remainingSpan);
            Assert.Equal("01:00", timer.remainingSpanFormated);

            clock.UtcNow = T0.AddHours(1);
            Assert.Equal(1, timer.value);

            Restart();

            // 3.5 hours later: the second charge came due while closed, then the timer stopped full.
            clock.UtcNow = T0.AddHours(3.5);
            // At 3.5 hours the charges due at hours 1 and 2 are counted, the count is capped at 2,
            // and no wait is left. Assert.Same confirms that CreateTimer returns the timer the
            // singleton manager registered.
            GameTimerManager manager = StartManager(clock);
            timer = manager.CreateTimer("freeChest", TimeSpan.FromHours(1), 2, options);
            Assert.Same(timer, Melmera.Singleton<GameTimerManager>.instance.GetTimer("freeChest"));
            Assert.Equal(2, timer.value);
            Assert.Equal(TimeSpan.Zero, timer.remainingSpan);

            // Spending a charge of a full timer starts a full wait from now.
            timer.Add(-1);
            Assert.Equal(1, timer.value);
            Assert.Equal(TimeSpan.FromHours(1), timer.remainingSpan);

            // The remaining 60 minutes minus 45 leaves 15. Moving the clock 15 minutes on fills
            // the timer back to 2.
            timer.RemoveSpan(TimeSpan.FromMinutes(45));
            Assert.Equal(TimeSpan.FromMinutes(15), timer.remainingSpan);
            clock.UtcNow = clock.UtcNow.AddMinutes(15);
            Assert.Equal(2, timer.value);
        }

        [Fact]
        public void OfferExpirySurvivesRestart()
        {
            // A 30-minute wait with at most 1 charge. Set(0) at minute 5 restarts the wait, so it
            // ends at minute 35.
            const GameTimerOptions options = GameTimerOptions.AllowWaitEnd | GameTimerOptions.Persistent | GameTimerOptions.AllowTimerExpired;
            FedClock clock = new FedClock { UtcNow = T0 };
            GameTimer offer = StartManager(clock).CreateTimer("firstSubOffer", TimeSpan.FromMinutes(30), 1, options);
            clock.UtcNow = T0.AddMinutes(5);
            offer.Set(0);
            Assert.Equal(TimeSpan.FromMinutes(30), offer.remainingSpan);

            Restart();

            // At minute 15 after the restart, 20 minutes remain, and the charge arrives at minute
            // 35.
            clock.UtcNow = T0.AddMinutes(15);
            offer = StartManager(clock).CreateTimer("firstSubOffer", TimeSpan.FromMinutes(30), 1, options);
            Assert.Equal(0, offer.value);
            Assert.Equal(TimeSpan.FromMinutes(20), offer.remainingSpan);

            clock.UtcNow = T0.AddMinutes(35);
            Assert.Equal(1, offer.value);

            Restart();

            // Two days later the value stays at its maximum of 1, with nothing left to wait.
            clock.UtcNow = T0.AddDays(2);
            offer = StartManager(clock).CreateTimer("firstSubOffer", TimeSpan.FromMinutes(30), 1, options);
            Assert.Equal(1, offer.value);
            Assert.Equal(TimeSpan.Zero, offer.remainingSpan);
        }

        [Fact]
        public void WaitWithoutAllowTimerExpiredResumesAfterRestart()
        {
            // Only Persistent is set. After the restart, the 5 hours spent closed do not count,
            // and the 20 minutes saved at minute 40 still remain.
            const GameTimerOptions options = GameTimerOptions.Persistent;
            FedClock clock = new FedClock { UtcNow = T0 };
            GameTimer timer = StartManager(clock).CreateTimer("paused", TimeSpan.FromHours(1), 1, options);
            clock.UtcNow = T0.AddMinutes(40);
            Assert.Equal(TimeSpan.FromMinutes(20), timer.remainingSpan);
            // The running manager saves its timers each second.
            EngineHost.RunSeconds(1.1f);

            Restart();

            clock.UtcNow = T0.AddHours(5);
            timer = StartManager(clock).CreateTimer("paused", TimeSpan.FromHours(1), 1, options);
            Assert.Equal(0, timer.value);
            Assert.Equal(TimeSpan.FromMinutes(20), timer.remainingSpan);
        }

        [Fact]
        public void EnabledTimerReportsUpdates()
        {
            FedClock clock = new FedClock { UtcNow = T0 };
            GameTimerManager manager = StartManager(clock);
            // A timer without Persistent, one charge per minute, at most 2.
            manager.CreateTimer("matchChest", TimeSpan.FromMinutes(1), 2, GameTimerOptions.AllowTimerExpired);
            int updates = 0;
            manager.onTimerUpdate += id => { if (id == "matchChest") updates++; };

            // A disabled timer raises no updates, so 2 seconds of engine time bring none.
            manager.DisableTimer("matchChest");
            EngineHost.RunSeconds(2f);
            Assert.Equal(0, updates);

            // Fetching the timer through GetTimer turns its updates back on, and 2 seconds then
            // bring at least two.
            manager.GetTimer("matchChest");
            EngineHost.RunSeconds(2f);
            Assert.True(updates >= 2);
        }

        [Fact]
        public void LootTablesLoadFromShippedData()
        {
            // Chests 1 to 3 exist in the shipped data, and chest 2 carries the name BADGE_CHEST.
            LootChestData chests = GameDataManager.GetDataBase<LootChestData>();
            Assert.NotNull(chests);
            Assert.NotNull(chests.GetChest(1));
            Assert.NotNull(chests.GetChest(2));
            Assert.NotNull(chests.GetChest(3));
            Assert.Equal("BADGE_CHEST", chests.GetChest(2).name);

            LootTableData tables = GameDataManager.GetDataBase<LootTableData>();
            Assert.NotNull(tables.GetContent(1, LootTag.Arena_02));
            Assert.NotNull(tables.GetContent(6, LootTag.Free));

            // Opening chest 1 with the Arena_02 tag gives as many drops as that table's
            // dropHeroAmount. Every drop is a hero whose tags include the Arena_02 bit.
            LootDrop[] drops = chests.OpenChest(1, LootTag.Arena_02);
            Assert.Equal(tables.GetContent(1, LootTag.Arena_02).dropHeroAmount, drops.Length);
            foreach (LootDrop drop in drops)
            {
                Assert.Equal(LootDrop.Type.Hero, drop.type);
                Assert.True((drop.tags & LootTag.Arena_02) > 0);
            }

            // The shipped data lists 14 hero drops, and hero 1 has a card amount above zero.
            Assert.Equal(14, GameDataManager.GetDataBase<LootDropData>().GetDrops(LootDrop.Type.Hero).Length);
            Assert.True(GameDataManager.GetDataBase<HeroesCardsAmount>().GetCardsAmount(1).cards > 0);
        }
    }
}
