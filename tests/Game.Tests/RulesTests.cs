using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using PRIBEVAN.GameTime;
using PRIBEVAN.Storage;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game's rules and global properties: the shipped dataset, listeners, save and load.</summary>
    [Collection("Engine")]
    public class RulesTests : SceneTest
    {
        /// <summary>
        /// Each test starts from the shipped dataset. Listeners are deregistered and properties
        /// cleared, then framework, property and game rules load in that order.
        /// </summary>
        public RulesTests()
        {
            GlobalProperties.Instance.DeregisterAll();
            GlobalProperties.Instance.Clear();
            Assert.True(FrameworkRules.Instance.LoadAllRules());
            Assert.True(GlobalProperties.Instance.LoadAllRules());
            Assert.True(MyChildRules.Instance.LoadAllRules());
        }

        /// <summary>
        /// The definition is redirected to a subdirectory, so saves go under
        /// _dataDir/&lt;subdirectory&gt;/&lt;collection&gt;/&lt;Type&gt;.json, as the Broken test
        /// relies on.
        /// </summary>
        static RuleDatasetDefinition SaveDefinition<T>(AbstractRules collection, string subdirectory)
        {
            Assert.True(collection.TryLoadRuleCollectionDatasetDefinition<T>(out var definition, false));
            definition.Subdirectory = subdirectory;
            return definition;
        }

        [Fact]
        public void ShippedDatasetLoadsAndRulesAreFoundByNameAndType()
        {
            Assert.IsType<DayConfig>(GameRules.Get<IDayConfig>("DayConfig_1"));
            Assert.IsType<FoodItem>(GameRules<MyChildRules>.Get<GameItem>("Porridge"));
            Assert.IsType<StartableActivity>(GameRules<MyChildRules>.Get<Activity>("Fish"));
            Assert.Equal("Bedroom", GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Bed").ParentNavigation.Name);
            // Chapters are looked up by day: day 2 falls in FirstChapter.
            Assert.Equal("FirstChapter", GameRules.Get<Chapter>().Find(c => c.Includes(2)).Name);
            Assert.True(GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").HaveItem("Porridge"));
            Assert.Contains("Klaus", GameRules<MyChildRules>.Instance.GetKeys<Live2DCharacter>());
            Assert.Equal(Season.Summer, GlobalProperties.Get<Season>("Season"));
            Assert.Equal(typeof(float), GlobalProperties.Instance["Comfort"].Type);
            Assert.False(GlobalProperties.Get<bool>("IsCrisisStarving"));
            // WaitForFull holds with the shipped stomach value and fails once StomachFull is set
            // to 0.2.
            var waitForFull = GameRules<MyChildRules>.Get<IWaitForCondition>("WaitForFull").Condition;
            Assert.True(GlobalProperties.Evaluate(waitForFull.Name, waitForFull));
            GlobalProperties.Set("StomachFull", 0.2f);
            Assert.False(GlobalProperties.Evaluate(waitForFull.Name, waitForFull));
        }

        [Fact]
        public void EveryShippedDayCanBeReachedLivedThroughAndEndedAndWhatItemsMakeIsAnItem()
        {
            var days = GameRules.Get<IDayConfig>();
            // Every special day in the debug options, and day 443, must have a day config.
            foreach (var special in Enum.GetValues<SROptions.SROptions_SpecialDays>())
            {
                Assert.Contains(days, day => day.Day == (int)special);
            }
            Assert.Contains(days, day => day.Day == 443);
            var errors = new List<string>();
            // Validation reports through Unity's error log; every logged error fails the test.
            UnityEngine.Application.LogCallback log = (text, trace, type) => { if (type == UnityEngine.LogType.Error) errors.Add(text); };
            UnityEngine.Application.logMessageReceived += log;
            foreach (var day in days)
            {
                DayConfigValidator.ValidateDay((DayConfig)day);
                Assert.Contains(GameRules.Get<Chapter>(), chapter => chapter.Includes(day.Day));
                foreach (var period in GameRules<MyChildRules>.Get<IMajorTimePeriod>().Select(p => p.MajorPeriod))
                {
                    // Every major period needs a mandatory activity. The one exception is
                    // EveningOvertime on a day without overtime; && binds before ||.
                    Assert.True(day.MandatoryActivites.ContainsKey(period) || period == TimeOfDayPeriod.EveningOvertime && !day.OvertimeEnabled, day.Name + " " + period);
                }
            }
            UnityEngine.Application.logMessageReceived -= log;
            Assert.Empty(errors);
            foreach (var chapter in GameRules.Get<Chapter>())
            {
                // Each chapter has three choices, each with a stat named like
                // "FirstChapter_1_GameStat".
                Assert.Equal(3, chapter.UserChoices.Count);
                Assert.All(new[] { 1, 2, 3 }, choice => Assert.True(GameRules<MyChildRules>.Contains<GameStat>(chapter.Name + "_" + choice + "_GameStat"), chapter.Name));
            }

            foreach (var pickUp in GameRules<MyChildRules>.GetAs<GameItem, PickUpItem>())
            {
                Assert.True(GameRules<MyChildRules>.Contains<GameItem>(pickUp.Creates), pickUp.Name);
            }
            foreach (var crafting in GameRules<MyChildRules>.GetAs<GameItem, CraftingItem>())
            {
                Assert.True(GameRules<MyChildRules>.Contains<GameItem>(crafting.Creates), crafting.Name);
                Assert.True(crafting.GetTotalSteps() > 0, crafting.Name);
            }
        }

        [Fact]
        public void PropertyChangeReachesItsListenerOnlyWhenItChangesOrIsForced()
        {
            var heard = new List<Season>();
            UnityEngine.Events.UnityAction<GameProperty> listener = p => heard.Add(p.Get<Season>());
            GlobalProperties.Register("Season", listener);

            // The string "winter" parses to a change and is heard. Setting Winter again is no
            // change and is not heard. The forced set is heard, and nothing is heard after
            // Deregister, so two entries are expected.
            GlobalProperties.Set("Season", "winter");
            GlobalProperties.Set("Season", Season.Winter);
            GlobalProperties.Set("Season", Season.Winter, true);
            GlobalProperties.Deregister("Season", listener);
            GlobalProperties.Set("Season", Season.Spring);

            Assert.Equal(new[] { Season.Winter, Season.Winter }, heard);
            // A value that cannot be parsed for the property's type throws FormatException.
            Assert.Throws<FormatException>(() => GlobalProperties.Set("Day", "not a number"));
        }

        [Fact]
        public void RulesAndPropertiesSavedThenLoadedKeepTheirValues()
        {
            GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").AddItem("Sandwich", 2, true);
            GameRules<MyChildRules>.Get<Activity>("Eat").HasRun = true;
            // Cash is added to, not set: the shipped cash plus 5 is the 25 expected after loading.
            GlobalProperties.Add("Cash", 5);
            GlobalProperties.Set("ChildInteractionState", InteractionState.Sleeping);
            var frameworkSave = SaveDefinition<FrameworkRules>(FrameworkRules.Instance, "Save1");
            var propertiesSave = SaveDefinition<GlobalProperties>(GlobalProperties.Instance, "Save1");
            var gameSave = SaveDefinition<MyChildRules>(MyChildRules.Instance, "Save1");
            Assert.True(FrameworkRules.Instance.SaveAllRules(frameworkSave));
            Assert.True(GlobalProperties.Instance.SaveAllRules(propertiesSave));
            Assert.True(MyChildRules.Instance.SaveAllRules(gameSave));

            // The listener is registered after saving. Setting 0 pulses once and the restore once
            // more, for exactly two.
            int pulses = 0;
            GlobalProperties.Register("Cash", _ => pulses++);
            GlobalProperties.Set("Cash", 0);
            // Global properties are not cleared; their load overwrites the Cash of 0 with the
            // saved 25.
            FrameworkRules.Instance.Clear();
            MyChildRules.Instance.Clear();
            Assert.True(FrameworkRules.Instance.LoadAllRules(frameworkSave));
            Assert.True(GlobalProperties.Instance.LoadAllRules(propertiesSave));
            Assert.True(MyChildRules.Instance.LoadAllRules(gameSave));
            GlobalProperties.PulseAllListeners();

            Assert.Equal(2, GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").NumItem("Sandwich"));
            Assert.IsType<ClothingItem>(GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").GetItem("StandardClothes"));
            Assert.True(GameRules<MyChildRules>.Get<Activity>("Eat").HasRun);
            Assert.IsType<DialogueGameEvent>(GameRules.Get<IGameEvent>("Story_Day_001@Intro"));
            Assert.Equal(25, GlobalProperties.Get<int>("Cash"));
            Assert.Equal(InteractionState.Sleeping, GlobalProperties.Get<InteractionState>("ChildInteractionState"));
            // A property's category survives the round trip along with its value.
            Assert.Equal("Crisis/IsCrisisStarving", GlobalProperties.Instance["IsCrisisStarving"].Category);
            Assert.Equal(2, pulses);
        }

        [Fact]
        public void MissingNamesAreReportedAndAFailingLoaderStopsTheLoad()
        {
            Assert.Null(GameRules<MyChildRules>.Get<GameItem>("NoSuchItem"));
            Assert.False(GameRules.Contains<INavigation>("NoSuchRoom"));
            Assert.Null(GameRules.GetAs<INavigation, Navigation>("HideAndSeek", false));
            // Get with a default returns the default for an unknown name; the indexer below throws
            // instead.
            Assert.Equal(0.5f, GlobalProperties.Get("NoSuchProperty", 0.5f));
            Assert.False(GlobalProperties.Evaluate("NoSuchProperty", new GamePropertyCondition("NoSuchProperty", ConditionalOperator.Equal, 1)));
            Assert.Throws<KeyNotFoundException>(() => GlobalProperties.Instance["NoSuchProperty"]);

            var save = SaveDefinition<MyChildRules>(MyChildRules.Instance, "Broken");
            Assert.True(MyChildRules.Instance.SaveAllRules(save));
            // Deleting one collection file from the save makes that loader fail.
            File.Delete(Path.Combine(_dataDir, "Broken", nameof(MyChildRules), nameof(Chapter) + ".json"));

            // The load stops at the failing loader. Rules loaded before it (Trait) remain, later
            // ones (Live2DCharacter) are absent, and the collection stays uninitialised.
            Assert.False(MyChildRules.Instance.LoadAllRules(save));
            Assert.False(MyChildRules.Instance.Initialised);
            Assert.NotNull(GameRules<MyChildRules>.Get<Trait>("Hungry", false));
            Assert.Null(GameRules<MyChildRules>.Get<Live2DCharacter>("Klaus", false));
            // Loading from a subdirectory that was never saved fails.
            Assert.False(GlobalProperties.Instance.LoadAllRules(SaveDefinition<GlobalProperties>(GlobalProperties.Instance, "NoSuchSave")));
        }
    }
}
