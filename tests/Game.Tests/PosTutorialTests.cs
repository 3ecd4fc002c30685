using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The post-tutorial hints (PosTutorialManager) in campaign stage 1: shown in the waiting pop-up, once per match.
    /// </summary>
    [Collection("engine")]
    public class PosTutorialTests
    {
        [Fact]
        public void LevelUpWithASkillPointShowsTheHintOncePerMatch()
        {
            MatchTests.Launch(0, 1);
            Assert.True(PosTutorialManager.hasInstance);
            AIStats stats = SceneInitializer.instance.aiStats;
            AttributesController player = InputController.instance.myHeroes[0];
            string hint = "text Text: " + Strings.PAUSE_USE_SKILL_POINT;
            Assert.DoesNotContain(hint, Program.Run("screen"));

            // an enemy hero kill worth a level: the kill reward levels the hero up with a skill point
            stats.SetBonus(stats.redHeroes[0].gameObject, player.xpNextLevel * 4f, 0f);
            Assert.Contains("+ " + hint, Program.Run("wait 0.5"));
            Assert.Equal(2, player.levelCurrent);
            Assert.True(player.skillPoints > 0);

            // it closes by itself after 4 s, and the next level up in the same match shows nothing
            Assert.Contains("- " + hint, Program.Run("wait 4"));
            stats.SetBonus(stats.redHeroes[0].gameObject, player.xpNextLevel * 4f, 0f);
            Program.Run("wait 0.5");
            Assert.Equal(3, player.levelCurrent);
            Assert.DoesNotContain(hint, Program.Run("screen"));
            Assert.DoesNotContain(EngineHost.log, l => l.Contains("[Exception]") && l.Contains("PosTutorial"));
        }

        [Fact]
        public void TowerTargetingTheHeroWarnsOnceAndAnOpenHintHoldsBackTheNext()
        {
            MatchTests.Launch(0, 1);
            AIStats stats = SceneInitializer.instance.aiStats;
            AttributesController player = InputController.instance.myHeroes[0];
            TowerBehaviour tower = stats.redTowers[0].GetComponentInChildren<TowerBehaviour>();
            string warn = "text Text: " + Strings.TUTO_LESSON_TOWER_WARN;
            string skillPoint = "text Text: " + Strings.PAUSE_USE_SKILL_POINT;

            player.transform.position = tower.transform.position + new Vector3(-1f, 0f, 0f);
            Assert.Contains("+ " + warn, Program.Run("wait 0.5"));
            Assert.Equal(player.transform, tower.mainTarget);

            // one hint at a time: a level up while the warning is open shows nothing, the next one does
            stats.SetBonus(stats.redHeroes[0].gameObject, player.xpNextLevel * 4f, 0f);
            Assert.DoesNotContain(skillPoint, Program.Run("wait 0.5"));
            // away from the tower, and no longer after it: a hero that walks back to strike it dies under its shots
            player.transform.position = Vector3.zero;
            player.behavior.FsmVariables.GetFsmGameObject("Opponent").Value = null;
            player.behavior.Fsm.Event("OnFailSkill");
            Assert.Contains("- " + warn, Program.Run("wait 4"));
            // the skill-use hint (AloneChecker, a learned skill ready) takes its turn before the level up's
            Assert.Contains("- text Text: " + Strings.TUTO_LESSON_SELECTSKILL, Program.Run("wait 4"));
            stats.SetBonus(stats.redHeroes[0].gameObject, player.xpNextLevel * 4f, 0f);
            Assert.Contains("+ " + skillPoint, Program.Run("wait 0.5"));

            // the tower targeting the hero again does not warn a second time
            Program.Run("wait 4");
            player.transform.position = tower.transform.position + new Vector3(-1f, 0f, 0f);
            Program.Run("wait 0.5");
            Assert.NotEqual(LayerMask.NameToLayer("Morto"), player.gameObject.layer);
            Assert.Equal(player.transform, tower.mainTarget);
            Assert.DoesNotContain(warn, Program.Run("screen"));

            // a hero that dies at the tower is no longer its target
            player.SetCurrentHealth(-100000, true);
            Program.Run("wait 1");
            Assert.Null(tower.mainTarget);
        }
    }
}
