/*
 * Drives the running game through script commands sent with Program.Run ("tap", "wait", "screen",
 * "key") and checks what lands in Profile and PlayerPrefs. Most tests start with StartAtMenu,
 * which boots once, marks the tutorial done, lets the test plant saved values, then restarts from
 * the same save directory. NewProcess resets static state between these boots, because every run
 * shares one process. SaveTimer and UnlockingChest write chest timers in the saved form the game
 * loads at start, so they must run inside the prep, before the restart. Two tests change static
 * config (DebugU.enabled, feedbackConfig.lastWon) and set it back at their end.
 */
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
        /// <summary>
        /// The arena name UnlockingChest saves with its chest.
        /// </summary>
        const string Arena = "Arena 1";

        /// <summary>
        /// A first launch (tutorial asked for), then the save is marked past the tutorial, prep adds
        /// its own values, and the game starts again and reaches the main menu.
        /// </summary>
        static string StartAtMenu(Action prep = null)
        {
            // Clears static state that an earlier test in the same process left behind, before the
            // first boot.
            NewProcess();
            // The returned save directory is what PlayerRun.Restart reuses, so the second boot
            // reads this run's save.
            string dir = PlayerRun.Start("English");
            Program.Run("wait 5");
            // Marked only after the first boot has waited, so that boot still went through the
            // first-launch path.
            Profile.instance.Save(SaveKey.TUTORIAL_COMPLETED, 1);
            if (prep != null)
                prep();
            // Writes the tutorial flag and the prep's values out before the restart, so the
            // restarted game loads them.
            PlayerPrefs.Save();
            // Resets the statics again so the restarted game starts from the same values as a new
            // launch.
            NewProcess();
            PlayerRun.Restart(dir);
            Program.Run("wait 7");
            return dir;
        }

        static void NewProcess()
        {
            // These flags are back at false here, as at a real start, so the restart does not find
            // them set from the earlier boot.
            Constants.remoteTaskFinished = false;
            // The field is private, so reflection is the only way in. If it were renamed, GetField
            // would return null and SetValue would throw.
            typeof(Constants).GetField("m_configsApplied", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            // FeedbackRewardIsGivenOnceWhenTheSendSucceeds turns this on, and each boot here
            // starts with it off.
            DebugU.enabled = false;
            // A new process starts with no ad listeners: the earlier runs' menus subscribed to these
            // static events and were dropped without OnDisable.
            foreach (Type type in new[] { typeof(AdsManager), typeof(IronSourceEvents) })
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(null, null);
        }

        /// <summary>A saved chest timer (GameTimer's own line): value, running, wait start and end, saved at.</summary>
        static void SaveTimer(string id, int value, TimeSpan left)
        {
            // Read once so that the wait start, the end and the saved-at time share one clock
            // reading.
            DateTime now = DateTime.UtcNow;
            // Only TimeSpan.Zero means stopped. A negative span, as
            // ChestWhoseTimerEndedOpensOnTapAndItsRewardsLandInTheSave passes, is saved as running
            // with its end already past.
            bool running = left != TimeSpan.Zero;
            // Ticks are joined by '|' in the invariant culture so they parse the same under any
            // locale. Example: with left = 2 h, the start is now − 1 h, the end is now + 2 h and
            // the saved-at time is now.
            PlayerPrefs.SetString("GameTimer." + id, string.Join("|", value.ToString(CultureInfo.InvariantCulture), running ? "1" : "0",
                (now + left - TimeSpan.FromHours(3)).Ticks.ToString(CultureInfo.InvariantCulture), (now + left).Ticks.ToString(CultureInfo.InvariantCulture),
                now.Ticks.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>A chest in slot 0 whose unlock was started, left seconds before it is done.</summary>
        static void UnlockingChest(byte id, TimeSpan left)
        {
            // Later tests read this chest back as GetChest(0) and expect the slot to be null once
            // it is opened.
            Profile.instance.AddChest(id, (int)LootTag.Arena_02, Arena);
            // Tests check that this flag drops to 0 when the chest is opened or skipped.
            PlayerPrefs.SetInt("ChestUIUnlockingSlot00", 1);
            // The chest's timer id is "chestOpenSlot" with value 0.
            // RunningTimerIsSkippedWithGemsAndRefusedWhenGemsAreShort reads the same id back from
            // GameTimerManager.
            SaveTimer("chestOpenSlot", 0, left);
        }

        static void OpenOptions()
        {
            Tap("OptionsButton");
        }

        /// <summary>The setup screen (campaign): the free chest, the badge chest and the shop's "+" buttons.</summary>
        static void SetupScreen()
        {
            // The wait lets the setup screen appear before the next tap looks for its buttons.
            Tap("CampaignButton");
            Program.Run("wait 1");
        }

        static void OpenShop()
        {
            // The shop is reached through the setup screen's crystal "+" button.
            SetupScreen();
            Tap("CrystalPlus");
        }

        /// <summary>
        /// Read through Profile, the same store the tests write with Profile.instance.Save, so
        /// values set mid-test show here.
        /// </summary>
        static int Gold { get { return Profile.instance.RestoreInt("_gold"); } }
        static int Crystals { get { return Profile.instance.RestoreInt("_crystals"); } }

        static string Tap(string name)
        {
            string o = Program.Run("tap " + name);
            // Fails at the tap itself when no active object has that name, rather than at a later
            // assertion.
            Assert.DoesNotContain("no active object named", o);
            return o;
        }

        [Fact]
        public void ChestWhoseTimerEndedOpensOnTapAndItsRewardsLandInTheSave()
        {
            // A timer that ended five minutes ago, so the chest is ready to open on the first tap.
            StartAtMenu(() => UnlockingChest(1, TimeSpan.FromMinutes(-5)));
            int gold = Gold, crystals = Crystals;
            // The same chest id and tag that UnlockingChest saved, so its ranges bound what the
            // opening may give.
            LootTableContent table = GameDataManager.GetDataBase<LootTableData>().GetContent(1, LootTag.Arena_02);

            // Output from the tap and the wait is joined so that the reward label written during
            // the wait is seen.
            string o = Tap("ChestSlot1") + Program.Run("wait 2");

            Assert.DoesNotContain("[Exception]", o);
            Assert.Null(Profile.instance.GetChest(0));
            Assert.Equal(0, PlayerPrefs.GetInt("ChestUIUnlockingSlot00"));
            // The gain is the difference from the values read before the tap. Each bound of the
            // range is cast to int for InRange.
            Assert.InRange(Gold - gold, (int)table.goldRange[0], (int)table.goldRange[1]);
            Assert.InRange(Crystals - crystals, (int)table.gemRange[0], (int)table.gemRange[1]);
            // The label puts two spaces between the amount and the localized gold word.
            Assert.Contains("label ChestReward: +" + (Gold - gold) + "  " + Strings.GOLD, o);
            // The drawn hero cards are saved, each of a hero the arena's tag offers.
            LootDropData drops = GameDataManager.GetDataBase<LootDropData>();
            // All owned hero cards are counted across every hero drop, so cards of several heroes
            // add together.
            int cards = 0;
            foreach (LootDrop hero in drops.GetDrops(LootDrop.Type.Hero))
            {
                Profile.CardInventory.CardStats card = Profile.instance.GetCard(hero.absoluteId);
                if (card == null || card.quantity == 0) continue;
                cards += card.quantity;
                // Tags are bit flags: a nonzero AND means this hero is one that Arena_02 offers.
                // The hero's name is the failure message.
                Assert.True((hero.tags & LootTag.Arena_02) > 0, hero.name);
            }
            // The total must equal the number of hero cards the table says a chest gives.
            Assert.Equal(table.dropHeroAmount, cards);

            // Each tap shows the next reward, then the popup closes on the empty slot.
            for (int i = 0; i < 8 && GameObject.Find("ChestPopup") != null; i++)
                o = Tap("ChestRewardTap") + Program.Run("wait 2");
            // The loop allows at most 8 taps, so a popup that never closes fails here instead of
            // looping forever.
            Assert.Null(GameObject.Find("ChestPopup"));
        }

        /// <summary>Every chest of every arena can be served its hero cards, whatever the draw.</summary>
        [Fact]
        public void EveryChestOpensWithItsCardsOverSeveralDraws()
        {
            LootChestData chests = GameDataManager.GetDataBase<LootChestData>();
            LootTableData tables = GameDataManager.GetDataBase<LootTableData>();
            // Chest ids 0 to 6 against each single-bit tag. Shifting left walks Free, then each
            // next flag, up to Arena_07.
            for (byte id = 0; id <= 6; id++)
                for (int tag = (int)LootTag.Free; tag <= (int)LootTag.Arena_07; tag <<= 1)
                    for (int seed = 0; seed < 5; seed++)
                    {
                        // A fixed seed makes every draw repeat, so a failing chest, tag and seed
                        // combination can be rerun as it was.
                        UnityEngine.Random.InitState(seed);
                        LootTableContent table = tables.GetContent(id, (LootTag)tag);
                        // Each opening must return the guaranteed drops plus the table's hero card
                        // count, whatever the draw.
                        Assert.Equal(table.guaranteedDrops.Length + table.dropHeroAmount, chests.OpenChest(id, (LootTag)tag).Length);
                    }
        }

        /// <summary>The match tutorial's chest holds the default hero's cards for its first level-up, whatever the
        /// draw, so the heroes tutorial's level-up tap goes through.</summary>
        [Fact]
        public void TutorialChestCarriesTheDefaultHerosCardsForTheHeroesTutorialsLevelUp()
        {
            // Each seed gets a full two-boot start, so no draw carries state from the one before.
            for (int seed = 1; seed <= 3; seed++)
            {
                StartAtMenu(() =>
                {
                    Profile.instance.prematchCount = Constants.PREMATCH_AMOUNT;
                    Profile.instance.AddChest(3, (int)LootTag.Arena_01, string.Empty);
                    PlayerPrefs.SetString("dailyRewardLastDate", DateTime.UtcNow.ToBinary().ToString());
                });
                Tap("CampaignButton");
                Tap("TutorialMask");
                Program.Run("wait 0.5");
                // Seeded just before the tap that opens the chest, so the cards drawn depend only
                // on this seed.
                UnityEngine.Random.InitState(seed);
                string o = Tap("TutorialMask") + Program.Run("wait 7");
                // At most 12 reward taps, stopping once the reward tap target is gone.
                for (int i = 0; i < 12 && GameObject.Find("ChestRewardTap") != null; i++)
                    o += Tap("ChestRewardTap") + Program.Run("wait 0.5");
                Assert.Contains("Orc card", o);
                Program.Run("wait 2");
                Tap("TutorialMask");
                Program.Run("wait 1");
                // The level-up tap must charge 5 gold to upgrade the Orc, which only works if the
                // chest gave its cards.
                Assert.Contains("charged gold 5 upgrade_Orc", Tap("TutorialMask"));
            }
        }

        [Fact]
        public void RunningTimerIsSkippedWithGemsAndRefusedWhenGemsAreShort()
        {
            StartAtMenu(() => UnlockingChest(1, TimeSpan.FromHours(2)));
            // The saved 2 h, less the seconds since the save, gives about 7199 s. That still
            // prices at 20, since a part step rounds up (3601 s gives 11 in
            // GemSkipPriceFollowsTheTimeLeft).
            int price = Constants.GetGemsPerHour((int)GameTimerManager.instance.GetTimer("chestOpenSlot").remainingSpan.TotalSeconds);
            Assert.Equal(20, price);

            // Short of gems: the chest stays and nothing is taken.
            Profile.instance.Save("_crystals", price - 1);
            // The price shows in red while the gems are one short.
            string o = Tap("ChestSlot1");
            Assert.Contains("label ChestOpenNowGems: [FF0000]" + price, o);
            // Refused: the gems, the chest and the unlocking flag all stay as they were.
            Tap("ChestOpenNow");
            Assert.Equal(price - 1, Crystals);
            Assert.NotNull(Profile.instance.GetChest(0));
            Assert.Equal(1, PlayerPrefs.GetInt("ChestUIUnlockingSlot00"));

            // Five more than the price, so 5 remain after the charge and the chest's own 0 to 2
            // gems bring the total to between 5 and 7.
            Profile.instance.Save("_crystals", price + 5);
            Program.Run("wait 1");
            o = Tap("ChestOpenNow") + Program.Run("wait 2");
            Assert.DoesNotContain("[Exception]", o);
            // The price is taken, then the chest's own gems (0-2) are added.
            Assert.InRange(Crystals, 5, 7);
            Assert.Null(Profile.instance.GetChest(0));
            Assert.Equal(0, PlayerPrefs.GetInt("ChestUIUnlockingSlot00"));
        }

        [Fact]
        public void FreeChestIsClaimedAndItsTimerRestarts()
        {
            // Value 1 with a stopped timer is a free chest ready to claim. LastArenaTag picks the
            // arena whose loot it gives.
            StartAtMenu(() => { SaveTimer("freeChest", 1, TimeSpan.Zero); Profile.instance.LastArenaTag = (int)LootTag.Arena_02; });
            int gold = Gold;
            // The same timer instance is read after the claim, so the asserts see the values the
            // claim changed.
            GameTimer timer = GameTimerManager.instance.GetTimer("freeChest");
            Assert.Equal(1, timer.value);
            SetupScreen();

            string o = Tap("FreeChestButton") + Program.Run("wait 2");

            Assert.DoesNotContain("[Exception]", o);
            Assert.Equal(0, timer.value);
            // A minute of slack for the time between the restart of the timer and this check.
            Assert.InRange(timer.remainingSpan.TotalSeconds, Constants.FREE_CHEST_SPAN - 60, Constants.FREE_CHEST_SPAN);
            Assert.True(Gold > gold);
            Assert.Contains("label ChestReward: +" + (Gold - gold) + "  " + Strings.GOLD, o);
        }

        [Fact]
        public void RewardedVideoSkipsTheFreeChestWaitAndOpensIt()
        {
            // Value 0 with 20 minutes left: still waiting, so the button offers the video skip.
            StartAtMenu(() => { SaveTimer("freeChest", 0, TimeSpan.FromMinutes(20)); Profile.instance.LastArenaTag = (int)LootTag.Arena_02; });
            int gold = Gold;
            // Cleared so the Contains check sees only calls made by this tap.
            IronSource.calls.Clear();
            SetupScreen();

            string o = Tap("FreeChestButton") + Program.Run("wait 1");
            Assert.Contains("showRewardedVideo free_chest_skip-timer", IronSource.calls);
            // The skip covers 30 minutes, more than the 20 left, so after MessageOk the chest
            // opens at once.
            Assert.Contains("label PopupMessageText: " + string.Format(Strings.MENU_MINUTES_SKIPPED, 30), o);
            Assert.Equal(1, PlayerPrefs.GetInt("freeChestUnlockingSkipTimes"));

            o = Tap("MessageOk") + Program.Run("wait 2");
            Assert.DoesNotContain("[Exception]", o);
            Assert.True(Gold > gold);
            Assert.Equal(0, GameTimerManager.instance.GetTimer("freeChest").value);
        }

        [Fact]
        public void ShopConvertsCrystalsToGold()
        {
            StartAtMenu();
            OpenShop();
            int gold = Gold, crystals = Crystals;

            // The first card trades 10 crystals for 1000 gold.
            string o = Tap("NGIAPCard");

            Assert.Equal(crystals - 10, Crystals);
            Assert.Equal(gold + 1000, Gold);
            Assert.Contains("label PopupMessageText: " + string.Format(Strings.POPUP_RECEIVED, "1000 [00FF00]" + Strings.GOLD + "[FFFFFF] "), o);
        }

        [Fact]
        public void DailyHeroCardDealChargesItsPriceAndSellsOnceADay()
        {
            // 100 crystals, so the daily deal can be paid from a known balance.
            string dir = StartAtMenu(delegate { Profile.instance.Save("_crystals", 100); });
            OpenShop();
            // Deals are listed by weekday on the game's synced clock, and the day's first deal
            // backs the DailyDeal1Buy button.
            Constants.HeroCardsDeal deal = Constants.heroDailyCardsDeal[(int)DateTimeLogic.instance.UtcNow.DayOfWeek][0];
            int cards = Cards(deal.autoID);

            string o = Tap("DailyDeal1Buy");

            Assert.Equal(100 - deal.price, Crystals);
            Assert.Equal(cards + deal.amount, Cards(deal.autoID));
            Assert.Contains("label PopupMessageText: Cards purchased", o);
            // The purchase day is saved as the date's string, which the reopened shop compares to
            // mark the deal sold out.
            Assert.Equal(DateTimeLogic.instance.UtcNow.Date.ToString(), PlayerPrefs.GetString("dailyDealCard00PurchaseDate"));
            Tap("MessageOk");

            // Reopened the same day, the bought deal is sold out and the others are still on sale.
            Tap("ShopBack");
            Tap("CrystalPlus");
            // "screen" lists the active objects, so a missing button name means the deal is no
            // longer offered.
            o = Program.Run("screen");
            Assert.DoesNotContain("DailyDeal1Buy", o);
            Assert.Contains("DailyDeal2Buy", o);
            Assert.Equal(100 - deal.price, Crystals);
            Assert.Equal(cards + deal.amount, Cards(deal.autoID));

            // The cards are still owned after a restart.
            NewProcess();
            // Restarted from the same directory, the saved cards must still be there.
            PlayerRun.Restart(dir);
            Program.Run("wait 7");
            Assert.Equal(cards + deal.amount, Cards(deal.autoID));
        }

        [Fact]
        public void DailyRewardGivesTheDaysGoldOnceADay()
        {
            // With progress at 1, the day's reward shows as 75 gold.
            StartAtMenu(delegate { PlayerPrefs.SetInt("dailyRewardProgress", 1); });
            int gold = Gold;
            string o = Tap("CampaignButton") + Program.Run("wait 1");
            Assert.Contains("+ label DailyRewardsReward: +75 Gold", o);

            Tap("DailyRewardsClaim");
            Assert.Equal(gold + 75, Gold);

            // Opened again the same day, the claim gives nothing.
            Tap("DailyRewardsButton");
            // The second claim on the same day leaves the gold unchanged.
            Tap("DailyRewardsClaim");
            Assert.Equal(gold + 75, Gold);
        }

        [Fact]
        public void PostMatchCardVideoGrantsTheCardsItOffers()
        {
            // A 3-second survival arena ends within the 4-second wait. This test needs no
            // StartAtMenu.
            MatchTests.LaunchArena(0, 0, MapInfoLoader.PrimaryObjective.SURVIVAL, 3);
            Program.Run("wait 4");
            string o = Tap("BtnContinue");
            Assert.Contains("+ label CardLabel14: +" + Constants.rewardedVideoCard.amount, o);

            Tap("BtnWatch");
            Program.Run("wait 0.2");
            // The card amount is stored in prefs for a later chest to hand out.
            Assert.Equal(Constants.rewardedVideoCard.amount, PlayerPrefs.GetInt("chestRewardedVideoCardAmount"));
        }

        static int Cards(byte id)
        {
            // A card never received is null and counts as zero.
            return Profile.instance.GetCard(id) == null ? 0 : Profile.instance.GetCard(id).quantity;
        }

        [Fact]
        public void PurchaseEndsCancelledAndGrantsNothing()
        {
            StartAtMenu();
            OpenShop();
            int gold = Gold, crystals = Crystals;

            // Without CompleteNextPurchaseForTest the native purchase is only logged and ends
            // cancelled: no popup and no currency.
            string o = Tap("NGIAPCard#2") + Program.Run("wait 1");

            Assert.Contains("[IAPNative] PurchaseProduct lh_cristal_pack01", o);
            Assert.False(UIPopup.inScreen);
            Assert.Equal(gold, Gold);
            Assert.Equal(crystals, Crystals);
        }

        [Fact]
        public void CompletedPurchaseGrantsByProductId()
        {
            StartAtMenu();
            OpenShop();
            int gold = Gold, crystals = Crystals;

            // This lets only the next purchase of this id complete.
            IAPNative.CompleteNextPurchaseForTest("lh_cristal_pack01");
            Tap("NGIAPCard#2");
            Program.Run("wait 1");
            Assert.Equal(crystals + 100, Crystals);

            IAPNative.CompleteNextPurchaseForTest("lh_gold_pack01");
            Tap("NGIAPCard#3");
            Program.Run("wait 1");
            Assert.Equal(gold + 5000, Gold);

            // Only the next purchase of that id goes through.
            Tap("NGIAPCard#3");
            // The third tap was not let through, so the gold stays at its earlier total.
            Program.Run("wait 1");
            Assert.Equal(gold + 5000, Gold);
        }

        [Fact]
        public void VipPassGrantsCrystalsAndExpiresAfterItsDaysOnTheSyncedClock()
        {
            StartAtMenu();
            Assert.False(ActivablePassController.instance.IsPassActive(Constants.ActivablePassType.VIP));
            int crystals = Crystals;

            IAPNative.CompleteNextPurchaseForTest(Constants.vipPassConfig.iapID);
            // Bought through IAPManager directly rather than through a shop button.
            IAPManager.instance.Purchase(Constants.vipPassConfig.iapID);
            string o = Program.Run("wait 1");

            Assert.Equal(crystals + Constants.vipPassConfig.startingCrystals, Crystals);
            Assert.True(ActivablePassController.instance.IsPassActive(Constants.ActivablePassType.VIP));
            TimeSpan left = ActivablePassController.instance.GetActivePassLeftTime(Constants.ActivablePassType.VIP).Value;
            // 0.01 of a day (864 s) of slack for the time the purchase took.
            Assert.InRange(left.TotalDays, Constants.vipPassConfig.activeDays - 0.01, Constants.vipPassConfig.activeDays);

            // Bought longer ago than its days: expired.
            ActivablePassController.instance.SetPlayerPrefString(Constants.ActivablePassType.VIP, "DATE",
                DateTimeLogic.instance.UtcNow.AddDays(-Constants.vipPassConfig.activeDays - 1).ToBinary().ToString());
            // The purchase date moved back activeDays + 1 days on the synced clock puts the pass
            // past its end.
            Assert.False(ActivablePassController.instance.IsPassActive(Constants.ActivablePassType.VIP));
        }

        [Fact]
        public void MusicAndNotificationsSwitchedOffStayOffAfterARestart()
        {
            string dir = StartAtMenu();
            OpenOptions();
            // Notifications start switched on.
            Assert.Equal(1, Profile.instance.RestoreInt(SaveKey.CONFIG_NOTIFICATION_ON));

            string o = Tap("OptionsMusic") + Tap("OptionsNotification");
            Assert.Contains("sprite OptionsMusicToggle: activation_box_off", o);
            Assert.Contains("sprite OptionsNotificationToggle: activation_box_off", o);
            Assert.False(AudioManager.instance.isMusic);
            Assert.Equal(0, Profile.instance.RestoreInt(SaveKey.CONFIG_NOTIFICATION_ON));

            // Restarted from the same save, the options screen must show the toggles as saved.
            NewProcess();
            PlayerRun.Restart(dir);
            Program.Run("wait 7");
            OpenOptions();
            o = Program.Run("screen");
            Assert.Contains("sprite OptionsMusicToggle: activation_box_off", o);
            Assert.Contains("sprite OptionsNotificationToggle: activation_box_off", o);
            // Sound was never touched and stays on.
            Assert.Contains("sprite OptionsSoundToggle: activation_box_on", o);

            // With notifications off nothing is scheduled.
            NotificationManager.scheduled.Clear();
            // With notifications saved as off, the request is dropped and nothing is queued.
            Notification.SetNotification(1, TimeSpan.FromHours(1), "chest");
            Assert.Empty(NotificationManager.scheduled);
        }

        [Fact]
        public void LanguageSwitchesToPortugueseAndBack()
        {
            StartAtMenu();
            OpenOptions();

            Tap("OptionsLanguage");
            Tap("LanguagePortuguese");
            // Joined with the wait so that anything logged during the language reload is checked
            // too.
            string o = Tap("LanguageOk") + Program.Run("wait 6");

            // The reload's own scene set-up is the menu's; the switch itself raises nothing.
            Assert.DoesNotContain("at NGOptions", o);
            Assert.DoesNotContain("at FontManager", o);
            // The menu scene was loaded again.
            Assert.Contains("[Scene] loaded MainMenu_03ngui", o);
            Assert.Equal(Constants.LANGUAGES.Portuguese, Constants.LANGUAGE);
            Assert.Equal(1, Profile.instance.RestoreInt(SaveKey.CONFIG_LANGUAGE_PORTUGUESE));
            Assert.Equal(0, Profile.instance.RestoreInt(SaveKey.CONFIG_LANGUAGE_ENGLISH));
            // Strings follows the current language, so the Portuguese text is kept to compare
            // after switching back.
            string portugueseMusic = Strings.MENU_MUSIC;

            OpenOptions();
            // The options label already shows the Portuguese text after the reload.
            Assert.Contains("label OptionsMusicLabel: " + portugueseMusic, Program.Run("screen"));
            Tap("OptionsLanguage");
            Tap("LanguageEnglish");
            o = Tap("LanguageOk") + Program.Run("wait 6");
            Assert.Equal(Constants.LANGUAGES.English, Constants.LANGUAGE);
            Assert.Equal(1, Profile.instance.RestoreInt(SaveKey.CONFIG_LANGUAGE_ENGLISH));
            Assert.Equal(0, Profile.instance.RestoreInt(SaveKey.CONFIG_LANGUAGE_PORTUGUESE));
            Assert.NotEqual(portugueseMusic, Strings.MENU_MUSIC);
        }

        [Fact]
        public void FeedbackSendFailsOfflineAndGrantsNothing()
        {
            StartAtMenu();
            // Stays null until the popup calls back.
            bool? result = null;
            UIPopup.instance.Feedback(delegate (bool ok) { result = ok; });
            Program.Run("wait 1");
            int crystals = Crystals;

            // Sending with no stars and no suggestion is refused.
            Tap("FeedbackSend");
            // A refused send never enters the Waiting popup state.
            Assert.False(UIPopup.type == UIPopup.PopupType.Waiting);

            Tap("FeedbackRate4");
            // The label's text is set directly, as typing would leave it.
            GameObject.Find("FeedbackSuggestion").GetComponent<UILabel>().text = "More heroes";
            string o = Tap("FeedbackSend") + Program.Run("wait 1");

            // The send makes a web request that fails with no connection, so the failure message
            // follows.
            Assert.Contains("[WWW] https://docs.google.com/forms/", o);
            Assert.Contains("label PopupMessageText: " + Strings.FEEDBACK_CONNECTION_FAIL, o);
            Tap("MessageOk");
            // The callback got false.
            Assert.False(result.Value);
            Assert.Equal(crystals, Crystals);
            // The feedback is not counted as answered, so the reward can still be earned later.
            Assert.Equal(0, PlayerPrefs.GetInt("feedbackAnswered"));
        }

        [Fact]
        public void FeedbackRewardIsGivenOnceWhenTheSendSucceeds()
        {
            StartAtMenu();
            // The debug build's send path: nothing is posted and the send counts as done.
            DebugU.enabled = true;
            // Setting lastWon is what makes the popup displayable, as the next line checks.
            Constants.feedbackConfig.lastWon = true;
            Assert.True(Constants.feedbackConfig.canBeDisplayed);
            UIPopup.instance.Feedback(delegate (bool ok) { });
            Program.Run("wait 1");
            int crystals = Crystals;

            Tap("FeedbackRate3");
            GameObject.Find("FeedbackSuggestion").GetComponent<UILabel>().text = "Fine";
            Tap("FeedbackSend");
            Program.Run("wait 1");
            Tap("MessageOk");

            // One send gives the configured gems and stores the configured card count for a later
            // chest.
            Assert.Equal(crystals + Constants.feedbackConfig.gemReward, Crystals);
            Assert.Equal(1, PlayerPrefs.GetInt("feedbackAnswered"));
            Assert.Equal(Constants.feedbackConfig.cardReward, PlayerPrefs.GetInt("chestRewardedVideoCardAmount"));
            // Once answered, the popup is no longer offered, so the reward can come only once.
            Assert.False(Constants.feedbackConfig.canBeDisplayed);
            // Restores the shared statics. NewProcess resets DebugU.enabled but never
            // feedbackConfig.lastWon.
            DebugU.enabled = false;
            Constants.feedbackConfig.lastWon = false;
        }

        [Fact]
        public void GemSkipPriceFollowsTheTimeLeft()
        {
            // Zero seconds costs nothing, and any part of a step costs a full gem: 5 s already
            // costs 1.
            Assert.Equal(0, Constants.GetGemsPerHour(0));
            Assert.Equal(1, Constants.GetGemsPerHour(5));
            // One hour costs 10 gems, and one second more steps to 11.
            Assert.Equal(10, Constants.GetGemsPerHour(3600));
            Assert.Equal(11, Constants.GetGemsPerHour(3601));
            // Three hours cost 30 gems, three times the one-hour price.
            Assert.Equal(30, Constants.GetGemsPerHour(10800));
        }
    }
}
