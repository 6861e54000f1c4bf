using System;
using System.Collections.Generic;
using System.IO;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game's rules and global properties: the shipped dataset, listeners, save and load.</summary>
    [Collection("Engine")]
    public class RulesTests : IDisposable
    {
        readonly string _dataDir = Path.Combine(Path.GetTempPath(), "rules-tests-" + Guid.NewGuid().ToString("N"));

        public RulesTests()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", _dataDir);
            GlobalProperties.Instance.DeregisterAll();
            GlobalProperties.Instance.Clear();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
            if (Directory.Exists(_dataDir)) Directory.Delete(_dataDir, true);
        }

        static RuleDatasetDefinition SaveDefinition<T>(AbstractRules collection, string subdirectory)
        {
            Assert.True(collection.TryLoadRuleCollectionDatasetDefinition<T>(out var definition, false));
            definition.Subdirectory = subdirectory;
            return definition;
        }

        [Fact]
        public void ShippedPropertiesLoadWithTheirTypes()
        {
            Assert.True(GlobalProperties.Instance.LoadAllRules());
            Assert.Equal(1, GlobalProperties.Get<int>("Day"));
            Assert.Equal(Season.Summer, GlobalProperties.Get<Season>("Season"));
            Assert.Equal(AwayState.Available, GlobalProperties.Get("ChildAwayState", AwayState.Ill));
            Assert.Equal(typeof(float), GlobalProperties.Instance["Comfort"].Type);
            Assert.Equal("Klaus", GlobalProperties.Get<string>("ChosenCharacter"));
        }

        [Fact]
        public void PropertyChangeReachesItsListenerOnlyWhenItChangesOrIsForced()
        {
            Assert.True(GlobalProperties.Instance.LoadAllRules());
            var heard = new List<Season>();
            UnityEngine.Events.UnityAction<GameProperty> listener = p => heard.Add(p.Get<Season>());
            GlobalProperties.Register("Season", listener);

            GlobalProperties.Set("Season", "winter");
            GlobalProperties.Set("Season", Season.Winter);
            GlobalProperties.Set("Season", Season.Winter, true);
            GlobalProperties.Deregister("Season", listener);
            GlobalProperties.Set("Season", Season.Spring);

            Assert.Equal(new[] { Season.Winter, Season.Winter }, heard);
            Assert.Throws<FormatException>(() => GlobalProperties.Set("Day", "not a number"));
        }

        [Fact]
        public void PropertiesSavedThenLoadedKeepTheirValuesAndListeners()
        {
            Assert.True(GlobalProperties.Instance.LoadAllRules());
            GlobalProperties.Add("Cash", 5);
            GlobalProperties.Set("ChildInteractionState", InteractionState.Sleeping);
            GlobalProperties.Set("IsCrisisStarving", "Crisis/IsCrisisStarving", true, notify: false);
            var definition = SaveDefinition<GlobalProperties>(GlobalProperties.Instance, "Save1");
            Assert.True(GlobalProperties.Instance.SaveAllRules(definition));

            int pulses = 0;
            GlobalProperties.Register("Cash", _ => pulses++);
            GlobalProperties.Set("Cash", 0);
            Assert.True(GlobalProperties.Instance.LoadAllRules(definition));
            GlobalProperties.PulseAllListeners();

            Assert.Equal(25, GlobalProperties.Get<int>("Cash"));
            Assert.Equal(InteractionState.Sleeping, GlobalProperties.Get<InteractionState>("ChildInteractionState"));
            Assert.Equal("Crisis/IsCrisisStarving", GlobalProperties.Instance["IsCrisisStarving"].Category);
            Assert.True(GlobalProperties.Get<bool>("IsCrisisStarving"));
            Assert.Equal(2, pulses);
        }

        [Fact]
        public void MissingPropertiesAndDatasetsAreReportedNotThrown()
        {
            Assert.False(GlobalProperties.Instance.LoadAllRules(SaveDefinition<GlobalProperties>(GlobalProperties.Instance, "NoSuchSave")));
            Assert.False(GlobalProperties.Instance.Initialised);
            Assert.Equal(0.5f, GlobalProperties.Get("NoSuchProperty", 0.5f));
            Assert.False(GlobalProperties.Evaluate("NoSuchProperty", new GamePropertyCondition("NoSuchProperty", ConditionalOperator.Equal, 1)));
            Assert.Throws<KeyNotFoundException>(() => GlobalProperties.Instance["NoSuchProperty"]);
        }
    }
}
