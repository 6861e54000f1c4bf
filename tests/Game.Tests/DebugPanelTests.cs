/*
 * Checks the debug options panel on a booted game with no new game started: listing prints each
 * option as a category and method name, running one by name performs it, and opening the console
 * from the panel toggles the console input off and hides the panel.
 */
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
            // The cache option is seen only through the player preference flag it sets to 1.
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
    }
}
