using System;
using System.Reflection;
using Loot;
using Melmera;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class TutorialTests
    {
        static void NewProcess()
        {
            Constants.remoteTaskFinished = false;
            typeof(Constants).GetField("m_configsApplied", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        }

        /// <summary>A fresh save whose player finished the match tutorial.</summary>
        static string StartInMenu()
        {
            NewProcess();
            string dir = PlayerRun.Start();
            Profile.instance.Save(SaveKey.TUTORIAL_COMPLETED, 1, true);
            return dir;
        }

        /// <summary>Runs to the main menu; today's daily reward counts as claimed, so its popup does not cover the maps.</summary>
        static void OpenMenu()
        {
            Program.Run("wait 6");
            PlayerPrefs.SetString("dailyRewardLastDate", DateTime.UtcNow.ToBinary().ToString());
            PlayerPrefs.Save();
        }

        static void Restart(string dir)
        {
            PlayerPrefs.Save();
            NewProcess();
            PlayerRun.Restart(dir);
        }

        static int Saved(string key)
        {
            return Profile.instance.RestoreInt(key);
        }

        static InterfaceTutorial Tutorial
        {
            get { return UnityEngine.Object.FindObjectOfType<InterfaceTutorial>(); }
        }

        static bool MaskShown
        {
            get { return GameObject.Find("TutorialMask") != null; }
        }

        static object Private(object o, string field)
        {
            return o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        // ---------------------------------------------------------------- the match tutorial

        [Fact]
        public void MatchTutorialRunsItsLessonsToTheMenuAndSavesTutorialCompleted()
        {
            NewProcess();
            PlayerRun.Start();
            string o = Program.Run("wait 6");
            Assert.Contains("LoadScene initialScene", o);
            TutorialManager tm = TutorialManager.instance;
            Assert.NotNull(tm);
            for (int i = 0; i < 300 && !(bool)Private(tm, "bStarted"); i++)
                Program.Run("wait 0.02");
            Assert.True((bool)Private(tm, "bStarted"), o);

            // half a second into the tutorial every skill level-up button is hidden
            Program.Run("wait 0.5");
            for (byte i = 0; i < 4; i++)
                Assert.False(InputController.instance.GetSkillLevelUpButton(i).activeSelf);
            Assert.Equal("_Welcome", Private(tm, "currentLesson").ToString());

            Program.Run("touch 400 300");
            Assert.Equal("_WalkingLesson", Private(tm, "currentLesson").ToString());

            // the finger goes down and pushes the joystick to the right: the hero walks east
            Transform hero = InputController.instance.hero.transform;
            float x0 = hero.position.x;
            Program.Run("touch 400 300");
            Program.Run("drag 500 300");
            Program.Run("wait 5.5");
            Assert.True((bool)Private(tm, "walkingCompleted"));
            Assert.True(hero.position.x > x0 + 5f);
            Program.Run("touch 400 300");
            Assert.Equal("_AttackLesson", Private(tm, "currentLesson").ToString());

            // back west to the two lesson minions, then the attack button
            Program.Run("wait 4");
            Program.Run("touch 400 300");
            Program.Run("drag 300 300");
            Program.Run("wait 3.6");
            Program.Run("touch 400 300");
            Program.Run("tap AttackMainBtn");
            Program.Run("wait 2");
            Assert.Equal("_SelectSkillLesson", Private(tm, "currentLesson").ToString());
            Assert.True(InputController.instance.GetSkillLevelUpButton(1).activeSelf);

            Program.Run("tap Skill02LvlUpBtn");
            Assert.Equal("_CastSkillLesson", Private(tm, "currentLesson").ToString());
            Assert.Equal(1, InputController.instance.hero.GetComponent<AttributesController>().skillController.skillLevels[1]);

            // the camera shows the lesson minions (input is off meanwhile); a quick tap on the skill casts
            // the leap at the nearest minion and kills both: on to the camera tour of the objective
            Program.Run("wait 3.5");
            Program.Run("tap Skill02Btn");
            Assert.Equal(1, (int)Private(tm, "usedSkill"));
            Program.Run("wait 2");
            Assert.Equal("_ObjectiveLesson", Private(tm, "currentLesson").ToString());
            Program.Run("wait 11");
            Assert.Equal("_TowerLesson", Private(tm, "currentLesson").ToString());

            // north out of the base; the walk target follows the stick (a dead opponent no longer pins it)
            Program.Run("touch 400 300");
            Program.Run("drag 435 400");
            Program.Run("wait 4");
            Assert.Equal("_TowerWarningLesson", Private(tm, "currentLesson").ToString());
            Assert.True(hero.position.z > 5f);

            // east along the lane to the first enemy tower still standing, and attack it
            Program.Run("touch 400 300");
            Program.Run("drag 500 300");
            Program.Run("wait 17.5");
            Program.Run("touch 400 300");
            Program.Run("tap AttackMainBtn");
            Program.Run("wait 8");
            Assert.Equal("_Match", Private(tm, "currentLesson").ToString());

            // south-east to the enemy nexus, where the enemy hero fights back: the attack button takes the
            // hero first, then the nexus; destroying it wins the match and saves the tutorial
            Program.Run("touch 400 300");
            Program.Run("drag 476 237");
            Program.Run("wait 3.5");
            Program.Run("touch 400 300");
            Program.Run("tap AttackMainBtn");
            o = Program.Run("wait 3");
            Assert.Contains("ENEMY HERO KILLED", o);
            // a losing enemy hero flees, so the fight may end away from the nexus: back to it
            Program.Run("touch 400 300");
            Program.Run("drag 476 237");
            Program.Run("wait 2");
            Program.Run("touch 400 300");
            o += Program.Run("tap AttackMainBtn");
            o += Program.Run("wait 5");
            Assert.Contains("label Result: Victory", o);
            Assert.Equal(1, Saved(SaveKey.TUTORIAL_COMPLETED));
            o = Program.Run("tap BtnContinue");
            o += Program.Run("wait 2");
            Assert.Contains("LoadScene MainMenu_03ngui", o);
        }

        // ---------------------------------------------------------------- the menu tutorials

        [Fact]
        public void ChestMapsAndHeroesTutorialsRunOnTheFirstChestAndNotAgainAfterARestart()
        {
            // the prematch matches are played (before that, arena mode picks arena -2, whose name Strings.ARENA_NAMES cannot index)
            string dir = StartInMenu();
            Profile.instance.prematchCount = Constants.PREMATCH_AMOUNT;
            Profile.instance.AddChest(3, (int)LootTag.Arena_02, string.Empty);
            OpenMenu();
            Program.Run("tap CampaignButton");
            Assert.Equal(InterfaceTutorial.TutorialType.Chest, Tutorial.curType);

            Program.Run("tap TutorialMask");            // the chest slot: the chest panel opens
            Program.Run("wait 0.5");
            Assert.True(MaskShown);
            UnityEngine.Random.InitState(2);            // a fixed draw of the chest's cards
            Program.Run("tap TutorialMask");            // unlock: a 5 s chest, the tutorial waits for it
            Program.Run("wait 7");
            Assert.Equal(1, Saved(SaveKey.TUTORIAL_MENU_CHEST));

            // the chest opens: one tap a reward, one more closes it; the maps tutorial waits for that
            for (int i = 0; i < 20 && GameObject.Find("ChestRewardTap") != null; i++)
            {
                Program.Run("tap ChestRewardTap");
                Program.Run("wait 0.5");
            }
            Program.Run("wait 2");
            Assert.Equal(InterfaceTutorial.TutorialType.Maps, Tutorial.curType);
            Program.Run("tap TutorialMask");            // next: on to the heroes
            Assert.Equal(1, Saved(SaveKey.TUTORIAL_MENU_MAPS));
            Program.Run("wait 1");
            Assert.Equal(InterfaceTutorial.TutorialType.Heroes, Tutorial.curType);
            Program.Run("tap TutorialMask");            // level up the hero
            Program.Run("tap TutorialMask");            // next
            Program.Run("tap TutorialMask");            // next: done
            Assert.Equal(1, Saved(SaveKey.TUTORIAL_MENU_HEROES));
            Assert.False(Tutorial.showingTutorial);

            // after a restart none of the three comes back: with the prematches played and the heroes
            // done, the map selection goes on to the next one, the free chest
            Restart(dir);
            OpenMenu();
            Program.Run("tap CampaignButton");
            Program.Run("wait 1");
            Assert.Equal(InterfaceTutorial.TutorialType.FreeChest, Tutorial.curType);
        }

        [Fact]
        public void FreeChestTutorialRunsAfterThePrematchesAndTheOverlayIsGoneAfterARestart()
        {
            string dir = StartInMenu();
            Profile.instance.Save(SaveKey.TUTORIAL_MENU_MAPS, 1, true);
            Profile.instance.Save(SaveKey.TUTORIAL_MENU_HEROES, 1, true);
            Profile.instance.prematchCount = Constants.PREMATCH_AMOUNT;
            OpenMenu();
            Program.Run("tap CampaignButton");
            Assert.Equal(InterfaceTutorial.TutorialType.FreeChest, Tutorial.curType);
            Program.Run("tap TutorialMask");
            Assert.Equal(1, Saved(SaveKey.TUTORIAL_MENU_FREECHEST));
            Assert.False(Tutorial.showingTutorial);

            Restart(dir);
            Program.Run("wait 6");
            Assert.Null(Tutorial);
        }

        // ---------------------------------------------------------------- the step rules

        [Theory]
        [InlineData(0, 0, 0, 0, 0, 0)]
        [InlineData(6, 1, 1, 1, 0, 0)]
        [InlineData(12, 1, 1, 1, 1, 1)]
        public void OldProfilesAreMigratedOnceToPerTutorialFlags(int step, int maps, int heroes, int ranged, int skins, int item)
        {
            string dir = StartInMenu();
            Profile.instance.Save(SaveKey.TUTORIAL_MENU_STEP, step, true);
            Program.Run("wait 6");
            Assert.Equal(InterfaceTutorial.OLD_LAST_STEP + 1, Saved(SaveKey.TUTORIAL_MENU_STEP));
            Assert.Equal(new[] { maps, heroes, ranged, skins, item }, new[]
            {
                Saved(SaveKey.TUTORIAL_MENU_MAPS), Saved(SaveKey.TUTORIAL_MENU_HEROES), Saved(SaveKey.TUTORIAL_MENU_RANGED),
                Saved(SaveKey.TUTORIAL_MENU_SKINS), Saved(SaveKey.TUTORIAL_MENU_ITEM),
            });

            // past OLD_LAST_STEP nothing is migrated again
            Profile.instance.Save(SaveKey.TUTORIAL_MENU_MAPS, 0, true);
            Restart(dir);
            Program.Run("wait 6");
            Assert.Equal(0, Saved(SaveKey.TUTORIAL_MENU_MAPS));
        }

        [Fact]
        public void MapSelectionPicksTheFreeChestBeforeTheChestAndTheChestBeforeTheMaps()
        {
            StartInMenu();
            Profile.instance.AddChest(3, (int)LootTag.Arena_02, string.Empty);
            Profile.instance.Save(SaveKey.TUTORIAL_MENU_HEROES, 1, true);
            Profile.instance.prematchCount = Constants.PREMATCH_AMOUNT;
            OpenMenu();
            Program.Run("tap CampaignButton");
            Assert.Equal(InterfaceTutorial.TutorialType.FreeChest, Tutorial.curType);

            StartInMenu();
            Profile.instance.AddChest(3, (int)LootTag.Arena_02, string.Empty);
            Profile.instance.prematchCount = Constants.PREMATCH_AMOUNT;
            OpenMenu();
            Program.Run("tap CampaignButton");
            Assert.Equal(InterfaceTutorial.TutorialType.Chest, Tutorial.curType);

            StartInMenu();
            Profile.instance.prematchCount = Constants.PREMATCH_AMOUNT;
            OpenMenu();
            Program.Run("tap CampaignButton");
            Program.Run("wait 0.1");
            Assert.Equal(InterfaceTutorial.TutorialType.Maps, Tutorial.curType);
        }

        [Fact]
        public void ATapOutsideTheMaskDoesNothingAndATapOnItMovesOn()
        {
            StartInMenu();
            Profile.instance.prematchCount = Constants.PREMATCH_AMOUNT;
            OpenMenu();
            Program.Run("tap CampaignButton");
            Program.Run("wait 0.1");
            Assert.Equal(InterfaceTutorial.TutorialType.Maps, Tutorial.curType);

            Program.Run("tap TutorialAnywhere");
            Assert.Equal(InterfaceTutorial.TutorialType.Maps, Tutorial.curType);
            Assert.True(MaskShown);
            Assert.Equal(0, Saved(SaveKey.TUTORIAL_MENU_MAPS));

            Program.Run("tap TutorialMask");
            Assert.Equal(1, Saved(SaveKey.TUTORIAL_MENU_MAPS));
            Assert.Equal(InterfaceTutorial.TutorialType.Heroes, Tutorial.curType);
        }
    }
}
