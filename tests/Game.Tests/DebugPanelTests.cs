using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The debug options panel over the game's SROptions, as the host's option lines use it.</summary>
    [Collection("Engine")]
    public class DebugPanelTests : Gameplay
    {
        public DebugPanelTests() => Boot();

        [Fact]
        public void TheOptionsAreListedAndOneRunsByName()
        {
            Host.Enter("!options");
            Assert.Contains("Localisation/CleanCacheOnNextBoot()", Output.ToString());
            Assert.Contains("Gameplay/SwitchNavigation()", Output.ToString());

            Host.Enter("!option CleanCacheOnNextBoot");
            Assert.Equal(1, PlayerPrefs.GetInt("MCL_CLEAN_CACHE_BOOT"));
        }

        [Fact]
        public void OpeningTheConsoleFromThePanelTogglesItAndHidesThePanel()
        {
            var console = GameObject.Find("GConsoleInput");
            SRDebug.Instance.ShowDebugPanel();

            Host.Enter("!option OpenGConsole");

            Assert.False(console.activeSelf);
            Assert.False(SRDebug.Instance.IsDebugPanelVisible);
        }

        [Fact]
        public void AValueOfTheWrongKindIsRefusedAndTheOptionKeepsItsValue()
        {
            Host.Enter("!option NewDay 4");
            Host.Enter("!option NewDay four");
            Host.Enter("!option NewDay");

            Assert.EndsWith(string.Join(Environment.NewLine, "4", "not a Int32: four", "4", ""), Output.ToString());
        }
    }
}
