/*
 * Tests of achievement stats. The constructor clears the Steam user stats, and each fact then
 * drives a tracker component or the game's services through EngineLoop frames. A fact counts an
 * unlock by how often the achievement's name appears in SteamUserStats.AchievementsSet. Trackers
 * are added as components and the loop is run until idle before they are fed. Six of the eight
 * facts in the first class load the save file themselves. The second class replays console lines
 * across two boots, checking a stat kept between starts and the stats panel.
 */
using System;
using System.IO;
using System.Linq;
using _jalbeRen.TACoreUtils.Achievements;
using _jalbeRen.TACoreUtils.FileUtils;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using PRIBEVAN.Events;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Achievement stats, the trackers that feed them and the file that keeps their progress.</summary>
    [Collection("Engine")]
    public class AchievementTests : SceneTest
    {
        /// <summary>
        /// Passing true to ResetAllStats also clears achievements in the Steamworks API, so every
        /// fact starts with no stats and no unlocks.
        /// </summary>
        public AchievementTests() => SteamUserStats.ResetAllStats(true);

        /// <summary>
        /// This counts entries rather than reading a flag, so a second unlock of the same
        /// achievement would show as 2. The facts rely on that to check that an achievement unlocks
        /// exactly once.
        /// </summary>
        static int Unlocks(Achievements achievement) => SteamUserStats.AchievementsSet.Count(a => a == achievement.ToString());

        [Fact]
        public void SplashLoadsTheSaveSeedsTheChapterAndGoesToBootup()
        {
            // The splash controller starts with no save loaded. When the loop settles, the save is
            // loaded, Bootup is the active scene, and the save file under _dataDir holds the
            // chapter achievement key.
            new GameObject("Splash").AddComponent<TASplashSceneController>();
            Assert.True(EngineLoop.RunUntilIdle());

            Assert.True(TAFileUtils.Instance.IsLoaded());
            Assert.Equal("Bootup", SceneManager.GetActiveScene().name);
            Assert.Contains("TAChapterAchievement", File.ReadAllText(Path.Combine(_dataDir, "TAFileUtils.json")));
        }

        [Fact]
        public void AStatUnlocksItsAchievementOnceWhenItReachesItsTarget()
        {
            var stats = TAStatsManagerBase.Instance;
            // The progress line shows that TAACH_12 has a target of 2. One update leaves it locked
            // and the second unlocks it. The extra update by 3 must neither unlock it again nor
            // push the progress past 2/2.
            stats.UpdateStat(Achievements.TAACH_12);
            Assert.Equal(0, Unlocks(Achievements.TAACH_12));
            stats.UpdateStat(Achievements.TAACH_12);
            stats.UpdateStat(Achievements.TAACH_12, 3);
            Assert.Equal(1, Unlocks(Achievements.TAACH_12));
            Assert.Contains("TAACH_12: 2/2", stats.GetStatsProgress().Split('\n'));
        }

        [Fact]
        public void TheSmokeTestAddsToStat28OnceTheSaveHasLoaded()
        {
            // For two frames with no save loaded, the component adds nothing. Once Load runs, the
            // next two frames add to TAACH_28 and unlock it once.
            new GameObject("AchievementTest").AddComponent<AchievementTest>();
            EngineLoop.RunFrames(2);
            Assert.Equal(0, Unlocks(Achievements.TAACH_28));
            TAFileUtils.Instance.Load();
            EngineLoop.RunFrames(2);
            Assert.Equal(1, Unlocks(Achievements.TAACH_28));
        }

        [Fact]
        public void TwoDistinctActivitiesReachTheActivitiesStatCountingSavedOnes()
        {
            TAFileUtils.Instance.Load();
            // Swing is already in the saved list before the tracker starts, so adding Swing again
            // adds nothing. Fish then reaches the two-activity target. A repeated Fish neither
            // duplicates the list entry nor unlocks again.
            TAFileUtils.Instance.SetString("TAActivityList", "[\"Swing\"]");
            var tracker = new GameObject("Trackers").AddComponent<TAStatsActivitiesAchievementManager>();
            EngineLoop.RunUntilIdle();

            tracker.AddActivity("Swing");
            Assert.Equal(0, Unlocks(Achievements.TAACH_16));
            tracker.AddActivity("Fish");
            tracker.AddActivity("Fish");
            Assert.Equal(1, Unlocks(Achievements.TAACH_16));
            Assert.Equal("[\"Swing\",\"Fish\"]", TAFileUtils.Instance.GetString("TAActivityList", ""));
        }

        [Fact]
        public void ARecipeReachesTheRecipeBookStat()
        {
            TAFileUtils.Instance.Load();
            var tracker = new GameObject("Trackers").AddComponent<TAStatsRecipeBookAchievement>();
            EngineLoop.RunUntilIdle();

            // A null recipe must not count, and the first named recipe is enough to unlock
            // TAACH_19.
            tracker.AddRecipe(null);
            Assert.Equal(0, Unlocks(Achievements.TAACH_19));
            tracker.AddRecipe("Cake");
            Assert.Equal(1, Unlocks(Achievements.TAACH_19));
        }

        [Fact]
        public void ThreeHairstylesWornTenDaysEachReachTheHairStylistStatOnce()
        {
            Assert.True(MyChildRules.Instance.LoadAllRules());
            var styles = GameRules<MyChildRules>.Get<GameItem>().OfType<HairStyleItem>().Take(3).ToList();
            TAFileUtils.Instance.Load();
            var tracker = new GameObject("Trackers").AddComponent<TAStatsHairStylistAchievement>();
            EngineLoop.RunUntilIdle();

            // A day added before any style is set must not count. The fact then wears three styles
            // for ten days each and checks that the achievement is still locked before every day,
            // so the unlock may come only on the thirtieth day. Going back to the first style for
            // one more day must not unlock it again.
            tracker.AddDayToHair();
            foreach (var style in styles)
            {
                tracker.SetHairStyle(style);
                for (int day = 0; day < 10; day++)
                {
                    Assert.Equal(0, Unlocks(Achievements.TAACH_11));
                    tracker.AddDayToHair();
                }
            }
            Assert.Equal(1, Unlocks(Achievements.TAACH_11));
            tracker.SetHairStyle(styles[0]);
            tracker.AddDayToHair();
            Assert.Equal(1, Unlocks(Achievements.TAACH_11));
        }

        [Fact]
        public void NineQuestionsReachTheTopOfTheClassStatTheSameOneCountingOncePerDay()
        {
            TAFileUtils.Instance.Load();
            var tracker = new GameObject("Trackers").AddComponent<TAStatsTopOfTheClassAchievement>();
            EngineLoop.RunUntilIdle();
            try
            {
                // On day 34, eight distinct questions and a repeat of homework1 stay below the
                // target. On day 55 the same question counts again as the ninth and unlocks
                // TAACH_31.
                GlobalProperties.Set("Day", 34);
                for (int i = 1; i <= 8; i++) tracker.AddQuestion("homework" + i);
                tracker.AddQuestion("homework1");
                Assert.Equal(0, Unlocks(Achievements.TAACH_31));
                GlobalProperties.Set("Day", 55);
                tracker.AddQuestion("homework1");
                Assert.Equal(1, Unlocks(Achievements.TAACH_31));
            }
            finally
            {
                // This clears the Day values set above so they do not reach later facts in the
                // shared Engine collection.
                GlobalProperties.Instance.Clear();
            }
        }

        [Fact]
        public void ItemsFoundAndHomeworkDoneInPlayReachTheirStatsTheFoxBoatAndDollTogetherOnce()
        {
            Assert.True(FrameworkRules.Instance.LoadAllRules());
            Assert.True(GlobalProperties.Instance.LoadAllRules());
            Assert.True(MyChildRules.Instance.LoadAllRules());
            TAFileUtils.Instance.Load();
            // All the services sit on one GameObject. They are stepped once and told the game has
            // loaded before any item is added.
            var services = new GameObject("services", typeof(ServiceManager), typeof(PRIBEVAN.Game), typeof(ActivityService), typeof(DialogueService), typeof(AchievementHandler));
            EngineLoop.Step();
            services.Broadcast<GameLoaded>();

            var inventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
            // Fox and WoodBoat unlock TAACH_8. Doll then completes TAACH_12 and TAACH_13 together.
            // Scarf unlocks TAACH_9 and leaves TAACH_13 at a single unlock.
            inventory.AddItem("Fox");
            inventory.AddItem("WoodBoat");
            Assert.Equal(1, Unlocks(Achievements.TAACH_8));
            Assert.Equal(0, Unlocks(Achievements.TAACH_12));
            Assert.Equal(0, Unlocks(Achievements.TAACH_13));
            inventory.AddItem("Doll");
            Assert.Equal(1, Unlocks(Achievements.TAACH_12));
            Assert.Equal(1, Unlocks(Achievements.TAACH_13));
            inventory.AddItem("Scarf");
            Assert.Equal(1, Unlocks(Achievements.TAACH_9));
            Assert.Equal(1, Unlocks(Achievements.TAACH_13));

            // The last homework node adds one to its stat, once.
            typeof(DialogueService).GetMethod("NodeVisited", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(DialogueService.Instance, new object[] { "Story_Day_336@end" });
            // NodeVisited is non-public, so it is reached by reflection. TAACH_28 is then read
            // back and must be exactly 1.
            Assert.True(SteamUserStats.GetStat("TAACH_28", out int homework));
            Assert.Equal(1, homework);
        }
    }

    /// <summary>Achievements in the program: the stats kept between starts and the stats overlay.</summary>
    [Collection("Engine")]
    public class GameAchievementTests : Gameplay
    {
        [Fact]
        public void OneStepInEachStartUnlocksATwoStepAchievementAndTheOverlayPrintsTheProgress()
        {
            // Each start adds one step. Boot starts the program again, presses Continue and adds
            // the second step, so the achievement is reached only if the first step was kept
            // between starts.
            NewGame();
            Enter("achievementUpdate TAACH_12 1");
            Boot("!press ContinueButton", "achievementUpdate TAACH_12 1");

            Assert.True(SteamUserStats.GetAchievement("TAACH_12", out bool achieved) && achieved);
            // The stats button toggles the panel. The first press shows the panel with the 2/2
            // progress line, and the second press hides it.
            var shown = Enter("!press StatsButton");
            Assert.Contains("[StatsPanel]", shown);
            Assert.Contains("TAACH_12: 2/2", shown);
            Assert.DoesNotContain("[StatsPanel]", Enter("!press StatsButton"));
        }
    }
}
