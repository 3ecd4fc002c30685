using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    [Collection("engine")]
    public class MatchTests
    {
        readonly ITestOutputHelper output;

        public MatchTests(ITestOutputHelper output)
        {
            this.output = output;
        }

        /// <summary>
        /// Boots past the tutorial, then launches a campaign stage with a hero the way SetUpMatch.LoadLevel
        /// does (PLAYER_HERO_1, the stage's LoadMap, LoadingManager → initialScene) and taps the loading screen away.
        /// </summary>
        internal static string Launch(int hero, sbyte stage, int hero2 = 0)
        {
            PlayerRun.Start();
            Profile.instance.Save(SaveKey.TUTORIAL_COMPLETED, 1, true);
            PlayerPrefs.SetInt(SaveKey.GAMEFLOW_PLAYTIMES, 1);
            var o = new System.Text.StringBuilder();
            o.AppendLine(Program.Run("wait 6"));
            // the stages past the free ones are the full version's: this test's own call lets its purchase through
            if (stage > Constants.USE_FREE_LEVELS)
            {
                Melmera.IAP.IAPNative.CompleteNextPurchaseForTest("lh_unlock_levels");
                IAPManager.instance.Purchase("lh_unlock_levels");
                o.AppendLine(Program.Run("wait 1"));
                Assert.True(Constants.UNLOCKED);
            }
            Profile.instance.Save(SaveKey.PLAYER_HERO_1, hero, true);
            Profile.instance.Save(SaveKey.PLAYER_HERO_2, hero2, true);
            MapInformation.campaining[stage].LoadMap();
            LoadingManager.instance.SetLoadingLevel("initialScene", true, false, true);
            o.AppendLine(Program.Run("wait 3"));
            o.AppendLine(Program.Run("touch 10 10"));
            o.AppendLine(Program.Run("wait 1"));
            return o.ToString();
        }

        /// <summary>
        /// Launches an arena match the way SetUpMatch.LoadLevel does for MatchType.ArenaMatch (the arena's
        /// MapsAttributesController, LoadMap, SetLoadingLevelTutorial), with the stage's objective and time set short.
        /// </summary>
        internal static string LaunchArena(int hero, sbyte arena, MapInfoLoader.PrimaryObjective objective, int time, int skin = 0)
        {
            PlayerRun.Start();
            Profile.instance.Save(SaveKey.TUTORIAL_COMPLETED, 1, true);
            PlayerPrefs.SetInt(SaveKey.GAMEFLOW_PLAYTIMES, 1);
            var o = new System.Text.StringBuilder();
            o.AppendLine(Program.Run("wait 6"));
            Profile.instance.Save(SaveKey.PLAYER_HERO_1, hero, true);
            if (skin > 0) Profile.instance.Save(HeroSelectionTemplate.GetHeroStats((byte)hero).sName + SaveKey.SKIN_ID, skin, true);
            MapsAttributesController map = MapInformation.arenas[arena];
            map.primaryObjective = objective;
            map.matchTime = time;
            map.LoadMap();
            LoadingManager.instance.SetLoadingLevelTutorial("initialScene", true);
            o.AppendLine(Program.Run("wait 3"));
            o.AppendLine(Program.Run("touch 10 10"));
            o.AppendLine(Program.Run("wait 1"));
            return o.ToString();
        }

        [Fact]
        public void ArenaMatchRunsToItsEndAndPostMatchShowsTheRewards()
        {
            LaunchArena(0, 0, MapInfoLoader.PrimaryObjective.SURVIVAL, 3);
            string o = Program.Run("wait 4");

            // the survival clock ran out: a victory, the arena's gold and a trophy win, chest 1 in the first free slot
            Assert.True(SceneInitializer.instance.matchOver);
            Assert.Contains("+ label Result: Victory", o);
            int gold = PlayerPrefs.GetInt("_gold");
            Assert.InRange(gold, 30, 60);
            Assert.Contains("+ label Gold: " + gold, o);
            int trophies = Profile.instance.GetTrophies();
            Assert.InRange(trophies, Constants.ARENA_TROPHIES_WIN_MIN, Constants.ARENA_TROPHIES_WIN_MAX);
            Assert.Contains("+ label Trophies: [00FF00]+" + trophies, o);
            Assert.Contains("+ label ChestName: Wooden Chest", o);
            Assert.Contains("+ sprite Base: chest_01_base", o);
            Assert.True(GameObject.Find("VictoryBadge").activeSelf);
            Assert.Equal(0f, Time.timeScale);
            Assert.DoesNotContain(EngineHost.log, l => l.Contains("[Exception]") && (l.Contains("PostMatch") || l.Contains("SceneInitializer") || l.Contains("AIStats")));
        }

        [Fact]
        public async System.Threading.Tasks.Task AnArenaEnemyThatIsThePlayersOwnHeroLoadsWhenThePlayerWearsItsOnlyOtherSkin()
        {
            // arena -2's enemy is the Ghost Emperor; the player's Ghost Emperor on skin 1 left the enemy's
            // re-roll no other skin, and the scene setup never ended
            var launch = System.Threading.Tasks.Task.Run(() => LaunchArena(8, -2, MapInfoLoader.PrimaryObjective.SURVIVAL, 60, 1));
            Assert.Same(launch, await System.Threading.Tasks.Task.WhenAny(launch, System.Threading.Tasks.Task.Delay(60000)));
            Assert.Equal(1, SceneInitializer.instance.aiStats.redHeroes[0].skinIndex);
        }

        [Fact]
        public void AnEnemyHeroLosingItsFightFleesFromIt()
        {
            Launch(0, 1);
            AttributesController player = InputController.instance.myHeroes[0];
            AttributesController enemy = SceneInitializer.instance.aiStats.redHeroes[0];
            enemy.transform.position = player.transform.position + new Vector3(1f, 0f, 0f);
            for (int i = 0; i < 50 && enemy.behavior.ActiveStateName != "Attack"; i++)
                Program.Run("wait 0.1");
            Assert.Equal("Attack", enemy.behavior.ActiveStateName);

            enemy.SetCurrentHealth(-(int)(enemy.hpCurrent * 0.85f), true);
            for (int i = 0; i < 20 && enemy.behavior.ActiveStateName == "Attack"; i++)
                Program.Run("wait 0.1");
            Assert.Equal("Flee", enemy.behavior.ActiveStateName);
        }

        [Fact]
        public void ContinueAfterTheMatchReturnsToTheMenuWithTheRewards()
        {
            LaunchArena(0, 0, MapInfoLoader.PrimaryObjective.SURVIVAL, 3);
            Program.Run("wait 4");
            int gold = PlayerPrefs.GetInt("_gold");
            int trophies = Profile.instance.GetTrophies();

            // Continue runs QuitMatch; the rewarded-card offer comes first and is skipped
            string o = Program.Run("tap BtnContinue");
            o += Program.Run("wait 0.5");
            o += Program.Run("tap BtnSkip");
            o += Program.Run("wait 4");

            Assert.Contains("LoadScene LoadingScene", o);
            Assert.Contains("LoadScene MainMenu_03 (Single)", o);
            Assert.Contains("+ label Gold: " + gold, o);
            Assert.Contains("+ label Trophies: " + trophies, o);
            Assert.Equal(1, Profile.instance.RestoreInt(SaveKey.WINS));
            Assert.Equal(1, Profile.instance.RestoreInt(SaveKey.MAP_PREFIX + 0 + SaveKey.MAP_MATCHS_PLAYED));
        }

        [Fact]
        public void CampaignMatchSpawnsMinionsThatFightAlongTheLanesAndGiveExperience()
        {
            string o = Launch(0, 1);
            Assert.Contains("LoadScene Map1 (Additive)", o);
            AIStats stats = SceneInitializer.instance.aiStats;
            AttributesController player = stats.blueHeroes[0];
            Assert.True(player.isPlayer);
            Assert.Equal("Orc", player.sName);
            Assert.Equal("Orc", stats.redHeroes[0].sName);

            Program.Run("wait 34");

            // both sides' first minions met mid-lane and killed each other; kills on either side give the heroes experience
            Assert.True(stats.GetMatchDeadRedMinion() > 0 && stats.GetMatchDeadBlueMinion() > 0);
            Assert.True(player.xpCurrent > 0f);
            Assert.All(stats.redMinions.Where(m => m.hpCurrent == 0), m => Assert.Equal(LayerMask.NameToLayer("Morto"), m.gameObject.layer));
            foreach (string line in EngineHost.log.Where(l => l.Contains("Exception")).Select(l => string.Join(" | ", l.Split('\n').Take(2))).Distinct())
                output.WriteLine(line);
        }

        [Fact]
        public void AWonCampaignStageSavesItsGoldAndTheStage()
        {
            Launch(0, 1);
            int gold0 = PlayerPrefs.GetInt("_gold");
            SceneInitializer.instance.OnDestroyNexus(LayerMask.NameToLayer("RedStructures"));
            string o = Program.Run("wait 1");

            // the campaign post-match adds the gold it shows and marks stage 1 cleared
            Assert.Contains("+ label Result: Victory", o);
            int gold = PlayerPrefs.GetInt("_gold");
            Assert.True(gold > gold0);
            Assert.Contains("+ label Gold: +" + (gold - gold0), o);
            Assert.Equal(1, Profile.instance.RestoreInt(SaveKey.MAP_PREFIX + 1 + SaveKey.MAP_MAIN_OBJECTIVE));
            Assert.DoesNotContain(EngineHost.log, l => l.Contains("[Exception]"));
        }

        [Fact]
        public void AMinionKilledAtATowerRespawnsWithoutItsOpponentAndWalksItsLane()
        {
            Launch(0, 1);
            AIStats stats = SceneInitializer.instance.aiStats;
            Program.Run("wait 6");
            AttributesController minion = stats.redMinions.First(m => m.behavior.ActiveStateName == "Walk");
            minion.SetCurrentHealth(-100000, true);
            // the tower in its attack range is taken as its opponent while it plays its death
            HutongGames.PlayMaker.FsmGameObject opponent = minion.behavior.FsmVariables.GetFsmGameObject("Opponent");
            opponent.Value = stats.blueTowers[0].gameObject;

            for (int i = 0; i < 60 && minion.behavior.ActiveStateName != "Walk"; i++)
                Program.Run("wait 1");
            Assert.Equal("Walk", minion.behavior.ActiveStateName);
            Assert.Null(opponent.Value);
            Vector3 p = minion.transform.position;
            Program.Run("wait 3");
            Assert.True(Vector3.Distance(p, minion.transform.position) > 1f);
        }

        [Fact]
        public void InATwoVersusTwoStageAPortraitTapSwitchesHeroesAHoldSendsOneToTheAltarAndADeadOneIsRefused()
        {
            Launch(0, 6, 1);
            AttributesController[] heroes = InputController.instance.myHeroes;
            Assert.Equal(2, heroes.Length);

            // a tap on the second portrait hands control to the Paladin; the HUD follows it
            string o = Program.Run("tap _PlayerSlot2");
            Assert.Contains("+ text HeroHUDName: PALADIN", o);
            Assert.True(heroes[1].isPlayer && !heroes[0].isPlayer);

            // held past 1.1 s, the first portrait sends the Orc back to the altar without switching
            o = Program.Run("hold _PlayerSlot1 1.5");
            Assert.Contains("ORC IS RETURNING TO THE ALTAR", o);
            Assert.True(heroes[1].isPlayer);

            // a dead hero's portrait is refused
            heroes[0].SetCurrentHealth(-100000, true);
            Program.Run("wait 0.5");
            Program.Run("tap _PlayerSlot1");
            Program.Run("wait 0.2");
            Assert.Equal(1, InputController.instance.curIndexHero);
        }

        [Fact]
        public void TheInMatchStorePausesSellsAnItemIntoItsSlotOffersMoreCashAndClosesByButtonAndBackKey()
        {
            Launch(0, 1);
            Profile.instance.Save("_gold", 160, true);
            Program.Run("tap BtnStore");
            Program.Run("wait 0.3");
            Assert.Equal(0f, Time.timeScale);

            // a row's buy button charges its gold price and fills the first slot
            string o = Program.Run("tap Button#1");
            Skill item = Assert.Single(ItemManager.instance.lstItens);
            Assert.Equal(160 - item.itemGold[0], Profile.instance.RestoreInt("_gold"));
            Assert.Contains("+ text QuantityText: 1", o);

            // short of gold, "more info" then buy gets the not-enough-cash popup, whose button asks to buy gold
            Profile.instance.Save("_gold", 0, true);
            Program.Run("tap BtnMoreInfo#1");
            o = Program.Run("tap BtnBuyUpgrade");
            Assert.Contains("+ text Text: Not enough gold. Buy more?", o);
            Assert.Contains("+ text Text: Please wait...", Program.Run("tap NotEnoughCashOk"));
            Program.Run("tap Slot02");
            Assert.Equal(1, InGameStoreManager.instance.iSelectedSlot);

            // closed by its button the match runs again and the item is used from the HUD; reopened, the back key closes it
            Program.Run("tap StoreResumeButton");
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains("+ label Quantity: 0", Program.Run("tap ItemSlot01"));
            Program.Run("tap BtnStore");
            Program.Run("wait 0.3");
            Program.Run("key Escape");
            Assert.Equal(1f, Time.timeScale);
            Assert.DoesNotContain(EngineHost.log, l => l.Contains("[Exception]"));
        }

        [Fact]
        public void ARangedHeroHitsThroughItsAmmunition()
        {
            Launch(2, 1);
            AttributesController player = InputController.instance.myHeroes[0];
            AttributesController enemy = SceneInitializer.instance.aiStats.redHeroes[0];
            Assert.True(player.isRanged);
            enemy.transform.position = player.transform.position + new Vector3(4f, 0f, 0f);
            player.behavior.Fsm.GetFsmGameObject("Opponent").Value = enemy.gameObject;
            int hp = enemy.hpCurrent;

            // the shot leaves the hero and the damage lands when it reaches the enemy
            player.Attack(1, false);
            Ammunition shot = player.lstAmmunition.First(a => a.activated);
            Assert.Equal(hp, enemy.hpCurrent);
            Program.Run("wait 1");
            Assert.False(shot.activated);
            Assert.True(enemy.hpCurrent < hp);
        }

        [Fact]
        public void CombatRulesArmorLevelUpRespawnAndTowerTargets()
        {
            LaunchArena(0, 0, MapInfoLoader.PrimaryObjective.SOURCE, 360);
            AIStats stats = SceneInitializer.instance.aiStats;
            AttributesController enemy = stats.redHeroes[0];

            // damage after armor: the hit is lowered by floor(armor) + armorBuff, and a hit armor absorbs still takes 1
            int hp = enemy.hpCurrent;
            int reduced = Mathf.Clamp(-40 + Mathf.FloorToInt(enemy.armor) + enemy.armorBuff, -40, 0);
            enemy.SetCurrentHealth(-40, false);
            Assert.Equal(hp + reduced, enemy.hpCurrent);
            enemy.SetCurrentHealth(-1, false);
            Assert.Equal(hp + reduced - 1, enemy.hpCurrent);
            enemy.SetCurrentHealth(-10, true);
            Assert.Equal(hp + reduced - 11, enemy.hpCurrent);

            // level up: one level, one skill point and each per-level increment; current HP rises with max HP
            int level = enemy.levelCurrent, points = enemy.skillPoints, hpMax = enemy.hpMax;
            float damage = enemy.damage, armor = enemy.armor, range = enemy.attackRange;
            hp = enemy.hpCurrent;
            enemy.IncreaseLevel();
            Assert.Equal(level + 1, enemy.levelCurrent);
            Assert.Equal(points + 1, enemy.skillPoints);
            Assert.Equal(hpMax + enemy.hpMaxIncreasePerLevel, enemy.hpMax);
            Assert.Equal(hp + enemy.hpMaxIncreasePerLevel, enemy.hpCurrent);
            Assert.Equal(damage + enemy.damageIncreasePerLevel, enemy.damage, 3);
            Assert.Equal(armor + enemy.armorIncreasePerLevel, enemy.armor, 3);
            Assert.Equal(range + enemy.attackIncreasePerLevel, enemy.attackRange, 3);

            // the pause screen's next-level range is attackRange + attackIncreasePerLevel
            PauseCharacterStats pause = Object.FindObjectOfType<PauseCharacterStats>();
            pause.SelectHero(0);
            AttributesController player = InputController.instance.myHeroes[0];
            Assert.Equal((player.attackRange + player.attackIncreasePerLevel).ToString(), pause.heroLevelNextRange.Text);

            // respawn: the countdown runs while dead, then the hero comes back at its spawn with full HP, next wait +5 s
            enemy.respawnHero = 3f;
            enemy.SetCurrentHealth(-100000, true);
            Assert.Equal(0, enemy.hpCurrent);
            Program.Run("wait 2.5");
            Assert.True(enemy.isDead);
            Program.Run("wait 1");
            Assert.False(enemy.isDead);
            Assert.Equal(enemy.hpMax + enemy.hpMaxBuff, enemy.hpCurrent);
            Assert.Equal(15f, enemy.respawnHero);

            // tower targeting: minions outrank heroes, the first minion in range is shot first
            TowerBehaviour tower = GameObject.Find("BlueTower1").GetComponentInChildren<TowerBehaviour>();
            AttributesController minion = stats.redMinions[0];
            enemy.transform.position = tower.transform.position + new Vector3(1f, 0f, 0f);
            Program.Run("wait 0.1");
            Assert.Equal(enemy.transform, tower.mainTarget);
            minion.transform.position = tower.transform.position + new Vector3(-1f, 0f, 0f);
            minion.gameObject.layer = enemy.gameObject.layer;
            Program.Run("wait 0.6");
            Assert.Equal(minion.transform, tower.mainTarget);
        }

        [Fact]
        public void MatchEndsByTheRulesOfItsObjective()
        {
            LaunchArena(0, 0, MapInfoLoader.PrimaryObjective.TIME_ATTACK, 3);
            SceneInitializer si = SceneInitializer.instance;
            // trophies tied: a source time-out does not end the match
            Assert.False(si.OnSourceTimeOver());
            Assert.False(si.matchOver);

            // time attack: the clock running out is a defeat, trophies lost within the arena's range, no chest
            string o = Program.Run("wait 4");
            Assert.True(si.matchOver);
            Assert.Contains("+ label Result: Defeat", o);
            Assert.DoesNotContain("ChestName", o);
            Assert.Equal(0, Profile.instance.GetTrophies());
            Assert.Matches(@"\+ label Trophies: \[FF0000\]-(1\d|20)\b", o);
            Assert.Equal(1, PlayerPrefs.GetInt(SaveKey.GAMEFLOW_FIRST_LEVEL_COMPLETED));

            // a nexus falling after the end changes nothing
            si.OnDestroyNexus(LayerMask.NameToLayer("RedStructures"));
            Assert.False(SceneInitializer.instance.aiStats.GetMatchWin());
        }

        [Fact]
        public void PostMatchKeepsTheBestStreakAndReturnsARentedSkin()
        {
            LaunchArena(0, 0, MapInfoLoader.PrimaryObjective.SURVIVAL, 3);
            // one win already in a row
            Profile.instance.Save(SaveKey.GAMEFLOW_VICTORIES_IN_A_ROW, 1, true);
            Profile.instance.Save(SaveKey.LEADERBOARD_VICTORIES_IN_A_ROW, 1, true);
            // the player's hero plays a rented skin
            AttributesController player = InputController.instance.myHeroes[0];
            SkinTemplate skin = player.gameObject.AddComponent<SkinTemplate>();
            skin.intIndex = 1;
            skin.skinID = "OrcRentedSkin";
            player.heroStats.skinAttList.Add(skin);
            player.skinIndex = 1;
            Profile.instance.Save(skin.skinID + SaveKey.RENTED_SKIN, 1, true);
            Profile.instance.Save(player.heroStats.sName + SaveKey.SKIN_ID, 1, true);

            Program.Run("wait 4");
            Assert.False(Profile.instance.HasKey(skin.skinID + SaveKey.RENTED_SKIN));
            Assert.Equal(0, Profile.instance.RestoreInt(player.heroStats.sName + SaveKey.SKIN_ID));

            PostMatch.instance.SendLeaderboards();
            Assert.Equal(2, Profile.instance.RestoreInt(SaveKey.GAMEFLOW_VICTORIES_IN_A_ROW));
            Assert.Equal(2, Profile.instance.RestoreInt(SaveKey.LEADERBOARD_VICTORIES_IN_A_ROW));
        }
    }
}
