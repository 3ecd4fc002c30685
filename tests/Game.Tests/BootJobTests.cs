using System.Reflection;
using Melmera;
using Melmera.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class BootJobTests
    {
        static readonly string[] splashTimers = { "freeChest", "matchChest", "starterPackOffer", "chestOpenSlot", "chestOpenSlot2", "chestOpenSlot3", "freeHeroCard", "firstSubOffer" };

        /// <summary>
        /// A launch is a new process: remote config has not been fetched and applied yet. Program.Boot
        /// keeps this test process, so the two once-per-process flags are cleared here.
        /// </summary>
        static void NewProcess()
        {
            Constants.remoteTaskFinished = false;
            typeof(Constants).GetField("m_configsApplied", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        }

        static string Start(string language = "English")
        {
            NewProcess();
            return PlayerRun.Start(language);
        }

        static void Restart(string dir)
        {
            PlayerPrefs.Save();
            NewProcess();
            PlayerRun.Restart(dir);
        }

        [Fact]
        public void NewPlayerSeesLoadingTextThenTheTutorialMatchIsAskedFor()
        {
            Start();
            string o = Program.Run("wait 5");

            int text = o.IndexOf("+ text LoadingText: Loading...");
            int loading = o.IndexOf("[Scene] LoadScene LoadingScene");
            int match = o.IndexOf("[Scene] LoadScene initialScene");
            Assert.True(text > 0 && loading > text && match > loading, o);
            // The boot's part ends with asking for the match scene; the match itself is not this job's.
            Assert.DoesNotContain("[Exception]", o.Substring(0, o.IndexOf('\n', match) + 1));
            Assert.Equal(MapInfoLoader.PrimaryObjective.TUTORIAL, MapInfoLoader.primaryObjective);

            Assert.Equal(Constants.INITIAL_GOLD, Profile.instance.RestoreInt("_gold"));
            Assert.Equal(100, Profile.instance.RestoreInt("_crystals"));
            // A fresh install walks the whole migration ladder as a new user.
            Assert.Equal(9, PlayerPrefs.GetInt("OnceOldUserSplash"));
            Assert.Equal(1, PlayerPrefs.GetInt(SaveKey.GAMEFLOW_NEW_USER_ONLY));
            Assert.Equal(1, PlayerPrefs.GetInt(SaveKey.GAMEFLOW_HERO_UNLOCK_CARD_AMOUNT_CONFIG));
            Assert.False(Constants.SUBSCRIPTION_ACTIVE);
            // The first scene's managers outlive the splash; the menu finds TrialManager by name.
            Assert.NotNull(GameObject.Find("TrialManager"));
            foreach (string id in splashTimers)
                Assert.True(Singleton<GameTimerManager>.instance[id] != null, id);
        }

        [Fact]
        public void ReturningPlayerArrivesAtTheMainMenu()
        {
            string dir = Start();
            Profile.instance.Save(SaveKey.TUTORIAL_COMPLETED, 1);
            Restart(dir);

            string o = Program.Run("wait 6");

            int menu = o.IndexOf("[Scene] loaded MainMenu_03ngui");
            int main = o.IndexOf("[Scene] loaded MainMenu_03\n");
            Assert.True(main > 0 && menu > main, o);
            // The menu's own screens are not this job's; the way there raises nothing.
            Assert.DoesNotContain("[Exception]", o.Substring(0, menu));
            Assert.DoesNotContain("initialScene", o);
            // The loading overlay is gone and the back button works again.
            Assert.True(KeepOnScene.instance == null);
            Assert.False(SceneTransitionEffect.instance.inTransition);
            Assert.True(BackButtonManager.instance.enabled);
        }

        [Fact]
        public void SystemLanguagePicksTheStringsOnceAndUnsupportedFallsBackToEnglish()
        {
            string dir = Start("Russian");
            string o = Program.Run("wait 5");
            Assert.Contains("+ text LoadingText: Загрузка...", o);
            Assert.Equal(1, Profile.instance.RestoreInt(SaveKey.CONFIG_LANGUAGE_RUSSIAN));

            // The language chosen on the first start stays when the device language changes.
            System.Environment.SetEnvironmentVariable("GAME_SYSTEM_LANGUAGE", "German");
            Restart(dir);
            Assert.Contains("+ text LoadingText: Загрузка...", Program.Run("wait 5"));

            Start("Italian");
            o = Program.Run("wait 5");
            Assert.Contains("+ text LoadingText: Loading...", o);
            Assert.Equal(1, Profile.instance.RestoreInt(SaveKey.CONFIG_LANGUAGE_ENGLISH));
        }

        [Fact]
        public void SecondStartKeepsTheFirstRunsGoldAndCrystals()
        {
            string dir = Start();
            Program.Run("wait 5");
            Assert.True(Profile.instance.ChargeCurrency(true, 200));
            Restart(dir);

            string o = Program.Run("wait 5");

            Assert.Contains("[Scene] LoadScene initialScene", o);
            Assert.Equal(Constants.INITIAL_GOLD - 200, Profile.instance.RestoreInt("_gold"));
            Assert.Equal(100, Profile.instance.RestoreInt("_crystals"));
        }

        [Fact]
        public void OldSaveIsMigratedOnceStepByStep()
        {
            // A player from before the ladder: has played, unlocked the free stages, holds desert-arena trophies.
            string dir = Start();
            PlayerPrefs.SetInt(SaveKey.GAMEFLOW_PLAYTIMES, 7);
            PlayerPrefs.SetInt(SaveKey.GAMEFLOW_UNLOCKED_LEVELS, Constants.USE_FREE_LEVELS);
            PlayerPrefs.SetInt("dailyRewardProgress", 4);
            Profile.instance.AddTrophies(650);
            Restart(dir);

            string o = Program.Run("wait 6");

            Assert.Contains("[Scene] loaded MainMenu_03", o);
            Assert.Equal(9, PlayerPrefs.GetInt("OnceOldUserSplash"));
            Assert.Equal(1, Profile.instance.RestoreInt(SaveKey.TUTORIAL_COMPLETED));
            Assert.Equal(1, Profile.instance.RestoreInt(SaveKey.MAP_PREFIX + (-1) + SaveKey.MAP_MAIN_OBJECTIVE));
            // The ladder sets menu step 5; the menu's tutorial then moves an old step once past the old
            // last one (13), keeping what step 5 means: maps and heroes done, the ranged lesson (6) not.
            Assert.Equal(InterfaceTutorial.OLD_LAST_STEP + 1, Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_STEP));
            Assert.Equal(1, Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_HEROES));
            Assert.Equal(0, Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_RANGED));
            Assert.True(Constants.UNLOCKED);
            Assert.Equal(1, Profile.instance.RestoreInt(SaveKey.NEW03_DISPLAYED));
            Assert.Equal(Constants.PREMATCH_AMOUNT, Profile.instance.prematchCount);
            Assert.Equal(0, PlayerPrefs.GetInt(SaveKey.GAMEFLOW_HERO_UNLOCK_CARD_AMOUNT_CONFIG, -1));
            Assert.Equal(0, PlayerPrefs.GetInt(SaveKey.CONTROL_SCHEME, -1));
            Assert.Equal(1, PlayerPrefs.GetInt("controlSchemePopup"));
            Assert.False(PlayerPrefs.HasKey(SaveKey.GAMEFLOW_NEW_USER_ONLY));
            Assert.Equal(1, PlayerPrefs.GetInt(SaveKey.GAMEFLOW_FORCED_UNLOCKED_ARENAS));
            Assert.False(PlayerPrefs.HasKey("dailyRewardProgress"));
            Assert.Equal(3, Constants.SESSION_NUMBER);
            // Not a first gameplay: no starting currency.
            Assert.Equal(0, Profile.instance.RestoreInt("_gold"));

            // A save already past step 6 runs only the steps left: the tutorial flag is not touched.
            dir = Start();
            PlayerPrefs.SetInt("OnceOldUserSplash", 7);
            PlayerPrefs.SetInt(SaveKey.GAMEFLOW_PLAYTIMES, 7);
            PlayerPrefs.SetInt("dailyRewardProgress", 4);
            Restart(dir);

            o = Program.Run("wait 5");

            Assert.Contains("[Scene] LoadScene initialScene", o);
            Assert.Equal(0, Profile.instance.RestoreInt(SaveKey.TUTORIAL_COMPLETED));
            Assert.False(PlayerPrefs.HasKey("dailyRewardProgress"));
            Assert.Equal(9, PlayerPrefs.GetInt("OnceOldUserSplash"));
        }
    }
}
